/*
 * Builds SQL text for code lists (PlEntity) and their codes (PlCodeMast) and runs it through the
 * inherited DataBase helpers getDataSet, getString and fill. The parent, salute and freeze-action
 * lookups each fix one condition and hand it to getPLCodeMastListByCondi or getPLCodeList, which
 * add the shared ordering by OrdNo and then PlCodeName. Conditions and column names from callers
 * go into the SQL as written; single ids go through quote.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the code lists (PlEntity) and their codes (PlCodeMast).
    /// </summary>
    public class PLCodeMastDB : DataBase
    {
        public void fillByID(PlCodeMastDS ds, string plCodeMastId)
        {
            fill(ds, "PlCodeMast", "SELECT * FROM PlCodeMast WHERE PlCodeMastId = " + quote(plCodeMastId), string.Empty);
        }

        public DataSet getentityproperty(string plCodeMastId)
        {
            // The join condition does not refer to PlCodeMast, so the #PLCODEMAST entity row comes
            // back only when a code with this id exists, and an unknown id gives an empty result.
            return getDataSet("SELECT Entity.* FROM PlCodeMast JOIN Entity ON Entity.EntityId = '#PLCODEMAST' WHERE PlCodeMast.PlCodeMastId = " + quote(plCodeMastId));
        }

        public string getPlCodeNameByID(string plCodeMastID)
        {
            return getString("SELECT PlCodeName FROM PlCodeMast WHERE PlCodeMastId = " + quote(plCodeMastID));
        }

        public DataSet getPlParentListByPlEntityID(string plEntityID)
        {
            return getPLCodeMastListByCondi("PlCodeMast.PlEntityId = " + quote(plEntityID));
        }

        /// <summary>
        /// The codes under a parent, with the code of the column named (IntCode or StrCode).
        /// </summary>
        public DataSet getPlParentListByPlParentID(string plParentID, string intstrcodeFldName)
        {
            return getPLCodeList("PlCodeMast.PlParentId = " + quote(plParentID), intstrcodeFldName);
        }

        public DataSet getPLEntityList(string filterCondition)
        {
            // A null or empty filter becomes 1=1, so every code list is returned, sorted by name.
            return getDataSet("SELECT PlEntity.* FROM PlEntity WHERE " + (string.IsNullOrEmpty(filterCondition) ? "1=1" : filterCondition) + " ORDER BY PlEntity.Name");
        }

        public DataSet getPLCodeMastListByCondi(string filterCondiString)
        {
            // Unlike getPLEntityList there is no default here, so the caller must give a non-empty
            // condition.
            return getDataSet("SELECT PlCodeMast.* FROM PlCodeMast WHERE " + filterCondiString + " ORDER BY PlCodeMast.OrdNo, PlCodeMast.PlCodeName");
        }

        /// <summary>
        /// The codes of the condition: id, names and the code of the column named (IntCode or StrCode).
        /// </summary>
        public DataSet getPLCodeList(string strCondi, string strIntCodeOrStrCode)
        {
            return getPLCodeList(strCondi, strIntCodeOrStrCode, null);
        }

        private DataSet getPLCodeList(string strCondi, string strIntCodeOrStrCode, IDbConnection connection)
        {
            // The column name is inserted as text, so it must name a real column such as IntCode
            // or StrCode.
            return getDataSet("SELECT PlCodeMastId, PlCodeName, PlCodeNameK, " + strIntCodeOrStrCode + " FROM PlCodeMast WHERE " + strCondi
                + " ORDER BY PlCodeMast.OrdNo, PlCodeMast.PlCodeName", connection);
        }

        public string getNameKByCondi(string paraCondiString)
        {
            return getString("SELECT PlCodeNameK FROM PlCodeMast WHERE " + paraCondiString);
        }

        public DataSet getSaluteByPLGrpCode(string strCondi)
        {
            // The extra condition is joined with AND and no parentheses, so a condition holding OR
            // must bring its own.
            return getPLCodeList("PlCodeMast.PlEntityId = '#SALUTE'" + (string.IsNullOrEmpty(strCondi) ? string.Empty : " AND " + strCondi), "StrCode");
        }

        public DataSet getFreezeActionType(string filterConditions, IDbConnection myconnection)
        {
            return getPLCodeList("PlCodeMast.PlEntityId = '#FREEZEACTIONTYPE'" + (string.IsNullOrEmpty(filterConditions) ? string.Empty : " AND " + filterConditions),
                "IntCode", myconnection);
        }
    }
}
