using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the field alias names: FrnKeyRef holds each foreign key field (ForeignKey of TblName)
    /// and the field it refers to (OriginalField of OriginalTbl); a field named otherwise is an alias.
    /// </summary>
    public class CheckAliasNameDB : DataBase
    {
        private const string SELECT = "SELECT FrnKeyRef.* FROM FrnKeyRef WHERE ";
        private const string ORDER = " ORDER BY FrnKeyRef.TblName, FrnKeyRef.ForeignKey";

        public DataSet getByFieldName(string fieldName)
        {
            return getDataSet(SELECT + "ForeignKey = " + quote(fieldName) + ORDER);
        }

        public DataSet getFromFrnKeyRef(string fieldName, string originalField)
        {
            return getDataSet(SELECT + "ForeignKey = " + quote(fieldName) + " AND OriginalField = " + quote(originalField) + ORDER);
        }

        public bool insert(string tblId, string tblName, string foreignKey, string originalTbl, string originalField)
        {
            return execute("INSERT INTO FrnKeyRef (TblId, TblName, ForeignKey, OriginalTbl, OriginalField) VALUES ("
                + quote(tblId) + ", " + quote(tblName) + ", " + quote(foreignKey) + ", " + quote(originalTbl) + ", " + quote(originalField) + ")") == 1;
        }

        public bool update(string tblId, string originalField)
        {
            return execute("UPDATE FrnKeyRef SET OriginalField = " + quote(originalField) + " WHERE TblId = " + quote(tblId)) == 1;
        }

        /// <summary>
        /// The fields of other names (aliases) that refer to the field.
        /// </summary>
        public DataSet getAliasNameDepencency(string fieldName)
        {
            return getDataSet(SELECT + "OriginalField = " + quote(fieldName) + " AND ForeignKey <> OriginalField" + ORDER);
        }

        /// <summary>
        /// The fields of the same name that refer to the field.
        /// </summary>
        public DataSet getSelfNameDep(string fieldName)
        {
            return getDataSet(SELECT + "OriginalField = " + quote(fieldName) + " AND ForeignKey = OriginalField" + ORDER);
        }

        /// <summary>
        /// The aliases of the field, each with the number of tables that use it.
        /// </summary>
        public DataSet getGrpByAliasNameDep(string fieldName)
        {
            return getDataSet("SELECT ForeignKey, count(*) AS TblCount FROM FrnKeyRef WHERE OriginalField = " + quote(fieldName)
                + " AND ForeignKey <> OriginalField GROUP BY ForeignKey ORDER BY ForeignKey");
        }

        public string getOriginalFieldName(string fieldName)
        {
            return getString("SELECT OriginalField FROM FrnKeyRef WHERE ForeignKey = " + quote(fieldName));
        }

        /// <summary>
        /// The field that the field is an alias of, or an empty string when it is no alias.
        /// </summary>
        public string CheckAliasField(string fieldName)
        {
            return getString("SELECT OriginalField FROM FrnKeyRef WHERE ForeignKey = " + quote(fieldName) + " AND ForeignKey <> OriginalField");
        }

        public DataSet GetForignKeyTbl(string tblName, string fieldName, string originalField)
        {
            return getDataSet(SELECT + "TblName = " + quote(tblName) + " AND ForeignKey = " + quote(fieldName) + " AND OriginalField = " + quote(originalField) + ORDER);
        }

        public DataSet GetForignKey(string tblName, string fieldName)
        {
            return getDataSet(SELECT + "TblName = " + quote(tblName) + " AND ForeignKey = " + quote(fieldName) + ORDER);
        }

        /// <summary>
        /// The column, when the table of the database has it.
        /// </summary>
        public DataSet GetFieldExist(string tblName, string fieldName)
        {
            return getDataSet("SELECT column_name FROM information_schema.columns WHERE table_schema = current_schema()"
                + " AND table_name = lower(" + quote(tblName) + ") AND column_name = lower(" + quote(fieldName) + ")");
        }

        /// <summary>
        /// The column, when it is the primary key of the table.
        /// </summary>
        public DataSet isforprimaryid(string tblName, string fieldName)
        {
            return getDataSet("SELECT k.column_name FROM information_schema.table_constraints c"
                + " JOIN information_schema.key_column_usage k ON k.constraint_name = c.constraint_name AND k.table_schema = c.table_schema"
                + " WHERE c.constraint_type = 'PRIMARY KEY' AND c.table_schema = current_schema()"
                + " AND c.table_name = lower(" + quote(tblName) + ") AND k.column_name = lower(" + quote(fieldName) + ")");
        }
    }
}
