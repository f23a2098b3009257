using System.Data;

namespace Common
{
    /// <summary>
    /// Base of the typed DataSets: a table is added with its columns,
    /// the first of them being the primary key.
    /// </summary>
    public class TypedDataSet : DataSet
    {
        protected DataTable addTable(string tableName, params string[] columnNames)
        {
            DataTable table = Tables.Add(tableName);
            foreach (string columnName in columnNames)
            {
                table.Columns.Add(columnName);
            }
            table.PrimaryKey = new DataColumn[] { table.Columns[0] };
            return table;
        }

        /// <summary>
        /// Gives the columns of the table the type (decimal for the quantities that the rules sum, ...).
        /// </summary>
        protected static DataTable setType(DataTable table, System.Type type, params string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                table.Columns[columnName].DataType = type;
            }
            return table;
        }

        /// <summary>
        /// Makes the columns decimals, as the rules sum and compare them.
        /// </summary>
        protected static DataTable amounts(DataTable table, params string[] columns)
        {
            return setType(table, typeof(decimal), columns);
        }
    }
}
