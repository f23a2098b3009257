using System.Data;

namespace SmUtils
{
    /// <summary>
    /// Helpers on the rows of a DataTable.
    /// </summary>
    public class TableHelper
    {
        /// <summary>
        /// Copies the values of the columns that both rows have.
        /// </summary>
        public static void CopyData(DataRow fromRow, DataRow toRow)
        {
            foreach (DataColumn column in fromRow.Table.Columns)
            {
                if (toRow.Table.Columns.Contains(column.ColumnName))
                {
                    toRow[column.ColumnName] = fromRow[column];
                }
            }
        }

        /// <summary>
        /// Marks the rows deleted, so that posting deletes them.
        /// </summary>
        public static void deleteRows(DataRow[] rows)
        {
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }

        public static void deleteRows(DataTable table)
        {
            deleteRows(table.Select());
        }

        public static void deleteRows(DataTable table, string filter)
        {
            deleteRows(table.Select(filter));
        }
    }
}
