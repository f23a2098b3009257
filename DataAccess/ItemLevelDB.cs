/*
 * Builds SQL over the stock levels, run through the inherited getDataSet and fill. ItemLevelMast
 * holds an entry for a location, and ItemLevelDet holds its per-item minimum and maximum with
 * their own dates. levels does the lookup: for each item and location it picks the latest detail
 * dated on or before a date. The min and max getters only supply the level column and the
 * condition.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the stock levels: the minimum and maximum of each item at a location from a date.
    /// </summary>
    public class ItemLevelDB : DataBase
    {
        /// <summary>
        /// Both tables use the same where clause, so the dataset gets the entry and its lines.
        /// </summary>
        public void fillByID(ItemLevelDS ds, string itemLevelMastID)
        {
            string where = " WHERE ItemLevelMastId = " + quote(itemLevelMastID);
            fill(ds, "ItemLevelMast", "SELECT * FROM ItemLevelMast" + where, string.Empty);
            fill(ds, "ItemLevelDet", "SELECT * FROM ItemLevelDet" + where, string.Empty);
        }

        public DataSet getentityproperty(string itemLevelMastID)
        {
            return getDataSet("SELECT Entity.* FROM ItemLevelMast JOIN Entity ON Entity.EntityId = '#ITEMLEVEL' WHERE ItemLevelMast.ItemLevelMastId = " + quote(itemLevelMastID));
        }

        public DataSet getItemnNoValueListByItemLevelMastId(string itemLevelMastID)
        {
            return items("Itmast.ItmastId, Itmast.ItName", itemLevelMastID, "Itmast.ItName");
        }

        public DataSet getCitListByItemLevelMastId(string itemLevelMastID)
        {
            return items("Itmast.ItmastId, Itmast.CitCode", itemLevelMastID, "Itmast.CitCode");
        }

        /// <summary>
        /// Shared by the two lists above: the items of one entry, each once, with the given columns
        /// and order.
        /// </summary>
        private DataSet items(string fields, string itemLevelMastID, string order)
        {
            return getDataSet("SELECT DISTINCT " + fields + " FROM ItemLevelDet JOIN Itmast ON Itmast.ItmastId = ItemLevelDet.ItmastId"
                + " WHERE ItemLevelDet.ItemLevelMastId = " + quote(itemLevelMastID) + " ORDER BY " + order);
        }

        /// <summary>
        /// The level entries with the name of their location.
        /// </summary>
        public DataSet getItemLevelList()
        {
            // "1 = 1" is always true, so every entry is listed.
            return getItemLevelListByCondi("1 = 1");
        }

        public DataSet getItemLevelListByCondi(string condiString)
        {
            // The LEFT JOIN keeps entries whose location has no LocSec row; LocName is then null.
            // The newest entries come first.
            return getDataSet("SELECT ItemLevelMast.*, LocSec.Name AS LocName FROM ItemLevelMast LEFT JOIN LocSec ON LocSec.LocSecId = ItemLevelMast.LocId"
                + " WHERE " + condiString + " ORDER BY ItemLevelMast.Dt DESC");
        }

        public DataSet getMinStockLevel(string itmastID, string locID)
        {
            // A date far in the future lets every entry qualify, so the latest level ever set is
            // returned.
            return levels("MinLevel", "ItemLevelMast.LocId = " + quote(locID) + " AND ItemLevelDet.ItmastId = " + quote(itmastID), "9999-12-31");
        }

        public DataSet getMaxStockLevel(string itmastID, string locID)
        {
            return levels("MaxLevel", "ItemLevelMast.LocId = " + quote(locID) + " AND ItemLevelDet.ItmastId = " + quote(itmastID), "9999-12-31");
        }

        /// <summary>
        /// The level of each item at the locations listed (quoted, with commas) in force on the date.
        /// </summary>
        public DataSet getMaxStockLevelList(string locIdList, string dt)
        {
            // locIdList is spliced into IN, so it must already be quoted and comma-separated.
            return levels("MaxLevel", "ItemLevelMast.LocId IN (" + locIdList + ")", dt);
        }

        public DataSet getMinStockLevelList(string locIdList, string dt)
        {
            return levels("MinLevel", "ItemLevelMast.LocId IN (" + locIdList + ")", dt);
        }

        /// <summary>
        /// Per item and location of the condition, the level of the latest entry dated on or before dt.
        /// </summary>
        private DataSet levels(string level, string condition, string dt)
        {
            // DISTINCT ON keeps the first row of each item and location in ORDER BY order, and Dt
            // DESC makes that the latest one. For example, with levels 5 and 8 where the 8 is
            // dated after dt, 8 is filtered out and 5 is returned. level is spliced as a column
            // name, MinLevel or MaxLevel, and dt goes through Utility.CleanDate before quoting.
            return getDataSet("SELECT DISTINCT ON (ItemLevelDet.ItmastId, ItemLevelMast.LocId) ItemLevelDet.ItmastId, Itmast.CitCode, Itmast.ItName,"
                + " ItemLevelMast.LocId, ItemLevelDet.Dt, ItemLevelDet." + level
                + " FROM ItemLevelDet JOIN ItemLevelMast ON ItemLevelMast.ItemLevelMastId = ItemLevelDet.ItemLevelMastId"
                + " JOIN Itmast ON Itmast.ItmastId = ItemLevelDet.ItmastId WHERE " + condition + " AND ItemLevelDet.Dt <= " + quote(Utility.CleanDate(dt))
                + " ORDER BY ItemLevelDet.ItmastId, ItemLevelMast.LocId, ItemLevelDet.Dt DESC");
        }
    }
}
