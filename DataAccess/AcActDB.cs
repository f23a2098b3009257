using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the account acts (AcAct).
    /// </summary>
    public class AcActDB : DataBase
    {
        private const string SELECT = "SELECT AcAct.* FROM AcAct WHERE ";
        private const string ORDER = " ORDER BY AcAct.Name";

        public DataSet getAcActNameList()
        {
            return getAcActNameListByCondi("1=1");
        }

        public DataSet getAcActNameListByCondi(string strCondi)
        {
            return getDataSet(SELECT + strCondi + ORDER);
        }

        /// <summary>
        /// The acts of the head office and branch accounts.
        /// </summary>
        public DataSet getHoBranchAct()
        {
            return getAcActNameListByCondi("AcAct.AcActId IN ('#HOAC', '#BRDIV')");
        }

        public DataSet getBySuperId(string strAcSuperID)
        {
            return getAcActNameListByCondi("AcAct.AcSuperId = '" + (strAcSuperID ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
