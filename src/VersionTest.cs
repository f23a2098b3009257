/*
 * Schema checks for a version test: each method asks VersionTestDB for table, view or module lists
 * and either returns them as they are or builds a one-table DataSet listing the problems found.
 * Reported problems are tables with no primary key constraint and base-table columns absent from
 * their FORBRANCH copy. insertAndTestDataSet adds a placeholder row to each table and lets
 * VersionTestDB try the insert, while selectAndTestAllViews queries each view. No state is kept
 * between calls.
 */
using System;
using DataAccess;
using System.Data;
using Common;

namespace BusinessRules
{
    /// <summary>
    /// To Test A version with other dependies for updatation.
    /// </summary>
    public class VersionTest
    {
        public DataSet getInvalidEDTDescTableList()
        {
            VersionTestDB versionTestDB = new VersionTestDB();
            return versionTestDB.getInvalidEDTDescTableList();
        }

        public DataSet getDBTableList()
        {
            VersionTestDB versionTestDB = new VersionTestDB();
            return versionTestDB.getDBTableList();
        }

        /// <summary>
        /// Lists every table whose primary key constraint name comes back null or empty. For
        /// example, if getTableList yields A and B and only B lacks a constraint, the result holds
        /// one row, B.
        /// </summary>
        public DataSet getBlankPrimaryKeyTableList()
        {
            VersionTestDB versionTestDB = new VersionTestDB();
            DataSet dsTables = versionTestDB.getTableList();
            string tableName, primaryKeyName;

            DataSet dsReturn = new DataSet();
            DataTable dt = new DataTable();
            dt.Columns.Add("Tablename");
            dsReturn.Tables.Add(dt);
            DataRow workRow;

            foreach (DataRow dr in dsTables.Tables[0].Rows)
            {
                tableName = dr["TBLNAME"].ToString().Trim();
                primaryKeyName = versionTestDB.getPrimaryKeyCONSTRAINT_NAME(tableName);
                if (String.IsNullOrEmpty(primaryKeyName))
                {
                    workRow = dsReturn.Tables[0].NewRow();

                    workRow["Tablename"] = tableName;
                    dsReturn.Tables[0].Rows.Add(workRow);
                }
            }

            return dsReturn;
        }

        /// <summary>
        /// Each listed table is treated as a branch copy, and its name, upper-cased with FORBRANCH
        /// removed, gives the source table, so CUSTFORBRANCH is compared with CUST. Each source
        /// column the branch table lacks adds one row; extra branch columns are not reported.
        /// </summary>
        public DataSet compareAndGetInvalidForBranchTableList()
        {
            VersionTestDB versionTestDB = new VersionTestDB();
            DataSet dsTables = versionTestDB.getForBranchTableList();
            string tableName;

            DataSet dsSource, dsTarget;

            DataSet dsReturn = new DataSet();
            DataTable dt = new DataTable();
            dt.Columns.Add("TableName");
            dt.Columns.Add("FieldName");
            dsReturn.Tables.Add(dt);
            DataRow workRow;

            foreach (DataRow dr in dsTables.Tables[0].Rows)
            {
                tableName = dr["TBLNAME"].ToString().ToUpper();
                tableName = tableName.Replace("FORBRANCH", "");

                dsSource = versionTestDB.getForBranchSourceTable(tableName.Trim());
                // The branch table is fetched by its name as stored, not the upper-cased form.
                dsTarget = versionTestDB.getForBranchTable(dr["TblName"].ToString());

                foreach (DataColumn dc in dsSource.Tables[0].Columns)
                {
                    if (!dsTarget.Tables[0].Columns.Contains(dc.ColumnName))
                    {
                        workRow = dsReturn.Tables[0].NewRow();

                        workRow["TableName"] = dr["TblName"];
                        workRow["FieldName"] = dc.ColumnName;
                        dsReturn.Tables[0].Rows.Add(workRow);
                    }
                }
            }

            return dsReturn;
        }

        public DataSet getSoftDsModulesAsPerSoftwareID()
        {
            VersionTestDB versionTestDB = new VersionTestDB();
            return versionTestDB.getSoftDsModulesAsPerSoftwareID();
        }

        /// <summary>
        /// Returns true without inserting when the DataSet holds Photomast, FingerMast or
        /// InstallerNote. Otherwise each table except ERRORS and RELATION, compared
        /// case-insensitively, gets one new row, so each such table needs LOCID and PhID columns or
        /// the assignment throws.
        /// </summary>
        public bool insertAndTestDataSet(DataSet ds)
        {
            bool retval = true;
            string entryDt = BusinessHelper.getCleanedEntryDt();

            if (!ds.Tables.Contains("Photomast") && 
                !ds.Tables.Contains("FingerMast") &&
                    !ds.Tables.Contains("InstallerNote"))// not in these three tables.
            {
                DataRow workRow;
                foreach (DataTable dt in ds.Tables)
                {
                    if (dt.TableName.ToUpper() != "ERRORS" && dt.TableName.ToUpper() != "RELATION")
                    {
                        workRow = dt.NewRow();
                        workRow["LOCID"] = Settings.locationInfo.locationID;
                        workRow["PhID"] = Settings.companyInfo.ActivePHID;

                        foreach (DataColumn dc in dt.Columns)
                        {
                            // Set Default Values for various fields.
                            if (!dc.AllowDBNull)
                            {
                                // Strings get "1", DateTime gets the cleaned entry date string,
                                // and int, short and decimal get 0; non-nullable columns of other
                                // types stay unset.
                                if (dc.DataType == typeof(String))
                                {
                                    workRow[dc] = "1";
                                }
                                else if (dc.DataType == typeof(DateTime))
                                {
                                    workRow[dc] = entryDt;
                                }
                                else if (dc.DataType == typeof(int))
                                {
                                    workRow[dc] = 0;
                                }
                                else if (dc.DataType == typeof(short))
                                {
                                    workRow[dc] = 0;
                                }
                                else if (dc.DataType == typeof(decimal))
                                {
                                    workRow[dc] = 0;
                                }
                            }
                        }

                        dt.Rows.Add(workRow);
                    }
                }

                VersionTestDB versionTestDB = new VersionTestDB();
                retval = versionTestDB.insertAndTestDataSet(ds);
            }

            return retval;
        }

        /// <summary>
        /// The where 1=2 filter makes each view's query return no rows. An exception stops the loop
        /// and returns false, leaving strViewName holding the failing view. On success it holds the
        /// last view tried, or its incoming value if there are no views. Errors from fetching the
        /// view list are not caught.
        /// </summary>
        public bool selectAndTestAllViews(ref string strViewName)
        {
            bool retVal = true;
            VersionTestDB versionTestDB = new VersionTestDB();
            DataSet dsViews = versionTestDB.getAllViewList();
            try
            {
                foreach (DataRow dr in dsViews.Tables[0].Rows)
                {
                    strViewName = dr["tblname"].ToString();

                    string sqlCommand = "select * from " + dr["tblname"] + " where 1=2";

                    BusinessHelper.excuteAnyNonQuerySqlCommandString(sqlCommand);
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }
    }
}
