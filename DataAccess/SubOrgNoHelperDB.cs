using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL that finds a record of any table by its number or name, on the SELECT the caller built.
    /// </summary>
    public class SubOrgNoHelperDB : DataBase
    {
        /// <summary>
        /// The records of sqlQry (a SELECT with no WHERE) whose number or name is the typed text.
        /// </summary>
        public DataSet getIdAndNameByNoOrName(string typedText, string sqlQry, string noFieldName, string nameFieldName, string condition)
        {
            return getDataSet(sqlQry + " WHERE (CAST(" + noFieldName + " AS text) = " + quote(typedText) + " OR CAST(" + nameFieldName + " AS text) = " + quote(typedText) + ")"
                + (string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")"));
        }

        public DataSet getOrgNoByID(string sqlQry)
        {
            return getDataSet(sqlQry);
        }

        /// <summary>
        /// The records of sqlQry (a SELECT with its WHERE) whose number (typed first with a digit) or name
        /// starts with the typed text; noOrName is the field searched.
        /// </summary>
        public DataSet getListByOrgNoOrName(string typedString, string sqlQry, string noFieldName, string nameFieldName, out string noOrName)
        {
            typedString = typedString ?? string.Empty;
            noOrName = typedString.Length > 0 && char.IsDigit(typedString[0]) ? noFieldName : nameFieldName;
            return getDataSet(sqlQry + " AND CAST(" + noOrName + " AS text) ILIKE " + quote(typedString + "%") + " ORDER BY " + noOrName);
        }
    }
}
