using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The term values (taxes, charges, discounts) of a bill, goods note or quotation: each term with the name
    /// of the account it posts to. A delivery note is a goods note, so its terms are GoodsTerm rows.
    /// </summary>
    public abstract class TermDB : DataBase
    {
        protected DataSet getTerms(string table, string keyColumn, string id)
        {
            return getDataSet("SELECT " + table + ".*, Acmast.Account AS AcName, AcSub.Name AS AcSubName FROM " + table
                + " LEFT JOIN Acmast ON Acmast.AcmastId = " + table + ".AcmastId LEFT JOIN AcSub ON AcSub.AcmastId = " + table + ".AcSubId"
                + " WHERE " + table + "." + keyColumn + " = " + quote(id) + " ORDER BY " + table + "." + table + "Id");
        }
    }

    public class BillTermDB : TermDB
    {
        public DataSet getSubNoValuelistByBillmastId(string billmastID)
        {
            return getTerms("BillTerm", "BillMastId", billmastID);
        }
    }

    public class GoodsTermDB : TermDB
    {
        public DataSet getSubNoValuelistByGoodsmastId(string goodsmastID)
        {
            return getTerms("GoodsTerm", "GoodsMastId", goodsmastID);
        }
    }

    public class DNoteTermDB : GoodsTermDB
    {
        public DataSet getSubNoValuelistByDNoteMastId(string strDNoteMastID)
        {
            return getSubNoValuelistByGoodsmastId(strDNoteMastID);
        }
    }

    public class QuotTermDB : TermDB
    {
        public DataSet getSubNoValuelistByQuotmastId(string quotmastID)
        {
            return getTerms("QuotTerm", "QuotMastId", quotmastID);
        }
    }
}
