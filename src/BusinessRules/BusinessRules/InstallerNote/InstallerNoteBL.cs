/*
 * Reads and writes installer notes through InstallerNoteDB and supplies a fixed module list.
 * Insert and update go straight to InstallerNoteDB.post with no setData or validation step, and
 * neither writes to errorData.
 */
using DataAccess;
using Common;
using System.Data;

namespace BusinessRules
{
    public class InstallerNoteBL
    {

        public bool insert(InstallerNoteDS installerNoteDS,ErrorData errorData)
        {

            InstallerNoteDB installerNoteDB = new InstallerNoteDB();

            return installerNoteDB.post(installerNoteDS, EntryEnum.Insert );


        }
        public bool update(InstallerNoteDS installerNoteDS, ErrorData errorData)
        {

            InstallerNoteDB installerNoteDB = new InstallerNoteDB();

            return installerNoteDB.post(installerNoteDS, EntryEnum.Update);
        }

        public DataSet getInstallerNoteList()
        {
            InstallerNoteDB installerNoteDB = new InstallerNoteDB();
            return installerNoteDB.getInstallerNoteList();
        }

        /// <summary>
        /// Builds a fresh in-memory table of twelve module pairs on each call. ModuleId holds the
        /// short code, such as "IV" for Inventory, and Module holds the display name.
        /// </summary>
        public DataTable moduleList()
        {
            DataTable moduleList = new DataTable();
            moduleList.Columns.Add("ModuleId", typeof(string));
            moduleList.Columns.Add("Module", typeof(string));

            moduleList.Rows.Add("A", "Asset");
            moduleList.Rows.Add("C", "Consign");
            moduleList.Rows.Add("D", "Deposit");
            moduleList.Rows.Add("L", "Loan");
            moduleList.Rows.Add("B", "Bills Collection");
            moduleList.Rows.Add("IS", "Insurance");
            moduleList.Rows.Add("IV", "Inventory");
            moduleList.Rows.Add("P", "Payroll");
            moduleList.Rows.Add("SH", "Share");
            moduleList.Rows.Add("ST", "Stationery");
            moduleList.Rows.Add("V", "Voucher");   
            moduleList.Rows.Add("Other", "Other");

            return moduleList;
        }


        public void fillByID(InstallerNoteDS installerNoteDS,string installerNoteId)
        {

            InstallerNoteDB installerNoteDB = new InstallerNoteDB();

            installerNoteDB.fillByID(installerNoteDS, installerNoteId);

        }
        /// <summary>
        /// No dataset is passed in or returned, so the caller receives nothing from this call.
        /// </summary>
        public void fillDsByID(string installerNoteId)
        {

            InstallerNoteDB installerNoteDB = new InstallerNoteDB();

            installerNoteDB.fillDsByID(installerNoteId);

        }
      
        public string getLastInstallerNoteId()
        {
            InstallerNoteDB installerNoteDB = new InstallerNoteDB();
            return installerNoteDB.getLastInstallerNoteId();
        }

        public DataSet getEntityProperty(string strDisplayId)
        {
            InstallerNoteDB installerNoteDB = new InstallerNoteDB();
            return installerNoteDB.getEntityProperty(strDisplayId);

        }


    }
}
