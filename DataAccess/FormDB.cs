using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the form definitions.
    /// </summary>
    public class FormDB : DataBase
    {
        public void fillByID(FormDS ds, string formID)
        {
            fill(ds, "Form", "SELECT * FROM Form WHERE FormId = '" + (formID ?? string.Empty).Replace("'", "''") + "'", string.Empty);
        }

        /// <summary>
        /// The form id when the form exists, else an empty string.
        /// </summary>
        public string getFormIDIsExist(string formID)
        {
            return getString("SELECT FormId FROM Form WHERE FormId = '" + (formID ?? string.Empty).Replace("'", "''") + "'");
        }

        public DataSet getByCondi(string condition)
        {
            return getDataSet("SELECT * FROM Form WHERE " + condition + " ORDER BY SlNo, FormName");
        }
    }
}
