using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the columns (MetaField rows) of a meta table.
    /// </summary>
    public class MetacolDB : DataBase
    {
        public DataSet getMetacolList(string metaTableID)
        {
            return getDataSet("SELECT * FROM MetaField WHERE MetaTableID = " + quote(metaTableID) + " ORDER BY OrdNo, FieldName");
        }

        public DataSet getByMetaColId(string metaColID)
        {
            return getDataSet("SELECT * FROM MetaField WHERE MetaFieldID = " + quote(metaColID));
        }
    }
}
