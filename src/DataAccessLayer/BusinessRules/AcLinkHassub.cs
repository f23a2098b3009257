/*
 * Passes a lookup by link account id and head id to AcLinkHasSubDB and returns its integer; the
 * two-argument overload forwards a null connection to the three-argument one.
 */
using System.Data;
using DataAccess;
namespace BusinessRules
{
    public class AcLinkHasSub
    {
        public int getAllowClosedAc(string linkAcmastId, string acHeadId)
        {
            return getAllowClosedAc(linkAcmastId, acHeadId, null);
        }

        public int getAllowClosedAc(string linkAcmastId, string acHeadId, IDbConnection connection)
        {
            AcLinkHasSubDB acLinkHasSubDB = new AcLinkHasSubDB();            
            return acLinkHasSubDB.getAllowClosedAc(linkAcmastId, acHeadId, connection);           
        }
    }
}
