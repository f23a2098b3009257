using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Common;
using Npgsql;
using NpgsqlTypes;

namespace DataAccess
{
    /// <summary>
    /// Opens connections from the calling program's config file, reads DataSets,
    /// runs commands and posts a DataSet to the tables of the same names.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// This is the name of the connection string read from the config file when no other is
        /// given.
        /// </summary>
        public const string CONNECTIONNAME = "BusinessRules";

        public IDbConnection GetConnection()
        {
            return GetConnection(string.Empty);
        }

        /// <summary>
        /// An open connection: strConn when it is not empty, else the config's.
        /// </summary>
        public IDbConnection GetConnection(string strConn)
        {
            if (string.IsNullOrEmpty(strConn))
            {
                // A config without this entry makes ConnectionStrings return null, which fails
                // here.
                strConn = ConfigurationManager.ConnectionStrings[CONNECTIONNAME].ConnectionString;
            }
            NpgsqlConnection connection = new NpgsqlConnection(strConn);
            // The connection comes back open, and the caller owns it and must dispose of it.
            connection.Open();
            return connection;
        }

        protected DataSet getDataSet(string sql)
        {
            return getDataSet(sql, string.Empty);
        }

        protected DataSet getDataSet(string sql, string strConn)
        {
            DataSet ds = new DataSet();
            fill(ds, "Table", sql, strConn);
            return ds;
        }

        protected DataSet getDataSet(string sql, IDbConnection connection)
        {
            DataSet ds = new DataSet();
            fill(ds, "Table", sql, connection);
            return ds;
        }

        protected void fill(DataSet ds, string tableName, string sql, string strConn)
        {
            using (IDbConnection connection = GetConnection(strConn))
            {
                fill(ds, tableName, sql, connection);
            }
        }

        /// <summary>
        /// Fills the table of ds from sql, on the given connection or, when it is null, on a new one.
        /// </summary>
        protected void fill(DataSet ds, string tableName, string sql, IDbConnection connection)
        {
            // A null connection means a connection of its own, opened and closed for this call and
            // outside any caller's transaction.
            if (connection == null)
            {
                fill(ds, tableName, sql, string.Empty);
                return;
            }
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, (NpgsqlConnection)connection))
            {
                // Fill appends to an existing table of the name, adding any columns it lacks.
                adapter.Fill(ds, tableName);
            }
        }

        /// <summary>
        /// The first value that sql reads, or an empty string when it reads no row.
        /// </summary>
        protected string getString(string sql)
        {
            return getString(sql, null);
        }

        protected string getString(string sql, IDbConnection connection)
        {
            DataTable table = getDataSet(sql, connection).Tables[0];
            // A null first value also gives an empty string, since DBNull prints empty.
            return table.Rows.Count == 0 ? string.Empty : table.Rows[0][0].ToString();
        }

        /// <summary>
        /// The accounts (AcmastId, AcHeadId, AcSubId) of the first row that sql reads, or empty ones when it reads no row.
        /// </summary>
        protected Common.Model.BillItem getBillItem(string sql)
        {
            DataTable table = getDataSet(sql).Tables[0];
            Common.Model.BillItem item = new Common.Model.BillItem();
            if (table.Rows.Count != 0)
            {
                // The result must have these three columns, or the lookup throws.
                item.acmastId = table.Rows[0]["AcmastId"].ToString();
                item.acHeadId = table.Rows[0]["AcHeadId"].ToString();
                item.acSubId = table.Rows[0]["AcSubId"].ToString();
            }
            return item;
        }

        /// <summary>
        /// Runs a command that reads nothing, on the given connection or, when it is null, on a new one;
        /// returns the number of rows it touched.
        /// </summary>
        protected int execute(string sql)
        {
            return execute(sql, null);
        }

        protected int execute(string sql, IDbConnection connection)
        {
            return ExecuteNonQuery(connection, CommandType.Text, sql);
        }

        public int ExecuteNonQuery(IDbConnection connection, CommandType commandType, string sql)
        {
            if (connection == null)
            {
                using (IDbConnection newConnection = GetConnection())
                {
                    return ExecuteNonQuery(newConnection, commandType, sql);
                }
            }
            using (NpgsqlCommand command = new NpgsqlCommand(sql, (NpgsqlConnection)connection))
            {
                command.CommandType = commandType;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A call of a stored procedure: the database function of the name, its parameters added by name.
        /// </summary>
        public DbCommand getStoredProcCommand(string procedureName)
        {
            // The command has no connection yet; ExecuteNonQuery sets it.
            return new NpgsqlCommand(procedureName) { CommandType = CommandType.StoredProcedure };
        }

        /// <summary>
        /// Adds a parameter of the procedure, named as the function's parameter (lower case, as PostgreSQL folds it).
        /// </summary>
        public void addInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            // "@Name" becomes "name", and a null value goes as DBNull so the function receives SQL
            // NULL.
            command.Parameters.Add(new NpgsqlParameter(name.TrimStart('@').ToLowerInvariant(), dbType) { Value = value ?? DBNull.Value });
        }

        public void addOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            command.Parameters.Add(new NpgsqlParameter(name.TrimStart('@').ToLowerInvariant(), dbType) { Direction = ParameterDirection.Output, Size = size });
        }

        public object getParameterValue(DbCommand command, string name)
        {
            // The lookup folds the name the same way, so "@OutId" finds the parameter added as
            // "outid".
            return command.Parameters[name.TrimStart('@').ToLowerInvariant()].Value;
        }

        /// <summary>
        /// Runs the procedure on the connection: its output parameters take the values of the row it returns;
        /// returns the number of rows it wrote where it returns one (as SQL Server counts them), else 0.
        /// </summary>
        public int ExecuteNonQuery(IDbConnection connection, DbCommand command)
        {
            command.Connection = (NpgsqlConnection)connection;
            object written = command.ExecuteScalar();
            // A count returned as bigint arrives as a long rather than an int, and so gives 0
            // here.
            return written is int ? (int)written : 0;
        }

        /// <summary>
        /// The value as a quoted SQL literal, its quotes doubled.
        /// </summary>
        protected static string quote(string value)
        {
            // A null value becomes the empty literal ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        public string getErrorMessage(string errorId)
        {
            return getErrorMessage(errorId, null);
        }

        public string getErrorMessage(string errorId, IDbConnection connection)
        {
            return getString("SELECT Message FROM ErrorMast WHERE ErrorId = " + quote(errorId), connection);
        }

        /// <summary>
        /// Writes every row of the master data imported from the head office, new or existing.
        /// </summary>
        public void MergeMasterData(DataSet importDataDs)
        {
            // AcceptChanges first puts every row in the Unchanged state, which SetAdded needs,
            // else it throws. It also drops rows deleted in the DataSet, so an import never
            // deletes.
            importDataDs.AcceptChanges();
            foreach (DataTable table in importDataDs.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                }
            }
            // A Save entry is not Insert, so each added row is upserted: an existing key is
            // updated rather than failing.
            post(importDataDs, EntryEnum.Save);
        }

        /// <summary>
        /// The date and time of an entry: the database server's.
        /// </summary>
        public DateTime GetEntrydt()
        {
            // localtimestamp(0) is the server's local time without zone, its fractions of a second
            // dropped, so all clients stamp entries by one clock.
            return (DateTime)getDataSet("SELECT localtimestamp(0)").Tables[0].Rows[0][0];
        }

        public string NewPrimaryID(string tableName)
        {
            // The id is the branch prefix followed by the next value of one sequence shared by
            // every table. A sequence value is not reused, even when its transaction rolls back.
            return Settings.locationInfo.brPfix + getString("SELECT nextval('PrimaryIdSeq')");
        }

        /// <summary>
        /// For a new entry the key column of the table gets a new primary id as its default.
        /// </summary>
        public void prepareDsForUpdation(DataSet ds, string tableName, EntryEnum entry)
        {
            if (entry == EntryEnum.Insert)
            {
                // The default is a single value, so every row added to the table after this takes
                // the same id.
                ds.Tables[tableName].Columns[0].DefaultValue = NewPrimaryID(tableName);
            }
        }

        /// <summary>
        /// Cancels (R = 1) every row of the tables of ds that have the column R: a cancelled entry cancels its lines.
        /// </summary>
        protected static void cancelAll(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
            {
                // Select() returns no deleted rows, whose R could not be written.
                foreach (DataRow row in table.Columns.Contains("R") ? table.Select() : new DataRow[0])
                {
                    row["R"] = 1;
                }
            }
        }

        public bool post(DataSet ds, EntryEnum entry)
        {
            return post(ds, entry, string.Empty);
        }

        public bool post(DataSet ds, EntryEnum entry, string strConn)
        {
            using (IDbConnection connection = GetConnection(strConn))
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                post(ds, entry, transaction);
                transaction.Commit();
            }
            // AcceptChanges runs only after the commit, so a failed post keeps the row states for
            // another try.
            ds.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Posts the entry with the tally state tStatus in the column T of each table that has one
        /// (1 for the entries merged from elsewhere).
        /// </summary>
        public bool postEntryMode(DataSet ds, EntryEnum entry, int tStatus)
        {
            foreach (DataTable table in ds.Tables)
            {
                if (table.Columns.Contains("T"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // A deleted row's values cannot be written; trying throws.
                        if (row.RowState != DataRowState.Deleted)
                        {
                            row["T"] = tStatus;
                        }
                    }
                }
            }
            return post(ds, entry);
        }

        public void postanyway(DataSet ds, EntryEnum entry)
        {
            post(ds, entry, string.Empty);
        }

        public void postanyway(DataSet ds, EntryEnum entry, string strConn)
        {
            post(ds, entry, strConn);
        }

        /// <summary>
        /// Deletes the deleted rows, the last table first, then writes the added and modified rows.
        /// An added row is inserted (its empty columns taking the table's defaults) in a new entry,
        /// and inserted or updated in any other.
        /// </summary>
        public bool post(DataSet ds, EntryEnum entry, IDbTransaction transaction)
        {
            // Tables listed master first, as the DataSets here are, have lines deleted before
            // their master, so a detail's foreign key does not block the master's delete. Inserts
            // then go in table order, masters first.
            for (int i = ds.Tables.Count - 1; i >= 0; i--)
            {
                postTable(ds.Tables[i], DataRowState.Deleted, entry, transaction);
            }
            foreach (DataTable table in ds.Tables)
            {
                postTable(table, DataRowState.Added, entry, transaction);
                // Within a table, new rows are written before changed ones.
                postTable(table, DataRowState.Modified, entry, transaction);
            }
            return true;
        }

        /// <summary>
        /// Writes the one table of ds in the transaction, its rows found by keyField.
        /// </summary>
        public void UpdateDataset(DataSet ds, EntryEnum entry, IDbTransaction transaction, string tableName, string keyField)
        {
            DataTable table = ds.Tables[tableName];
            DataColumn[] keys = new DataColumn[] { table.Columns[keyField] };
            foreach (DataRowState state in new[] { DataRowState.Deleted, DataRowState.Added, DataRowState.Modified })
            {
                postTable(table, state, entry, transaction, keys);
            }
        }

        private void postTable(DataTable table, DataRowState state, EntryEnum entry, IDbTransaction transaction)
        {
            // Without a primary key, the first column is taken as the key.
            postTable(table, state, entry, transaction, table.PrimaryKey.Length > 0 ? table.PrimaryKey : new DataColumn[] { table.Columns[0] });
        }

        private void postTable(DataTable table, DataRowState state, EntryEnum entry, IDbTransaction transaction, DataColumn[] keys)
        {
            NpgsqlConnection connection = (NpgsqlConnection)transaction.Connection;
            List<string> columns = null;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != state)
                {
                    continue;
                }
                if (columns == null)
                {
                    // The columns are read once per table, and only when a row of this state
                    // exists, so an unchanged table costs no query.
                    columns = getColumns(table, transaction);
                }
                using (NpgsqlCommand command = new NpgsqlCommand(string.Empty, connection, (NpgsqlTransaction)transaction))
                {
                    // A deleted row has only its original values. A changed row is found by its
                    // original key, so a row whose key was edited still matches its stored row.
                    DataRowVersion keyVersion = state == DataRowState.Added ? DataRowVersion.Current : DataRowVersion.Original;
                    List<string> where = new List<string>();
                    foreach (DataColumn key in keys)
                    {
                        where.Add(key.ColumnName + " = " + addParameter(command, row[key, keyVersion]));
                    }
                    List<string> insertColumns = new List<string>();
                    List<string> values = new List<string>();
                    List<string> sets = new List<string>();
                    List<string> upserts = new List<string>();
                    if (state != DataRowState.Deleted)
                    {
                        foreach (string column in columns)
                        {
                            string parameter = addParameter(command, row[column]);
                            sets.Add(column + " = " + parameter);
                            // In an upsert a null becomes DEFAULT, so the update path leaves the
                            // same values a fresh insert would.
                            upserts.Add(column + " = " + (row[column] == DBNull.Value ? "DEFAULT" : parameter));
                            // The insert leaves null columns out so the database default applies;
                            // a column with no default is stored as NULL.
                            if (row[column] != DBNull.Value)
                            {
                                insertColumns.Add(column);
                                values.Add(parameter);
                            }
                        }
                    }
                    if (state == DataRowState.Deleted)
                    {
                        command.CommandText = "DELETE FROM " + table.TableName + " WHERE " + string.Join(" AND ", where);
                    }
                    else if (state == DataRowState.Modified)
                    {
                        // The update writes every shared column, nulls as NULL, unlike the insert.
                        command.CommandText = "UPDATE " + table.TableName + " SET " + string.Join(", ", sets) + " WHERE " + string.Join(" AND ", where);
                    }
                    else
                    {
                        command.CommandText = "INSERT INTO " + table.TableName + " (" + string.Join(", ", insertColumns) + ") VALUES (" + string.Join(", ", values) + ")";
                        // In a new entry a duplicate key raises a unique violation and fails the
                        // whole transaction. ON CONFLICT needs a unique index or constraint on
                        // exactly the key columns.
                        if (entry != EntryEnum.Insert)
                        {
                            List<string> keyNames = new List<string>();
                            foreach (DataColumn key in keys)
                            {
                                keyNames.Add(key.ColumnName);
                            }
                            command.CommandText += " ON CONFLICT (" + string.Join(", ", keyNames) + ") DO UPDATE SET " + string.Join(", ", upserts);
                        }
                    }
                    // A changed or deleted row with no matching stored row touches nothing, and
                    // nothing reports it.
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The columns of the DataTable that its database table has too.
        /// </summary>
        private List<string> getColumns(DataTable table, IDbTransaction transaction)
        {
            List<string> columns = new List<string>();
            // LIMIT 0 reads only the table's shape. Contains matches case-insensitively, so the
            // lower-case names PostgreSQL returns find the DataTable's columns under the
            // DataTable's own spelling.
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM " + table.TableName + " LIMIT 0", (NpgsqlConnection)transaction.Connection, (NpgsqlTransaction)transaction))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (table.Columns.Contains(reader.GetName(i)))
                    {
                        columns.Add(table.Columns[reader.GetName(i)].ColumnName);
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Adds the value as a parameter of unknown type, so that the database reads it as its column's type.
        /// </summary>
        private static string addParameter(NpgsqlCommand command, object value)
        {
            // The names p0, p1 ... grow with the count, so they never repeat within a command, and
            // the key parameters come first.
            NpgsqlParameter parameter = new NpgsqlParameter("p" + command.Parameters.Count, NpgsqlDbType.Unknown);
            if (value is DateTime)
            {
                // The date and time go as invariant text to the microsecond; F drops trailing
                // zeros, and the DateTime's Kind is not sent.
                parameter.Value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFF", CultureInfo.InvariantCulture);
            }
            else if (value is IFormattable)
            {
                // The invariant culture keeps '.' as the decimal point whatever the machine's
                // culture, so 1234.5 goes as "1234.5", never "1234,5".
                parameter.Value = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other value, a bool among them, goes as its ToString text.
                parameter.Value = value == null || value is DBNull ? (object)DBNull.Value : value.ToString();
            }
            command.Parameters.Add(parameter);
            return "@" + parameter.ParameterName;
        }
    }
}
