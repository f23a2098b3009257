/*
 * Serves stock quantities and stock values for items, mostly by creating a new StockDB for each
 * call and passing the caller's condition, field, grouping, ordering and date strings to it
 * unchanged, then returning its DataSet. Several methods then add computed DataColumns to
 * Tables[0]: createMRateColumn divides a rate by PipeMtr, and createAmountColumn multiplies a
 * balance quantity by Rate. The stock-ledger methods build their own SQL text, joining an
 * opening-balance subquery to the period's transactions, and run it through StockDB.cmdRun.
 * getAcOpStock and getAcClStock pick a valuation source from a price id. getItOpAndClStock merges
 * opening and closing valuations onto an item list by ITMASTID, and the getItInAndOut...WithOpCl
 * methods then add the period's movements to that result.
 */
using System;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
    /// <summary>
    /// Holds no fields, so instances carry no state between calls. The only shared inputs are the
    /// static Common.Settings values that some overloads read for defaults.
    /// </summary>
    public class Stock
    {

        public Stock()
        {
        }

        /// <summary>
        /// Passes all five arguments unchanged to StockDB.GetAccountedQty and returns its DataSet
        /// without further processing.
        /// </summary>
        public DataSet GetAccountedQty(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQty(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Same as GetAccountedQty, but calls the StockDB location-wise query. A three-argument
        /// overload further down takes only a condition, an order and a date.
        /// </summary>
        public DataSet GetAccountedQtyLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWise(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// The result's Tables[0] must contain Rate and PipeMtr columns, because createMRateColumn
        /// builds an expression over both.
        /// </summary>
        public DataSet GetPhysicalStockWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceLsitId)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetPhysicalStockWithPriceValue(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceLsitId);

            // Adds ActMRate as Rate / PipeMtr, computed per row by the DataTable. For example,
            // Rate 120 and PipeMtr 6 give 20. Adding it a second time to the same table would
            // throw, because the column name already exists.
            createMRateColumn(ds.Tables[0], "Rate", "ActMRate");
            return ds;
        }

        /// <summary>
        /// Passes the condition and as-on date straight to StockDB and adds no columns.
        /// </summary>
        public DataSet GetSupplierWiseStock(string strCondi, string strAsOnDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetSupplierWiseStock(strCondi, strAsOnDate);
        }

        /// <summary>
        /// Passes the arguments unchanged to StockDB. Whatever rows the "WithZeroStock" query adds
        /// come entirely from StockDB.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithZeroStock(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWiseWithZeroStock(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Plain pass-through to StockDB.GetPhisicalStockLocWise.
        /// </summary>
        public DataSet GetPhisicalStockLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetPhisicalStockLocWise(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);

        }

        /// <summary>
        /// Passes a condition and a from/to range to StockDB.getStockVerification.
        /// </summary>
        public DataSet getStockVerification(string strCondi, string strFromDt, string strToDt)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getStockVerification(strCondi, strFromDt, strToDt);
        }

        /// <summary>
        /// Three-argument overload. It has no field list and no group-by, and maps to the matching
        /// StockDB overload rather than the five-argument one.
        /// </summary>
        public DataSet GetAccountedQtyLocWise(string strCondi, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWise(strCondi, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// StockDB fills the column named by columnName in ds, and the DataSet it returns replaces
        /// ds. LastMRate is then derived from that column divided by PipeMtr.
        /// </summary>
        public DataSet fillLastValue(DataSet ds, string columnName, string AsonDt)
        {
            StockDB objStockDB = new StockDB();
            ds = objStockDB.fillLastValue(ds, columnName, AsonDt);
            // Uses columnName as the rate source, so LastMRate follows whatever column StockDB
            // filled. The table must not already have a LastMRate column, for example one added by
            // fillPriceListValue, or Columns.Add throws.
            createMRateColumn(ds.Tables[0], columnName, "LastMRate");
            return ds;
        }

        /// <summary>
        /// Same as fillLastValue, except the values come from the price list given by
        /// strPriceListId. It adds the same LastMRate column, so only one of these two methods can
        /// run on a given table.
        /// </summary>
        public DataSet fillPriceListValue(DataSet ds, string strPriceListId, string columnName, string AsonDt)
        {
            StockDB objStockDB = new StockDB();
            ds = objStockDB.fillPriceListValue(ds, strPriceListId, columnName, AsonDt);
            createMRateColumn(ds.Tables[0], columnName, "LastMRate");
            return ds;
        }

        /// <summary>
        /// Passes the item id, as-on date and location id straight to StockDB.
        /// </summary>
        public DataSet getRefQtyByItmastID(string itmastID, string asondate, string locID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getRefQtyByItmastID(itmastID, asondate, locID);
        }

        /// <summary>
        /// Passes the as-on date with a condition string and an order string to StockDB.
        /// </summary>
        public DataSet getRefQty(string asondate, string condistring, string orderstring)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getRefQty(asondate, condistring, orderstring);
        }

        /// <summary>
        /// Passes the as-on date and condition to StockDB's group-by-item query. No order string is
        /// taken.
        /// </summary>
        public DataSet getRefQtyGroupbyIt(string asondate, string condistring)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getRefQtyGroupbyIt(asondate, condistring);
        }

        /// <summary>
        /// Takes only a condition and no date. The date handling is left to
        /// StockDB.getCurRefQtyGroupbyIt.
        /// </summary>
        public DataSet getCurRefQtyGroupbyIt(string condistring)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getCurRefQtyGroupbyIt(condistring);
        }

        /// <summary>
        /// Pass-through for the job quantity query. The arguments mirror getRefQty.
        /// </summary>
        public DataSet getRefJobQty(string asondate, string condistring, string orderstring)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getRefJobQty(asondate, condistring, orderstring);
        }

        /// <summary>
        /// Per-item job quantity query. The arguments mirror getRefQtyByItmastID.
        /// </summary>
        public DataSet getRefJobQtyByItmastID(string itmastID, string asondate, string locID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getRefJobQtyByItmastID(itmastID, asondate, locID);
        }

        /// <summary>
        /// Uses Common.Settings.locationInfo.yearStartDt as the year-start date for the
        /// opening-balance functions. Call the eleven-argument overload to choose another year.
        /// </summary>
        public DataSet getAcStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            return getAcStockLedger(fieldList, itemCondition, locCondition, otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate, Common.Settings.locationInfo.yearStartDt);
        }
        /// <summary>
        /// Builds one SQL statement: a TOTOPBAL row for every ItAll item matching itemCondition,
        /// carrying its opening quantities, LEFT JOINed to the bill lines inside the date range.
        /// Each item therefore appears once per movement. An item with no movement still appears
        /// once, with null transaction columns. locCondition and otherCondition are joined with
        /// AND, so each must be a non-empty SQL predicate, for example 1=1.
        /// </summary>
        public DataSet getAcStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate, string strYrStartDt)
        {
            // Prefix for the database functions ClQty, ClMQty and ClTQty. It is read from Settings
            // on every call.
            string dbPfix = Settings.dbFuncPfix;

            // The opening balance is the closing balance of the day before strFromDate. A from
            // date on the 1st of a month gives the last day of the previous month. DateTime.Parse
            // uses the current culture and throws on text it cannot parse.
            DateTime oDt = DateTime.Parse(strFromDate);
            oDt = oDt.AddDays(-1);

            // The cleaned previous-day string is what gets quoted into the ClQty, ClMQty and
            // ClTQty calls below.
            string strOpDt = Utility.CleanDate(oDt.ToString());


            // The outer query sees item columns only through the TOTOPBAL alias, so any "itall" in
            // the order string is rewritten to that alias. For example, "ItAll.ItName" becomes
            // "TOTOPBAL.itname". Lowercasing first makes the replacement catch every casing, and
            // any other name that contains "itall" is rewritten too.
            orderString = orderString.ToLower();
            orderString = orderString.Replace("itall", "TOTOPBAL");

            // Only ItAll is in scope here, so fieldList must name ItAll columns. Each opening
            // function gets the item id, the previous-day date, the year start and strLocId. A
            // null result is turned into 0, so items with no history show OpQty 0 rather than
            // null.
            string totOpBal = "(SELECT ItAll.ItmastId,ItAll.ItAliasName,"
                            + fieldList + ",ISNULL(" + dbPfix + "ClQty(ItmastId,'" + strOpDt + "',"
                            + "'" + strYrStartDt + "',"
                            + "'" + strLocId + "' ),0) As OpQty,ISNULL(" + dbPfix + "ClMQty(ItmastId,'" + strOpDt + "',"
                            + "'" + strYrStartDt + "',"
                            + "'" + strLocId + "'),0) As OpMQty,ISNULL(" + dbPfix + "ClTQty(ItmastId,'" + strOpDt + "',"
                            + "'" + strYrStartDt + "',"
                            + "'" + strLocId + "'),0) As OpTQty FROM ItAll WHERE "
                            + itemCondition + ") AS TOTOPBAL ";

            // Splits Amount by direction. A line with PurchQty 5, SalesQty 0 and Amount 500 gives
            // PAmount 500 and SAmount 0. The joins bring LocSec, AccountMast and AcSub into scope,
            // so locCondition and otherCondition may refer to them. The date range is inclusive at
            // both ends.
            string totInOut = "(SELECT Billmast.Dt,Billmast.RefNo,Billmast.BillNo,Billmast.TNo,BillDet.ItmastId,"
                            + "BillDet.SalesQty,BillDet.PurchQty,BillDet.MPurchQty,BillDet.MSalesQty, BillDet.TsalesQty,"
                            + "BillDet.TpurchQty, BillDet.Rate,"
                            + "(CASE BillDet.PurchQty when 0 then 0.00 else BillDet.Amount END ) AS PAmount,"
                            + "(CASE BillDet.SalesQty when 0 then 0.00 else BillDet.Amount END ) AS SAmount "
                            + "FROM Billmast INNER JOIN BillDet ON Billmast.BillmastId = BillDet.BillMastId AND Billdet.R = 0 "
                            + "INNER JOIN BillAdd ON Billmast.BillmastId = BillAdd.BillmastId AND BillAdd.R = 0 "
                            + "INNER JOIN LocSec ON Billmast.LocId = LocSec.LocId AND LocSec.R = 0 "
                            + "LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId "
                            + "LEFT OUTER JOIN AcSub On Billmast.AcSubId = AcSub.AcMastId WHERE Billmast.R = 0 "
                            + "AND Billmast.T = 0 AND BillMast.Dt >='" + strFromDate + "' "
                            + "AND BillMast.Dt <='" + strToDate + "' "
                            + "AND " + locCondition + " AND " + otherCondition + " ) As TOTINOUT";

            // Rows are sorted by the caller's order and then by date and TNo, so each item's
            // movements come out in sequence after its opening columns.
            string strBillmast = "SELECT TOTOPBAL.*,TOTINOUT.Dt,TOTINOUT.RefNo,TOTINOUT.BillNo,TOTINOUT.TNo,TOTINOUT.SalesQty,"
                                + "TOTINOUT.PurchQty,TOTINOUT.MPurchQty,TOTINOUT.MSalesQty,TOTINOUT.TsalesQty,TOTINOUT.TpurchQty, "
                                + "TOTINOUT.Rate,TOTINOUT.PAmount,TOTINOUT.SAmount FROM " + totOpBal + " LEFT OUTER JOIN " + totInOut
                                + " ON TOTOPBAL.ItmastId = TOTINOUT.ItmastId ORDER BY "
                                + orderString + ",TOTINOUT.Dt,TOTINOUT.TNO";

            // The finished SQL text is run as one command, and the result comes back as a DataSet.
            StockDB objStockDB = new StockDB();
            return objStockDB.cmdRun(strBillmast);

        }

        /// <summary>
        /// Same year-start default as getAcStockLedger, applied to the ItRef-based ledger.
        /// </summary>
        public DataSet getRefStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            return getRefStockLedger(fieldList, itemCondition, locCondition, otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate, Common.Settings.locationInfo.yearStartDt);
        }
        /// <summary>
        /// Ledger built from ItRefDet and ItRefMast instead of the bill tables. Opening values come
        /// from RefClQty, RefClMQty and RefClTQty. Unlike getAcStockLedger, orderString is used as
        /// given, so it must be written against columns the outer query can see, such as OpStock.
        /// </summary>
        public DataSet getRefStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate, string strYrStartDt)
        {
            string dbPfix = Settings.dbFuncPfix;

            DateTime oDt = DateTime.Parse(strFromDate);
            oDt = oDt.AddDays(-1);

            // Opening date is again the day before strFromDate, passed through Utility.CleanDate
            // before it is quoted into the SQL.
            string strOpDt = Utility.CleanDate(oDt.ToString());

            // The WHERE tests ItRefDet.Dt and ItRefMast fields, so an item with no ItRefDet row in
            // the range drops out despite the LEFT JOIN. The final OR list keeps only rows with
            // some nonzero opening or movement value. GoodsAdd and BillAdd names are returned
            // under separate aliases, because either join may find nothing.
            string strRefStockDet = "SELECT OpStock.*,ItRefDet.Dt,ItRefmast.TrackNo,ItRefDet.SalesQty, "
                                  + "ItRefDet.PurchQty,ItRefDet.MPurchQty,ItRefDet.MSalesQty, ItRefDet.TsalesQty, ItRefDet.TpurchQty,"
                                  + "ItRefDet.Dr,ItRefDet.Cr , ItRefmast.BillmastId,GoodsAdd.Name  as GoodsAddName, GoodsAdd.PartyBillNo as GoodsAddPartyBillNo "
                                  + ",BillAdd.Name  as BillAddName, BillAdd.PartyBillNo as BillAddPartyBillNo   "
                                  + "FROM (SELECT ItAll.ItMastID,ItAll.ItAliasName,"
                                  + fieldList + ",ISNULL(" + dbPfix + "RefClQty(ItmastId,'" + strOpDt + "',"
                                  + "'" + strYrStartDt + "',"
                                  + "'" + strLocId + "' ),0) As OpQty,ISNULL("
                                  + dbPfix + "RefClMQty(ItmastId,'" + strOpDt + "',"
                                  + "'" + strYrStartDt + "',"
                                  + "'" + strLocId + "'),0) As OpMQty,ISNULL("
                                  + dbPfix + "RefClTQty(ItmastId,'" + strOpDt + "',"
                                  + "'" + strYrStartDt + "',"
                                  + "'" + strLocId + "'),0) As OpTQty "
                                  + "FROM ItAll WHERE " + itemCondition
                                  + ") AS OpStock LEFT JOIN ITREFDET ON  OpStock.ItmastId = ItRefDet.ItmastId "
                                  + " INNER JOIN ItRefmast ON ItRefMast.ItRefmastId = ItRefDet.ItRefMastId "
                                  + " INNER JOIN LocSec ON  ItRefMast.LocId = LocSec.LocSecId "
                                  + " LEFT OUTER JOIN AccountMast ON ItRefmast.AcmastId = AccountMast.AcmastId "
                                  + " LEFT OUTER JOIN AcSub ON ItRefmast.AcSubId = AcSub.AcmastId " 
                                  + " Left Join  GoodsAdd On ItRefMast.GoodsMastId =  GoodsAdd.GoodsMastId " 
                                  + " Left Join  BillAdd On ItRefMast.BillMastId =  BillAdd.BillMastId " 
                                  + "WHERE ItRefMast.R = 0 AND ItRefMast.T = 0 AND ItRefDet.Dt >='" + strFromDate + "' "
                                  + "AND ItRefDet.Dt <='" + strToDate + "' "
                                  + "AND " + locCondition + " AND " + otherCondition + " AND (OpStock.OpQty <> 0 or OpStock.OpMQty <> 0 or OpStock.OpMQty <> 0 or ItRefDet.SalesQty <> 0 or ItRefDet.PurchQty <> 0 or ItRefDet.MPurchQty <> 0 or ItRefDet.MSalesQty <> 0 or ItRefDet.TsalesQty <> 0 or ItRefDet.TpurchQty <> 0 or ItRefDet.Dr <> 0 or ItRefDet.Cr <> 0) ORDER BY "
                                  + orderString + ",ItRefDet.Dt , ItRefMast.TNO";




            // Runs the assembled statement through StockDB.cmdRun.
            StockDB objStockDB = new StockDB();
            return objStockDB.cmdRun(strRefStockDet);

        }

        /// <summary>
        /// Rack-wise ledger for ItRefDet rows with WorkId '#T'. The opening quantity is the sum of
        /// purchases minus sales before strFromDate, grouped by rack and item, instead of coming
        /// from a database function. A FULL JOIN with the period's rows keeps racks that have only
        /// an opening or only movements, and each ISNULL pair takes its value from whichever side
        /// exists.
        /// </summary>
        public DataSet getRackWiseStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            // The opening subquery has no ItRefMast join, so a lowercased copy of otherCondition
            // has "itrefmast" rewritten to "itrefdet" for that half. The period half joins
            // ItRefMast and keeps the original otherCondition.
            string strOtherCondi = otherCondition.ToLower();
            strOtherCondi = strOtherCondi.Replace("itrefmast", "itrefdet");

            // fieldList appears in both SELECT and GROUP BY, so it must be plain columns without
            // aliases. The outer SELECT reads Itname and CitCode from both halves, so fieldList
            // must yield those columns. For example, an opening of 10 with no movements gives one
            // row with Opqty 10 and a null Dt.
            string strRefStockDet = "SELECT ISNULL(OpStock.RackId,PStran.RackId) AS RackId, ISNULL(OpStock.RackName,PStran.RackName) AS RackName, "
                        + "ISNULL(OpStock.Itname,PStran.ItName) AS ItName, ISNULL(OpStock.CitCode,PStran.CitCode) AS CitCode,  "
                        + "ISNULL(OpStock.ItmastId,PStran.ItMastId) AS ItmastId, ISNULL(OpStock.Opqty,0) AS Opqty,ISNULL(OpStock.OpMqty,0) AS OpMqty,"
                        + "ISNULL(OpStock.OpTqty,0) AS OpTqty, PStran.Dt,PStran.trackNo,PStran.PartyBillNo,ISNULL(PStran.PurchQty,0) AS PurchQty ,"
                        + "ISNULL(PStran.MPurchQty,0) AS MPurchQty,ISNULL(PStran.TPurchQty,0) AS TPurchQty, "
                        + "ISNULL(PStran.SalesQty,0) AS SalesQty,ISNULL(PStran.MSalesQty,0) AS MSalesQty,"
                        + "ISNULL(PStran.TSalesQty,0) AS TSalesQty,  "
                        + "ISNULL(PStran.Dr,0) AS Dr,ISNULL(PStran.Cr,0) AS Cr "
                        + "FROM  (SELECT " + fieldList + ", ItRefDet.Rackid,ItRefDet.Itmastid, "
                        + "SUM(ISNULL(ItRefDet.PurchQty, 0) - ISNULL(ItRefDet.SalesQty, 0)) AS Opqty,  "
                        + "SUM(ISNULL(ItRefDet.MPurchQty, 0) - ISNULL(ItRefDet.MSalesQty, 0)) AS OpMqty,  "
                        + "SUM(ISNULL(ItRefDet.TPurchQty, 0) - ISNULL(ItRefDet.TSalesQty, 0)) AS OpTqty,  "
                        + "Rack.Name AS RackName  "
                        + "FROM ItRefDet INNER JOIN ItAll ON ItRefDet.ItmastId = ItAll.ItmastId  "
                        + "LEFT OUTER JOIN Rack ON ItRefDet.RackId = Rack.RackId  "
                        + "WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#T' AND ItRefDet.Dt <'" + strFromDate + "'  "
                        + "AND " + itemCondition + " AND " + locCondition + " AND " + strOtherCondi
                        + " GROUP BY ItRefDet.RackId,Rack.Name,ItRefDet.Itmastid," + fieldList + " ) AS OpStock "
                        + "FULL JOIN  (SELECT " + fieldList + ", ItRefDet.RackId,ItRefDet.Itmastid,ItRefDet.Dt,  "
                        + "ItRefDet.PurchQty,ItRefDet.SalesQty,ItRefDet.MPurchQty,ItRefDet.MSalesQty,  "
                        + "ItRefDet.TPurchQty,ItRefDet.TSalesQty,ItRefDet.Dr,ItRefDet.Cr, "
                        + "ItRefMast.TrackNo,ItRefmast.PartyBillNo,Rack.Name AS RackName  "
                        + "FROM ItRefDet INNER JOIN ItAll ON ItRefdet.Itmastid = ItAll.ItmastId  "
                        + "INNER JOIN ItRefmast ON ItRefDet.ItRefmastId = ItRefMast.ItRefmastid  "
                        + "LEFT OUTER JOIN Rack ON ItRefDet.RackId = Rack.RackId  "
                        + "WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#T' AND  "
                        + "ItRefDet.Dt >='" + strFromDate + "' AND ItRefDet.Dt <='" + strToDate + "'  "
                        + "AND " + itemCondition + " AND " + locCondition + " AND " + otherCondition
                        + " ) AS PStran "
                        + " ON OpStock.RackId = PStran.Rackid AND OpStock.ItmastId = PStran.ItmastId  WHERE  "
                        + "(ISNULL(OpStock.Opqty,0) <> 0 OR ISNULL(OpStock.OpMqty,0) <> 0 OR ISNULL(OpStock.OpTqty,0) <> 0 OR  "
                        + "ISNULL(PStran.PurchQty,0) <> 0 OR ISNULL(PStran.MPurchQty,0) <> 0 OR ISNULL(PStran.TPurchQty,0) <> 0 OR  "
                        + "ISNULL(PStran.SalesQty,0) <> 0 OR ISNULL(PStran.MSalesQty,0) <> 0 OR ISNULL(PStran.TSalesQty,0) <> 0) "
                        + "ORDER BY ISNull(OpStock.RackName,PStran.RackName),ISNULL(OpStock.Itname,PStran.ItName),PStran.Dt ";


            // Runs the rack-wise statement through StockDB.cmdRun.
            StockDB objStockDB = new StockDB();
            return objStockDB.cmdRun(strRefStockDet);
        }

        /// <summary>
        /// Same shape as the rack ledger, but for WorkId '#J' rows, keyed by AcSubId and item, with
        /// party Account and Name from AcSub. otherCondition is used unchanged in the opening half,
        /// which has no ItRefMast join, so it may refer only to tables both halves share. fieldList
        /// must again yield Itname and CitCode.
        /// </summary>
        public DataSet getJowWorkStockLedger(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            // The period half groups by ItRefMastId as well, so lines of one document for the same
            // item and party are summed into one row. For example, two lines with PurchQty 3 and 4
            // give one row with PurchQty 7. TransactionType comes from allmast.pfix, and PFIX
            // comes from VOUCHERBILLTYPEGRP.
            string strjwStockDet = "SELECT ISNULL(OpStock.AcSubId,PStran.AcSubId) AS AcSubId,"
                        + "ISNULL(OpStock.Itname,PStran.ItName) AS ItName,ISNULL(OpStock.CitCode,PStran.CitCode) AS CitCode, "
                        + "ISNULL(OpStock.Account,PStran.Account) AS Account, "
                        + "ISNull(OpStock.Name,PStran.Name) AS Name, "
                        + "ISNULL(OpStock.ItmastId,PStran.ItMastId) AS ItmastId,"
                        + "ISNULL(OpStock.Opqty,0) AS Opqty,ISNULL(OpStock.OpMqty,0) AS OpMqty,"
                        + "ISNULL(OpStock.OpTqty,0) AS OpTqty,"
                        + "PStran.Dt,PSTran.TrackNo,PSTran.TransactionType,PSTran.PFIX,ISNULL(PStran.PurchQty,0) AS PurchQty ,"
                        + "ISNULL(PStran.MPurchQty,0) AS MPurchQty,ISNULL(PStran.TPurchQty,0) AS TPurchQty,"
                        + "ISNULL(PStran.SalesQty,0) AS SalesQty,ISNULL(PStran.MSalesQty,0) AS MSalesQty,"
                        + "ISNULL(PStran.TSalesQty,0) AS TSalesQty FROM (SELECT " + fieldList
                        + ", ItRefDet.AcsubId,ItRefDet.Itmastid,AcSub.Account,AcSub.Name,"
                        + "SUM(ISNULL(ItRefDet.PurchQty, 0) - ISNULL(ItRefDet.SalesQty, 0)) AS Opqty, "
                        + "SUM(ISNULL(ItRefDet.MPurchQty, 0) - ISNULL(ItRefDet.MSalesQty, 0)) AS OpMqty, "
                        + "SUM(ISNULL(ItRefDet.TPurchQty, 0) - ISNULL(ItRefDet.TSalesQty, 0)) AS OpTqty "
                        + "FROM ItRefDet INNER JOIN ItAll ON ItRefDet.ItmastId = ItAll.ItmastId "
                        + "LEFT OUTER JOIN AcSub ON ItRefDet.AcSubId = AcSub.AcmastId "
                        + "WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#J' "
                        + "AND ItRefDet.Dt <'" + strFromDate + "' "
                        + "AND " + itemCondition + " AND " + locCondition + " AND " + otherCondition + " "
                        + "GROUP BY ItRefDet.AcsubId,ItRefDet.Itmastid," + fieldList
                        + ",AcSub.Account,AcSub.Name )"
                        + " AS OpStock "
                        + "FULL JOIN (SELECT " + fieldList
                        + ", ItRefDet.AcsubId,ItRefDet.Itmastid,ItRefDet.Dt,"
                        + "ItRefmast.TrackNo,allmast.pfix as TransactionType,VOUCHERBILLTYPEGRP.PFIX,"
                        + " AcSub.Account,AcSub.Name,SUM(ItRefDet.PurchQty) AS PurchQty ,"
                        + "SUM(ItRefDet.SalesQty) AS SalesQty, SUM(ItRefDet.MPurchQty) AS MPurchQty,"
                        + "SUM(ItRefDet.MSalesQty) AS MSalesQty, SUM(ItRefDet.TPurchQty) AS TPurchQty,"
                        + "SUM(ItRefDet.TSalesQty) AS TSalesQty "
                        + "FROM ItRefDet INNER JOIN ItAll ON ItRefdet.Itmastid = ItAll.ItmastId "
                        + "inner join ItRefMast on ItRefDet.ItRefMastid = ItRefMast.ItRefMastId and Itrefdet.R = 0 and ItRefDet.T = 0 LEFT JOIN VOUCHERBILLTYPEGRP ON " 
                        + " ITREFDET.VCTYPEID = VOUCHERBILLTYPEGRP.VOUCHERBILLTYPEID " 
                        + " LEFT OUTER JOIN AcSub ON ItRefDet.AcSubId = Acsub.AcmastId " 
                        + " Left join Allmast on ItRefMast.VcTypesubid = allMast.AllmastID " 
                        + " WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#J' AND ItRefDet.Dt >='" + strFromDate + "' "
                        + "AND ItRefDet.Dt <='" + strToDate + "' AND " + itemCondition + " AND " + locCondition + " AND " + otherCondition + " "
                        + "GROUP BY ItRefDet.ItRefMastId,ItRefDet.AcsubId,ItRefDet.Itmastid," + fieldList
                        + ",ItRefDet.Dt,ItRefMast.TrackNo,allmast.pfix,VOUCHERBILLTYPEGRP.PFIX,AcSub.Account,AcSub.Name ) AS PStran ON OpStock.Acsubid = PStran.AcSubId "
                        + "AND OpStock.ItmastId = PStran.ItmastId "
                        + "WHERE (ISNULL(OpStock.Opqty,0) <> 0 OR ISNULL(OpStock.OpMqty,0) <> 0 OR ISNULL(OpStock.OpTqty,0) <> 0 "
                        + "OR ISNULL(PStran.PurchQty,0) <> 0 OR "
                        + "ISNULL(PStran.MPurchQty,0) <> 0 OR ISNULL(PStran.TPurchQty,0) <> 0 OR "
                        + "ISNULL(PStran.SalesQty,0) <> 0 OR ISNULL(PStran.MSalesQty,0) <> 0 OR "
                        + "ISNULL(PStran.TSalesQty,0) <> 0)"
                        + "ORDER BY ISNull(OpStock.Name,PStran.Name),ISNULL(OpStock.Itname,PStran.ItName),PStran.Dt,PStran.TrackNo ";

            // Runs the job-work statement through StockDB.cmdRun.
            StockDB objStockDB = new StockDB();
            return objStockDB.cmdRun(strjwStockDet);
        }

        /// <summary>
        /// The opening stock for a date is the physical stock up to the previous day. An empty dt
        /// is replaced with Settings.userInfo.today, while a null dt reaches DateTime.Parse and
        /// throws.
        /// </summary>
        public DataSet getPhyisicalOpStock(string itmastID, string locID, string dt)
        {
            if (dt == string.Empty)
                dt = Common.Settings.userInfo.today;

            DateTime tempDt = DateTime.Parse(dt);
            tempDt = tempDt.AddDays(-1);
            string toDt = Utility.CleanDate(tempDt.ToString());

            return getPhyisicalStock(itmastID, locID, toDt);
        }

        /// <summary>
        /// Closing stock is taken as of dt itself, unlike the opening variant, which steps back one
        /// day.
        /// </summary>
        public DataSet getPhyisicalClStock(string itmastID, string locID, string dt)
        {
            return getPhyisicalStock(itmastID, locID, Utility.CleanDate(dt));
        }

        /// <summary>
        /// Passes an empty toDate. How an empty date is treated is decided inside
        /// StockDB.getPhysicalStock.
        /// </summary>
        public DataSet getPhyisicalStock(string itmastID, string locID)
        {
            return getPhyisicalStock(itmastID, locID, string.Empty);
        }

        public DataSet getPhyisicalStock(string itmastID, string locID, string toDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getPhysicalStock(itmastID, locID, toDate);
        }

        /// <summary>
        /// Both shorter overloads fill in the missing values: toDate is left empty to mean today,
        /// and the year start comes from Settings.locationInfo.yearStartDt.
        /// </summary>
        public DataSet getMonthwiseRefStock(string itmastID, string locID)
        {
            return getMonthwiseRefStock(itmastID, locID, string.Empty);
        }

        public DataSet getMonthwiseRefStock(string itmastID, string locID, string toDate)
        {
            return getMonthwiseRefStock(itmastID, locID, toDate, Common.Settings.locationInfo.yearStartDt);
        }
        /// <summary>
        /// Returns the rows from BusinessHelper.getThareeku between the year start and toDate, each
        /// with six added quantity columns. It runs one StockDB query per row using that row's
        /// startdt and enddt, so twelve rows mean twelve round trips. A null or empty toDate
        /// becomes Settings.userInfo.today.
        /// </summary>
        public DataSet getMonthwiseRefStock(string itmastID, string locID, string toDate, string strYrStartDt)
        {
            string strFromYearDate = strYrStartDt;
            if (toDate == null || toDate == string.Empty)
                toDate = Common.Settings.userInfo.today;

            DataSet dsFilter = BusinessHelper.getThareeku(strFromYearDate, toDate);
            BusinessHelper.createColumn(dsFilter, "INQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "INMQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTMQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "INTQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTTQTY", "DECIMAL");

            StockDB objStockDB = new StockDB();
            DataSet dsStock;
            string strfromDt, strtoDt;
            // Rows are filled by index, so each result lands in the same row whose dates produced
            // it.
            for (int i = 0; i < dsFilter.Tables[0].Rows.Count; i++)
            {
                strfromDt = Utility.CleanDate(dsFilter.Tables[0].Rows[i]["startdt"].ToString());
                strtoDt = Utility.CleanDate(dsFilter.Tables[0].Rows[i]["enddt"].ToString());

                dsStock = objStockDB.getMonthwiseRefStock(itmastID, locID, strfromDt, strtoDt);
                // When a period returns no rows, its six columns are left as they were. Only the
                // first result row is read, which assumes StockDB returns one summary row per
                // period.
                if (dsStock.Tables[0].Rows.Count != 0)
                {
                    // The purchase columns map to IN and the sales columns to OUT, with the M and
                    // T variants kept in step. For example, PurchQty becomes INQTY and TsalesQty
                    // becomes OUTTQTY.
                    dsFilter.Tables[0].Rows[i]["INQTY"] = dsStock.Tables[0].Rows[0]["PurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTQTY"] = dsStock.Tables[0].Rows[0]["SalesQty"];
                    dsFilter.Tables[0].Rows[i]["INMQTY"] = dsStock.Tables[0].Rows[0]["MPurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTMQTY"] = dsStock.Tables[0].Rows[0]["MSalesQty"];
                    dsFilter.Tables[0].Rows[i]["INTQTY"] = dsStock.Tables[0].Rows[0]["TpurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTTQTY"] = dsStock.Tables[0].Rows[0]["TsalesQty"];
                }
            }
            return dsFilter;
        }

        /// <summary>
        /// Passes item, location, date range and strItRefBaseID to StockDB.getItRefLedger.
        /// </summary>
        public DataSet getItRefLedger(string itmastID, string locID, string fromDt, string toDt, string strItRefBaseID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getItRefLedger(itmastID, locID, fromDt, toDt, strItRefBaseID);
        }

        /// <summary>
        /// Accounting opening stock is the accounting stock up to the day before dt. Unlike
        /// getPhyisicalOpStock, there is no fallback to today, so an empty dt makes DateTime.Parse
        /// throw.
        /// </summary>
        public DataSet getAccountingOpStock(string itmastID, string locID, string dt)
        {
            DateTime tempDt = DateTime.Parse(dt);
            tempDt = tempDt.AddDays(-1);
            string toDt = Utility.CleanDate(tempDt.ToString());


            return getAccountingStock(itmastID, locID, toDt);
        }

        /// <summary>
        /// Empty toDate overload. Its meaning is left to StockDB.getAccountingStock.
        /// </summary>
        public DataSet getAccountingStock(string itmastID, string locID)
        {
            return getAccountingStock(itmastID, locID, string.Empty);
        }

        public DataSet getAccountingStock(string itmastID, string locID, string toDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getAccountingStock(itmastID, locID, toDate);
        }

        /// <summary>
        /// Empty toDate overload of getCurrentStock.
        /// </summary>
        public DataSet getCurrentStock(string itmastID, string locID)
        {
            return getCurrentStock(itmastID, locID, string.Empty);
        }

        public DataSet getCurrentStock(string itmastID, string locID, string toDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getCurrentStock(itmastID, locID, toDate);
        }

        /// <summary>
        /// Empty toDate overload of getUnRealisedStock.
        /// </summary>
        public DataSet getUnRealisedStock(string itmastID, string locID)
        {
            return getUnRealisedStock(itmastID, locID, string.Empty);
        }

        public DataSet getUnRealisedStock(string itmastID, string locID, string toDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getUnRealisedStock(itmastID, locID, toDate);
        }

        /// <summary>
        /// Uses the same defaults as getMonthwiseRefStock: an empty toDate, then the year start
        /// from Settings.
        /// </summary>
        public DataSet getMonthwiseAcStock(string itmastID, string locID)
        {
            return getMonthwiseAcStock(itmastID, locID, string.Empty);
        }

        public DataSet getMonthwiseAcStock(string itmastID, string locID, string toDate)
        {
            return getMonthwiseAcStock(itmastID, locID, toDate, Common.Settings.locationInfo.yearStartDt);
        }
        /// <summary>
        /// Same loop as getMonthwiseRefStock, but each period is filled from
        /// StockDB.getMonthwiseAcStock, so the in and out columns hold accounting quantities.
        /// </summary>
        public DataSet getMonthwiseAcStock(string itmastID, string locID, string toDate, string strYrStartDt)
        {
            string strFromYearDate = strYrStartDt;
            if (toDate == null || toDate == string.Empty)
                toDate = Common.Settings.userInfo.today;

            DataSet dsFilter = BusinessHelper.getThareeku(strFromYearDate, toDate);
            BusinessHelper.createColumn(dsFilter, "INQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTQTY", "DECIMAL");

            BusinessHelper.createColumn(dsFilter, "INMQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTMQTY", "DECIMAL");

            BusinessHelper.createColumn(dsFilter, "INTQTY", "DECIMAL");
            BusinessHelper.createColumn(dsFilter, "OUTTQTY", "DECIMAL");

            StockDB objStockDB = new StockDB();
            DataSet dsStock;
            string strfromDt, strtoDt;
            for (int i = 0; i < dsFilter.Tables[0].Rows.Count; i++)
            {
                strfromDt = Utility.CleanDate(dsFilter.Tables[0].Rows[i]["startdt"].ToString());
                strtoDt = Utility.CleanDate(dsFilter.Tables[0].Rows[i]["enddt"].ToString());

                dsStock = objStockDB.getMonthwiseAcStock(itmastID, locID, strfromDt, strtoDt);
                // Periods with no result row keep their columns untouched, and only the first
                // result row is copied.
                if (dsStock.Tables[0].Rows.Count != 0)
                {
                    dsFilter.Tables[0].Rows[i]["INQTY"] = dsStock.Tables[0].Rows[0]["PurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTQTY"] = dsStock.Tables[0].Rows[0]["SalesQty"];
                    dsFilter.Tables[0].Rows[i]["INMQTY"] = dsStock.Tables[0].Rows[0]["MPurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTMQTY"] = dsStock.Tables[0].Rows[0]["MSalesQty"];
                    dsFilter.Tables[0].Rows[i]["INTQTY"] = dsStock.Tables[0].Rows[0]["TpurchQty"];
                    dsFilter.Tables[0].Rows[i]["OUTTQTY"] = dsStock.Tables[0].Rows[0]["TsalesQty"];
                }
            }
            return dsFilter;
        }

        /// <summary>
        /// Passes the range through to StockDB.getDayWiseAcStock. Any day-by-day split happens
        /// there.
        /// </summary>
        public DataSet getDayWiseAcStock(string itmastID, string locID, string fromDt, string toDt)
        {

            StockDB objStockDB = new StockDB();
            DataSet dsStock;
            dsStock = objStockDB.getDayWiseAcStock(itmastID, locID, fromDt, toDt);
            return dsStock;
        }
        /// <summary>
        /// Pass-through for the item ledger over a date range.
        /// </summary>
        public DataSet getItLedger(string itmastID, string locID, string fromDt, string toDt)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getItLedger(itmastID, locID, fromDt, toDt);
        }


        /// <summary>
        /// Passes all ten arguments, including groupString and havstring, to
        /// StockDB.getAcStockRanddWithOpCl.
        /// </summary>
        public DataSet getAcStockRanddWithOpCl(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getAcStockRanddWithOpCl(fieldList, itemCondition, locCondition, otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate);
        }

        /// <summary>
        /// Physical-stock counterpart of getAcStockRanddWithOpCl, with the same ten arguments
        /// passed through.
        /// </summary>
        public DataSet getPhyStockRanddWithOpCl(string fieldList, string itemCondition, string locCondition, string otherCondition, string groupString, string havstring, string orderString, string strLocId, string strFromDate, string strToDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getPhyStockRanddWithOpCl(fieldList, itemCondition, locCondition, otherCondition, groupString, havstring, orderString, strLocId, strFromDate, strToDate);
        }

        /// <summary>
        /// StockDB fills the column strFieldName in the given ds and returns the DataSet.
        /// </summary>
        public DataSet FillUnRealizedStock(DataSet ds, string strFieldName)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.FillUnRealizedStock(ds, strFieldName);
        }

        /// <summary>
        /// Pass-through location-wise unrealised stock query.
        /// </summary>
        public DataSet getUnRealizedStockLocWise(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getUnRealizedStockLocWise(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Calls StockDB.GetAccountedQtyPriceRate, whose name differs from this method's, and then
        /// adds ActMRate from Rate and PipeMtr.
        /// </summary>
        public DataSet GetAccountedQtyWithPriceRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetAccountedQtyPriceRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId);
            createMRateColumn(ds.Tables[0], "Rate", "ActMRate");
            return ds;
        }

        /// <summary>
        /// Unlike the other priced queries, this adds no ActMRate column. Tables returned to
        /// getAcOpStock and getAcClStock on the price-list path therefore have ActMRate only if
        /// StockDB supplies it.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithPriceRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetAccountedQtyLocWiseWithPriceRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId);

            return ds;
        }

        /// <summary>
        /// Fetches the stock rows, then overwrites each row's rate according to its own
        /// Pricelistid. Each row with a non-empty Pricelistid costs one extra StockDB call, so N
        /// rows can mean N extra queries. strLocId and strSecID are used only by the landed-rate
        /// and last-purchase lookups.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithMasterCostMethod(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn,string strLocId,string strSecID)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetAccountedQtyLocWiseWithMasterCostMethod(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Rows whose Pricelistid is null, DBNull or empty keep the rate StockDB returned.
                if (dr["Pricelistid"] != null && dr["Pricelistid"] != System.DBNull.Value && dr["Pricelistid"].ToString() != string.Empty)
                {
                    // The code comparisons are exact and case-sensitive. #IPR takes the item
                    // master purchase rate and #ISR the item master sale rate. Any code other than
                    // #IPR, #ISR, #LC and #LPC is treated as a price list id.
                    if (dr["Pricelistid"].ToString() == "#IPR")
                    {
                        dr["rate"] = objStockDB.GetItemMastPurchaseRate(dr["ItMastID"].ToString());
                    }
                    else if (dr["Pricelistid"].ToString() == "#ISR")
                    {
                        dr["rate"] = objStockDB.GetItemMastSaleRate(dr["ItMastID"].ToString());
                    }
                    else if (dr["Pricelistid"].ToString() == "#LC")
                    {
                        // #LC and #LPC take the as-on date, location and section as well as the
                        // item id. The other branches use fewer inputs.
                        dr["rate"] = objStockDB.GetLandedItemRate(dr["ItMastID"].ToString(), dtAsOn,strLocId,strSecID);
                    }
                    else if (dr["Pricelistid"].ToString() == "#LPC")
                    {
                        dr["rate"] = objStockDB.GetLastPurchaseRate(dr["ItMastID"].ToString(), dtAsOn, strLocId, strSecID);
                    }
                    else
                    {
                        // Fallback branch: the row's PriceListId value is passed as the price
                        // list, with dtAsOn as the effective date.
                        dr["rate"] = objStockDB.GetPriceListRate(dr["ItMastID"].ToString(), dtAsOn,dr["PriceListId"].ToString());
                    }
                }
            }
            // Rows were edited in place and AcceptChanges was not called, so their RowState is
            // Modified.
            return ds;
        }

        /// <summary>
        /// Pass-through that values stock at the master purchase rate.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithMasterPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWiseWithMasterPurchRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Pass-through that values stock at the master sale rate.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithMasterSaleRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWiseWithMasterSaleRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Five-argument form, used by getAcOpStock and getAcClStock for #LASTVALUE and #LPC.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithLastPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWiseWithLastPurchRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn);
        }

        /// <summary>
        /// Overload that also passes location and section ids to StockDB.
        /// </summary>
        public DataSet GetAccountedQtyLocWiseWithLastPurchRate(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strLocId, string strSecID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.GetAccountedQtyLocWiseWithLastPurchRate(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strLocId, strSecID);
        }

        /// <summary>
        /// Passes the condition, field list, to-date, location and section ids to
        /// StockDB.getStockSttLandedCost.
        /// </summary>
        public DataSet getStockSttLandedCost(string strCondistrig, string strFieldList, string strToDt,string strLocId,string strSecId)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getStockSttLandedCost(strCondistrig, strFieldList, strToDt, strLocId, strSecId);
        }

        /// <summary>
        /// Adds ActMRate from Rate and PipeMtr, as GetPhysicalStockWithPriceValue does.
        /// </summary>
        public DataSet GetPhysicalStockLocWiseWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetPhysicalStockLocWiseWithPriceValue(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId);
            createMRateColumn(ds.Tables[0], "Rate", "ActMRate");
            return ds;
        }

        /// <summary>
        /// Same post-processing as GetPhysicalStockLocWiseWithPriceValue, applied to job-work
        /// stock.
        /// </summary>
        public DataSet GetJobWorkStockLocWiseWithPriceValue(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetJobWorkStockLocWiseWithPriceValue(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId);
            createMRateColumn(ds.Tables[0], "Rate", "ActMRate");
            return ds;
        }

        /// <summary>
        /// OldPriceDT is passed to StockDB together with dtAsOn. The result gets two per-metre
        /// columns: ActMRate from ActRate and lastMRate from lastRate. Both need PipeMtr in
        /// Tables[0].
        /// </summary>
        public DataSet GetAppreciatedStock(string strCondi, string strFieldlist, string strGroupBy, string strOrderBy, string dtAsOn, string strPriceListId, string OldPriceDT)
        {
            StockDB objStockDB = new StockDB();
            DataSet ds = objStockDB.GetAppreciatedStock(strCondi, strFieldlist, strGroupBy, strOrderBy, dtAsOn, strPriceListId, OldPriceDT);
            createMRateColumn(ds.Tables[0], "ActRate", "ActMRate");
            createMRateColumn(ds.Tables[0], "lastRate", "lastMRate");
            return ds;
        }



        #region Pipe

        /// <summary>
        /// Adds a read-only expression column that the DataTable recomputes whenever the rate or
        /// PipeMtr changes. IIF returns 0 when PipeMtr is 0 instead of dividing. The rate column
        /// name is inserted into the expression text as given, so it must exist in tbl or
        /// Columns.Add throws.
        /// </summary>
        private void createMRateColumn(DataTable tbl, string strRateColName, string strMRateColName)
        {
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.DefaultValue = 0;
            dc.ColumnName = strMRateColName;
            dc.Expression = "IIF(PipeMtr =0, 0 , " + strRateColName + " / PipeMtr )";
            tbl.Columns.Add(dc);

        }
        #endregion

        /// <summary>
        /// Values stock as of opDate. A null or empty priceID becomes #LASTVALUE, and #LASTVALUE or
        /// #LPC use the last purchase rate. #ML uses manualStockValue, and any other id is taken as
        /// a price list. Item name is used as field, group and order.
        /// </summary>
        public DataSet getAcOpStock(string opStockCondi, string opDate, string priceID)
        {
            if (priceID == null || priceID == string.Empty)
                priceID = "#LASTVALUE";
            DataSet opStock;
            if (priceID == "#LASTVALUE" || priceID == "#LPC")
            {
                opStock = GetAccountedQtyLocWiseWithLastPurchRate(opStockCondi, "ItAll.ItName", "ItAll.ItName", "ItAll.Itname", opDate);
                // createAmountColumn adds Amount from the balance quantities and Rate. The #ML
                // branch does not call it, so on that path Amount must already be present in the
                // table manualStockValue returns.
                createAmountColumn(opStock);

            }
            else if (priceID == "#ML")
            {
                // The rewrite is case-sensitive and only replaces "BillSum". getItOpAndClStock
                // rewrites billmast to BillSum before calling here, so "billmast.x" ends up as
                // "stocktrdet.x" on this path.
                opStockCondi = opStockCondi.Replace("BillSum", "stocktrdet");
                opStock = manualStockValue(opStockCondi, opDate);
            }
            else
            {
                opStock = GetAccountedQtyLocWiseWithPriceRate(opStockCondi, "ItAll.ItName", "ItAll.ItName", "ItAll.Itname", opDate, priceID);
                createAmountColumn(opStock);
            }
            return opStock;
        }

        /// <summary>
        /// Returns the total of the Amount column from getAcOpStock. Compute with filter "1=1" sums
        /// every row. For example, amounts of 100.5 and 200 give 300.5. An empty table yields
        /// DBNull, which becomes 0.
        /// </summary>
        public decimal getTotAcOpStock(string opStockCondi, string opDate, string priceID)
        {
            DataSet opStockDs = getAcOpStock(opStockCondi, opDate, priceID);
            object sum = opStockDs.Tables[0].Compute("Sum(Amount)", "1=1");
            // The sum is converted through its string form. decimal.Parse then uses the current
            // culture to read it back.
            decimal opTotAmt = (sum == System.DBNull.Value) ? 0 : decimal.Parse(sum.ToString());
            return opTotAmt;
        }

        /// <summary>
        /// Passes the condition and closing date straight to StockDB.manualStockValue.
        /// </summary>
        public DataSet manualStockValue(string StockCondi, string clDate)
        {

            StockDB objStockDB = new StockDB();
            return objStockDB.manualStockValue(StockCondi, clDate);
        }

        /// <summary>
        /// Mirrors getAcOpStock, with the same price-id defaults, branches and
        /// BillSum-to-stocktrdet rewrite for #ML, valuing stock as of clDate.
        /// </summary>
        public DataSet getAcClStock(string clStockCondi, string clDate, string priceID)
        {
            if (priceID == null || priceID == string.Empty)
                priceID = "#LASTVALUE";

            DataSet clStock;
            if (priceID == "#LASTVALUE" || priceID == "#LPC")
            {
                clStock = GetAccountedQtyLocWiseWithLastPurchRate(clStockCondi, "ItAll.ItName", "ItAll.ItName", "ItAll.Itname", clDate);
                createAmountColumn(clStock);
                
            }
            else if (priceID == "#ML")
            {
                clStockCondi = clStockCondi.Replace("BillSum", "stocktrdet");
                clStock = manualStockValue(clStockCondi,clDate);
            }
            else
            {
                clStock = GetAccountedQtyLocWiseWithPriceRate(clStockCondi, "ItAll.ItName", "ItAll.ItName", "ItAll.Itname", clDate, priceID);
                createAmountColumn(clStock);
            }
            return clStock;
        }

        /// <summary>
        /// Closing counterpart of getTotAcOpStock. An empty result gives 0.
        /// </summary>
        public decimal getTotAcClStock(string clStockCondi, string clDate, string priceID)
        {
            DataSet clStockDs = getAcClStock(clStockCondi, clDate, priceID);
            object sum = clStockDs.Tables[0].Compute("Sum(Amount)", "1=1");
            decimal clTotAmt = (sum == System.DBNull.Value) ? 0 : decimal.Parse(sum.ToString());
            return clTotAmt;

        }

        /// <summary>
        /// Amount uses BalTqty when StockCount is 'T' and BalQty otherwise, treating nulls as 0.
        /// For example, BalQty 4, BalTqty 10 and Rate 2.5 give 25 for 'T' and 10 for anything else.
        /// StockCount, BalQty, BalTqty and Rate must all exist in Tables[0].
        /// </summary>
        private void createAmountColumn(DataSet ds)
        {
            DataColumn ds1 = new DataColumn();
            ds1.DataType = System.Type.GetType("System.Decimal");
            ds1.DefaultValue = 0;
            ds1.ColumnName = "Amount";
            ds1.Expression = "IIF(StockCount='T',(ISNULL(BalTqty,0) * ISNULL(Rate,0)),(ISNULL(BalQty,0) * ISNULL(Rate,0)))";
            ds.Tables[0].Columns.Add(ds1);
        }

        /// <summary>
        /// Starts from the items returned by getItAllListByCondi for itemCondition with Type = 2.
        /// It merges the opening valuation as of the day before strFromDate and the closing
        /// valuation as of strToDate into those rows by ITMASTID. The result has one row per item
        /// with opening, closing and ClBalAmount columns.
        /// </summary>
        public DataSet getItOpAndClStock(string itemCondition, string locCondition, string secCondition, string generalCondition, string orderString, string strFromDate, string strToDate, string priceID)
        {
            InvBLHelper objInvBLHelper = new InvBLHelper();
            DataSet tblStockVerification = objInvBLHelper.getItAllListByCondi(itemCondition + " AND Type = 2");
            //forms primary key
            DataColumn[] pK = new DataColumn[1];
            // A primary key on ITMASTID lets Merge match stock rows to item rows. Setting it
            // throws if the item list repeats an ITMASTID.
            pK[0] = tblStockVerification.Tables[0].Columns["ITMASTID"];
            tblStockVerification.Tables[0].PrimaryKey = pK;

            DateTime dt = DateTime.Parse(strFromDate);
            dt = dt.AddDays(-1);

            //opening stock
            string InvCondi = locCondition;

            // Turns location and section conditions into BillSum terms, with case-sensitive
            // replacements. For example, "locsec.locsecid = 'L1' AND billmast.secid = 'S1'"
            // becomes "BillSum.locid = 'L1' AND BillSum.secid = 'S1'". itemCondition is appended
            // afterwards, so it must also be valid in the stock queries.
            InvCondi = InvCondi + " AND " + secCondition;
            InvCondi = InvCondi.Replace("locsec.locsecid", "BillSum.locid");

            InvCondi = InvCondi.Replace("billmast", "BillSum");

            InvCondi = InvCondi + " AND " + itemCondition;

            // The day-before date is cleaned here. Passing strFromDate itself would include that
            // day's movements in the opening.
            DataSet dsOpStock = getAcOpStock(InvCondi, Utility.CleanDate(dt.ToString()), priceID);
            //forms primary key
            DataColumn[] pOpStk = new DataColumn[1];
            // Needs a unique ITMASTID per opening row. A repeated id makes setting the key throw.
            pOpStk[0] = dsOpStock.Tables[0].Columns["ITMASTID"];
            dsOpStock.Tables[0].PrimaryKey = pOpStk;

            //remove other column
            int i;
            DataColumn dca;
            // Keeps only the id, balance, rate and amount columns plus StockCount, PipeMtr and
            // ActMRate, which the Amount and ActMRate expressions read. Removing a column an
            // expression depends on would make Columns.Remove throw. Each removal shifts later
            // columns left, and i-- makes sure the next column is not skipped.
            for (i = 0; i < dsOpStock.Tables[0].Columns.Count; i++)
            {
                dca = dsOpStock.Tables[0].Columns[i];
                if (dca.ColumnName.ToLower() != "itmastid" && dca.ColumnName.ToLower() != "balqty" && dca.ColumnName.ToLower() != "balmqty" && dca.ColumnName.ToLower() != "baltqty" && dca.ColumnName.ToLower() != "rate" && dca.ColumnName.ToLower() != "amount" && dca.ColumnName.ToLower() != "stockcount" && dca.ColumnName.ToLower() != "pipemtr" && dca.ColumnName.ToLower() != "actmrate")
                {
                    dsOpStock.Tables[0].Columns.Remove(dca);
                    i--;
                }
            }
            //add op stock to stock verification table
            tblStockVerification.Merge(dsOpStock, false, MissingSchemaAction.AddWithKey);



            // Closing stock uses strToDate as given, not shifted and not cleaned. The condition is
            // the same as for the opening.
            DataSet dsClStock = getAcClStock(InvCondi, strToDate, priceID);
            //forms primary key
            DataColumn[] pclStk = new DataColumn[1];
            pclStk[0] = dsClStock.Tables[0].Columns["ITMASTID"];
            dsClStock.Tables[0].PrimaryKey = pclStk;

            // Renaming keeps closing balances, rate and amount from overwriting the opening
            // columns during the next merge. StockCount, PipeMtr and ActMRate are not renamed, so
            // for matched items the closing values replace the opening ones.
            dsClStock.Tables[0].Columns["BalQty"].ColumnName = "ClBalQty";
            dsClStock.Tables[0].Columns["BalMQty"].ColumnName = "ClBalMQty";
            dsClStock.Tables[0].Columns["BalTQty"].ColumnName = "ClBalTQty";
            dsClStock.Tables[0].Columns["rate"].ColumnName = "ClRate";
            dsClStock.Tables[0].Columns["Amount"].ColumnName = "ClAmount";

            // Same column pruning as for the opening table, using the renamed closing names. The
            // i-- again compensates for the shift after each removal.
            for (i = 0; i < dsClStock.Tables[0].Columns.Count; i++)
            {
                dca = dsClStock.Tables[0].Columns[i];
                if (dca.ColumnName.ToLower() != "itmastid" && dca.ColumnName.ToLower() != "clbalqty" && dca.ColumnName.ToLower() != "clbalmqty" && dca.ColumnName.ToLower() != "clbaltqty" && dca.ColumnName.ToLower() != "clrate" && dca.ColumnName.ToLower() != "clamount" && dca.ColumnName.ToLower() != "stockcount" && dca.ColumnName.ToLower() != "pipemtr" && dca.ColumnName.ToLower() != "actmrate")
                {
                    dsClStock.Tables[0].Columns.Remove(dca);
                    i--;
                }
            }
            // add cl stock to stock verification table
            tblStockVerification.Merge(dsClStock, false, MissingSchemaAction.AddWithKey);

            // ClBalAmount repeats the Amount rule on the closing columns. For example, ClBalQty 3
            // and ClRate 50 give 150 when StockCount is not 'T'.
            DataColumn ds = new DataColumn();
            ds.DataType = System.Type.GetType("System.Decimal");
            ds.DefaultValue = 0;
            ds.ColumnName = "ClBalAmount";
            ds.Expression = "IIF(StockCount='T',(ISNULL(ClBalTqty,0) * ISNULL(ClRate,0)),(ISNULL(ClBalQty,0) * ISNULL(ClRate,0)))";
            tblStockVerification.Tables[0].Columns.Add(ds);
            // AcceptChanges marks the merged rows as unchanged, so the result carries no pending
            // edits.
            tblStockVerification.AcceptChanges();

            return tblStockVerification;
        }

        /// <summary>
        /// Adds voucher type id, name and prefix to both fieldList and groupString, so in and out
        /// totals split per voucher type. The totals are returned as a second table named "inout"
        /// beside the opening/closing table.
        /// </summary>
        public DataSet getItInAndOutVcTypeWiseWithOpCl(string fieldList, string itemCondition, string locCondition, string secCondition, string generalCondition, string groupString, string orderString, string strFromDate, string strToDate, string priceID)
        {
            DataSet dsFin = getItOpAndClStock(itemCondition, locCondition, secCondition, generalCondition, orderString, strFromDate, strToDate, priceID);

            StockDB objStockDB = new StockDB();
            // StockDB receives section and general conditions joined with AND. Location is passed
            // separately as locCondition.
            string strInvCondi = secCondition + " AND " + generalCondition;

            fieldList += ",BillDet.VcTypeId,VoucherBillTypeGrp.Name,VoucherBillTypeGrp.Pfix";
            groupString += ",BillDet.VcTypeId,VoucherBillTypeGrp.Name,VoucherBillTypeGrp.Pfix";
            DataSet dsInAndOut = objStockDB.getItInAndOut(fieldList, itemCondition, locCondition, strInvCondi, groupString, orderString, strFromDate, strToDate);
            dsInAndOut.Tables[0].TableName = "inout";
            DataTable dtInvOut = dsInAndOut.Tables["inout"];

            DataTable dtResult = new DataTable("inout");
            // A DataTable can belong to only one DataSet, so a copy is added to dsFin instead of
            // the table itself. Adding it fails if dsFin already holds a table named "inout".
            dtResult = dsInAndOut.Tables[0].Copy();
            dsFin.Tables.Add(dtResult);

            return dsFin;
        }

        /// <summary>
        /// Same as the voucher-type variant without the extra voucher columns. The in and out
        /// totals follow the caller's fieldList and groupString only.
        /// </summary>
        public DataSet getItInAndOutItWiseWithOpCl(string fieldList, string itemCondition, string locCondition, string secCondition, string generalCondition, string groupString, string orderString, string strFromDate, string strToDate,string priceID)
        {
            DataSet dsFin = getItOpAndClStock(itemCondition, locCondition, secCondition, generalCondition, orderString, strFromDate, strToDate,priceID);

            StockDB objStockDB = new StockDB();
            string strInvCondi = secCondition + " AND " + generalCondition;

            DataSet dsInAndOut = objStockDB.getItInAndOut(fieldList, itemCondition, locCondition, strInvCondi, groupString, orderString, strFromDate, strToDate);
            dsInAndOut.Tables[0].TableName = "inout";
            DataTable dtInvOut = dsInAndOut.Tables["inout"];

            DataTable dtResult = new DataTable("inout");
            dtResult = dsInAndOut.Tables[0].Copy();
            dsFin.Tables.Add(dtResult);


            return dsFin;
        }

        /// <summary>
        /// Instead of adding a separate table, merges the trade in and out rows into the
        /// opening/closing table by ITMASTID. Merge pairs tables by TableName, so the rows land in
        /// that table only if both tables share a name. Otherwise the in/out table is added as a
        /// further table.
        /// </summary>
        public DataSet getItInAndOutTradeItWiseWithOpCl(string fieldList, string itemCondition, string locCondition, string secCondition, string generalCondition, string groupString, string orderString, string strFromDate, string strToDate, string priceID)
        {
            DataSet dsFin = getItOpAndClStock(itemCondition, locCondition, secCondition, generalCondition, orderString, strFromDate, strToDate,priceID);
            DataColumn[] pOpStk = new DataColumn[1];
            pOpStk[0] = dsFin.Tables[0].Columns["ITMASTID"];
            // The key is set again so that Merge can match rows by ITMASTID. Columns of the in/out
            // result that share a name with existing columns overwrite those values for matched
            // items.
            dsFin.Tables[0].PrimaryKey = pOpStk;

            StockDB objStockDB = new StockDB();

            string strInvCondi = secCondition + " AND " + generalCondition;

            DataSet dsInAndOut = objStockDB.getItInAndOutTrade(fieldList, itemCondition, locCondition, strInvCondi, groupString, orderString, strFromDate, strToDate);
            DataColumn[] pInOut = new DataColumn[1];
            // The in/out result needs a unique ITMASTID per row, or setting the primary key
            // throws.
            pInOut[0] = dsInAndOut.Tables[0].Columns["ITMASTID"];
            dsInAndOut.Tables[0].PrimaryKey = pInOut;

            dsFin.Merge(dsInAndOut, false,MissingSchemaAction.AddWithKey);

            return dsFin;
        }

        /// <summary>
        /// Cleans toDate with Utility.CleanDate before passing it to
        /// StockDB.getActualCostByItMastID, and returns the decimal cost directly.
        /// </summary>
        public decimal getActualCostByItMastID(string itMastID, string toDate, string locID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getActualCostByItMastID(itMastID, Utility.CleanDate(toDate), locID);
        }
        /// <summary>
        /// Same pattern for last purchase cost: toDate is cleaned and the decimal comes straight
        /// from StockDB.
        /// </summary>
        public decimal getLastPurchaseCostByItMastID(string itmastID, string toDate, string locID)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getLastPurchaseCostByItMastID(itmastID, Utility.CleanDate(toDate), locID);
            
        }
        /// <summary>
        /// Passes the condition and date range to StockDB.getItInAndOutTradeDetail and returns the
        /// per-transaction detail.
        /// </summary>
        public DataSet getItInAndOutTradeDetail(string strCondi,string strFromDate,string strToDate)
        {
            StockDB objStockDB = new StockDB();
            return objStockDB.getItInAndOutTradeDetail(strCondi, strFromDate, strToDate);
        }
    }
}
