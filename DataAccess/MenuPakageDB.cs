using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the menu packages (PakageMast) and their menu items (PakageDet).
    /// </summary>
    public class MenuPakageDB : DataBase
    {
        /// <summary>
        /// The menu items of the software given to the user, to be put in packages.
        /// </summary>
        public DataSet getDesignerMenuItemByAppUserID(string appuserid, string softwareId, string strConn)
        {
            return getDataSet("SELECT MenuItem.* FROM MenuItem INNER JOIN UserM ON UserM.MenuItemId = MenuItem.MenuItemId"
                + " WHERE UserM.AppUserID = " + quote(appuserid) + " AND MenuItem.SoftwareId = " + quote(softwareId)
                + " ORDER BY MenuItem.OrdNo, MenuItem.Name", strConn);
        }

        public string getByPakageName(string pakageName, string strConn)
        {
            DataTable table = getDataSet("SELECT PakageMastId FROM PakageMast WHERE Name = " + quote(pakageName), strConn).Tables[0];
            return table.Rows.Count == 0 ? string.Empty : table.Rows[0][0].ToString();
        }

        public DataSet getPakageListByCondi(string commonCondiString, string commonOrderString, string strConn)
        {
            return getDataSet("SELECT * FROM PakageMast" + (string.IsNullOrEmpty(commonCondiString) ? string.Empty : " WHERE " + commonCondiString)
                + " ORDER BY " + commonOrderString, strConn);
        }

        public void fillByID(MenuPakageDS ds, string pakageMastId, string strConn)
        {
            using (IDbConnection connection = GetConnection(strConn))
            {
                fill(ds, "PakageMast", "SELECT * FROM PakageMast WHERE PakageMastId = " + quote(pakageMastId), connection);
                fill(ds, "PakageDet", "SELECT * FROM PakageDet WHERE PakageMastId = " + quote(pakageMastId), connection);
            }
        }

        /// <summary>
        /// The properties of the package shown on its entity form: its name, software, menu count and machine.
        /// </summary>
        public DataSet getentityproperty(string pakageMastId, string strConn)
        {
            return getDataSet("SELECT PakageMast.PakageMastId, PakageMast.Name, PakageMast.SoftwareId, PakageMast.MId,"
                + " (SELECT count(*) FROM PakageDet WHERE PakageDet.PakageMastId = PakageMast.PakageMastId) AS MenuItems"
                + " FROM PakageMast WHERE PakageMastId = " + quote(pakageMastId), strConn);
        }
    }
}
