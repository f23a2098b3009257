/*
 * Reads the installer's notes: the whole list newest first, one note into a typed dataset, the id
 * of the latest note, or its row for the entity view. fillDsByID builds a new dataset on each call
 * and fills it through fillByID.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the installer's notes (InstallerNote).
    /// </summary>
    public class InstallerNoteDB : DataBase
    {
        public DataSet getInstallerNoteList()
        {
            return getDataSet("SELECT InstallerNote.* FROM InstallerNote ORDER BY Dt DESC, EDt DESC");
        }

        public void fillByID(InstallerNoteDS ds, string installerNoteId)
        {
            fill(ds, "InstallerNote", "SELECT * FROM InstallerNote WHERE InstallerNoteId = " + quote(installerNoteId), string.Empty);
        }

        public InstallerNoteDS fillDsByID(string installerNoteId)
        {
            InstallerNoteDS ds = new InstallerNoteDS();
            fillByID(ds, installerNoteId);
            return ds;
        }

        /// <summary>
        /// The note written last, or an empty string when there is none.
        /// </summary>
        public string getLastInstallerNoteId()
        {
            // Notes written at the same time are ordered by id, so one note is picked each time.
            return getString("SELECT InstallerNoteId FROM InstallerNote ORDER BY EDt DESC, InstallerNoteId DESC LIMIT 1");
        }

        public DataSet getEntityProperty(string strDisplayId)
        {
            return getDataSet("SELECT InstallerNote.* FROM InstallerNote WHERE InstallerNoteId = " + quote(strDisplayId));
        }
    }
}
