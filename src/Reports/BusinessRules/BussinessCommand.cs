/*
 * Gives the report query builder its database access. It reads field, type, operator, query and
 * order lists through DACommand, and calls stored procedures through DataBase to save or remove
 * query conditions and sort orders and to read field types, saved queries and operator symbols.
 * Each procedure method opens a connection in a using block, adds parameters and executes; the
 * read methods then copy output parameters into the nested holders GType, QueryReport and
 * OperatorSymbol. The three write methods lock on the instance and return the affected-row count
 * as text.
 */
using System;
using System.Data;
using System.Data.Common;
using DataAccess;
using Common;
using System.Resources;

namespace BusinessRules
{
    public class CBussinessCommand
    {

		public CBussinessCommand()
		{
        }

        #region Dataset Methods
        /// <summary>
        /// Each Dataset method creates a new DACommand per call and returns its DataSet unchanged;
        /// report IDs, query text, file names and report types are passed through exactly as given.
        /// </summary>
        public DataSet DatasetField(string ReportId)
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSField(ReportId);
        }
        /// <summary>
        /// The numeric operator methods further down call the same DSType method directly to run
        /// their own SQL.
        /// </summary>
        public DataSet DatasetType(string QueryString)
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSType(QueryString);
        }
        public DataSet DatasetOperator()
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSOperator();
        }
        public DataSet DatasetOperatorForId()
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSOperatorForId();
        }
        public DataSet DatasetQuery(string QueryFilename, string reportType)
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSQuery(QueryFilename, reportType);
        }
        public DataSet DatasetOrder(string QueryFilename, string reportType)
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSOrder(QueryFilename, reportType);
        }
        #endregion


        #region Stored Procedure Exec Methods

        public string AddQuery(string QueryMastId, string QueryDetId, string QueryFilename, string ReportId, string QJoin, string QOpenBracket, string QFields, string QOperator, string QValue, string QCloseBracket, string QQueryBuilderString, string QOrderBuilderString, string CQueryBuilderString, string COrderBuilderString, int flag, int Qflag, string mid, string strUserID)
        {
            // lock (this) only serializes calls made on this same CBussinessCommand instance;
            // separate instances do not wait for one another.
            lock (this)
            {
                DataBase db = new DataBase();
                // The using block disposes the connection when the method leaves, including
                // through the returns inside it.
                using (IDbConnection cn = db.GetConnection())
                {
                    DbCommand cmd = db.getStoredProcCommand("AddQuery");

                    db.addInParameter(cmd, "@QueryMastId", DbType.String, QueryMastId);
                    db.addInParameter(cmd, "@QueryDetId", DbType.String, QueryDetId);
                    db.addInParameter(cmd, "@QueryFilename", DbType.String, QueryFilename);
                    db.addInParameter(cmd, "@ReportId", DbType.String, ReportId);
                    db.addInParameter(cmd, "@QJoin", DbType.String, QJoin);
                    db.addInParameter(cmd, "@QOpenBracket", DbType.String, QOpenBracket);
                    db.addInParameter(cmd, "@QFields", DbType.String, QFields);
                    db.addInParameter(cmd, "@QOperator", DbType.String, QOperator);
                    db.addInParameter(cmd, "@QValue", DbType.String, QValue);
                    db.addInParameter(cmd, "@QCloseBracket", DbType.String, QCloseBracket);
                    db.addInParameter(cmd, "@QueryBuilderString", DbType.String, QQueryBuilderString);
                    db.addInParameter(cmd, "@OrderBuilderString", DbType.String, QOrderBuilderString);
                    db.addInParameter(cmd, "@CryQueryBuilderString", DbType.String, CQueryBuilderString);
                    db.addInParameter(cmd, "@CryOrderBuilderString", DbType.String, COrderBuilderString);
                    db.addInParameter(cmd, "@flag", DbType.Int32, flag);
                    db.addInParameter(cmd, "@Qflag", DbType.Int32, Qflag);
                    db.addInParameter(cmd, "@MId", DbType.String, mid);

                    db.addInParameter(cmd, "@UN", DbType.String, Settings.userInfo.userName);
                    db.addInParameter(cmd, "@UID", DbType.String, strUserID);

                    int result;
                    result = db.ExecuteNonQuery(cn, cmd);

                    // A negative count maps to null, so callers must check for null before
                    // parsing; a count of zero still comes back as "0".
                    if (result >= 0)
                    {
                        return result.ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
            }

        }

        public string AddOrder(string factId, string orderId, string QueryFilename, string ReportId, string QFields, string QOrderBy, string QQueryBuilderString, string QOrderBuilderString, string CQueryBuilderString, string COrderBuilderString, int flag, int Qflag, string mid, string strUserID)
        {
            lock (this)
            {
                DataBase db = new DataBase();
                using (IDbConnection cn = db.GetConnection())
                {
                    DbCommand cmd = db.getStoredProcCommand("AddOrder");

                    db.addInParameter(cmd, "@QFactId", DbType.String, factId);
                    db.addInParameter(cmd, "@ReportId", DbType.String, ReportId);
                    db.addInParameter(cmd, "@QOrderId", DbType.String, orderId);
                    db.addInParameter(cmd, "@QFields", DbType.String, QFields);
                    db.addInParameter(cmd, "@QOrderBy", DbType.String, QOrderBy);
                    db.addInParameter(cmd, "@QueryFilename", DbType.String, QueryFilename);
                    db.addInParameter(cmd, "@QueryBuilderString", DbType.String, QQueryBuilderString);
                    db.addInParameter(cmd, "@OrderBuilderString", DbType.String, QOrderBuilderString);
                    db.addInParameter(cmd, "@CryQueryBuilderString", DbType.String, CQueryBuilderString);
                    db.addInParameter(cmd, "@CryOrderBuilderString", DbType.String, COrderBuilderString);
                    db.addInParameter(cmd, "@flag", DbType.Int32, flag);
                    db.addInParameter(cmd, "@Qflag", DbType.Int32, Qflag);
                    db.addInParameter(cmd, "@MId", DbType.String, mid);

                    db.addInParameter(cmd, "@UN", DbType.String, Settings.userInfo.userName);
                    db.addInParameter(cmd, "@UID", DbType.String, strUserID);

                    int result;
                    result = db.ExecuteNonQuery(cn, cmd);
                    if (result >= 0)
                    {
                        return result.ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
            }

        }

        /// <summary>
        /// Convenience overload that takes both the user ID and the user name from
        /// Settings.userInfo; the full overload expects the ID before the name.
        /// </summary>
        public string DeleteQuery(string QueryFilename, string ReportId, string mid)
        {
          return DeleteQuery(QueryFilename, ReportId, mid, Settings.userInfo.userId, Settings.userInfo.userName);
        }
        
        /// <summary>
        /// Removes the saved query for the given file, report and mid through the DeleteQuery
        /// procedure. It locks on the instance like the other writes and follows the same rule: the
        /// count as text, or null when negative.
        /// </summary>
        public string DeleteQuery(string QueryFilename, string ReportId, string mid, string UserID, string UserName)
        {
            lock (this)
            {
                DataBase db = new DataBase();
                using (IDbConnection cn = db.GetConnection())
                {
                    DbCommand cmd = db.getStoredProcCommand("DeleteQuery");
                    db.addInParameter(cmd, "@QueryFilename", DbType.String, QueryFilename);
                    db.addInParameter(cmd, "@ReportId", DbType.String, ReportId);
                    db.addInParameter(cmd, "@MId", DbType.String, mid);
                    db.addInParameter(cmd, "@UN", DbType.String, UserName);
                    db.addInParameter(cmd, "@UID", DbType.String, UserID);

                    int result;
                    result = db.ExecuteNonQuery(cn, cmd);
                    if (result >= 0)
                    {
                        return result.ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }



        /// <summary>
        /// Reads a field's type details through the GetGQType procedure using output parameters
        /// only. The declared sizes (3, 5, 250 and 50 characters) cap how long each returned text
        /// can be.
        /// </summary>
        public GType GetType(string ReportId, string FieldName)
        {
            GType objGType = new GType();
            DataBase db = new DataBase();
            using (IDbConnection cn = db.GetConnection())
            {
                DbCommand cmd = db.getStoredProcCommand("GetGQType");

                db.addInParameter(cmd, "@ReportId", DbType.String, ReportId);
                db.addInParameter(cmd, "@FieldName", DbType.String, FieldName);

                db.addOutParameter(cmd, "@mOutType", DbType.String, 3);
                db.addOutParameter(cmd, "@mOutQueryString", DbType.String, 250);
                db.addOutParameter(cmd, "@mOutControlType", DbType.String, 5);
                db.addOutParameter(cmd, "@mOutIsId", DbType.Int32, 4);
                db.addOutParameter(cmd, "@mOutAlias", DbType.String, 50);

                db.ExecuteNonQuery(cn, cmd);

                // Unlike the other readers here, these outputs are converted with ToString without
                // a DBNull test; a DBNull value turns into an empty string.
                objGType.controlType = db.getParameterValue(cmd, "@mOutControlType").ToString();
                objGType.type = db.getParameterValue(cmd, "@mOutType").ToString();
                objGType.querystring = db.getParameterValue(cmd, "@mOutQueryString").ToString();
                // IsId falls back to 0 whenever the output cannot be parsed as an integer, for
                // example when it comes back DBNull and converts to an empty string.
                try
                {
                    objGType.IsId = Int32.Parse(db.getParameterValue(cmd, "@mOutIsId").ToString());
                }
                catch
                {
                    objGType.IsId = 0;
                }
                objGType.Alias = db.getParameterValue(cmd, "@mOutAlias").ToString();

            }
            return objGType;
        }


        /// <summary>
        /// Looks up a saved query by file name and report type and returns its report ID, query
        /// string, order string and query file name. An output that comes back null or DBNull
        /// becomes an empty string, so callers test for string.Empty rather than null. The query
        /// and order strings are capped at 5000 characters by their parameter sizes.
        /// </summary>
        public QueryReport GetQueryReport(string Filename, string reportType)
        {
            QueryReport objQueryReport = new QueryReport();
            DataBase db = new DataBase();
            using (IDbConnection cn = db.GetConnection())
            {

                DbCommand cmd = db.getStoredProcCommand("GetQueryReport");

                db.addInParameter(cmd, "@Filename", DbType.String, Filename);
                db.addInParameter(cmd, "@reportType", DbType.String, reportType);

                db.addOutParameter(cmd, "@mOutReportID", DbType.String, 40);
                db.addOutParameter(cmd, "@mOutQueryString", DbType.String, 5000);
                db.addOutParameter(cmd, "@mOutOrderString", DbType.String, 5000);
                db.addOutParameter(cmd, "@mOutQueryFileName", DbType.String, 100);

                db.ExecuteNonQuery(cn, cmd);


                object valreportid = db.getParameterValue(cmd, "@mOutReportID");
                object valQueryString = db.getParameterValue(cmd, "@mOutQueryString");
                object valOrderString = db.getParameterValue(cmd, "@mOutOrderString");
                object valqueryFilename = db.getParameterValue(cmd, "@mOutQueryFileName");

                objQueryReport.reportid = (valreportid == System.DBNull.Value || valreportid == null) ? string.Empty : valreportid.ToString();
                objQueryReport.querystring = (valQueryString == System.DBNull.Value || valQueryString == null) ? string.Empty : valQueryString.ToString();
                objQueryReport.orderstring = (valOrderString == System.DBNull.Value || valOrderString == null) ? string.Empty : valOrderString.ToString();
                objQueryReport.queryFilename = (valqueryFilename == System.DBNull.Value || valqueryFilename == null) ? string.Empty : valqueryFilename.ToString();
            }
            return objQueryReport;
        }

        /// <summary>
        /// Takes the same inputs and handles nulls the same way as GetQueryReport, but runs the
        /// CheckQueryReport procedure. The result always has its four string fields set, each empty
        /// when nothing is returned for it.
        /// </summary>
        public QueryReport checkFilenameValid(string Filename, string reportType)
        {
            QueryReport objQueryReport = new QueryReport();
            DataBase db = new DataBase();
            using (IDbConnection cn = db.GetConnection())
            {

                DbCommand cmd = db.getStoredProcCommand("CheckQueryReport");

                db.addInParameter(cmd, "@Filename", DbType.String, Filename);
                db.addInParameter(cmd, "@reportType", DbType.String, reportType);

                db.addOutParameter(cmd, "@mOutReportID", DbType.String, 40);
                db.addOutParameter(cmd, "@mOutQueryString", DbType.String, 5000);
                db.addOutParameter(cmd, "@mOutOrderString", DbType.String, 5000);
                db.addOutParameter(cmd, "@mOutQueryFileName", DbType.String, 100);

                db.ExecuteNonQuery(cn, cmd);

                object valreportid = db.getParameterValue(cmd, "@mOutReportID");
                object valQueryString = db.getParameterValue(cmd, "@mOutQueryString");
                object valOrderString = db.getParameterValue(cmd, "@mOutOrderString");
                object valqueryFilename = db.getParameterValue(cmd, "@mOutQueryFileName");

                objQueryReport.reportid = (valreportid == System.DBNull.Value || valreportid == null) ? string.Empty : valreportid.ToString();
                objQueryReport.querystring = (valQueryString == System.DBNull.Value || valQueryString == null) ? string.Empty : valQueryString.ToString();
                objQueryReport.orderstring = (valOrderString == System.DBNull.Value || valOrderString == null) ? string.Empty : valOrderString.ToString();
                objQueryReport.queryFilename = (valqueryFilename == System.DBNull.Value || valqueryFilename == null) ? string.Empty : valqueryFilename.ToString();
            }
            return objQueryReport;
        }

        /// <summary>
        /// Maps an operator ID to its symbol through GetOperatorValue. opSymbol is empty rather
        /// than null when no value comes back, and the parameter size limits the symbol to 15
        /// characters.
        /// </summary>
        public OperatorSymbol getOperatorSymbol(string operatorId)
        {
            OperatorSymbol objOP = new OperatorSymbol();
            DataBase db = new DataBase();
            using (IDbConnection cn = db.GetConnection())
            {
                DbCommand cmd = db.getStoredProcCommand("GetOperatorValue");
                db.addInParameter(cmd, "@operatorId", DbType.String, operatorId);
                db.addOutParameter(cmd, "@mOutOperatorSymbol", DbType.String, 15);
                db.ExecuteNonQuery(cn, cmd);

                object valop = db.getParameterValue(cmd, "@mOutOperatorSymbol");
                objOP.opSymbol = (valop == System.DBNull.Value || valop == null) ? string.Empty : valop.ToString();
            }
            return objOP;
        }

        /// <summary>
        /// The query text is passed to DSReport unchanged, so the caller is responsible for
        /// building it.
        /// </summary>
        public DataSet DatasetReport(string QueryString)
        {
            DACommand objDAQuery = new DACommand();
            return objDAQuery.DSReport(QueryString);
        }

        #endregion

        #region global operator settings

        /// <summary>
        /// This method is used for getting global operator settings for numeric operator with symbols
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet getNumericOperator()
        {
            // Keeps only GQOperator rows with R and T both 0 and one of seven fixed IDs, #Opt1
            // through #Opt7, and returns their symbol, name and ID columns.
            DACommand objDAQuery = new DACommand();
            string MyQuery = "Select OperatorSymbol,OperatorName,GQOperatorId from GQOperator where GQOperator.R=0 and GQOperator.T=0 " +
                " AND (GQOperatorID='#Opt1' or GQOperatorID='#Opt2' OR GQOperatorID = '#Opt3' OR GQOperatorID = '#Opt4' " +
             " OR GQOperatorID = '#Opt5' OR GQOperatorID = '#Opt6' OR GQOperatorID = '#Opt7')";
            return objDAQuery.DSType(MyQuery);
        }


        /// <summary>
        /// This method is used for getting global operator settings for numeric operator with Range
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet getNumericOperatorWithRange()
        {
            // Builds on getNumericOperator's result and appends one extra row whose symbol and ID
            // are both #RANGE. The row exists only in the returned DataSet; nothing here writes it
            // to the database.
            DataSet queryFilterDS = getNumericOperator();
            DataRow drow = queryFilterDS.Tables[0].NewRow();
            drow["OperatorSymbol"] = "#RANGE";
            drow["GQOperatorId"] = "#RANGE";
            drow["OperatorName"] = "RANGE";
            queryFilterDS.Tables[0].Rows.Add(drow);
            return queryFilterDS;
        }

        /// <summary>
        /// This method is used for getting global operator settings for numeric operator
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet getNumericOperatorList()
        {
            DACommand objDAQuery = new DACommand();
            // Differs from getNumericOperator in two ways: it selects only the ID and name
            // columns, and its ID list stops at #Opt6, so #Opt7 is not offered.
            string MyQuery = "Select GQOperatorId,OperatorName from GQOperator where GQOperator.R=0 and GQOperator.T=0 " +
                " AND (GQOperatorID='#Opt1' or GQOperatorID='#Opt2' OR GQOperatorID = '#Opt3' OR GQOperatorID = '#Opt4' " +
                " OR GQOperatorID = '#Opt5' OR GQOperatorID = '#Opt6')";
            return objDAQuery.DSType(MyQuery);            
        }
        #endregion
        /// <summary>
        /// Holds the GetGQType outputs; IsId is 0 whenever the returned value could not be parsed.
        /// </summary>
        public class GType
        {
            private string typeT;
            private string AliasT;
            private string controlT;
            private string querystringT;
            private Int32 isIdT;

            public string type
            {
                get { return typeT; }
                set { typeT = value; }
            }

            public string controlType
            {
                get { return controlT; }
                set { controlT = value; }
            }

            public string querystring
            {
                get { return querystringT; }
                set { querystringT = value; }
            }

            public string Alias
            {
                get { return AliasT; }
                set { AliasT = value; }
            }

            public Int32 IsId
            {
                get { return isIdT; }
                set { isIdT = value; }
            }
        }

        /// <summary>
        /// Holds the outputs of GetQueryReport and checkFilenameValid; both methods fill every
        /// field with a string, which is empty when nothing came back.
        /// </summary>
        public class QueryReport
        {
            private string reportid1;
            private string querystring1;
            private string orderstring1;
            private string filename;
            public string reportid
            {
                get { return reportid1; }
                set { reportid1 = value; }
            }

            public string querystring
            {
                get { return querystring1; }
                set { querystring1 = value; }
            }

            public string orderstring
            {
                get { return orderstring1; }
                set { orderstring1 = value; }
            }
            public string queryFilename
            {
                get { return filename; }
                set { filename = value; }
            }
        }
        /// <summary>
        /// Holds the single symbol read by getOperatorSymbol.
        /// </summary>
        public class OperatorSymbol
        {
            private string _opSymbol;
            public string opSymbol
            {
                get { return _opSymbol; }
                set { _opSymbol = value; }
            }
        }
    }
}
