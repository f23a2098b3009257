/*
 * Forwards goods-tracking queries to GoodsTrackDB and returns its DataSet unchanged, with no logic
 * or state of its own. Every query creates a fresh GoodsTrackDB, so calls can come in any order.
 * Shorter overloads fill omitted filters with empty strings and chain into the longest form of
 * their family. The DN and GRN families reach the same data-access methods and differ only in the
 * fixed voucher type id they pass: "#12" for DN, "#11" by default for GRN, and "#19" for
 * getGRNSreturnTrackNo.
 */
using System.Data;

using DataAccess;

using Common;

namespace BusinessRules
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class GoodsTrack
    {
        public GoodsTrack()
        {
        }

        /// <summary>
        /// Passes "#12" with every other filter empty to the five-argument overload below.
        /// </summary>
        public DataSet getDNNoPendingList()
        {
            return this.getDNNoPendingList("#12", string.Empty, string.Empty, string.Empty, string.Empty);
        }
        /// <summary>
        /// Shares GoodsTrackDB.getGrnDnNoPendingList with getGRNNoPendingList, so
        /// getDNNoPendingList("#11", ...) gives exactly what getGRNNoPendingList("#11", ...) gives;
        /// only the voucher type id tells the lists apart.
        /// </summary>
        public DataSet getDNNoPendingList(string vctypeID, string acmastID, string acsubID, string locID, string secID)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGrnDnNoPendingList(vctypeID, acmastID, acsubID, locID, secID);
        }

        /// <summary>
        /// Defaults the voucher type to "#11" and every other filter to an empty string.
        /// </summary>
        public DataSet getGRNNoPendingList()
        {
            return getGRNNoPendingList("#11", string.Empty, string.Empty, string.Empty, string.Empty);
        }
        public DataSet getGRNNoPendingList(string vcTypeId, string acmastID, string acsubID, string locID, string secID)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGrnDnNoPendingList(vcTypeId, acmastID, acsubID, locID, secID);
        }

        /// <summary>
        /// Party and item filters become empty strings before reaching the four-argument overload.
        /// </summary>
        public DataSet getDNPendingList(string goodsMastIDlist)
        {
            return getDNPendingList(goodsMastIDlist, string.Empty, string.Empty, string.Empty);
        }
        public DataSet getDNPendingList(string goodsMastIDlist, string acmastID, string acSubID)
        {
            return getDNPendingList(goodsMastIDlist, acmastID, acSubID, string.Empty);
        }
        /// <summary>
        /// Here acmastID and acSubID are the values the three-argument overload takes second and
        /// third; goodsMastIDlist and itMastID go through empty.
        /// </summary>
        public DataSet getDNPendingList(string acmastID, string acSubID)
        {
            return getDNPendingList(string.Empty, acmastID, acSubID, string.Empty);
        }
        /// <summary>
        /// The DN voucher type "#12" is fixed here and cannot be overridden, unlike the GRN family,
        /// whose five-argument overload takes vcTypeId.
        /// </summary>
        public DataSet getDNPendingList(string goodsMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGRNDNPendingList("#12", goodsMastIDlist, acmastID, acSubID, 
                itMastID);
        }

        public DataSet getGRNPendingList(string goodsMastIDlist)
        {
            return getGRNPendingList(goodsMastIDlist, string.Empty, string.Empty, string.Empty);
        }
        public DataSet getGRNPendingList(string goodsMastIDlist, string acmastID, string acSubID)
        {
            return getGRNPendingList(goodsMastIDlist, acmastID, acSubID, string.Empty);
        }
        /// <summary>
        /// Chains through the three- and four-argument overloads, so getGRNPendingList("A", "B")
        /// ends as getGRNPendingList("#11", "", "A", "B", "").
        /// </summary>
        public DataSet getGRNPendingList(string acmastID, string acSubID)
        {
            return getGRNPendingList(string.Empty, acmastID, acSubID);
        }
        public DataSet getGRNPendingList(string goodsMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            return getGRNPendingList("#11", goodsMastIDlist, acmastID, acSubID, itMastID);
        }
        /// <summary>
        /// Same data-access call as the DN family, so passing "#12" here yields the DN pending
        /// list.
        /// </summary>
        public DataSet getGRNPendingList(string vcTypeId, string goodsMastIDlist, string acmastID, string acSubID, string itMastID)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGRNDNPendingList(vcTypeId, goodsMastIDlist, acmastID, acSubID, itMastID);
        }

        /// <summary>
        /// Voucher type fixed to "#12"; the remaining parameters follow the same order as
        /// getGRNTrackNo after its first.
        /// </summary>
        public DataSet getDNTrackNo(string acmastID, string acSubID, string itMastID, string locID, string secID, 
                        string goodsMastIDList)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGrnDnTrackNo("#12", acmastID, acSubID, itMastID, locID, secID, 
                        goodsMastIDList);
        }
        public DataSet getGRNTrackNo(string vctypeID, string acmastID, string acSubID, string itMastID, string locID, string secID, 
                        string goodsMastIDList)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGrnDnTrackNo(vctypeID, acmastID, acSubID, itMastID, locID, secID, goodsMastIDList);
        }

        /// <summary>
        /// Same query as getGRNTrackNo with the voucher type fixed to "#19".
        /// </summary>
        public DataSet getGRNSreturnTrackNo(string acmastID, string acSubID, string itMastID, string locID, string secID, 
                        string goodsMastIDList)
        {
            GoodsTrackDB goodsTrackDB = new GoodsTrackDB();
            return goodsTrackDB.getGrnDnTrackNo("#19", acmastID, acSubID, itMastID, locID, secID, goodsMastIDList);
        }

        /// <summary>
        /// Passes the condition "1=1", which holds for every row, in place of a caller-supplied
        /// one.
        /// </summary>
        public DataSet getPendingList()
        {
            return this.getPendingList("1=1");
        }

        /// <summary>
        /// condi is handed on exactly as given.
        /// </summary>
        public DataSet getPendingList(string condi)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getPendingList(condi);
            
        }
        /// <summary>
        /// Uses "1=1" when no condition is given, like getPendingList, but calls
        /// GoodsTrackDB.getGoodsTrackPendingList.
        /// </summary>
        public DataSet getGoodsTrackPendingList()
        {
            return this.getGoodsTrackPendingList("1=1");
        }
        public DataSet getGoodsTrackPendingList(string condi)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getGoodsTrackPendingList(condi);
        }

        public DataSet getGrnDnTrackNoByBillDetId(string billDetID, string itMastID)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getGrnDnTrackNoByBillDetId(billDetID, itMastID);
        }

        public DataSet getByBillMastID(string billmastID)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getByBillMastID(billmastID);
        }

        public DataSet getByItRefMastID(string itRefMastID)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getByItRefMastID(itRefMastID);
        }

        public DataSet getByCondi(string dCondi)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getByCondi(dCondi);
        }

        /// <summary>
        /// An empty toDate is passed when no date is given.
        /// </summary>
        public DataSet getPartyWiseUnRealisedStockList(string itmastID, string locID)
        {
            return this.getPartyWiseUnRealisedStockList(itmastID, locID, string.Empty);
        }
        public DataSet getPartyWiseUnRealisedStockList(string itmastID, string locID, string toDate)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getPartyWiseUnRealisedStockList(itmastID, locID, toDate);
        }

        /// <summary>
        /// An empty toDate is passed when no date is given.
        /// </summary>
        public DataSet getUnRealisedStockListByRefMastID(string itmastID, string itrefMastID, string locID)
        {
            return this.getUnRealisedStockListByRefMastID(itmastID, itrefMastID, locID, string.Empty);
        }
        public DataSet getUnRealisedStockListByRefMastID(string itmastID, string itrefMastID, string locID, string toDate)
        {
            GoodsTrackDB gdsTrackingDB = new GoodsTrackDB();
            return gdsTrackingDB.getUnRealisedStockListByRefMastID(itmastID, itrefMastID, locID, toDate);
        }


    }
}
