/*
 * Reads the Favorite rows that tie users to menu items. fillByID loads a user's rows into a given
 * DataSet, getFavoriteByappUserID joins them to the menu item names of one software, and the two
 * getters return a FavoriteId.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the users' favourite menu items.
    /// </summary>
    public class FavoriteDB : DataBase
    {
        public DataSet fillByID(DataSet ds, string appUserID)
        {
            // Rows come in FavoriteId order, and the same DataSet is returned so the call can be
            // chained.
            fill(ds, "Favorite", "SELECT * FROM Favorite WHERE AppUserID = " + quote(appUserID) + " ORDER BY FavoriteId", string.Empty);
            return ds;
        }

        /// <summary>
        /// The user's favourites among the menu items of the software, with their names.
        /// </summary>
        public DataSet getFavoriteByappUserID(string appUserID, string softwareId)
        {
            return getDataSet("SELECT Favorite.*, MenuItem.Name FROM Favorite INNER JOIN MenuItem ON MenuItem.MenuItemId = Favorite.MenuItemId"
                + " WHERE Favorite.AppUserID = " + quote(appUserID) + " AND MenuItem.SoftwareId = " + quote(softwareId)
                + " ORDER BY MenuItem.Name");
        }

        public string getByMenuItemId(string menuItemId)
        {
            // Matches any user's favourite of the item, not only one user's.
            return getString("SELECT FavoriteId FROM Favorite WHERE MenuItemId = " + quote(menuItemId));
        }

        public string getFavoriteMenuIsExist(string menuItemId, string appuserId)
        {
            return getString("SELECT FavoriteId FROM Favorite WHERE MenuItemId = " + quote(menuItemId) + " AND AppUserID = " + quote(appuserId));
        }
    }
}
