using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the checks of a database against its version: its tables (TBLNAME) and views (tblname)
    /// as the information schema lists them, their primary keys, and test writes that are rolled back.
    /// </summary>
    public class VersionTestDB : DataBase
    {
        private DataSet getTables(string condition)
        {
            return getDataSet("SELECT table_name AS TBLNAME, table_type AS TblType FROM information_schema.tables"
                + " WHERE table_schema = current_schema() AND " + condition + " ORDER BY table_name");
        }

        /// <summary>
        /// The tables and views of the database.
        /// </summary>
        public DataSet getDBTableList()
        {
            return getTables("1 = 1");
        }

        public DataSet getTableList()
        {
            return getTables("table_type = 'BASE TABLE'");
        }

        public DataSet getAllViewList()
        {
            return getTables("table_type = 'VIEW'");
        }

        /// <summary>
        /// The copies of tables kept for the branches (named with ForBranch after the table's name).
        /// </summary>
        public DataSet getForBranchTableList()
        {
            return getTables("table_type = 'BASE TABLE' AND table_name ILIKE '%ForBranch'");
        }

        /// <summary>
        /// The tables whose entry date-time (EDt) is not described as a date and time.
        /// </summary>
        public DataSet getInvalidEDTDescTableList()
        {
            return getDataSet("SELECT table_name AS TBLNAME, data_type AS DataType FROM information_schema.columns"
                + " WHERE table_schema = current_schema() AND column_name = 'edt' AND data_type NOT LIKE 'timestamp%' ORDER BY table_name");
        }

        /// <summary>
        /// The name of the primary key of the table, or an empty string when it has none.
        /// </summary>
        public string getPrimaryKeyCONSTRAINT_NAME(string tableName)
        {
            return getString("SELECT constraint_name FROM information_schema.table_constraints WHERE table_schema = current_schema()"
                + " AND constraint_type = 'PRIMARY KEY' AND table_name = lower(" + quote(tableName) + ")");
        }

        /// <summary>
        /// The columns of the table (no rows).
        /// </summary>
        public DataSet getForBranchSourceTable(string tableName)
        {
            return getDataSet("SELECT * FROM " + tableName + " WHERE 1 = 2");
        }

        public DataSet getForBranchTable(string tableName)
        {
            return getForBranchSourceTable(tableName);
        }

        /// <summary>
        /// The DataSets of the modules of the company's software (SoftDs).
        /// </summary>
        public DataSet getSoftDsModulesAsPerSoftwareID()
        {
            return getDataSet("SELECT SoftDs.* FROM SoftDs JOIN Company ON Company.SoftwareId = SoftDs.SoftwareId ORDER BY SoftDs.ModuleName, SoftDs.DsName");
        }

        /// <summary>
        /// Writes the rows of ds in a transaction that is rolled back: true when the database takes them.
        /// </summary>
        public bool insertAndTestDataSet(DataSet ds)
        {
            using (IDbConnection connection = GetConnection())
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    return post(ds, EntryEnum.Insert, transaction);
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    transaction.Rollback();
                }
            }
        }
    }
}
