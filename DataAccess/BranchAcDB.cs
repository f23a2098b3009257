using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the branch accounts: the sub-accounts (Acmast rows of type 3) of a location under the
    /// heads of the branches (AcActId #BRDIV) and of the head office (#HOAC), and of the bank heads (#ACACTBANK).
    /// </summary>
    public class BranchAcDB : SubAccountDB
    {
        /// <summary>
        /// The sub-accounts of the heads of the quoted acts that the condition takes.
        /// </summary>
        private DataSet getSubAcsOf(string acActIds, string condition)
        {
            return getSubAcList("AcSub.AcParentId IN (SELECT AcmastId FROM Acmast WHERE AcActId IN (" + acActIds + "))"
                + (string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")"));
        }

        public DataSet getBranchSubAcList(string filterConditions)
        {
            return getSubAcsOf("'#BRDIV', '#HOAC'", filterConditions);
        }

        public DataSet getBranchSubAccounts(string filterCondition)
        {
            return getBranchSubAcList(filterCondition);
        }

        public DataSet getBankBranchListByCondi(string filterCondiString)
        {
            return getSubAcsOf("'#ACACTBANK'", filterCondiString);
        }

        public DataSet getBankList()
        {
            return new AccountDB().getByActId("#ACACTBANK");
        }
    }
}
