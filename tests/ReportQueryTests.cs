/*
 * Tests the generic query and report definitions. newReport registers table Unit with three fields
 * and builds a report on it. The tests then save query conditions and sort orders against that
 * report, run the resulting SQL, and maintain report and form entries. The command and reportDtls
 * fields are shared by every test in the fixture. A separate test runs the UDF helpers over an
 * in-memory ledger table and checks balances, statuses, day counts and colour codes. A test that
 * changes operator data restores it in a finally block.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ReportQueryTests
    {
        /// <summary>
        /// One instance of each, reused by every test, because NUnit by default runs all the tests
        /// of a fixture on one instance.
        /// </summary>
        private readonly ReportDtls reportDtls = new ReportDtls();
        private readonly CBussinessCommand command = new CBussinessCommand();

        /// <summary>
        /// A report "name" of the units: the table Unit with its name, type (picked from a list) and quantity.
        /// </summary>
        private string newReport(string name)
        {
            TableDtls tableDtls = new TableDtls();
            TableReportDS tables = new TableReportDS();
            // The table definition is inserted first, because the report's table row needs the
            // GQTblMastID that this insert writes back into the dataset.
            tableDtls.setDSForUpdation(tables, EntryEnum.Insert);
            // The id is left null; the insert fills it in, and the report row below reads it back.
            tables.Tables["GQTblMast"].Rows.Add(null, "Unit", "Units", "#GQRPTLIST");
            DataTable fields = tables.Tables["GQField"];
            // Field columns are id, table id, field name, alias, control type, an empty value,
            // position and data type. The combo field adds its list query and an IsId of 1.
            fields.Rows.Add(name + "F1", null, "UnitName", "Name", "#GQCTRLTEXT", null, 1, "T");
            fields.Rows.Add(name + "F2", null, "UnitTypeId", "Type", "#GQCTRLCOMBO", null, 2, "T", "SELECT AllMastId, Name FROM Allmast", 1);
            fields.Rows.Add(name + "F3", null, "ConvQty", "Quantity", "#GQCTRLTEXT", null, 3, "N");
            Assert.IsTrue(tableDtls.insert(tables, new ErrorData(), "ADMIN"));

            ReportDS ds = new ReportDS();
            reportDtls.setDSForUpdation(ds, EntryEnum.Insert);
            // Report name and type, with the id again left to the insert.
            ds.Tables["GQRptMast"].Rows.Add(null, name, "#GQRPTLIST");
            ds.Tables["GQRptTbl"].Rows.Add(name + "T1", null, tables.Tables["GQTblMast"].Rows[0]["GQTblMastID"], 1);
            Assert.IsTrue(reportDtls.insert(ds, new ErrorData(), "ADMIN"));
            // The id is found by the report's name and returned to the caller.
            return reportDtls.getByName(name);
        }

        /// <summary>
        /// Saves one condition on query file I22Units for the report. It uses a fixed AND join,
        /// brackets, and the query and sort strings in both SQL form and brace-field form. The
        /// tests pass flag 1 on the call that writes the query anew, and qflag 0 when no condition
        /// is to be saved.
        /// </summary>
        private string addQuery(string id, string detId, string rptId, string field, string op, string value, int flag, int qflag)
        {
            return command.AddQuery(id, detId, "I22Units", rptId, "AND", "(", field, op, value, ")", "(UnitName <> 'I22 Pack')", "UnitName",
                "({Unit.UnitName} <> 'I22 Pack')", "{Unit.UnitName}", flag, qflag, "ADMIN", "ADMIN");
        }

        [Test]
        public void defineSaveAndRunAReportQuery()
        {
            // Two units, one of which the saved condition will exclude.
            Assert.IsTrue(new Unit().insert(UnitTests.newUnit("I22U1", "I22 Bag", "#S1", null, null, 1), new ErrorData()));
            Assert.IsTrue(new Unit().insert(UnitTests.newUnit("I22U2", "I22 Pack", "#S1", null, null, 1), new ErrorData()));
            string rptId = newReport("I22 Units");
            // Fields come back in their position order.
            Assert.AreEqual(new[] { "UnitName", "UnitTypeId", "ConvQty" }, Array.ConvertAll(command.DatasetField(rptId).Tables[0].Select(), r => r["FieldName"]));
            CBussinessCommand.GType type = command.GetType(rptId, "UnitTypeId");
            // GType holds the field's data type, control type, list query, IsId and alias, as
            // defined in newReport.
            Assert.AreEqual(new object[] { "T", "#GQCTRLCOMBO", "SELECT AllMastId, Name FROM Allmast", 1, "Type" }, new object[] { type.type, type.controlType, type.querystring, type.IsId, type.Alias });
            // An unknown field yields an IsId of 0 rather than failing.
            Assert.AreEqual(0, command.GetType(rptId, "NoField").IsId);
            // The combo's list query is run as given and returns rows from Allmast.
            Assert.IsTrue(command.DatasetType(type.querystring).Tables[0].Rows.Count > 0);
            // Only three operators are offered for id fields.
            Assert.AreEqual(new[] { "#Opt1", "#Opt2", "#Opt7" }, Array.ConvertAll(command.DatasetOperatorForId().Tables[0].Select(), r => r["GQOperatorId"]));
            Assert.AreEqual(8, command.DatasetOperator().Tables[0].Rows.Count);
            Assert.AreEqual(">=", command.getOperatorSymbol("#Opt5").opSymbol);
            // The range choice comes eighth, after the numeric operators.
            Assert.AreEqual("#RANGE", command.getNumericOperatorWithRange().Tables[0].Rows[7]["GQOperatorId"]);
            Assert.AreEqual(6, command.getNumericOperatorList().Tables[0].Rows.Count);

            // The first row writes the query, the others add their conditions; the sort is saved likewise.
            Assert.AreEqual("2", addQuery("I22Q1", "I22QD1", rptId, "UnitName", "#Opt2", "I22 Pack", 1, 1));
            // A second condition on the same query, passed with flag 0.
            Assert.AreEqual("1", addQuery("I22Q1", "I22QD2", rptId, "UnitName", "#Opt8", "I22%", 0, 1));
            Assert.AreEqual("2", command.AddOrder("I22Q1", "I22QO1", "I22Units", rptId, "UnitName", "ASC", "(UnitName <> 'I22 Pack')", "UnitName",
                "({Unit.UnitName} <> 'I22 Pack')", "{Unit.UnitName}", 1, 1, "ADMIN", "ADMIN"));
            // Conditions are listed in the order saved, with their values. The report type is part
            // of the key, so the summary type finds none.
            Assert.AreEqual(new[] { "I22 Pack", "I22%" }, Array.ConvertAll(command.DatasetQuery("I22Units", "#GQRPTLIST").Tables[0].Select(), r => r["QValue"]));
            Assert.AreEqual("ASC", command.DatasetOrder("I22Units", "#GQRPTLIST").Tables[0].Rows[0]["QOrderBy"]);
            Assert.AreEqual(0, command.DatasetQuery("I22Units", "#GQRPTSUMMARY").Tables[0].Rows.Count);

            CBussinessCommand.QueryReport query = command.GetQueryReport("I22Units", "#GQRPTLIST");
            Assert.AreEqual(new[] { rptId, "(UnitName <> 'I22 Pack')", "UnitName", "I22Units" }, new[] { query.reportid, query.querystring, query.orderstring, query.queryFilename });
            // The file name is found even though it has spaces and is in lower case.
            Assert.AreEqual(rptId, command.checkFilenameValid(" i22units ", "#GQRPTLIST").reportid);
            // The saved query and sort strings are plain SQL fragments, spliced into a select on
            // Unit. The condition excludes I22 Pack, leaving I22 Bag.
            DataTable report = command.DatasetReport("SELECT UnitName FROM Unit WHERE UnitId IN ('I22U1', 'I22U2') AND " + query.querystring + " ORDER BY " + query.orderstring).Tables[0];
            Assert.AreEqual(new[] { "I22 Bag" }, Array.ConvertAll(report.Select(), r => r["UnitName"]));

            Query savedQueries = new Query();
            Assert.AreEqual("I22Q1", savedQueries.getQryMastList("#GQRPTLIST").Tables[0].Select("QueryFilename = 'I22Units'")[0]["QueryMastId"]);
            // The plain and brace forms of the query and sort strings are kept side by side and
            // read back separately.
            Assert.AreEqual(new[] { "(UnitName <> 'I22 Pack')", "({Unit.UnitName} <> 'I22 Pack')", "UnitName", "{Unit.UnitName}" }, new[] { savedQueries.getQryStrByID("I22Q1"),
                savedQueries.getCryQryStrByID("I22Q1"), savedQueries.getOrderStrByID("I22Q1"), savedQueries.getCryOrderStrByID("I22Q1") });

            // Saved anew without conditions, then deleted.
            Assert.AreEqual("1", addQuery("I22Q1", null, rptId, null, null, null, 1, 0));
            // Saving with qflag 0 and no detail leaves the query without conditions.
            Assert.AreEqual(0, command.DatasetQuery("I22Units", "#GQRPTLIST").Tables[0].Rows.Count);
            Assert.AreEqual("1", command.DeleteQuery("I22Units", rptId, "ADMIN"));
            Assert.AreEqual(string.Empty, command.GetQueryReport("I22Units", "#GQRPTLIST").reportid);
            // Deleting the query also removes its sort rows; count(*) is bigint, hence 0L.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM QueryOrder WHERE QueryMastId = 'I22Q1'"));
        }

        [Test]
        public void maintainAReportDefinition()
        {
            string rptId = newReport("I22 Unit list");
            // The stored report id gains a leading #, and so does the table row id below.
            StringAssert.StartsWith("#", rptId);
            ReportDS ds = new ReportDS();
            reportDtls.fillByID(ds, rptId);
            Assert.AreEqual(new object[] { "#I22 Unit listT1", "ADMIN" }, new[] { ds.Tables["GQRptTbl"].Rows[0]["GQRptTblID"], ds.Tables["GQRptMast"].Rows[0]["MId"] });
            // Tables is a count of the report's tables, which PostgreSQL returns as bigint.
            Assert.AreEqual(1L, reportDtls.getentityproperty(rptId).Tables[0].Rows[0]["Tables"]);
            // getRptList takes an optional argument; both forms are used in this test.
            Assert.AreEqual(1, reportDtls.getRptList(0).Tables[0].Select("GQRptMastID = '" + rptId + "'").Length);
            Assert.IsTrue(reportDtls.getTblList().Tables[0].Select("TableName = 'Unit'").Length > 0);

            ds.Tables["GQRptMast"].Rows[0]["ReportName"] = "I22 Units by name";
            Assert.IsTrue(reportDtls.update(ds, new ErrorData(), "ADMIN"));
            // The id stays the same, so the new name finds the same report.
            Assert.AreEqual(rptId, reportDtls.getByName("I22 Units by name"));
            Assert.IsTrue(reportDtls.delete(ds, new ErrorData()));
            Assert.AreEqual(0, reportDtls.getRptList().Tables[0].Select("GQRptMastID = '" + rptId + "'").Length);
            // Deleting the report also removes its table rows.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM GQRptTbl WHERE GQRptMastID = '" + rptId + "'"));

            ErrorData errorData = new ErrorData();
            ReportDS unnamed = new ReportDS();
            unnamed.Tables["GQRptMast"].Rows.Add("I22R9", "");
            Assert.IsFalse(reportDtls.insert(unnamed, errorData, "ADMIN"));
            // The insert fails and records error code #CMREPORTENTRY3 in the ErrorData it was
            // given.
            Assert.AreEqual("#CMREPORTENTRY3", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            // The leading wildcard matches the id whatever prefix it would be stored with, and the
            // count shows nothing was written.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM GQRptMast WHERE GQRptMastID LIKE '%I22R9'"));
        }

        [Test]
        public void maintainReportsAndTheirForms()
        {
            ReportDet reportDet = new ReportDet();
            ReportDetDS ds = new ReportDetDS();
            reportDet.setDSForUpdation(ds, EntryEnum.Insert);
            // Report id, name and form id.
            ds.Tables["Report"].Rows.Add("I22RP1", "Day book", "frmDayBook");
            Assert.IsTrue(reportDet.insert(ds, new ErrorData(), "ADMIN"));
            // getReportIdIsExists returns the id when the report is present and an empty string
            // when it is not.
            Assert.AreEqual(new[] { "I22RP1", "frmDayBook", string.Empty }, new[] { reportDet.getReportIdIsExists("I22RP1"), reportDet.getFormID("I22RP1"), reportDet.getReportIdIsExists("I22RP9") });

            ReportDetDS read = new ReportDetDS();
            reportDet.fillByID(read, "I22RP1");
            // The insert stamps UID and MID with the user passed in, and LocId with #H.
            Assert.AreEqual(new object[] { "ADMIN", "#H", "ADMIN" }, new[] { read.Tables["Report"].Rows[0]["UID"], read.Tables["Report"].Rows[0]["LocId"], read.Tables["Report"].Rows[0]["MID"] });
            // Tno is read before the update so it can be checked as unchanged afterwards.
            string tno = read.Tables["Report"].Rows[0]["Tno"].ToString();
            read.Tables["Report"].Rows[0]["FormId"] = "frmDayBook2";
            Assert.IsTrue(reportDet.update(read, new ErrorData(), "ADMIN"));
            // A null condition still lists the report, now with its new form id.
            Assert.AreEqual("frmDayBook2", reportDet.getByCondi(null).Tables[0].Select("ReportId = 'I22RP1'")[0]["FormId"]);
            Assert.AreEqual(tno, TestSql.run("SELECT Tno FROM Report WHERE ReportId = 'I22RP1'"));
        }

        [Test]
        public void udfAddsBalancesAndDaysToAReportTable()
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Ledger");
            table.Columns.Add("Dt", typeof(DateTime));
            table.Columns.Add("AcmastId");
            foreach (string column in new[] { "DR", "CR", "Bal", "DrBal", "CrBal" })
            {
                table.Columns.Add(column, typeof(decimal));
            }
            table.Columns.Add("Status");
            // Rows give Dt, AcmastId, DR and CR. The balance columns start empty, and a missing CR
            // is DBNull.
            table.Rows.Add(new DateTime(2024, 4, 1), "A1", 0, 50);
            table.Rows.Add(new DateTime(2024, 4, 20), "A1", 200, DBNull.Value);
            table.Rows.Add(new DateTime(2024, 5, 1), "A2", 0, 100);
            UDF udf = new UDF();

            // Running balance from the opening 100, adding CR and subtracting DR, with DBNull read
            // as 0, carried on across the change of account: 100 + 50 = 150, 150 − 200 = −50, −50
            // + 100 = 50. Positive balances are Cr and negative ones Dr.
            udf.runningBal(ds, "Bal", "Status", 100);
            Assert.AreEqual(new object[] { 150m, -50m, 50m }, Array.ConvertAll(table.Select(), r => r["Bal"]));
            Assert.AreEqual(new object[] { "Cr", "Dr", "Cr" }, Array.ConvertAll(table.Select(), r => r["Status"]));
            // Negative balances go to DrBal as their size and positive ones to CrBal, with 0 on
            // the other side: row two has DrBal 50, rows one and three have CrBal 150 and 50.
            udf.splitBalAsDrBalCrBal(ds, "Bal", "DrBal", "CrBal");
            Assert.AreEqual(new object[] { 0m, 50m, 0m, 150m, 0m, 50m }, new[] { table.Rows[0]["DrBal"], table.Rows[1]["DrBal"], table.Rows[2]["DrBal"], table.Rows[0]["CrBal"], table.Rows[1]["CrBal"], table.Rows[2]["CrBal"] });
            udf.swapBal(ds);
            // After swapBal, fillBalStatus reads the opposite status on every row.
            udf.fillBalStatus(ds, "Bal", "Status");
            Assert.AreEqual(new object[] { "Dr", "Cr", "Dr" }, Array.ConvertAll(table.Select(), r => r["Status"]));
            // Days from each row's date to 2024-05-01: 30 from 1 April, 11 from 20 April, and 0 on
            // the day itself.
            udf.addNoOfDaysColumn(ds, "Dt", "2024-05-01");
            Assert.AreEqual(new object[] { 30, 11, 0 }, Array.ConvertAll(table.Select(), r => r["NoOfDays"]));
            // The A1 rows get 0, and the A2 row, where the account changes, gets 1.
            udf.sqlColor(ds, "AcmastId");
            Assert.AreEqual(new object[] { 0, 0, 1 }, Array.ConvertAll(table.Select(), r => r["COLORCODE"]));
        }

        [Test]
        public void aFlaggedOperatorIsNotOffered()
        {
            // Flags #Opt6 with T = 1; the finally block sets it back so other tests see the usual
            // operators.
            TestSql.run("UPDATE GQOperator SET T = 1 WHERE GQOperatorId = '#Opt6'");
            try
            {
                // getNumericOperator still returns six operators, while getNumericOperatorList
                // drops the flagged one and returns five.
                Assert.AreEqual(new[] { 6, 5 }, new[] { command.getNumericOperator().Tables[0].Rows.Count, command.getNumericOperatorList().Tables[0].Rows.Count });
            }
            finally
            {
                TestSql.run("UPDATE GQOperator SET T = 0 WHERE GQOperatorId = '#Opt6'");
            }
        }
    }
}
