using System;
using System.Collections.Generic;
using System.Data;

namespace Common
{
    /// <summary>
    /// Groups the rows of a DataTable as SQL's GROUP BY does.
    /// </summary>
    public class DataSetHelper
    {
        /// <summary>
        /// A new table of one row a group of the rows that pass rowFilter, grouped by the columns of groupBy.
        /// Each field of fieldList is a column (its value in the group) or sum(column) / count(column),
        /// each with an optional alias after it.
        /// </summary>
        public DataTable SelectGroupByInto(string tableName, DataTable sourceTable, string fieldList, string rowFilter, string groupBy)
        {
            DataTable table = new DataTable(tableName);
            List<string[]> fields = new List<string[]>();
            foreach (string field in fieldList.Split(','))
            {
                string text = field.Trim();
                int open = text.IndexOf('(');
                int close = text.IndexOf(')');
                string function = open < 0 ? string.Empty : text.Substring(0, open).Trim().ToLower();
                string column = open < 0 ? text : text.Substring(open + 1, close - open - 1).Trim();
                string alias = open < 0 || text.Substring(close + 1).Trim() == string.Empty ? column : text.Substring(close + 1).Trim();
                fields.Add(new string[] { function, column, alias });
                table.Columns.Add(alias, function == "count" ? typeof(int) : function == "sum" ? typeof(decimal) : sourceTable.Columns[column].DataType);
            }
            string[] keyColumns = groupBy.Split(',');
            Dictionary<string, DataRow> groups = new Dictionary<string, DataRow>();
            foreach (DataRow row in sourceTable.Select(rowFilter, groupBy))
            {
                string key = string.Empty;
                foreach (string keyColumn in keyColumns)
                {
                    key += row[keyColumn.Trim()].ToString() + "\u0001";
                }
                DataRow groupRow;
                if (!groups.TryGetValue(key, out groupRow))
                {
                    groupRow = table.NewRow();
                    foreach (string[] field in fields)
                    {
                        groupRow[field[2]] = field[0] == string.Empty ? row[field[1]] : 0;
                    }
                    table.Rows.Add(groupRow);
                    groups.Add(key, groupRow);
                }
                foreach (string[] field in fields)
                {
                    if (field[0] != string.Empty && row[field[1]] != DBNull.Value)
                    {
                        groupRow[field[2]] = field[0] == "count" ? (int)groupRow[field[2]] + 1 : (decimal)groupRow[field[2]] + Convert.ToDecimal(row[field[1]]);
                    }
                }
            }
            return table;
        }
    }
}
