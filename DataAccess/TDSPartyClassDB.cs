using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The classes of party of tax deducted at source: general masters (Allmast), their entity read as TDSPCEntityId.
    /// </summary>
    public class TDSPartyClassDB : DataBase
    {
        public DataSet getTDSPartyClassList(string condiString)
        {
            return new AllmastDB().getEntriesByCondi("TDSPCEntityId", condiString);
        }
    }
}
