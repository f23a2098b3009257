using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The natures of payment of tax deducted at source: general masters (Allmast) of their entity.
    /// </summary>
    public class TDSNatureDB : DataBase
    {
        public DataSet getByTDSNentityID(string entityID)
        {
            return new AllmastDB().getByEntityID(entityID);
        }
    }
}
