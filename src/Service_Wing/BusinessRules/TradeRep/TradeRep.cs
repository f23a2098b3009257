/*
 * Builds SQL text for item-wise trade, goods-receipt, accounting and inventory reports, runs each
 * through TradeRepDB.cmdRun and returns the resulting DataSet. Most methods insert caller-supplied
 * fragments (select list, where condition, group-by list, order-by list) verbatim into a fixed
 * join skeleton, so those fragments may only refer to tables that the skeleton joins. Methods
 * without "Grn" in their names read Billmast/BillDet. The "Grn" methods read Goodsmast/GoodsDet
 * with the same query shape. No state is kept between calls, and every method creates its own
 * TradeRepDB.
 */
namespace BusinessRules
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Common;
    using DataAccess;

    /// <summary>
    /// Holds no fields, so each method can be called on its own in any order. Four methods only
    /// forward their arguments to TradeRepDB; the rest compose their own SQL.
    /// </summary>
    public class TradeRep
    {
        public TradeRep()
        {
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: it's
        /// becomes it''s. Null is returned as null, and concatenating null in C# adds nothing, so a
        /// null argument becomes the empty literal ''.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Sums live bill detail per item and location in the derived table BaseSum, optionally
        /// split further by groupString, then joins the sums to ItAll for item columns and to
        /// LocSec for the location name. condiString filters the detail rows inside BaseSum.
        /// itemcondiString filters the outer item rows. Both follow a fixed AND or WHERE, so each
        /// must be a complete, non-empty condition. Rows come back ordered by ItAll.ItName.
        /// </summary>
        public DataSet getTradeItem(string fieldList, string condiString, string itemcondiString, string groupString, string havstring, string orderString )
        {
            // Qty and Amount are negated only when vcTypeId is '#53' and TradeCode is 'OUT'. For
            // example, an item with an ordinary row of Qty 10 and a '#53'/'OUT' row of Qty 4 sums
            // to 10 + (-4) = 6. MQty and TQty are summed without any sign change.
            string strQry = "(SELECT BillDet.ItmastId,BillDet.LocId,sum(case when BillDet.vcTypeId ='#53' and Billdet.TradeCode ='OUT' then billdet.Qty *-1 else billdet.Qty end) As Qty " +
                ",SUM(BillDet.MQty) AS MQty,SUM(BillDet.TQty) AS TQty,sum(case when BillDet.vcTypeId ='#53' and Billdet.TradeCode ='OUT' then BillDet.Amount *-1 else BillDet.Amount end) AS Amount ";
				// The three tests amount to a null-or-empty check. When a group expression is
				// given, it is selected here as Dt and also appended to the GROUP BY below. SQL
				// Server needs both, because every non-aggregated select expression must be
				// grouped. The expression must therefore be a single expression that can take the
				// alias Dt.
				if(groupString !=null && groupString != string.Empty && groupString != "")
				{
					strQry = strQry + "," + groupString + " AS Dt ";		
				}
				
				// The live-row filters (T = 0, R = 0 on both tables) come first, and condiString
				// is ANDed after them. AccountMast and AcSub add no columns. They are joined so
				// that condiString can refer to their columns.
				strQry = strQry + " FROM Billdet INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId WHERE Billmast.T = 0 AND Billmast.R = 0 AND BillDet.R = 0 AND " + condiString + " GROUP BY BillDet.ItmastId,BillDet.LocId";

				if(groupString != null && groupString != string.Empty && groupString != "")
				{
					strQry = strQry + "," + groupString;		
				}
			// Closes the derived table. The outer query refers to its columns through the alias
			// BaseSum.
			strQry = strQry + ") AS BaseSum";

            // The constant columns (0 and empty strings) give the result fixed leading column
            // names even though this query has no section or party data. The inner join to ItAll
            // drops any BaseSum row whose item has no ItAll row. The left join to LocSec keeps
            // rows with an unknown location, with LocName null.
            string StrSql = " SELECT 0 AS dummygrp,'' AS SecId,'' AS SecName,'' AS Name,'' AS AcSubId,BaseSum.*,ItAll.*,LocSec.Name As LocName" +
                " FROM ItAll INNER JOIN " + 
                strQry +
                " ON ItAll.ItmastId = BaseSum.ItmastId LEFT OUTER JOIN LocSec ON BaseSum.LocId = LocSec.LocSecId WHERE " + itemcondiString + "" +
                " ORDER BY ItAll.ItName " ;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Same two-level shape as getTradeItem, over goods-receipt tables. Quantities and amounts
        /// are summed plainly, with no sign reversal for any voucher type.
        /// </summary>
        public DataSet getGrnTradeItem(string fieldList, string condiString, string itemcondiString, string groupString, string havstring, string orderString)
        {
            string strQry = "(SELECT GoodsDet.ItmastId,GoodsDet.LocId,SUM(GoodsDet.Qty) AS qty" +
            ",SUM(GoodsDet.MQty) AS MQty,SUM(GoodsDet.TQty) AS TQty,SUM(GoodsDet.Amount) AS Amount ";
            // As in getTradeItem, a given groupString is selected as Dt and repeated in the GROUP
            // BY.
            if (groupString != null && groupString != string.Empty && groupString != "")
            {
                strQry = strQry + "," + groupString + " AS Dt ";
            }

            strQry = strQry + " FROM Goodsdet INNER JOIN Goodsmast ON GoodsDet.GoodsmastId = Goodsmast.GoodsmastId " +
                " LEFT OUTER JOIN AccountMast ON Goodsmast.AcmastId = AccountMast.AcmastId LEFT OUTER JOIN AcSub ON Goodsmast.AcSubId = AcSub.AcmastId WHERE Goodsmast.T = 0 AND Goodsmast.R = 0 AND GoodsDet.R = 0 AND " + condiString + " GROUP BY GoodsDet.ItmastId,GoodsDet.LocId";

            if (groupString != null && groupString != string.Empty && groupString != "")
            {
                strQry = strQry + "," + groupString;
            }
            strQry = strQry + ") AS BaseSum";

            string StrSql = " SELECT 0 AS dummygrp,'' AS SecId,'' AS SecName,'' AS Name,'' AS AcSubId,BaseSum.*,ItAll.*,LocSec.Name As LocName" +
                " FROM ItAll INNER JOIN " +
                strQry +
                " ON ItAll.ItmastId = BaseSum.ItmastId LEFT OUTER JOIN LocSec ON BaseSum.LocId = LocSec.LocSecId WHERE " + itemcondiString + "" +
                " ORDER BY ItAll.ItName ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// A single grouped query over bill detail, keyed by LocSec.Name plus groupString.
        /// fieldList supplies the leading select columns, and every non-aggregated column in it
        /// must also appear in groupString. groupString and orderString must be non-empty, because
        /// they follow a fixed comma and ORDER BY. The location comes from the bill header
        /// (Billmast.LocId), whereas getTradeItem uses the detail row's LocId.
        /// </summary>
        public DataSet getTradeItemBranchWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = " SELECT 0 AS dummygrp,'' As MakeMastId, " + fieldList +
            ",SUM(BillDet.Qty) AS qty,SUM(BillDet.MQty) AS MQty,SUM(BillDet.TQty) AS TQty,SUM(BillDet.Amount) AS Amount,LocSec.Name As LocName" +
            " FROM ItAll INNER JOIN BillDet ON ItAll.ItmastId = Billdet.ItmastId INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId " +
            " LEFT OUTER JOIN LocSec ON Billmast.LocId = LocSec.LocSecId LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId" +
                " LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId WHERE Billmast.T = 0 AND Billmast.R = 0 AND BillDet.R = 0 AND " + condiString +
            " GROUP BY locSec.Name," + groupString +
            " ORDER BY " + orderString ;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Goods-receipt counterpart of getTradeItemBranchWise, with the same preconditions on
        /// fieldList, groupString and orderString. The location is taken from Goodsmast.LocId.
        /// </summary>
        public DataSet getGrnTradeItemBranchWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
            {
            string StrSql = " SELECT 0 AS dummygrp,'' As MakeMastId, " + fieldList +
            ",SUM(GoodsDet.Qty) AS qty,SUM(GoodsDet.MQty) AS MQty,SUM(GoodsDet.TQty) AS TQty,SUM(GoodsDet.Amount) AS Amount,LocSec.Name As LocName" +
            " FROM ItAll INNER JOIN GoodsDet ON ItAll.ItmastId = Goodsdet.ItmastId INNER JOIN Goodsmast ON GoodsDet.GoodsMastId = Goodsmast.GoodsmastId " +
            " LEFT OUTER JOIN LocSec ON Goodsmast.LocId = LocSec.LocSecId LEFT OUTER JOIN AccountMast ON Goodsmast.AcmastId = AccountMast.AcmastId" +
                " LEFT OUTER JOIN AcSub ON Goodsmast.AcSubId = AcSub.AcmastId WHERE Goodsmast.T = 0 AND Goodsmast.R = 0 AND GoodSDet.R = 0 AND " + condiString +
            " GROUP BY locSec.Name," + groupString +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Identical to getTradeItemBranchWise except that LocSec is joined on the header's SecId
        /// and its name is returned as SecName. The GROUP BY still uses locSec.Name, which here is
        /// the section name.
        /// </summary>
        public DataSet getTradeItemSecWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = " SELECT 0 AS dummygrp,'' AS MakeMastId," + fieldList + 
            ",SUM(BillDet.Qty) AS qty,SUM(BillDet.MQty) AS MQty,SUM(BillDet.TQty) AS TQty,SUM(BillDet.Amount) AS Amount,LocSec.Name As SecName" +
            " FROM ItAll INNER JOIN BillDet ON ItAll.ItmastId = Billdet.ItmastId INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId " +
            " LEFT OUTER JOIN LocSec ON Billmast.SecId = LocSec.LocSecId LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId" +
                " LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId WHERE Billmast.T = 0 AND Billmast.R = 0 AND BillDet.R = 0 AND " + condiString +
            " GROUP BY locSec.Name," + groupString +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Goods-receipt counterpart of getTradeItemSecWise, joining LocSec on Goodsmast.SecId.
        /// </summary>
        public DataSet getGrnTradeItemSecWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = " SELECT 0 AS dummygrp,'' AS MakeMastId," + fieldList +
            ",SUM(GoodsDet.Qty) AS qty,SUM(GoodsDet.MQty) AS MQty,SUM(GoodsDet.TQty) AS TQty,SUM(GoodsDet.Amount) AS Amount,LocSec.Name As SecName" +
            " FROM ItAll INNER JOIN GoodsDet ON ItAll.ItmastId = Goodsdet.ItmastId INNER JOIN Goodsmast ON GoodsDet.GoodsMastId = Goodsmast.GoodsmastId " +
            " LEFT OUTER JOIN LocSec ON Goodsmast.SecId = LocSec.LocSecId LEFT OUTER JOIN AccountMast ON Goodsmast.AcmastId = AccountMast.AcmastId" +
                " LEFT OUTER JOIN AcSub ON Goodsmast.AcSubId = AcSub.AcmastId WHERE Goodsmast.T = 0 AND Goodsmast.R = 0 AND GoodsDet.R = 0 AND " + condiString +
            " GROUP BY locSec.Name," + groupString +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Groups bill detail by groupString plus AcSub.Name, giving per-party totals. AcSub is
        /// left-joined on the header's AcSubId, so bills without a matching sub-account are summed
        /// together under a null Name.
        /// </summary>
        public DataSet getTradeItemPartyWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = " SELECT 0 AS dummygrp,'' AS MakeMastId," + fieldList + 
            ",SUM(BillDet.Qty) AS qty,SUM(BillDet.MQty) AS MQty,SUM(BillDet.TQty) AS TQty,SUM(BillDet.Amount) AS Amount,AcSub.Name" +
            " FROM ItAll INNER JOIN BillDet ON ItAll.ItmastId = Billdet.ItmastId INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId " +
            " LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId " +
            " WHERE Billmast.T = 0 AND Billmast.R = 0 AND BillDet.R = 0 AND " + condiString +
            " GROUP BY " + groupString + ",AcSub.Name " +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Goods-receipt counterpart of getTradeItemPartyWise, with the same grouping by
        /// groupString and AcSub.Name.
        /// </summary>
        public DataSet getGrnTradeItemPartyWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = " SELECT 0 AS dummygrp,'' AS MakeMastId," + fieldList +
            ",SUM(GoodsDet.Qty) AS qty,SUM(GoodsDet.MQty) AS MQty, SUM(GoodsDet.TQty) AS TQty,SUM(GoodsDet.Amount) AS Amount,AcSub.Name" +
            " FROM ItAll INNER JOIN GoodsDet " +
            " ON ItAll.ItmastId = Goodsdet.ItmastId INNER JOIN Goodsmast " +
            " ON GoodsDet.GoodsMastId = Goodsmast.GoodsmastId LEFT OUTER JOIN AcSub " +
            " ON Goodsmast.AcSubId = AcSub.AcmastId LEFT OUTER JOIN AccountMast " +
            " ON Goodsmast.AcmastId = AccountMast.AcmastId " +
            " WHERE Goodsmast.T = 0 AND Goodsmast.R = 0 AND GoodsDet.R = 0 AND " + condiString +
            " GROUP BY " + groupString + ",AcSub.Name " +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Reads ItRefDet directly, with no master table, and keeps only rows whose R, Flag and t
        /// columns are 0. Accounts are joined through ItRefDet's own AcmastId and AcSubId. Ordering
        /// puts AcSub.Name before orderString, so each party's rows come out together.
        /// </summary>
        public DataSet getTradeItemSupplierWise( string fieldList , string condiString , string groupString , string havstring , string orderString )
		{
             string StrSql =" SELECT 0 AS dummygrp,'' AS MakeMastId," + fieldList + 
				",SUM(ItRefDet.Qty) AS qty,SUM(ItRefDet.MQty) AS MQty, SUM(ItRefDet.TQty) AS TQty,SUM(ItRefDet.Amount) AS Amount,AcSub.Name" +
				" FROM ItAll INNER JOIN ItRefDet " + 
				" ON ItAll.ItmastId = ItRefDet.ItmastId " +

				" LEFT OUTER JOIN AccountMast ON ItRefDet.AcmastId = AccountMast.AcmastId" +
				" LEFT OUTER JOIN AcSub ON ItRefDet.AcSubId = AcSub.AcmastId WHERE ItRefDET.R = 0 and ItRefDet.Flag = 0 AND ItRefDet.t = 0 AND " + condiString +
				" GROUP BY " + groupString + ",AcSub.Name" +
				" ORDER BY AcSub.Name," + orderString;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql );
		}

        public DataSet getTradeItemPlaceWise(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            // The inner query TOTINOUT groups live bill detail by groupString. The outer query
            // joins it on TOTINOUT.ItmastId, AcmastId and acsubid, so fieldList must select those
            // three columns and groupString must group them. This query uses inner joins to
            // AccountMast and AcSub, so bills lacking either are excluded. BillDet.R = 0 sits in
            // the join condition rather than in the WHERE clause.
            string sql = "(SELECT 0 AS dummygrp," + fieldList + ",SUM(billdet.qty) as QTY,SUM(billdet.mqty) as mQTY,SUM(billdet.tqty) as tQTY,SUM(BillDet.Amount) AS Amount" +
            " FROM Billmast INNER JOIN BillDet ON Billmast.BillmastId = BillDet.BillMastId AND BillDet.R = 0" +
            " INNER JOIN ItAll ON BillDet.ItmastId = ItAll.ItmastId" +
            " INNER JOIN ACCOUNTMAST ON Billmast.AcmastId = AccountMast.AcmastId" +
            " INNER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId" +
            " WHERE Billmast.T = 0 AND Billmast.R = 0 AND " + condiString +
            " GROUP BY " + groupString + "" + 
            " ) AS TOTINOUT";

            // Adds item columns plus the party's area and the place hierarchy from Village
            // (village, taluk, district, state, country). Village data is left-joined, so parties
            // without a VillageId keep their rows with nulls. There is no ORDER BY, so SQL Server
            // returns rows in no defined order.
            string StrSql = "SELECT TOTINOUT.*,ItAll.*,AccountMast.Pfix AS AcPfix,AcSubMastAll.Account,AcSubMastAll.Name,AcSubMastAll.AreaName As Area,AcSubMastAll.VillageId,Village.PlaceName As Village,Village.talukid,Village.talukname As taluk,Village.DistrictId,Village.DistrictName As District,Village.StateId,Village.StateName As State,Village.countryid ,Village.CountryName AS Country" +
            " FROM " + sql + " INNER JOIN ItAll ON TOTINOUT.ItmastId = ItAll.ItmastId INNER JOIN ACCOUNTMAST ON TOTINOUT.AcmastId = ACCOUNTMAST.AcmastId LEFT OUTER JOIN AcSubMastAll ON TOTINOUT.acsubid = AcSubMastAll.Acmastid LEFT OUTER JOIN Village ON AcSubMastAll.VillageId = Village.VillageId ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Totals bill detail per section and location from the header, adding TranSec and TranLoc
        /// names together with the zonal, state and region columns. The GROUP BY has a fixed column
        /// list followed by a comma and groupString. groupString must therefore be non-empty, and
        /// it must cover any non-aggregated fieldList column not already in the fixed list.
        /// </summary>
        public DataSet getTradeItemDrillDown(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = "SELECT 0 AS dummygrp," + fieldList +
            ",Billmast.LocId,Billmast.SecId,SUM(BillDet.Qty) AS qty,SUM(BillDet.MQty) AS MQty,SUM(BillDet.TQty) AS TQty,SUM(BillDet.Amount) AS Amount,Tranloc.TranLocName AS locName,Transec.TranSecName As secName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName" +
            " FROM ItAll INNER JOIN BillDet ON ItAll.ItmastId = Billdet.ItmastId" +
            " INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId" +
            " LEFT OUTER JOIN Transec ON Billmast.SecId = Transec.TranSecId" +
            " LEFT OUTER JOIN Tranloc ON Billmast.LocId = TranLoc.TranLocId " +
            " LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId" +
            " LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId" +
            " WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0 AND " + condiString +
            " GROUP BY Billmast.secid,Billmast.LocId,Transec.TranSecName,tranloc.TranLocName,ItAll.itname,ItAll.CitCode,TranLoc.TranLocName,Transec.TransecName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName " +
                ","+ groupString +
            " ORDER BY "+orderString;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Goods-receipt counterpart of getTradeItemDrillDown, grouping on Goodsmast.SecId and
        /// LocId with the same fixed column list.
        /// </summary>
        public DataSet getGrnTradeItemDrillDown(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = "SELECT 0 AS dummygrp," + fieldList +
            ",GoodsMast.LocId,Goodsmast.SecId,SUM(GoodsDet.Qty) AS qty,SUM(GoodsDet.MQty) AS MQty,SUM(GoodsDet.TQty) AS TQty,SUM(GoodsDet.Amount) AS Amount,Tranloc.TranLocName AS locName,Transec.TranSecName As secName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName" +
            " FROM ItAll INNER JOIN GoodsDet ON ItAll.ItmastId = Goodsdet.ItmastId" +
            " INNER JOIN Goodsmast ON GoodsDet.GoodsMastId = Goodsmast.GoodsmastId" +
            " LEFT OUTER JOIN Transec ON Goodsmast.SecId = Transec.TranSecId" +
            " LEFT OUTER JOIN Tranloc ON Goodsmast.LocId = TranLoc.TranLocId " +
            " LEFT OUTER JOIN AccountMast ON Goodsmast.AcmastId = AccountMast.AcmastId" +
            " LEFT OUTER JOIN AcSub ON Goodsmast.AcSubId = AcSub.AcmastId" +
            " WHERE Goodsmast.R = 0 AND Goodsmast.T = 0 AND GoodsDet.R = 0 AND " + condiString +
            " GROUP BY Goodsmast.secid,Goodsmast.LocId,Transec.TranSecName,tranloc.TranLocName,ItAll.itname,ItAll.CitCode,TranLoc.TranLocName,Transec.TransecName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName " +
                "," + groupString +
            " ORDER BY " + orderString;

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

		/// <summary>
		/// Returns one row per live bill detail line, with no aggregation. Each line carries the
		/// bill number, the party bill number from BillAdd and the account and sub-account names.
		/// Because BillAdd is left-joined, each BillAdd row matching a bill yields its own copy of
		/// every detail line of that bill. orderString must be non-empty.
		/// </summary>
		public DataSet getTradeItemFullDet( string fieldList , string condiString , string groupString , string havstring , string orderString )
		{
			string StrSql= "SELECT 0 AS dummygrp," + fieldList+ 
				",Billmast.LocId,Billmast.SecId,BillDet.Qty,BillDet.MQty,BillDet.TQty,BillDet.Amount,BillAdd.PartyBillNo,Billmast.BillNo,AccountMast.Name As AccountName,AcSub.Name As AcSubName,Tranloc.TranLocName AS locName,Transec.TranSecName As secName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName" +
				" FROM ItAll INNER JOIN BillDet ON ItAll.ItmastId = Billdet.ItmastId" +
				" INNER JOIN Billmast ON BillDet.BillMastId = Billmast.BillmastId" +
				" LEFT OUTER JOIN BillAdd ON Billmast.BillmastId = BillAdd.BillMastId " +
				" LEFT OUTER JOIN Transec ON Billmast.SecId = Transec.TranSecId" +
				" LEFT OUTER JOIN Tranloc ON Billmast.LocId = TranLoc.TranLocId " +
				" LEFT OUTER JOIN AccountMast ON Billmast.AcmastId = AccountMast.AcmastId" +
				" LEFT OUTER JOIN AcSub ON Billmast.AcSubId = AcSub.AcmastId" +
				" WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0 AND " + condiString +
				" ORDER BY "+orderString ;
			
			TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
		}

        /// <summary>
        /// Goods-receipt counterpart of getTradeItemFullDet, taking the party bill number from
        /// GoodsAdd.
        /// </summary>
        public DataSet getGrnTradeItemFullDet(string fieldList, string condiString, string groupString, string havstring, string orderString)
        {
            string StrSql = "SELECT 0 AS dummygrp," + fieldList +
                ",GoodsMast.LocId,Goodsmast.SecId,GoodsDet.Qty,GoodsDet.MQty,GoodsDet.TQty,GoodsDet.Amount,GoodsAdd.PartyBillNo,GoodsMast.BillNo,AccountMast.Name As AccountName,AcSub.Name As AcSubName,Tranloc.TranLocName AS locName,Transec.TranSecName As secName,Transec.ZonalId,Transec.StateId,TranSec.RegionId,TranSec.Regionname,TranSec.StateName,TranSec.ZonalName" +
                " FROM ItAll INNER JOIN GoodsDet ON ItAll.ItmastId = Goodsdet.ItmastId" +
                " INNER JOIN Goodsmast ON GoodsDet.GoodsMastId = Goodsmast.GoodsmastId" +
                " LEFT OUTER JOIN GoodsAdd ON Goodsmast.GoodsmastId = GoodsAdd.GoodsmastId " +
                " LEFT OUTER JOIN Transec ON Goodsmast.SecId = Transec.TranSecId" +
                " LEFT OUTER JOIN Tranloc ON Goodsmast.LocId = TranLoc.TranLocId " +
                " LEFT OUTER JOIN AccountMast ON Goodsmast.AcmastId = AccountMast.AcmastId" +
                " LEFT OUTER JOIN AcSub ON Goodsmast.AcSubId = AcSub.AcmastId" +
                " WHERE Goodsmast.R = 0 AND Goodsmast.T = 0 AND GoodsDet.R = 0 AND " + condiString +
                " ORDER BY " + orderString;

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

		/// <summary>
		/// Passes condi unchanged to TradeRepDB.getBillDetByCondi and returns its DataSet.
		/// </summary>
		public DataSet getBillDetByCondi( string condi )
		{ 
			TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.getBillDetByCondi( condi );
		}
        /// <summary>
        /// Passes condi unchanged to TradeRepDB.getBillDetItemCountByCondi and returns its DataSet.
        /// </summary>
        public DataSet getBillDetItemCountByCondi(string condi)
		{ 
			TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.getBillDetItemCountByCondi( condi );
		}

        /// <summary>
        /// Lists each live voucher line with its bill header, the account (partyac) and the BillAdd
        /// party details. drcr is (cr - dr) * sp, so sp picks the sign: a line with cr 0, dr 500
        /// and sp -1 gives 500. TotCr and TotDr repeat on every line of the same bill. Ordering by
        /// billmastid first keeps all lines of a bill together.
        /// </summary>
        public DataSet getAccountingRegister(string fieldList, string condiString, string groupString, string havstring, string orderString, int sp)
        {

            string StrSql = "SELECT partyac.account as heads, " +
                " partyac.AcParentId,  VOUCHER.acmastid,billmast.dt,billmast.billno,BILLMAST.vcTypeid,billmast.pfix" +
                ",billmast.vcno, billadd.partybillno,billadd.partydt, billadd.name,voucher.billmastid" +
                ",(voucher.cr-voucher.dr)*" + sp + " as drcr " +
                " , BillMast.TotCr,BillMast.TotDr  from voucher  inner join billmast on billmast.billmastid = voucher.billmastid and billmast.R=0  INNER JOIN " +
                " ACcount as  partyac on voucher.acmastid=PartyAc.acmastid and PartyAc.R=0  " +
                " Left outer join billadd  on billmast.billmastid=billadd.billmastid and billadd.R=0  WHERE voucher.R=0 and Voucher.T=0 and " + condiString +
                " ORDER BY   billmast.billmastid,billmast.dt,billmast.vcno , billmast.pfix ";
            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// Joins vouchers only where the voucher's acmastid equals the bill header's acmastid, so
        /// each bill contributes only its party's own lines. Those lines are summed per bill-level
        /// grouping. The sign uses dr - cr, the reverse of getAccountingRegister: dr 1000, cr 0 and
        /// SP 1 give 1000.
        /// </summary>
        public DataSet getAccountingRegisterPartyWise(string condiString,int SP)
        {
            string StrSql = "SELECT partyac.account as heads, " +
            " partyac.AcParentId,  billmast.dt,billmast.billno,BILLMAST.vcTypeid,billmast.pfix" +
            ",billmast.vcno, billadd.partybillno,billadd.partydt, billadd.name" +
            ",sum(voucher.dr-voucher.cr) * "+SP +" as drcr " +
            " FROM  billmast inner join voucher on billmast.billmastid =  voucher.billmastid and billmast.acmastid =  voucher.acmastid " +
            " and voucher.r=0 and voucher.T = 0  INNER JOIN " +
            " ACcount as  partyac on billmast.acmastid=PartyAc.acmastid and PartyAc.R=0  " +
            " Left outer join billadd  on billmast.billmastid=billadd.billmastid and billadd.R=0  WHERE " + condiString +
            " group By billmast.acmastId ,partyac.account,partyac.AcParentId,  billmast.dt,billmast.billno,BILLMAST.vcTypeid,billmast.pfix" +
            ",billmast.vcno, billadd.partybillno,billadd.partydt, billadd.name " +
            " ORDER BY   billmast.acmastId,billmast.dt,billmast.vcno , billmast.pfix ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        public DataSet getInventoryRegisterPartyWise(string condiString)
        {
            // One row per live bill detail line, carrying the item name and bill header fields.
            // The GROUP BY lists every selected column, including Qty and Amount. Two lines of the
            // same bill with the same item, quantity and amount therefore collapse into one row.
            // The R and T checks on BillDet appear both in the ItMast join and in the WHERE
            // clause.
            string StrSql = "SELECT partyac.account as heads, " +
               " partyac.AcParentId,  billmast.dt,billmast.billno,BILLMAST.vcTypeid,billmast.pfix" +
               ",billmast.vcno, billadd.partybillno,billadd.partydt, billadd.name" +
                ", BillDet.Qty,Billdet.Amount,itMast.ITNAME "+
               " FROM  billmast inner join BillDet on billmast.billmastid =  BillDet.billmastid " +
               "  INNER JOIN " +
               " ACcount as  partyac on billmast.acmastid=PartyAc.acmastid and PartyAc.R=0  " +
               " Left outer join billadd  on billmast.billmastid=billadd.billmastid and billadd.R=0" +
               " Left Join ItMast on BillDet.ItMastId = ItMast.ItMastId and BillDet.R = 0 and BillDet.T = 0"+
               " WHERE " + condiString +
               " and BillDet.R = 0 and BillDet.T = 0 " +
               " group By billmast.acmastId ,partyac.account,partyac.AcParentId,  billmast.dt,billmast.billno,BILLMAST.vcTypeid,billmast.pfix" +
               ",billmast.vcno, billadd.partybillno,billadd.partydt, billadd.name" +
                ",BillDet.Qty ,Billdet.Amount,itmast.Itname "+
               " ORDER BY   billmast.acmastId,billmast.dt,billmast.vcno , billmast.pfix ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        public DataSet getBillWiseInventoryRegister(string condiString)
        {
            // Adds no R or T filters of its own, so condiString carries all filtering. itmast is
            // joined a second time as groupmast through itparentid, which gives the parent item's
            // itname as groupname. Amount is taken from billdet.cost, and rows are ordered only by
            // vcno.
            string StrSql = " select Acsub.account,Acsub.name as partyname, billmast.billno,billmast.dt,billadd.name, billadd.VehicleNo," +
            " BillAdd.OrderNo,BillAdd.OrderDt,billdet.qty,itmast.itname, groupmast.itname as groupname,billdet.cost as amount, billdet.tax " +
            " from  billmast " +
            " inner join billdet on billmast.billmastid=billdet.billmastid " +
            "  left join itmast on itmast.itmastid=billdet.itmastid " +
            " left join billadd on billadd.billmastid=billmast.billmastid " +
            " left join itmast groupmast on itmast.itparentid=groupmast.itmastid " +
            " left join Acsub on billmast.acsubid = Acsub.acmastid " +

            "  where " + condiString +
            " order by billmast.vcno  ";
            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        /// <summary>
        /// getGrpWiseSummary
        /// </summary>
        public DataSet getGrpWiseSummary(string ItRefDetcondiString, string strBillDetCondi, int sp )
        {
               
                // Three levels. ITREFDETSUM keeps live itrefdet lines posted to accounts whose
                // acsuperid is '#ACMASDUTIESANDTAXES' and that match ItRefDetcondiString.
                // INNERQUERY gives each live bill line its cr - dr and its summed tax per tax
                // rate. The outer query totals by product group, account and tax rate. Only Amount
                // is multiplied by sp. For example, cr 1000 with two tax entries of 50 at one rate
                // and sp -1 gives Amount -1000 and Tax 100. Because the outer query starts from
                // itmast, a product group with no matching lines still appears with null sums.
                string StrSql = "select itmast.pipeproductId,pipeproduct.name as GroupName, sum(INNERQUERY.amount)* "+sp+" AS Amount," +
                "sum(INNERQUERY.refdetsum) as Tax,(INNERQUERY.TaxRate)as TaxRate," +
                "  BilldetAccount.account  as Account "  +
                "  from itmast inner join pipeproduct " +
                "  on itmast.pipeproductid = pipeproduct.pipeproductid " +
                "  left join (select billdet.billdetid, " +
                "  billdet.itmastid,billdet.acmastid, " +
                "  (billdet.cr-billdet.dr)as amount , " +
                "  sum(ITREFDETSUM.amount) as refdetsum "  +
                ",ITREFDETSUM.TAXRATE "  +
                " from billdet  " +
                "  left join (select itrefdet.billdetid,itrefdet.amount,itrefdet.taxrate " +
                " from itrefdet inner join acmast on itrefdet.itacmastid=acmast.acmastid " +
                "  and acmast.acsuperid='#ACMASDUTIESANDTAXES' and itrefdet.r=0 and itrefdet.t=0 " +
                "  and "+ ItRefDetcondiString +") as ITREFDETSUM " +
                "  on billdet.billdetid=ITREFDETSUM.billdetid    " +
                "  where "+ strBillDetCondi +
                " and billdet.r=0 and billdet.t=0 " +
                "  group by billdet.billdetid,billdet.itmastid,billdet.AcmastId,(billdet.cr-billdet.dr),ITREFDETSUM.TAXRATE) as INNERQUERY " +
                " ON  iTMAST.ITMASTID = INNERQUERY.ITMASTID " +
                "  left join account as BilldetAccount on innerquery.acmastid = BilldetAccount.acmastid  " +
                "  GROUP BY itmast.pipeproductId,pipeproduct.name,BilldetAccount.account,INNERQUERY.taxRate "  ;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun( StrSql );
        }

        public DataSet getStatementWithProfit(string fieldList, string condiString, string groupString, string havstring, string orderString, int sp)
        {
            string PFix = Settings.dbFuncPfix;
            DataSet ds;
            // Inner-joining BILLDET keeps only bills that have live detail lines. BILLDETAMT and
            // directExp are per-bill sums. groupString follows a fixed comma in the GROUP BY, so
            // it must be non-empty and must cover fieldList's non-aggregated columns.
            string StrSql = " SELECT billmast.billmastid ," + fieldList +
            ",billmast.dt as billdt,  partyac.Account as PartyAccount , partyACsub.Account AS Partyno ,BILLADD.TOTNETAMT,SUM(BILLDET.AMOUNT) AS BILLDETAMT,sum(BILLDET.directexp)as directExp, BILLMAST.PFIX,BILLMAST.VCNO " +
            " FROM  billmast  inner join BILLDET ON BILLMAST.BILLMAstid = billdet.billmaSTID AND BILLDET.R= 0 " +
            " left join nomast on nomast.nomastid = billmast.nomastid  and  nomast.r=0 " +
            " left join accountmast as partyac on billmast.acmastid=partyac.acmastid  AND Partyac.r=0 " +
                " left join acsub as partyAcSub on billmast.Acsubid = partyacSub.acmastid AND PARTYACSUB.R=0" +
                " LEFT JOIN BILLADD ON BILLMAST.BILLMASTID=BILLADD.BILLMASTID AND BILLADD.R=0" +
            "  where BILLMAST.R =0 AND billmast.t=0  and " + condiString +
            " group by  billmast.billmastid , " + groupString + ",billmast.dt,partyac.Account  " +
            " ,partyACsub.Account,BILLADD.TOTNETAMT,BILLMAST.PFIX,BILLMAST.VCNO " +
            " ORDER BY BILLMAST.DT,BILLMAST.PFIX,BILLMAST.VCNO" ;

            TradeRepDB objtraDb = new TradeRepDB();
            // This query has no Purchcost column. The DataSet and the column name "Purchcost" go
            // to TradeRepDB.fillCostValue, and its result is returned.
            ds = objtraDb.cmdRun(StrSql);
            return objtraDb.fillCostValue(ds,"Purchcost");

        }
        /// <summary>
        /// This function returns the purchcost, Purchcost will be calculated using the selected Price List Id
        /// </summary>
        public DataSet getStatementWithPriceListProfit(string fieldList, string condiString, string groupString, string havstring, string orderString, string strPricelistId, string PricelistDt)
        {
            string PFix = Settings.dbFuncPfix;
            DataSet ds;
            // Purchcost is computed in SQL per detail line. The quantity is tqty when
            // itall.stockcount is 'T' and qty otherwise, and it is multiplied by
            // dbo.ItemRateByPriceListId for that item, price list and date. For example, tqty 2000
            // at rate 0.5 gives 1000, and qty 10 at rate 45 gives 450. BILLDET is left-joined
            // here, so a bill with no live lines still appears, with null sums.
            string StrSql = "SELECT billmast.billmastid ," + fieldList +
               ",billmast.dt as billdt, sum(case when itall.stockcount = 'T' then billdet.tqty else billdet.qty end " +
            " * dbo.ItemRateByPriceListId( billdet.itmastid,'" + escapeSqlValue(strPricelistId) + "','" + escapeSqlValue(PricelistDt) + "',itall.stockcount,itall.pipemtr,itall.pipeton )) AS Purchcost," +
               " partyac.Account as PartyAccount , partyACsub.Account AS Partyno,BILLADD.TOTNETAMT,SUM(BILLDET.AMOUNT) AS BILLDETAMT,sum(BILLDET.directexp)as directExp,BILLMAST.PFIX,BILLMAST.VCNO   " +
               " FROM  billmast LEFT JOIN BILLDET ON BILLMAST.BILLMAstid = billdet.billmaSTID AND BILLDET.R= 0 " +
               " left join nomast on nomast.nomastid = billmast.nomastid  and  nomast.r=0 " +
               " left join accountmast as partyac on billmast.acmastid=partyac.acmastid  AND Partyac.r=0 " +
               " left join acsub as partyAcSub on billmast.Acsubid = partyacSub.acmastid AND PARTYACSUB.R=0" +
               " LEFT JOIN BILLADD ON BILLMAST.BILLMASTID=BILLADD.BILLMASTID AND BILLADD.R=0 " +
               " Left join itall on itall.itmastid= billdet.itmastid and itall.r=0 " +
               " where BILLMAST.R =0 AND billmast.t=0  and " + condiString +
               " group by  billmast.billmastid , " + groupString + ",billmast.dt,partyac.Account  , partyACsub.Account,BILLADD.TOTNETAMT,BILLMAST.PFIX,BILLMAST.VCNO " +
               " ORDER BY BILLMAST.DT,BILLMAST.PFIX,BILLMAST.VCNO ";

            TradeRepDB objtraDb = new TradeRepDB();
            ds = objtraDb.cmdRun(StrSql);
            return ds;
        }

        public DataSet getSalesSecWise(string strFromDt, string strToDt ,string strVctypeid,int sp,string strCondi)
        {
            // The dates and the voucher type are quote-escaped and inserted as string literals.
            // crdr is sum(cr - dr) * sp. tqty is scaled by 0.001, so 2500 becomes 2.5. The inner
            // joins to itall, tranloc and transec drop lines whose item, location or section has
            // no matching row. transec is joined again outside INQUERY to supply the section name.
            string StrSql = "select INQUERY.* ,transec.transecname from(SELECT billdet.secid, sum(billdet.cr-billdet.dr)* " + sp + " as crdr " +
                ",sum(tqty)* 0.001 as tqty,sum(mqty)as mqty,sum(qty)as qty " +
                "  from billdet inner join itall on billdet.itmastid = itall.itmastid inner join tranloc on billdet.locid = tranloc.tranlocid inner join transec on billdet.secid = transec.transecid " +
                " where billdet.dt>='" + escapeSqlValue(strFromDt) + "' and billdet.dt  <= '" + escapeSqlValue(strToDt) + "' and (billdet.vctypeid = '" + escapeSqlValue(strVctypeid) + "' ) " +
                " and  billdet.R = 0 AND (billdet.T = 0) and  " + strCondi +
                " GROUP BY billdet.secid) as INQUERY " +
                " left join transec on INQUERY.secid = transec.transecid "  ;

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun( StrSql );
        }

        public DataSet getPurchasePartyWise(string strFromDt, string strToDt,string strVctypeId,int sp,string strCondi)
        {
            // Groups live bills by the header's acsubid. The inner join to acmast inside INQUERY
            // drops bills whose acsubid has no acmast row. The outer left join then adds account
            // and name. crdr and the 0.001 tqty scaling work as in getSalesSecWise.
            string StrSql = "SELECT  INQUERY.*,acmast.account,acmast.name from ( SELECT  billmast.acsubid," +
                "sum(billdet.cr-billdet.dr)* "+ sp + " as crdr,sum(tqty)*0.001 as tqty,sum(mqty)as mqty,sum(qty)as qty " +
                "  from billmast inner join billdet on billmast.bilLmastid = billdet.billmastid " +
                " inner join acmast on billmast.acsubid =  acmast.acmastid " +
                " where billmast.dt>='"+escapeSqlValue(strFromDt)+ "' and billmast.dt  <= '"+ escapeSqlValue(strToDt)+ "' and  (billmast.vctypeid = '"+escapeSqlValue(strVctypeId)+"' ) " +
                " and  billmast.R = 0 AND (billmast.T = 0) and "+strCondi+
                 " GROUP BY billmast.acsubid) as INQUERY left join acmast " +
            " on INQUERY.acsubid = acmast.acmastid ";

            TradeRepDB objtraDb  = new TradeRepDB();
            return objtraDb.cmdRun( StrSql );
        }

        public DataSet getGrnPartyWise(string strFromDt, string strToDt,string strVctypeId,int sp,string strCondi)
        {
            // Same shape as getPurchasePartyWise, over goods-receipt tables. crdr here is
            // SUM(GoodsDet.Amount) * sp rather than a cr - dr difference.
            string StrSql = "SELECT  INQUERY.*,acmast.account,acmast.name from ( SELECT  Goodsmast.acsubid," +
                "SUM(GoodsDet.Amount)* "+ sp + " AS crdr,sum(tqty)*0.001 as tqty,sum(mqty)as mqty,sum(qty)as qty " +
                "  from Goodsmast inner join GoodsDet on Goodsmast.Goodsmastid = GoodsDet.Goodsmastid " +
                " inner join acmast on Goodsmast.acsubid =  acmast.acmastid " +
                " where Goodsmast.dt>='" + escapeSqlValue(strFromDt) + "' and Goodsmast.dt  <= '" + escapeSqlValue(strToDt) + "' and  (Goodsmast.vctypeid = '" + escapeSqlValue(strVctypeId) + "')" +
                " and  Goodsmast.R = 0 AND (Goodsmast.T = 0) and " + strCondi +
                 " GROUP BY Goodsmast.acsubid) as INQUERY left join acmast " +
            " on INQUERY.acsubid = acmast.acmastid ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        public DataSet getGrnSecWise(string strFromDt, string strToDt, string strVctypeid, int sp, string strCondi)
        {
            // The dates and voucher type are checked on the Goodsmast header, while R and T are
            // checked on the Goodsdet lines. Grouping is by the detail line's secid, with the name
            // looked up again outside INQUERY.
            string StrSql = "select INQUERY.* ,transec.transecname from(SELECT Goodsdet.secid, SUM(GoodsDet.Amount)* " + sp + " AS crdr " +
                ",sum(tqty)* 0.001 as tqty,sum(mqty)as mqty,sum(qty)as qty " +
                "  from goodsmast inner join goodsdet on goodsmast.goodsmastid = goodsdet.goodsmastid inner join itall on Goodsdet.itmastid = itall.itmastid inner join tranloc on Goodsdet.locid = tranloc.tranlocid inner join transec on Goodsdet.secid = transec.transecid " +
                " where Goodsmast.dt>='" + escapeSqlValue(strFromDt) + "' and Goodsmast.dt  <= '" + escapeSqlValue(strToDt) + "' and (GoodsMast.vctypeid = '" + escapeSqlValue(strVctypeid) + "' ) " +
                " and  Goodsdet.R = 0 AND (Goodsdet.T = 0) and  " + strCondi +
                " GROUP BY Goodsdet.secid) as INQUERY " +
                " left join transec on INQUERY.secid = transec.transecid ";

            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

        public DataSet fillDSAsonDtPartyWisePurchase(DataSet ds, string strToDate, string EndDtQtyColumnName, string EndDtAmtColumnName)
        {
            // Forwards all four arguments to TradeRepDB.fillDSAsonDtPartyWisePurchase and returns
            // its DataSet.
            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.fillDSAsonDtPartyWisePurchase(ds, strToDate, EndDtQtyColumnName, EndDtAmtColumnName);
        }

        public DataSet getRegisterBillWiseTaxwise(string condiString,int sp)
        {
            // Splits each bill's live voucher lines into base (acsuperid '#ACMASPURCHASE' or
            // '#ACMASSALE'), Vat ('#ACMASDUTIESANDTAXES') and other (anything else). Each column
            // is the sum of (cr - dr) * sp for matching lines, with zero added for the rest. For
            // example, with sp -1, a purchase line of dr 1000, a tax line of dr 50 and a party
            // line of cr 1050 under another acsuperid give base 1000, Vat 50 and other -1050. Rows
            // are also split by VatClass.Name, so a bill whose lines carry two VAT classes yields
            // two rows. Bills with no billadd row are kept by the null test.
            string StrSql = " SELECT  VatClass.Name as VatType , " +
                " billmast.dt,billmast.billno, BILLMAST.vcTypeid,billmast.pfix,billmast.vcno" +
                ",billadd.Tinno,billadd.CstNo, billadd.partybillno,billadd.partydt, billadd.name" +
            ", sum(case when account.acsuperid in('#ACMASPURCHASE', '#ACMASSALE') then (voucher.cr-voucher.dr)*" + sp + " else 0000000000000.00 end) as base" +
            ", sum(case when account.acsuperid = '#ACMASDUTIESANDTAXES' then (voucher.cr-voucher.dr)* " + sp + " else 0000000000000.00 end ) as Vat" +
            ", sum(case when account.acsuperid not in('#ACMASPURCHASE', '#ACMASSALE','#ACMASDUTIESANDTAXES') then (voucher.cr-voucher.dr)* " + sp + " else 0000000000000.00 end) as other" +
             ", Billmast.billmastid, BillMast.TotCr,BillMast.TotDr" +
            "  from voucher  inner join billmast on billmast.billmastid = voucher.billmastid and billmast.R=0  INNER JOIN " +
            "   account on voucher.acmastid=account.acmastid and account.R=0  left join VatClass on Voucher.VatClassId = VatClass.VatClassid " +
            " Left outer join billadd  on billmast.billmastid=billadd.billmastid and billadd.R=0  " +
            " WHERE " + condiString + " and BillMast.R = 0 and BillMast.T = 0 and (billadd.billmastid is null or (billadd.r = 0 and billadd.t = 0)) " +
            " and voucher.r = 0 and voucher.t = 0 " +
            " group by VatClass.Name, billmast.dt,billmast.billno, BILLMAST.vcTypeid,billmast.pfix,billmast.vcno" +
            ",billadd.Tinno,billadd.CstNo, billadd.partybillno,billadd.partydt, billadd.name" +
             ", Billmast.billmastid, BillMast.TotCr,BillMast.TotDr" +
            " ORDER BY   billmast.billmastid,billmast.dt,billmast.vcno , billmast.pfix ";
            TradeRepDB objtraDb = new TradeRepDB();
            return objtraDb.cmdRun(StrSql);
        }

	} //Class

}
