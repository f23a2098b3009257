using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the stock. Accounted stock is what the live bills moved (BillSum); physical stock is what the
    /// goods references moved (ItRefDet), in trade or job work; unrealised stock is what moved physically and
    /// is not billed yet, and current stock is the accounted and the unrealised together.
    /// Each source is a table or a derived table named as the callers' conditions name it (BillSum, ItRefDet).
    /// A location or section that is '' or #ALL stands for all of them.
    /// </summary>
    public class StockDB : DataBase
    {
        /// <summary>
        /// The accounted source has no derived table, so alias() returns the whole string, BillSum.
        /// </summary>
        private const string AC = "BillSum";
        /// <summary>
        /// Only the ItRefDet rows with R and T at 0 and WorkId #T; the outer name ItRefDet is what
        /// alias() returns and what the callers' conditions use.
        /// </summary>
        private const string PHY = "(SELECT * FROM ItRefDet WHERE R = 0 AND T = 0 AND WorkId = '#T') ItRefDet";
        /// <summary>
        /// The same rows as PHY but with WorkId #J, under the same name ItRefDet so that every
        /// condition written for PHY also works here.
        /// </summary>
        private const string JOB = "(SELECT * FROM ItRefDet WHERE R = 0 AND T = 0 AND WorkId = '#J') ItRefDet";
        /// <summary>
        /// The physical rows whose reference master has no BillMastId, that is, movements with no
        /// bill behind them yet. The outer name stays ItRefDet.
        /// </summary>
        private const string UNREAL = "(SELECT ItRefDet.* FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
            + " WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#T' AND ItRefMast.BillMastId IS NULL) ItRefDet";
        /// <summary>
        /// Both halves of CUR select these columns in this order, so a column added here reaches
        /// both sides of the UNION.
        /// </summary>
        private const string QTYS = "ItmastId, Dt, LocId, SecId, PurchQty, SalesQty, MPurchQty, MSalesQty, TPurchQty, TSalesQty";
        /// <summary>
        /// UNION ALL keeps two identical rows from the two sources, so each still counts once in
        /// the sums. The name BillSum lets alias() and the callers' BillSum conditions work on it.
        /// </summary>
        private const string CUR = "(SELECT " + QTYS + " FROM BillSum UNION ALL SELECT " + QTYS + " FROM " + UNREAL + ") BillSum";
        /// <summary>
        /// Cast so the Rate column is numeric, like the rate columns of the priced queries, and not
        /// an integer.
        /// </summary>
        private const string ZERO = "CAST(0 AS numeric) AS Rate";

        /// <summary>
        /// The bill lines with their bill, item, location and voucher type.
        /// </summary>
        private const string BILLS = " FROM BillDet INNER JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId"
            + " INNER JOIN ItAll ON ItAll.ItmastId = BillDet.ItmastId INNER JOIN ItMast ON ItMast.ItmastId = BillDet.ItmastId"
            + " LEFT JOIN LocSec ON LocSec.LocSecId = Billmast.LocId"
            + " LEFT JOIN VoucherBillTypeGrp ON VoucherBillTypeGrp.VoucherBillTypeId = BillDet.VcTypeId"
            + " WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0";

        /// <summary>
        /// The name of a source: the last word of a derived table.
        /// </summary>
        private static string alias(string src)
        {
            // Everything after the last space: "(... ) ItRefDet" gives ItRefDet. With no space,
            // LastIndexOf gives -1, so "BillSum" is returned whole.
            return src.Substring(src.LastIndexOf(' ') + 1);
        }

        protected static string at(string src, string locID)
        {
            // Matches every row when locID is '' or #ALL, else only the rows whose LocId equals
            // it. For example, '#ALL' IN ('', '#ALL', x) is always true.
            return quote(locID) + " IN ('', '#ALL', " + alias(src) + ".LocId)";
        }

        /// <summary>
        /// What a row of a moved in less what it moved out, in the unit (blank, M or T), an empty quantity as 0.
        /// </summary>
        private static string net(string a, string unit)
        {
            // isnull keeps a row with one side empty in the sum. PurchQty 5 with SalesQty empty
            // nets 5, not null.
            return "isnull(" + a + "." + unit + "PurchQty, 0) - isnull(" + a + "." + unit + "SalesQty, 0)";
        }

        private static string bal(string src)
        {
            string a = alias(src);
            // randd turns these into ClQty, ClMQty and ClTQty by replacing "AS Bal", so the
            // aliases must keep that prefix.
            return "SUM(" + net(a, "") + ") AS BalQty, SUM(" + net(a, "M") + ") AS BalMQty, SUM(" + net(a, "T") + ") AS BalTQty";
        }

        private static string sums(string src)
        {
            string a = alias(src);
            return "SUM(" + a + ".PurchQty) AS PurchQty, SUM(" + a + ".SalesQty) AS SalesQty, SUM(" + a + ".MPurchQty) AS MPurchQty, SUM("
                + a + ".MSalesQty) AS MSalesQty, SUM(" + a + ".TPurchQty) AS TPurchQty, SUM(" + a + ".TSalesQty) AS TSalesQty";
        }

        /// <summary>
        /// The rows of src with their items and locations; the accounted stock's rows are also named
        /// ItRefDet, as the final accounts' conditions name them.
        /// </summary>
        private static string from(string src)
        {
            string a = alias(src);
            // The lateral subquery has no FROM, so it gives exactly one row per BillSum row. The
            // row count is unchanged, and conditions naming ItRefDet.LocId or ItRefDet.SecId then
            // also work on the accounted stock.
            return " FROM " + src + (src == AC ? " CROSS JOIN LATERAL (SELECT BillSum.LocId, BillSum.SecId) ItRefDet" : string.Empty)
                + " INNER JOIN ItAll ON ItAll.ItmastId = " + a + ".ItmastId INNER JOIN ItMast ON ItMast.ItmastId = "
                + a + ".ItmastId LEFT JOIN LocSec ON LocSec.LocSecId = " + a + ".LocId";
        }

        private static string locWise(string src, string fields)
        {
            // Put in front of both the field list and the group list so the two stay in step;
            // LocId must be grouped because it is selected.
            return alias(src) + ".LocId, " + fields;
        }

        protected decimal getDecimal(string sql)
        {
            string value = getString(sql);
            // An empty result reads as 0. Any other text goes through decimal.Parse in the current
            // culture and throws when it is not a number.
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        /// <summary>
        /// Per item and the fields, its balance as on dtAsOn of the movements of src that meet strCondi,
        /// with its stock count, metres a piece, and the rate columns given.
        /// </summary>
        private DataSet stock(string src, string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string rate)
        {
            string a = alias(src);
            // The statement is grouped, so every column of strFieldlist that is not aggregated
            // must appear in strGroupBy. The rate must be an aggregate, a constant or a function
            // of ItmastId. The date bound is inclusive.
            return getDataSet("SELECT " + a + ".ItmastId, " + strFieldlist + ", ItAll.StockCount, ItAll.PipeMtr, " + bal(src) + ", " + rate
                + from(src) + " WHERE " + a + ".Dt <= " + quote(dtAsOn) + " AND " + strCondi
                + " GROUP BY " + a + ".ItmastId, ItAll.StockCount, ItAll.PipeMtr, " + strGroupBy + " ORDER BY " + strOrderBy);
        }

        private static string priceRate(string src, string priceListId, string dt, string name)
        {
            // Uses alias.ItmastId, which every grouped query here groups by, so the call is
            // allowed in the grouped SELECT.
            return "PriceListRate(" + alias(src) + ".ItmastId, " + quote(priceListId) + ", " + quote(dt) + ") AS " + name;
        }

        /// <summary>
        /// The totals of an item's movements in src at a location between two dates (either may be empty),
        /// per the groupBy column when one is given.
        /// </summary>
        private DataSet totals(string src, string itmastID, string locID, string fromDt, string toDt, string groupBy)
        {
            string a = alias(src);
            // This reads src itself and not from(src), so no item or location tables are joined.
            // With a null groupBy the result is one row of totals over all matching movements.
            string sql = "SELECT " + (groupBy == null ? string.Empty : groupBy + ", ") + sums(src) + ", " + bal(src) + " FROM " + src
                + " WHERE " + a + ".ItmastId = " + quote(itmastID) + " AND " + at(src, locID);
            // An empty or null date leaves that end of the period open. Both bounds are inclusive.
            if (!string.IsNullOrEmpty(fromDt))
            {
                sql += " AND " + a + ".Dt >= " + quote(fromDt);
            }
            if (!string.IsNullOrEmpty(toDt))
            {
                sql += " AND " + a + ".Dt <= " + quote(toDt);
            }
            // The groupBy column is selected, grouped and ordered by, one row per value, for
            // example per BillSum.Dt for a day-wise listing.
            return getDataSet(groupBy == null ? sql : sql + " GROUP BY " + groupBy + " ORDER BY " + groupBy);
        }

        /// <summary>
        /// Per item: the opening balance before the from date, what came in and went out till the to date, and the closing balance.
        /// </summary>
        private DataSet randd(string src, string fieldList, string condition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            string a = alias(src);
            // Movements before the from date make up the opening balance, and those from it on
            // make up the in and out. With the WHERE bound to the to date, the closing equals
            // opening plus in less out. For example, opening 10, in 5 and out 3 close at 12.
            string before = "CASE WHEN " + a + ".Dt < " + quote(strFromDate) + " THEN ";
            string within = "CASE WHEN " + a + ".Dt >= " + quote(strFromDate) + " THEN ";
            string sql = "SELECT " + a + ".ItmastId, " + fieldList
                + ", SUM(" + before + net(a, "") + " ELSE 0 END) AS OpQty, SUM(" + before + net(a, "M") + " ELSE 0 END) AS OpMQty"
                + ", SUM(" + before + net(a, "T") + " ELSE 0 END) AS OpTQty"
                + ", SUM(" + within + a + ".PurchQty ELSE 0 END) AS PurchQty, SUM(" + within + a + ".SalesQty ELSE 0 END) AS SalesQty"
                + ", SUM(" + within + a + ".MPurchQty ELSE 0 END) AS MPurchQty, SUM(" + within + a + ".MSalesQty ELSE 0 END) AS MSalesQty"
                + ", SUM(" + within + a + ".TPurchQty ELSE 0 END) AS TPurchQty, SUM(" + within + a + ".TSalesQty ELSE 0 END) AS TSalesQty"
                + ", " + bal(src).Replace("AS Bal", "AS Cl")
                + from(src) + " WHERE " + a + ".Dt <= " + quote(strToDate) + " AND " + at(src, strLocId) + " AND " + condition
                + " GROUP BY " + a + ".ItmastId, " + groupString;
            // The having condition may name the aggregate columns, for example ClQty <> 0 written
            // as its SUM; it is left out when empty or null.
            if (!string.IsNullOrEmpty(havstring))
            {
                sql += " HAVING " + havstring;
            }
            return getDataSet(sql + " ORDER BY " + orderString);
        }

        /// <summary>
        /// Per base reference (track number) and item, the balance as on a date of the movements of src that meet the condition.
        /// </summary>
        private DataSet refQty(string src, string asondate, string condition, string orderString)
        {
            // LEFT JOIN keeps references with no base row; they show with an empty track number
            // and party. HAVING drops a reference and item whose plain balance is 0, even when its
            // M or T balance is not.
            return getDataSet("SELECT ItRefMast.ItRefBaseId, Base.TrackNo, Base.AcmastId, Base.AcSubId, ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode,"
                + " ItRefDet.LocId, " + bal(src) + from(src) + " INNER JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " LEFT JOIN ItRefMast Base ON Base.ItRefMastId = ItRefMast.ItRefBaseId"
                + " WHERE " + (asondate == null ? string.Empty : "ItRefDet.Dt <= " + quote(asondate) + " AND ") + condition
                + " GROUP BY ItRefMast.ItRefBaseId, Base.TrackNo, Base.AcmastId, Base.AcSubId, ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode, ItRefDet.LocId"
                + " HAVING SUM(isnull(ItRefDet.PurchQty, 0) - isnull(ItRefDet.SalesQty, 0)) <> 0 ORDER BY " + orderString);
        }

        /// <summary>
        /// Per item, the balance of the physical stock (a date of null: to date).
        /// </summary>
        private DataSet refQtyByIt(string asondate, string condition)
        {
            // Unlike refQty there is no HAVING, so items with a balance of 0 are kept.
            return getDataSet("SELECT ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode, " + bal(PHY) + from(PHY)
                + " WHERE " + (asondate == null ? string.Empty : "ItRefDet.Dt <= " + quote(asondate) + " AND ") + condition
                + " GROUP BY ItRefDet.ItmastId, ItAll.ItName, ItAll.CitCode ORDER BY ItAll.ItName");
        }

        /// <summary>
        /// Sets the column (added when missing) of each row of the first table to the rate of its item.
        /// </summary>
        private DataSet fillRate(DataSet ds, string columnName, string rate)
        {
            DataTable table = ds.Tables[0];
            // The column is typed decimal only when it is added here; an existing column keeps its
            // own type.
            if (!table.Columns.Contains(columnName))
            {
                table.Columns.Add(columnName, typeof(decimal));
            }
            foreach (DataRow row in table.Rows)
            {
                // One query per row. rate is a format string whose {0} takes the quoted ItmastId,
                // so any other brace in it must be doubled. The table must have an ItmastId
                // column.
                row[columnName] = getDecimal("SELECT " + string.Format(rate, quote(row["ItmastId"].ToString())));
            }
            return ds;
        }

        public DataSet cmdRun(string sql)
        {
            return getDataSet(sql);
        }

        public DataSet GetAccountedQty(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, ZERO);
        }

        public DataSet GetAccountedQtyLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            return stock(AC, strCondi, locWise(AC, strFieldlist), locWise(AC, strGroupBy), strOrderBy, dtAsOn, ZERO);
        }

        public DataSet GetAccountedQtyLocWise(string strCondi, string strOrderBy, string dtAsOn)
        {
            return GetAccountedQtyLocWise(strCondi, "ItAll.ItName, ItAll.CitCode", "ItAll.ItName, ItAll.CitCode", strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Every item, those with no movement meeting the condition at a balance of 0.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithZeroStock(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            // The conditions sit in the ON of the LEFT JOIN and not in the WHERE, so an item with
            // no matching movement still gives a row, with an empty LocId and balances of 0 (0 - 0
            // over its null row). They may name BillSum, ItAll and ItMast but not LocSec, which is
            // joined later. Only items of ItAll.Type 2 are listed.
            return getDataSet("SELECT ItAll.ItmastId, BillSum.LocId, " + strFieldlist + ", ItAll.StockCount, ItAll.PipeMtr, " + bal(AC)
                + " FROM ItAll INNER JOIN ItMast ON ItMast.ItmastId = ItAll.ItmastId LEFT JOIN BillSum ON BillSum.ItmastId = ItAll.ItmastId"
                + " AND BillSum.Dt <= " + quote(dtAsOn) + " AND " + strCondi + " LEFT JOIN LocSec ON LocSec.LocSecId = BillSum.LocId"
                + " WHERE ItAll.Type = 2 GROUP BY ItAll.ItmastId, BillSum.LocId, ItAll.StockCount, ItAll.PipeMtr, " + strGroupBy + " ORDER BY " + strOrderBy);
        }

        public DataSet GetAccountedQtyPriceRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, priceRate(AC, strPriceListId, dtAsOn, "Rate"));
        }

        public DataSet GetAccountedQtyLocWiseWithPriceRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            return GetAccountedQtyPriceRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId);
        }

        /// <summary>
        /// With the price list (or #IPR, #ISR, #LC, #LPC) each item is valued by, and a rate of 0 for the caller to set.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithMasterCostMethod(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            // Added to both lists because the column is selected ungrouped.
            return stock(AC, strCondi, strFieldlist + ", ItAll.PriceListId", strGroupBy + ", ItAll.PriceListId", strOrderBy, dtAsOn, ZERO);
        }

        public DataSet GetAccountedQtyLocWiseWithMasterPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            // max() because PurchRate is not in the group list; it is one value per item, since
            // ItAll is joined on the item.
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, "max(ItAll.PurchRate) AS Rate");
        }

        public DataSet GetAccountedQtyLocWiseWithMasterSaleRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, "max(ItAll.SaleRate) AS Rate");
        }

        public DataSet GetAccountedQtyLocWiseWithLastPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            // Passes an empty location and section.
            return GetAccountedQtyLocWiseWithLastPurchRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, string.Empty, string.Empty);
        }

        /// <summary>
        /// Valued at the rate of the last purchase till the date at the location and section.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithLastPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strLocId, string strSecID)
        {
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn,
                "LastPurchRate(BillSum.ItmastId, " + quote(dtAsOn) + ", " + quote(strLocId) + ", " + quote(strSecID) + ") AS Rate");
        }

        /// <summary>
        /// Valued at the landed cost (amount over quantity) of the last purchase.
        /// </summary>
        public DataSet getStockSttLandedCost(string strCondistrig, string strFieldList, string strToDt, string strLocId, string strSecId)
        {
            // The one list is used as the fields, the grouping and the order alike.
            return stock(AC, strCondistrig, strFieldList, strFieldList, strFieldList, strToDt,
                "LandedRate(BillSum.ItmastId, " + quote(strToDt) + ", " + quote(strLocId) + ", " + quote(strSecId) + ") AS Rate");
        }

        /// <summary>
        /// Valued at the price list's rate of the date (ActRate) and of the old price date (LastRate).
        /// </summary>
        public DataSet GetAppreciatedStock(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId, string OldPriceDT)
        {
            return stock(AC, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn,
                priceRate(AC, strPriceListId, dtAsOn, "ActRate") + ", " + priceRate(AC, strPriceListId, OldPriceDT, "LastRate"));
        }

        public decimal GetItemMastPurchaseRate(string itmastId)
        {
            return getDecimal("SELECT PurchRate FROM Itmast WHERE ItmastId = " + quote(itmastId));
        }

        public decimal GetItemMastSaleRate(string itmastId)
        {
            return getDecimal("SELECT SaleRate FROM Itmast WHERE ItmastId = " + quote(itmastId));
        }

        public decimal GetLandedItemRate(string itmastId, string dtAsOn, string strLocId, string strSecID)
        {
            return getDecimal("SELECT LandedRate(" + quote(itmastId) + ", " + quote(dtAsOn) + ", " + quote(strLocId) + ", " + quote(strSecID) + ")");
        }

        public decimal GetLastPurchaseRate(string itmastId, string dtAsOn, string strLocId, string strSecID)
        {
            return getDecimal("SELECT LastPurchRate(" + quote(itmastId) + ", " + quote(dtAsOn) + ", " + quote(strLocId) + ", " + quote(strSecID) + ")");
        }

        public decimal GetPriceListRate(string itmastId, string dtAsOn, string priceListId)
        {
            return getDecimal("SELECT PriceListRate(" + quote(itmastId) + ", " + quote(priceListId) + ", " + quote(dtAsOn) + ")");
        }

        /// <summary>
        /// The average cost of the item's purchases till the date at the location.
        /// </summary>
        public decimal getActualCostByItMastID(string itMastID, string toDate, string locID)
        {
            return getDecimal("SELECT ActualCost(" + quote(itMastID) + ", " + quote(toDate) + ", " + quote(locID) + ")");
        }

        public decimal getLastPurchaseCostByItMastID(string itmastID, string toDate, string locID)
        {
            // An empty section is passed with the location.
            return GetLastPurchaseRate(itmastID, toDate, locID, string.Empty);
        }

        public DataSet fillLastValue(DataSet ds, string columnName, string AsonDt)
        {
            // The location and section are passed as ''.
            return fillRate(ds, columnName, "LastPurchRate({0}, " + quote(AsonDt) + ", '', '')");
        }

        public DataSet fillPriceListValue(DataSet ds, string strPriceListId, string columnName, string AsonDt)
        {
            return fillRate(ds, columnName, "PriceListRate({0}, " + quote(strPriceListId) + ", " + quote(AsonDt) + ")");
        }

        /// <summary>
        /// The stock values entered by hand for each stock account on the last date till clDate.
        /// </summary>
        public DataSet manualStockValue(string StockCondi, string clDate)
        {
            // StockCondi is applied twice: inside, to find each account's last date up to clDate,
            // and outside, so that only the rows meeting it on that date are summed. For example,
            // 100 on day 1, then 70 and 30 on day 5 give 100.
            return getDataSet("SELECT StockTrDet.AcmastId, SUM(StockTrDet.Amount) AS Amount FROM StockTrDet"
                + " INNER JOIN (SELECT StockTrDet.AcmastId, max(StockTrDet.Dt) AS Dt FROM StockTrDet WHERE StockTrDet.Dt <= " + quote(clDate) + " AND " + StockCondi
                + " GROUP BY StockTrDet.AcmastId) LastDt ON LastDt.AcmastId = StockTrDet.AcmastId AND LastDt.Dt = StockTrDet.Dt WHERE " + StockCondi
                + " GROUP BY StockTrDet.AcmastId");
        }

        public DataSet GetPhisicalStockLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            return stock(PHY, strCondi, locWise(PHY, strFieldlist), locWise(PHY, strGroupBy), strOrderBy, dtAsOn, ZERO);
        }

        public DataSet GetPhysicalStockWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceLsitId)
        {
            return stock(PHY, strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, priceRate(PHY, strPriceLsitId, dtAsOn, "Rate"));
        }

        public DataSet GetPhysicalStockLocWiseWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            return stock(PHY, strCondi, locWise(PHY, strFieldlist), locWise(PHY, strGroupBy), strOrderBy, dtAsOn, priceRate(PHY, strPriceListId, dtAsOn, "Rate"));
        }

        /// <summary>
        /// The job work stock per location and job worker (AcSubId).
        /// </summary>
        public DataSet GetJobWorkStockLocWiseWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            // AcSubId is put in front of both lists, after LocId is added, so the two stay in
            // step.
            return stock(JOB, strCondi, "ItRefDet.AcSubId, " + locWise(JOB, strFieldlist), "ItRefDet.AcSubId, " + locWise(JOB, strGroupBy),
                strOrderBy, dtAsOn, priceRate(JOB, strPriceListId, dtAsOn, "Rate"));
        }

        /// <summary>
        /// What is left of each supplier's references (AcmastId, AcSubId of the base reference).
        /// </summary>
        public DataSet GetSupplierWiseStock(string strCondi, string strAsOnDate)
        {
            return refQty(PHY, strAsOnDate, strCondi, "Base.AcmastId, Base.AcSubId, ItAll.ItName");
        }

        public DataSet getUnRealizedStockLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            return stock(UNREAL, strCondi, locWise(UNREAL, strFieldlist), locWise(UNREAL, strGroupBy), strOrderBy, dtAsOn, ZERO);
        }

        /// <summary>
        /// Sets the column (added when missing) of each row of the first table to the unrealised quantity of its item.
        /// </summary>
        public DataSet FillUnRealizedStock(DataSet ds, string strFieldName)
        {
            // {0} is the quoted ItmastId; an item with no unrealised rows reads as 0.
            return fillRate(ds, strFieldName, "(SELECT SUM(PurchQty - SalesQty) FROM " + UNREAL + " WHERE ItmastId = {0})");
        }

        /// <summary>
        /// Per item: its physical opening, in, out and closing quantities over the period.
        /// </summary>
        public DataSet getStockVerification(string strCondi, string strFromDt, string strToDt)
        {
            // The location is passed as '', so every location counts, and there is no having
            // condition.
            return randd(PHY, "ItAll.ItName, ItAll.CitCode", strCondi, "ItAll.ItName, ItAll.CitCode", null, "ItAll.ItName", string.Empty, strFromDt, strToDt);
        }

        public DataSet getAcStockRanddWithOpCl(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            // The three conditions are joined with AND, so each must be a full condition; pass 1=1
            // for none.
            return randd(AC, fieldList, itemCondition + " AND " + locCondition + " AND " + otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate);
        }

        public DataSet getPhyStockRanddWithOpCl(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            return randd(PHY, fieldList, itemCondition + " AND " + locCondition + " AND " + otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate);
        }

        public DataSet getRefQty(string asondate, string condistring, string orderstring)
        {
            return refQty(PHY, asondate, condistring, orderstring);
        }

        public DataSet getRefQtyByItmastID(string itmastID, string asondate, string locID)
        {
            // The rows are ordered by track number of the base reference.
            return getRefQty(asondate, "ItRefDet.ItmastId = " + quote(itmastID) + " AND " + at(PHY, locID), "Base.TrackNo");
        }

        public DataSet getRefQtyGroupbyIt(string asondate, string condistring)
        {
            return refQtyByIt(asondate, condistring);
        }

        public DataSet getCurRefQtyGroupbyIt(string condistring)
        {
            // A null date leaves out the date bound, so every movement counts.
            return refQtyByIt(null, condistring);
        }

        /// <summary>
        /// Per base reference (track number, party) and item, what moved physically and is not billed yet (a date of null: to date).
        /// </summary>
        public DataSet getUnRealizedRefQty(string asondate, string condistring)
        {
            return refQty(UNREAL, asondate, condistring, "Base.AcmastId, Base.AcSubId, Base.TrackNo");
        }

        public DataSet getRefJobQty(string asondate, string condistring, string orderstring)
        {
            return refQty(JOB, asondate, condistring, orderstring);
        }

        public DataSet getRefJobQtyByItmastID(string itmastID, string asondate, string locID)
        {
            return getRefJobQty(asondate, "ItRefDet.ItmastId = " + quote(itmastID) + " AND " + at(JOB, locID), "Base.TrackNo");
        }

        public DataSet getPhysicalStock(string itmastID, string locID, string toDate)
        {
            return totals(PHY, itmastID, locID, null, toDate, null);
        }

        public DataSet getAccountingStock(string itmastID, string locID, string toDate)
        {
            return totals(AC, itmastID, locID, null, toDate, null);
        }

        public DataSet getCurrentStock(string itmastID, string locID, string toDate)
        {
            return totals(CUR, itmastID, locID, null, toDate, null);
        }

        public DataSet getUnRealisedStock(string itmastID, string locID, string toDate)
        {
            return totals(UNREAL, itmastID, locID, null, toDate, null);
        }

        public DataSet getMonthwiseRefStock(string itmastID, string locID, string fromDt, string toDt)
        {
            return totals(PHY, itmastID, locID, fromDt, toDt, null);
        }

        public DataSet getMonthwiseAcStock(string itmastID, string locID, string fromDt, string toDt)
        {
            return totals(AC, itmastID, locID, fromDt, toDt, null);
        }

        public DataSet getDayWiseAcStock(string itmastID, string locID, string fromDt, string toDt)
        {
            return totals(AC, itmastID, locID, fromDt, toDt, "BillSum.Dt");
        }

        /// <summary>
        /// The item's bill lines over the period at the location.
        /// </summary>
        public DataSet getItLedger(string itmastID, string locID, string fromDt, string toDt)
        {
            // BETWEEN includes both dates. Rows of one date come in TNo order.
            return getDataSet("SELECT BillSum.* FROM BillSum WHERE BillSum.ItmastId = " + quote(itmastID) + " AND " + at(AC, locID)
                + " AND BillSum.Dt BETWEEN " + quote(fromDt) + " AND " + quote(toDt) + " ORDER BY BillSum.Dt, BillSum.TNo");
        }

        /// <summary>
        /// The item's physical movements over the period at the location, of one base reference ('' for all).
        /// </summary>
        public DataSet getItRefLedger(string itmastID, string locID, string fromDt, string toDt, string strItRefBaseID)
        {
            // A base ID of '' matches every reference; any other value matches only the references
            // with that base.
            return refLedger(false, "ItRefDet.ItmastId = " + quote(itmastID) + " AND " + at(PHY, locID) + " AND " + quote(strItRefBaseID)
                + " IN ('', ItRefMast.ItRefBaseId)", fromDt, toDt);
        }

        /// <summary>
        /// The physical (or job work) movements over the period that meet the condition.
        /// </summary>
        protected DataSet refLedger(bool jobWork, string condition, string fromDt, string toDt)
        {
            // Both dates are inclusive. The rows are ordered by date and then by the reference
            // master's TNo.
            return getDataSet("SELECT ItRefDet.*, ItRefMast.TrackNo, ItRefMast.ItRefBaseId, ItRefMast.PartyBillNo, ItRefMast.AcmastId FROM " + (jobWork ? JOB : PHY)
                + " INNER JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId WHERE " + condition
                + " AND ItRefDet.Dt BETWEEN " + quote(fromDt) + " AND " + quote(toDt) + " ORDER BY ItRefDet.Dt, ItRefMast.TNo");
        }

        /// <summary>
        /// Per item and group, what came in and went out over the period and at what amounts.
        /// </summary>
        public DataSet getItInAndOut(string fieldList, string itemCondition, string locCondition, string strInvCondi, string groupString, string orderString, string strFromDate, string strToDate)
        {
            return getItInAndOutTrade(fieldList, itemCondition, locCondition, strInvCondi, groupString, orderString, strFromDate, strToDate);
        }

        /// <summary>
        /// Per item and group, what came in and went out over the period and at what amounts.
        /// </summary>
        public DataSet getItInAndOutTrade(string fieldList, string itemCondition, string locCondition, string strInvCondi, string groupString, string orderString, string strFromDate, string strToDate)
        {
            // BILLS ends in its WHERE, so the conditions are added with AND. A line counts in
            // InAmount when its PurchQty is not 0 and in OutAmount when its SalesQty is not 0. A
            // line with both counts in both, and an empty quantity counts in neither.
            return getDataSet("SELECT BillDet.ItmastId, " + fieldList + ", SUM(BillDet.PurchQty) AS InQty, SUM(BillDet.SalesQty) AS OutQty,"
                + " SUM(BillDet.MPurchQty) AS InMQty, SUM(BillDet.MSalesQty) AS OutMQty, SUM(BillDet.TPurchQty) AS InTQty, SUM(BillDet.TSalesQty) AS OutTQty,"
                + " SUM(CASE WHEN BillDet.PurchQty <> 0 THEN BillDet.Amount ELSE 0 END) AS InAmount,"
                + " SUM(CASE WHEN BillDet.SalesQty <> 0 THEN BillDet.Amount ELSE 0 END) AS OutAmount" + BILLS
                + " AND Billmast.Dt BETWEEN " + quote(strFromDate) + " AND " + quote(strToDate)
                + " AND " + itemCondition + " AND " + locCondition + " AND " + strInvCondi
                + " GROUP BY BillDet.ItmastId, " + groupString + " ORDER BY " + orderString);
        }

        public DataSet getItInAndOutTradeDetail(string strCondi, string strFromDate, string strToDate)
        {
            // One row per bill line over the inclusive period, in date and bill TNo order.
            return getDataSet("SELECT Billmast.BillmastId, Billmast.Dt, Billmast.BillNo, Billmast.VcTypeId, Billmast.AcmastId, Billmast.AcSubId,"
                + " BillDet.ItmastId, ItAll.ItName, ItAll.CitCode, BillDet.PurchQty, BillDet.SalesQty, BillDet.Rate, BillDet.Amount" + BILLS
                + " AND Billmast.Dt BETWEEN " + quote(strFromDate) + " AND " + quote(strToDate) + " AND " + strCondi
                + " ORDER BY Billmast.Dt, Billmast.TNo");
        }
    }
}
