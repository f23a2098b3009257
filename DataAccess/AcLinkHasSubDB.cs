using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the heads linked to an account that has sub accounts.
    /// </summary>
    public class AcLinkHasSubDB : DataBase
    {
        /// <summary>
        /// 1 when the link lets the head's closed sub accounts be used, else 0.
        /// </summary>
        public int getAllowClosedAc(string linkAcmastId, string acHeadId, IDbConnection connection)
        {
            string allow = getString("SELECT AllowClosedAc FROM AcLinkHasSub WHERE AcMastId = '" + linkAcmastId.Replace("'", "''")
                + "' AND AcHeadId = '" + acHeadId.Replace("'", "''") + "'", connection);
            return allow == string.Empty ? 0 : int.Parse(allow);
        }
    }
}
