using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the reports (Report) and the forms they are opened from.
    /// </summary>
    public class ReportDetDB : DataBase
    {
        public void fillByID(ReportDetDS ds, string reportID)
        {
            fill(ds, "Report", "SELECT * FROM Report WHERE ReportId = " + quote(reportID), string.Empty);
        }

        /// <summary>
        /// The id of the report when there is one, else an empty string.
        /// </summary>
        public string getReportIDIsExist(string reportID)
        {
            return getString("SELECT ReportId FROM Report WHERE ReportId = " + quote(reportID));
        }

        public DataSet getByCondi(string condi)
        {
            return getDataSet("SELECT Report.* FROM Report WHERE " + condi + " ORDER BY ReportName");
        }

        public string getFormID(string reportID)
        {
            return getString("SELECT FormId FROM Report WHERE ReportId = " + quote(reportID));
        }
    }
}
