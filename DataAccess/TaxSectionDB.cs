using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The sections of the income-tax act that deduct tax at source: general masters (Allmast),
    /// their entity read as TaxSecEntityId.
    /// </summary>
    public class TaxSectionDB : DataBase
    {
        public DataSet getTaxSectionList(string condiString)
        {
            return new AllmastDB().getEntriesByCondi("TaxSecEntityId", condiString);
        }
    }
}
