using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the IFSC codes of bank branches (IFSCMast, read as IFSCCodeList).
    /// </summary>
    public class IFSCCodeDB : DataBase
    {
        private const string LIST = "SELECT IFSCCodeList.* FROM IFSCMast AS IFSCCodeList WHERE ";

        public DataSet getIFSCCodeByTypedText(string strTypedText)
        {
            return getIFSCCODELISTByCondi("IFSCCodeList.IFSCCode = " + quote(strTypedText));
        }

        /// <summary>
        /// The branches of the filter whose code starts with the typed text (seachedcolname is then IFSCCode),
        /// else those whose bank name does (BankName).
        /// </summary>
        public DataSet getIFSCCODELIST(string typedString, string filterString, out string seachedcolname)
        {
            string filter = string.IsNullOrEmpty(filterString) ? string.Empty : " AND (" + filterString + ")";
            seachedcolname = "IFSCCode";
            DataSet ds = getIFSCCODELISTByCondi("IFSCCodeList.IFSCCode ILIKE " + quote(typedString + "%") + filter);
            if (ds.Tables[0].Rows.Count == 0)
            {
                seachedcolname = "BankName";
                ds = getIFSCCODELISTByCondi("IFSCCodeList.BankName ILIKE " + quote(typedString + "%") + filter);
            }
            return ds;
        }

        public DataSet getIFSCCODELISTByCondi(string filterString)
        {
            return getDataSet(LIST + filterString + " ORDER BY IFSCCodeList.IFSCCode");
        }
    }
}
