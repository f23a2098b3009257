/*
 * Gives business-layer callers read-only queries over ItRefDB. Each method builds a new ItRefDB,
 * passes its arguments through and returns the result, so the class keeps no state and calls may
 * come in any order. Shorter overloads fill in default arguments and hand off to longer ones. Most
 * results come back as DataSets; getTrackNoByItRefmastId returns a string.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class ItRef
    {
        public ItRef()
        {            
        }

        /// <summary>
        /// Same query as the three-argument overload, but with no stock book id supplied by the
        /// caller.
        /// </summary>
        public DataSet getPendingItRefList(string itmastID, string locID)
        {
            // Passes string.Empty as the stock book id, so the rows are whatever ItRefDB returns
            // for a blank stock book.
            return getPendingItRefList(itmastID, string.Empty, locID);
        }

        public DataSet getPendingItRefList(string itmastID, string stockBookID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getPendingItRefList(itmastID, stockBookID, locID);
        }

        /// <summary>
        /// asondate and condistring are passed as raw strings with no checks here, so callers must
        /// supply them in the form ItRefDB expects.
        /// </summary>
        public DataSet getAllPendingItRefList(string asondate, string condistring, string workID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getAllPendingItRefList(asondate, condistring, workID, locID);
        }

        public DataSet getItRefListByRefMastID(string itmastID, string refMastID, string locID)
        {
            // Forwards an empty toDate as the fourth argument; that is the only difference from
            // the four-argument overload.
            return getItRefListByRefMastID(itmastID, refMastID, locID, string.Empty);
        }

        public DataSet getItRefListByRefMastID(string itmastID, string refMastID, string locID, string toDate)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefListByRefMastID(itmastID, refMastID, locID, toDate);
        }

        /// <summary>
        /// All five filters are forwarded unchanged, and none is checked for blanks here.
        /// </summary>
        public DataSet getPreturnListByPartyAndItem(string acmastID, string acsubID, string itmastID, string workID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getPreturnListByPartyAndItem(acmastID, acsubID, itmastID, workID, locID);
        }

        public DataSet getAgainstListByItem(string itmastID, string workID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getAgainstListByItem(itmastID, workID, locID);
        }

        public DataSet getListByPartyAndItem(string acmastID, string acsubID, string itmastID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            // Fixes workID to the literal "#T"; callers needing another value use the
            // five-argument overload.
            return cl.getListByPartyAndItem(acmastID, acsubID, itmastID, "#T", locID);
        }

        public DataSet getListByPartyAndItem(string acmastID, string acsubID, string itmastID, string workID, string locID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getListByPartyAndItem(acmastID, acsubID, itmastID, workID, locID);
        }

        public DataSet getByItRefmastId(string itRefMastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getByItRefmastId(itRefMastID);            
        }

        /// <summary>
        /// Returns a single string rather than a DataSet, taken as-is from ItRefDB.
        /// </summary>
        public string getTrackNoByItRefmastId(string itRefMastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getTrackNoByItRefmastId(itRefMastID);
        }

        public DataSet getItRefListByBillDetId(string billDetID, string itmastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefListByBillDetId(billDetID, itmastID);
        }

        /// <summary>
        /// flag goes to ItRefDB unchanged; this class gives it no meaning.
        /// </summary>
        public DataSet getItRefListByBillDetId(string billDetID, string itmastID, int flag)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefListByBillDetId(billDetID, itmastID, flag);
        }

        public DataSet getItRefListByGoodsDetId(string goodsDetID, string itmastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefListByGoodsDetId(goodsDetID, itmastID);
        }

        public DataSet getItRefListByMandiDetId(string mandiDetID, string itmastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefListByMandiDetId(mandiDetID, itmastID);
        }


        public DataSet getByBillMastID(string billmastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getByBillMastID(billmastID);
        }

        public DataSet getByGoodsMastID(string goodsMastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getByGoodsMastID(goodsMastID);
        }

        public DataSet getByID(string itRefMastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getByID(itRefMastID);
        }

        public DataSet getItRefMastByItRefmastId(string itRefMastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItRefMastByItRefmastId(itRefMastID);
        }

        public DataSet getListByParty(string acMastId, string acSubId)
        {
            DataAccess.ItRefDB cl = new DataAccess.ItRefDB();
            return cl.getListByParty(acMastId, acSubId);
        }

        /// <summary>
        /// limitList is forwarded with no range check, so zero or negative values reach ItRefDB as
        /// given.
        /// </summary>
        public DataSet getListByParty(string acMastId, string acSubId, int limitList)
        {
            DataAccess.ItRefDB cl = new DataAccess.ItRefDB();
            return cl.getListByParty(acMastId, acSubId, limitList);
        }

        /// <summary>
        /// The caller picks the field through parentIdFeild and its value through parentIdValue;
        /// both go to ItRefDB unchanged.
        /// </summary>
        public DataSet getByParentIdFiled(string parentIdFeild, string parentIdValue)
        {
            DataAccess.ItRefDB cl = new DataAccess.ItRefDB();
            return cl.getByParentIdFiled(parentIdFeild, parentIdValue);
        }
       
        /// <summary>
        /// Takes three master ids alongside the party ids; all five strings pass to ItRefDB as
        /// given, with no check here that any is non-empty.
        /// </summary>
        public DataSet getListByPartyAndTrack(string acMastId, string acSubId, string billMastId, string goodsMastId, string mandiMastId)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getListByPartyAndTrack(acMastId, acSubId, billMastId, goodsMastId, mandiMastId);
        }

        /// <summary>
        /// getDetRowsByItRefMastId and getAllDetRowsByItRefMastId take the same id, so any
        /// difference in the rows they return comes from ItRefDB.
        /// </summary>
        public DataSet getDetRowsByItRefMastId(string itRefMastId)
        {
            DataAccess.ItRefDB cl = new DataAccess.ItRefDB();
            return cl.getDetRowsByItRefMastId(itRefMastId);
        }

        public DataSet getAllDetRowsByItRefMastId(string itRefMastId)
        {
            DataAccess.ItRefDB cl = new DataAccess.ItRefDB();
            return cl.getAllDetRowsByItRefMastId(itRefMastId);
        }

        public DataSet getItemnNoValueListByBillmastId(string billmastID)
        {
            ItRefDB cl = new ItRefDB();
            return cl.getItemnNoValueListByBillmastId(billmastID);
        }

        public DataSet getAcSubNoListByBillmstId(string billmastID)
        {
            ItRefDB dB = new ItRefDB();
            return dB.getAcSubNoListByBillmstId(billmastID);
        }
      
    }
}
