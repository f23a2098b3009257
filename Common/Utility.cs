using System;
using System.Data;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// Helpers for the values that the rules read from forms and pass into SQL.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// The date of a date text as yyyy-MM-dd, as SQL reads it; an empty text stays empty.
        /// </summary>
        public static string CleanDate(string date)
        {
            if (string.IsNullOrEmpty(date) || date.Trim() == string.Empty)
            {
                return string.Empty;
            }
            return DateTime.Parse(date).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The typed text without its surrounding blanks, as names are compared
        /// (the data layer escapes the quotes where it pastes the text into SQL).
        /// </summary>
        public static string CleanString(string text)
        {
            return (text ?? string.Empty).Trim();
        }

        public static bool isNumber(string text)
        {
            decimal number;
            return decimal.TryParse(text, out number);
        }

        public static void swapIT(ref decimal first, ref decimal second)
        {
            decimal value = first;
            first = second;
            second = value;
        }

        /// <summary>
        /// Links a detail row to its master: the master's key (keyColumn, id), the serial number (SlNo) where the row
        /// has one, and the master's values of the columns that the row leaves empty.
        /// </summary>
        public static void FillLink(DataRow row, DataRow masterRow, string keyColumn, string id, int slNo)
        {
            row[keyColumn] = id;
            if (row.Table.Columns.Contains("SlNo"))
            {
                row["SlNo"] = slNo;
            }
            foreach (DataColumn column in row.Table.Columns)
            {
                if (row.IsNull(column) && masterRow.Table.Columns.Contains(column.ColumnName))
                {
                    row[column] = masterRow[column.ColumnName];
                }
            }
        }

        public static decimal roundToNearest(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The value rounded to the nearest multiple of the round-off type (1 a rupee, 0.5, 0.05 ...);
        /// a type of 0 rounds to the paise.
        /// </summary>
        public static decimal roundByRoundOffType(decimal value, decimal roundOffType)
        {
            return roundOffType <= 0 ? roundToNearest(value, 2) : roundToNearest(value / roundOffType, 0) * roundOffType;
        }

        /// <summary>
        /// The values of a column of the rows of ds as a quoted list for an SQL IN (...),
        /// of the rows whose filterColumn is 1; empty when there are none.
        /// </summary>
        public static string inQueryString(DataSet ds, string column, string filterColumn)
        {
            string list = string.Empty;
            foreach (DataRow row in ds.Tables[0].Select(filterColumn + " = 1"))
            {
                list += (list == string.Empty ? "'" : ",'") + row[column].ToString().Replace("'", "''") + "'";
            }
            return list;
        }

        /// <summary>
        /// The first day (1 April) of the financial year of a date.
        /// </summary>
        public static string getFinancialStartDt(string date)
        {
            DateTime day = DateTime.Parse(date);
            return CleanDate(new DateTime(day.Month < 4 ? day.Year - 1 : day.Year, 4, 1).ToString());
        }

        /// <summary>
        /// Adds a blank row to the table, its columns at their default values.
        /// </summary>
        public static DataRow CreateBlank(DataTable table)
        {
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            return row;
        }
    }
}
