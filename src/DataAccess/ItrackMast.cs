/*
 * Read-only pending-list queries. Each method builds a new ItrackMastDB and forwards to one of its
 * three lookups with a fixed leading code: "#11" for every Grn-named method and "#12" for every
 * DN-named one. Item and account IDs pass through unchanged, and the DataSet comes back as is.
 */
using System.Data;

namespace BusinessRules
{
    public class ItrackMast
    {
        
        public ItrackMast()
        {
        }       
        public DataSet pendingGrnList()
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingList("#11");
        }
        public DataSet pendingGrnListbyItemid(string itemid)
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingList("#11", itemid);
           
        }
        public DataSet pendingGrnListbyacmast(string acmastid)
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingListbyAcmastid("#11", acmastid);
        }
        public DataSet pendingGrnListbyacmastItemid(string acmastid,string itemid)
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            // Only the "#11" code has a combined account-and-item filter here; the DN side offers
            // the item and account filters only separately.
            return mygd.getPendingListbyAcmastidItemId("#11", acmastid,itemid);
        }
        public DataSet pendingDNList()
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingList("#12");
        }
        public DataSet pendingDNListbyItemid(string itemid)
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingList("#12", itemid);

        }
        public DataSet pendingDNListbyacmast(string acmastid)
        {
            DataAccess.ItrackMastDB mygd = new DataAccess.ItrackMastDB();
            return mygd.getPendingListbyAcmastid("#12", acmastid);
        }

    }
}
