using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the account acts (behaviours an account can be given).
    /// </summary>
    public class AcActDB : DataBase
    {
        public DataSet getAcActNameList()
        {
            return getDataSet("SELECT AcAct.* FROM AcAct ORDER BY AcAct.Name");
        }

        public DataSet getAcActNameListByCondi(string strCondi)
        {
            return getDataSet("SELECT AcAct.* FROM AcAct WHERE " + strCondi + " ORDER BY AcAct.Name");
        }

        /// <summary>
        /// The acts of the head-office and branch accounts.
        /// </summary>
        public DataSet getHoBranchAct()
        {
            return getAcActNameListByCondi("AcAct.AcActId IN ('#HOAC', '#BRDIV')");
        }

        public DataSet getBySuperId(string strAcSuperID)
        {
            return getAcActNameListByCondi("AcAct.AcSuperId = '" + strAcSuperID.Replace("'", "''") + "'");
        }
    }
}
