/*
 * Forwards each account-list request to a fresh AcActDB and returns its DataSet unchanged, keeping
 * no state between calls.
 */
using System.Data;

using DataAccess;

namespace BusinessRules

{
    public class AcAct
    {
        public DataSet getAcActNameList()
        {
            AcActDB clsDB = new AcActDB();

            return clsDB.getAcActNameList();
        }
        /// <summary>
        /// strCondi reaches AcActDB unchanged; this layer adds no checks or formatting.
        /// </summary>
        public DataSet getAcActNameListByCondi(string strCondi)
        {
            AcActDB clsDB = new AcActDB();

            return clsDB.getAcActNameListByCondi(strCondi);
        }
        public DataSet getHoBranchAct()
        {
            AcActDB clsDB = new AcActDB();

            return clsDB.getHoBranchAct();
        }
        /// <summary>
        /// strAcSuperID is likewise passed through unchecked.
        /// </summary>
        public DataSet getBySuperId(string strAcSuperID)
        {
            AcActDB clsDB = new AcActDB();

            return clsDB.getBySuperId(strAcSuperID);
        }
    }
}
