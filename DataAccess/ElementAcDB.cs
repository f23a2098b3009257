using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the element accounts: for each account head, the account each element posts to.
    /// </summary>
    public class ElementAcDB : DataBase
    {
        /// <summary>
        /// Fills the element accounts of the heads under the super groups listed with commas (#DEPOSIT,#LOAN).
        /// </summary>
        public void fillByAcSuperIDList(DataSet ds, string acSuperIDInList)
        {
            fill(ds, "ElementAc", "SELECT * FROM ElementAc WHERE AcSuperId IN ('" + acSuperIDInList.Replace("'", "''").Replace(",", "','")
                + "') ORDER BY AcMastId, ElementId", string.Empty);
        }

        public DataSet getElementList()
        {
            return getDataSet("SELECT * FROM Element ORDER BY ElementOrd");
        }
    }
}
