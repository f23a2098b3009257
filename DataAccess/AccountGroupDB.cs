using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the account groups (Acmast rows of type 1).
    /// </summary>
    public class AccountGroupDB : DataBase
    {
        private const string SELECT = "SELECT Account.* FROM Account WHERE ";
        private const string ORDER = " ORDER BY Account.Pname, Account.Account";

        public void fillByID(AccountGroupDS ds, string acMastId)
        {
            fill(ds, "Acmast", "SELECT * FROM Acmast WHERE AcmastId = " + quote(acMastId), string.Empty);
        }

        public DataSet getByID(string acmastID)
        {
            return getDataSet(SELECT + "Account.AcmastId = " + quote(acmastID));
        }

        public DataSet getGroupList()
        {
            return getGroupListByCondi("1=1");
        }

        public DataSet getGroupListByCondi(string condition)
        {
            return getDataSet(SELECT + "Account.Type = 1 AND " + condition + ORDER);
        }

        public DataSet getByCondi(string dcondi)
        {
            return getGroupListByCondi(dcondi);
        }

        /// <summary>
        /// The id of the group of that name, or an empty string.
        /// </summary>
        public string getByAccountGrp(string accountGrp)
        {
            return getString("SELECT AcmastId FROM Acmast WHERE Type = 1 AND Account = " + quote(accountGrp));
        }

        /// <summary>
        /// The act of the group, as the entity of an Allmast entry.
        /// </summary>
        public DataSet getentityproperty(string acmastID)
        {
            return getDataSet("SELECT AcAct.* FROM Acmast JOIN AcAct ON AcAct.AcActId = Acmast.AcActId WHERE Acmast.AcmastId = " + quote(acmastID));
        }

        public string getAcGroupNameByID(string acmastID)
        {
            return getString("SELECT Account FROM Acmast WHERE AcmastId = " + quote(acmastID));
        }

        public string getAcGroupNameKByID(string acmastID)
        {
            return getString("SELECT AccountK FROM Acmast WHERE AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// The heads (not sub-accounts) under a group.
        /// </summary>
        public DataSet getAcListByParentID(string acparentID)
        {
            return getDataSet(SELECT + "Account.Type NOT IN (1, 3) AND Account.AcParentId = " + quote(acparentID) + ORDER);
        }

        /// <summary>
        /// The super groups: the groups at the top of the tree.
        /// </summary>
        public DataSet getAcSuperList()
        {
            return getDataSet(SELECT + "Account.Type = 1 AND Account.AcParentId = '#ROOT'" + ORDER);
        }

        /// <summary>
        /// The super groups of the groups under a parent.
        /// </summary>
        public DataSet getAcSuperListByParentId(string strParentId)
        {
            return getDataSet(SELECT + "Account.AcmastId IN (SELECT AcSuperId FROM Acmast WHERE AcParentId = " + quote(strParentId) + ")" + ORDER);
        }

        public string getParentById(string acmastID)
        {
            return getString("SELECT AcParentId FROM Acmast WHERE AcmastId = " + quote(acmastID));
        }

        public string getAcSuperID(string acmastID)
        {
            return getString("SELECT AcSuperId FROM Acmast WHERE AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// The group and every group under it, at any depth, that meet the condition.
        /// </summary>
        public DataSet getChildGroupTreeList(string acmastID, DataBase database, IDbConnection connection, string condition)
        {
            return getDataSet("WITH RECURSIVE Tree AS (SELECT Acmast.* FROM Acmast WHERE AcmastId = " + quote(acmastID)
                + " UNION SELECT Acmast.* FROM Acmast JOIN Tree ON Acmast.AcParentId = Tree.AcmastId WHERE Acmast.Type = 1)"
                + " SELECT Tree.* FROM Tree WHERE " + condition, connection);
        }
    }
}
