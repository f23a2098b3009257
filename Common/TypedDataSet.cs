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
        /// Makes the columns decimals, as the rules sum and compare them.
        /// </summary>
        protected static DataTable amounts(DataTable table, params string[] columns)
        {
            foreach (string column in columns)
            {
                table.Columns[column].DataType = typeof(decimal);
            }
            return table;
        }
    }
}
