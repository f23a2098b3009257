/*
 * Thin pass-through to ItRefJobDB. Every public method builds a fresh ItRefJobDB, passes its
 * arguments on unchanged and returns that call's DataSet, so nothing is cached and no state is
 * shared between calls. The two shorter overloads fill in a fixed last argument and delegate to
 * their longer forms.
 */
using System.Data;

namespace BusinessRules
{
    public class ItRefJob
    {
        public ItRefJob()            
        { }
        public DataSet getAganistListByParty(string acmastID, string acsubID)
        {
            // The ItRefJobDB instance lives only for this call, so each query runs independently
            // of the others.
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getAganistListByParty(acmastID, acsubID);        
        }
        public DataSet getJWAganistListByParty(string acmastID, string acsubID, string itMastID, string locID)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getJWAganistListByParty(acmastID, acsubID, itMastID, locID);
        }

        public DataSet getPendingItRefJobList(string acMastId, string acSubId, string workID)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getPendingItRefJobList(acMastId, acSubId, workID);
        }

        public DataSet getGrnDnNoPendingList(string acMastId, string acSubId)
        {
            // Passes string.Empty as locId, so callers without a location go through the same
            // three-argument query.
            return this.getGrnDnNoPendingList(acMastId, acSubId, string.Empty);
        }
        public DataSet getGrnDnNoPendingList(string acMastId, string acSubId, string locId)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getGrnDnNoPendingList(acMastId, acSubId, locId);
        }
        public DataSet getGRNDNPendingList(string mandiMastIDlist)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getGRNDNPendingList(mandiMastIDlist);
        }
        public DataSet getPendingItRefJobListByItmastID(string itMastID)
        {                        
            // Defaults workID to the fixed value "#J". Callers that need another work ID must use
            // the two-argument overload.
            return this.getPendingItRefJobListByItmastID(itMastID, "#J");            
        }
        public DataSet getPendingItRefJobListByItmastID(string itMastID, string workID)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getPendingItRefJobListByItmastID(itMastID, workID);
        }
        public string getMid(string mandiMastID)
        {
            DataAccess.ItRefJobDB mydb = new DataAccess.ItRefJobDB();
            return mydb.getMid(mandiMastID);
        }


    }
}
