using System.Data;

namespace Common
{
    /// <summary>
    /// The errors a business rule found, one row each in the table Error,
    /// for the form to show.
    /// </summary>
    public class ErrorData : DataSet
    {
        public ErrorData()
        {
            DataTable table = Tables.Add("Error");
            table.Columns.Add("ErrorCode");
            table.Columns.Add("Message");
        }
    }
}
