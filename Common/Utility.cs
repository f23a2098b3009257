using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// Small helpers of values.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// The date without its time, as yyyy-MM-dd, for SQL and for DateTime.Parse.
        /// </summary>
        public static string CleanDate(string date)
        {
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
    }
}
