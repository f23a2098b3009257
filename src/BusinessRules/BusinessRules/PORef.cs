/*
 * Forwards purchase-order reference lookups to a new PORefDB on each call and returns its DataSet
 * as is, keeping no state between calls.
 */
using System.Data;

using DataAccess;

using Common;

namespace BusinessRules
{
    public class PORef
    {
        public PORef()
        {
        }

        public DataSet getPORefListByPODetId(string poDetID, string itmastID)
        {
            PORefDB poRefDB = new PORefDB();
            return poRefDB.getPORefListByPODetId(poDetID, itmastID);
        }
        /// <summary>
        /// Same lookup as the two-argument form, with the integer flag handed through unchanged to
        /// PORefDB.
        /// </summary>
        public DataSet getPORefListByPODetId(string poDetID, string itmastID, int flag)
        {
            PORefDB poRefDB = new PORefDB();
            return poRefDB.getPORefListByPODetId(poDetID, itmastID, flag);
        }
        /// <summary>
        /// Unlike the goods-track queries, the voucher type here always comes from the caller.
        /// </summary>
        public DataSet getPOTrackNo(string vctypeID, string acmastID, string acSubID, string itMastID, string locID, string secID, 
                        string poMastIDList)
        {
            PORefDB poRefDB = new PORefDB();
            return poRefDB.getPOTrackNo(vctypeID, acmastID, acSubID, itMastID, locID, secID, poMastIDList);
        }
        public DataSet getPOTrackNoByPODetId(string PODetID, string itMastID)
        {
            PORefDB poRefDB = new PORefDB();
            return poRefDB.getPOTrackNoByPODetId(PODetID, itMastID);
        }
    }
}
