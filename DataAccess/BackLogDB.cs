using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the log of the entries made at each location (BackLog), each on a menu item.
    /// </summary>
    public class BackLogDB : DataBase
    {
        public DataSet getBackLogList()
        {
            return getBackLogLstByCondi("1=1");
        }

        public DataSet getBackLogLstByCondi(string condiStr)
        {
            return getDataSet("SELECT BackLog.*, MenuItem.Name FROM BackLog LEFT JOIN MenuItem ON MenuItem.MenuItemId = BackLog.MenuItemId"
                + " WHERE " + condiStr + " ORDER BY BackLog.Edt");
        }

        /// <summary>
        /// The menu items that entries have been made on.
        /// </summary>
        public DataSet getMenuItemListFromBacklog()
        {
            return getDataSet("SELECT MenuItem.* FROM MenuItem WHERE MenuItemId IN (SELECT MenuItemId FROM BackLog) ORDER BY OrdNo");
        }
    }
}
