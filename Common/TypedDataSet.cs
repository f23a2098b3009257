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
    }
}
