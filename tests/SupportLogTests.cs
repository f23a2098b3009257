/*
 * Runs one support call through SupportLog insert, update and delete with one ErrorData, checking
 * each step against the SupportLog table by direct SQL.
 */
using System;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class SupportLogTests
    {
        [Test]
        public void insertUpdateAndDeleteACall()
        {
            SupportLog supportLog = new SupportLog();
            SupportLogDS ds = new SupportLogDS();
            // Values go in by column order; Status starts at 0 and is raised to 1 below.
            ds.Tables["SupportLog"].Rows.Add("SL1", new DateTime(2024, 6, 1, 10, 30, 0), "ADMIN", "HO", "Printer", "It does not print", 0);
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(supportLog.insert(ds, errorData));
            Assert.AreEqual("It does not print", TestSql.run("SELECT Description FROM SupportLog WHERE SupportLodId = 'SL1'"));

            ds.Tables["SupportLog"].Rows[0]["Status"] = 1;
            Assert.IsTrue(supportLog.update(ds, errorData));
            Assert.AreEqual(1, TestSql.run("SELECT Status FROM SupportLog WHERE SupportLodId = 'SL1'"));

            Assert.IsTrue(supportLog.delete(ds, errorData));
            // PostgreSQL returns count(*) as a bigint, hence 0L, while Status above reads as an
            // integer.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM SupportLog WHERE SupportLodId = 'SL1'"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }
    }
}
