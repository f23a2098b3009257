using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the standard narrations.
    /// </summary>
    public class NarrationMastDB : DataBase
    {
        public void fillByID(NarrationMastDS ds, string narrationMastId)
        {
            fill(ds, "NarrationMast", "SELECT * FROM NarrationMast WHERE NarrationMastId = '" + (narrationMastId ?? string.Empty).Replace("'", "''") + "'", string.Empty);
        }

        /// <summary>
        /// The properties of the entity of the narrations, when the narration exists.
        /// </summary>
        public DataSet getentityproperty(string narrationMastId)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#NARRATIONMAST' AND EXISTS (SELECT 1 FROM NarrationMast WHERE NarrationMastId = '" + (narrationMastId ?? string.Empty).Replace("'", "''") + "')");
        }

        public DataSet getNarrationMastList(string filterCondiString)
        {
            return getDataSet("SELECT * FROM NarrationMast WHERE " + filterCondiString + " ORDER BY Narration");
        }

        /// <summary>
        /// The texts of the narrations, for picking one in an entry.
        /// </summary>
        public DataSet getNarration(string filterCondiString)
        {
            return getDataSet("SELECT Narration FROM NarrationMast WHERE " + filterCondiString + " ORDER BY Narration");
        }
    }
}
