using System.Data;

namespace DataAccess
{
    /// <summary>
    /// What is pending of a party's job work (#J) references, and the goods notes (GRN #11, DN #12) not billed yet.
    /// </summary>
    public class ItRefJobDB : ItRefDB
    {
        public DataSet getAganistListByParty(string acmastID, string acsubID)
        {
            return getPendingItRefJobList(acmastID, acsubID, "#J");
        }

        public DataSet getJWAganistListByParty(string acmastID, string acsubID, string itMastID, string locID)
        {
            return getListByPartyAndItem(acmastID, acsubID, itMastID, "#J", locID);
        }

        public DataSet getPendingItRefJobList(string acMastId, string acSubId, string workID)
        {
            return pending(workID, party(acMastId, acSubId, "Base"), null);
        }

        public DataSet getGrnDnNoPendingList(string acMastId, string acSubId, string locId)
        {
            return unbilled("ItRefMast.VcTypeId IN ('#11', '#12') AND " + party(acMastId, acSubId, "ItRefMast") + " AND " + quote(locId)
                + " IN ('', '#ALL', ItRefMast.LocId)");
        }

        /// <summary>
        /// The goods not billed yet of the mandi entries listed (quoted, with commas).
        /// </summary>
        public DataSet getGRNDNPendingList(string mandiMastIDlist)
        {
            return unbilled("ItRefMast.MandiMastId IN (" + mandiMastIDlist + ")");
        }

        public DataSet getPendingItRefJobListByItmastID(string itMastID, string workID)
        {
            return pending(workID, "ItRefDet.ItmastId = " + quote(itMastID), null);
        }

        /// <summary>
        /// The machine id (MId) of the references of a mandi entry.
        /// </summary>
        public string getMid(string mandiMastID)
        {
            return getString("SELECT MId FROM ItRefMast WHERE MandiMastId = " + quote(mandiMastID) + " LIMIT 1");
        }
    }
}
