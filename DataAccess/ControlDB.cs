using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the control table: a row for each table of the database (ControlId its name)
    /// with the import code and the id prefix of its rows.
    /// </summary>
    public class ControlDB : DataBase
    {
        private const string TABLES = "(SELECT CAST(table_name AS varchar) AS name FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE') t";

        public string getImpCode(string controlID)
        {
            return getString("SELECT ImpCode FROM Control WHERE ControlId = " + quote(controlID));
        }

        public string getTblPrefix(string controlID)
        {
            return getString("SELECT TblPrefix FROM Control WHERE ControlId = " + quote(controlID));
        }

        /// <summary>
        /// Makes the control rows match the tables: the rows of tables that are gone are deleted,
        /// the tables without a row get one.
        /// </summary>
        public void recreateControl()
        {
            execute("DELETE FROM Control WHERE lower(ControlId) NOT IN (SELECT t.name FROM " + TABLES + "); "
                + "INSERT INTO Control (ControlId, Name) SELECT t.name, t.name FROM " + TABLES + " WHERE NOT EXISTS (SELECT 1 FROM Control WHERE lower(ControlId) = t.name)");
        }

        /// <summary>
        /// Writes the agent's control rows (inserted or updated by ControlId) on the connection;
        /// returns the number of rows written.
        /// </summary>
        public string updateAgentControl(DataTable controltbl, IDbConnection connection)
        {
            DataSet ds = new DataSet();
            DataTable table = controltbl.Clone();
            table.TableName = "Control";
            ds.Tables.Add(table);
            foreach (DataRow row in controltbl.Rows)
            {
                table.Rows.Add(row.ItemArray);
            }
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                post(ds, EntryEnum.Update, transaction);
                transaction.Commit();
            }
            return table.Rows.Count.ToString();
        }
    }
}
