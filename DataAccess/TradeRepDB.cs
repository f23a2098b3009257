using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the trade registers: runs the registers' queries, and adds to them the purchase cost of the bills
    /// and the purchases of the parties up to a date.
    /// </summary>
    public class TradeRepDB : DataBase
    {
        public DataSet cmdRun(string sql)
        {
            return getDataSet(sql);
        }

        /// <summary>
        /// Adds to each bill (BillmastId) of the first table the column costColumn: what the goods its lines sold
        /// cost, each line's quantity at the item's average purchase cost (ActualCost) at the bill's date and location.
        /// </summary>
        public DataSet fillCostValue(DataSet ds, string costColumn)
        {
            DataTable table = ds.Tables[0];
            table.Columns.Add(costColumn, typeof(decimal));
            foreach (DataRow row in table.Rows)
            {
                string cost = getString("SELECT coalesce(SUM(BillDet.SalesQty * ActualCost(BillDet.ItmastId, Billmast.Dt, Billmast.LocId)), 0)"
                    + " FROM BillDet JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId WHERE BillDet.R = 0 AND BillDet.BillMastId = "
                    + quote(row["BillmastId"].ToString()));
                row[costColumn] = decimal.Round(decimal.Parse(cost), 2);
            }
            return ds;
        }

        /// <summary>
        /// The live lines of the live bills that meet the condition, with their items.
        /// </summary>
        public DataSet getBillDetByCondi(string condi)
        {
            return getDataSet("SELECT BillDet.*, Billmast.BillNo, Billmast.AcmastId AS PartyAcmastId, Billmast.AcSubId, ItAll.ItName, ItAll.CitCode"
                + " FROM BillDet JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId LEFT JOIN ItAll ON ItAll.ItmastId = BillDet.ItmastId"
                + " WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0 AND " + condi + " ORDER BY Billmast.Dt, Billmast.BillNo, BillDet.BillDetId");
        }

        /// <summary>
        /// How many items (ItemCount) and lines (LineCount) the live bill lines of the condition hold.
        /// </summary>
        public DataSet getBillDetItemCountByCondi(string condi)
        {
            return getDataSet("SELECT COUNT(DISTINCT BillDet.ItmastId) AS ItemCount, COUNT(*) AS LineCount FROM BillDet"
                + " JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0 AND " + condi);
        }

        /// <summary>
        /// Adds to each party (acsubid) of the first table what it sold to us up to the date: the quantity and the amount
        /// of its live purchase lines (those that brought stock in).
        /// </summary>
        public DataSet fillDSAsonDtPartyWisePurchase(DataSet ds, string strToDate, string endDtQtyColumnName, string endDtAmtColumnName)
        {
            DataTable table = ds.Tables[0];
            table.Columns.Add(endDtQtyColumnName, typeof(decimal));
            table.Columns.Add(endDtAmtColumnName, typeof(decimal));
            foreach (DataRow row in table.Rows)
            {
                DataRow sum = getDataSet("SELECT coalesce(SUM(BillDet.PurchQty), 0), coalesce(SUM(BillDet.Dr - BillDet.Cr), 0) FROM BillDet"
                    + " JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0"
                    + " AND BillDet.PurchQty > 0 AND Billmast.AcSubId = " + quote(row["acsubid"].ToString()) + " AND Billmast.Dt <= " + quote(strToDate)).Tables[0].Rows[0];
                row[endDtQtyColumnName] = sum[0];
                row[endDtAmtColumnName] = sum[1];
            }
            return ds;
        }
    }
}
