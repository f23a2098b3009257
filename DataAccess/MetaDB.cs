using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the table metadata (MetaTable) and its fields (MetaField).
    /// </summary>
    public class MetaDB : DataBase
    {
        public DataSet fillByID(MetaTableDS ds, string metaTableID)
        {
            return fillByCondi(ds, "MetaTableID = " + quote(metaTableID));
        }

        /// <summary>
        /// Fills the meta tables of the condition and their fields.
        /// </summary>
        public DataSet fillByCondi(MetaTableDS ds, string condiString)
        {
            using (IDbConnection connection = GetConnection())
            {
                fill(ds, "MetaTable", "SELECT * FROM MetaTable WHERE " + condiString, connection);
                fill(ds, "MetaField", "SELECT * FROM MetaField WHERE MetaTableID IN (SELECT MetaTableID FROM MetaTable WHERE "
                    + condiString + ") ORDER BY OrdNo", connection);
            }
            return ds;
        }

        /// <summary>
        /// The meta tables in the tally state T (0 for those of this program).
        /// </summary>
        public DataSet getMetaTableList(int T)
        {
            return getDataSet("SELECT MetaTableID, MetaTableName FROM MetaTable WHERE isnull(T, 0) = " + T + " ORDER BY MetaTableName");
        }

        public string getByName(string name)
        {
            return getString("SELECT MetaTableID FROM MetaTable WHERE MetaTableName = " + quote(name));
        }

        /// <summary>
        /// The properties of the meta table shown on its entity form: its name, field list type, field count and machine.
        /// </summary>
        public DataSet getentityproperty(string metaTableID)
        {
            return getDataSet("SELECT MetaTable.MetaTableID, MetaTable.MetaTableName, MetaTable.FieldListType, MetaTable.MId,"
                + " (SELECT count(*) FROM MetaField WHERE MetaField.MetaTableID = MetaTable.MetaTableID) AS Fields"
                + " FROM MetaTable WHERE MetaTableID = " + quote(metaTableID));
        }

        /// <summary>
        /// The types a field takes: numeric, text or date.
        /// </summary>
        public DataTable builtFieldType()
        {
            return getDataSet("SELECT * FROM (VALUES ('N', 'Numeric'), ('T', 'Text'), ('D', 'Date')) AS FieldType(FieldType, Name)").Tables[0];
        }
    }
}
