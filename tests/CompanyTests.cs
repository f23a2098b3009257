/*
 * Tests the company record. A full row is inserted, then its version, limit and last-send values
 * are read through the single-value getters. Both the parameterless update and the data set update
 * are exercised, followed by the delete. A second test feeds customer ids that the insert must
 * reject. Settings.companyInfo.ActivePHID is shared state, and the test sets it before reading
 * company info.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CompanyTests
    {
        private readonly Company company = new Company();

        /// <summary>
        /// Builds one company row by position. The user limit and last-send number are passed as
        /// ints, and the null leaves one column empty.
        /// </summary>
        private static CompanyDS newCompany(string companyId, string customerId)
        {
            CompanyDS ds = new CompanyDS();
            ds.Tables["Company"].Rows.Add(companyId, "Sahakari", customerId, "PH1", "5", "12", "2024-04-01", "2023-04-01",
                "2024-03-31", "2024-01-31", 5, null, 42);
            return ds;
        }

        [Test]
        public void maintainAndReadTheCompany()
        {
            Assert.IsTrue(company.insert(newCompany("CO1", "C1001"), new ErrorData()));
            Settings.companyInfo.ActivePHID = "PH1";
            DataRow info = company.getCompanyInfo().Tables[0].Rows[0];
            // EditLockDt comes back as a DateTime, while the version getters below return strings
            // that have to be parsed.
            Assert.AreEqual(new DateTime(2024, 1, 31), info["EditLockDt"]);
            Assert.AreEqual(new[] { "PH1", "5", "12", "42" },
                new[] { company.getActivePhID(), company.getMajorVer(), company.getScriptVer(), company.getLastSendTNo() });
            Assert.AreEqual(new DateTime(2024, 4, 1), DateTime.Parse(company.getVersionDt()));
            Assert.AreEqual(new DateTime(2023, 4, 1), DateTime.Parse(company.getOldVersionDt()));
            Assert.AreEqual(5, company.getUserLmt());

            // The parameterless update is expected to stamp LastEntryDt with a recent time. It is
            // checked against a two-day window rather than an exact moment.
            Assert.IsTrue(company.update());
            Assert.That(DateTime.Parse(company.getLastEntryDt()), Is.GreaterThan(DateTime.Today.AddDays(-2)));
            CompanyDS ds = new CompanyDS();
            company.fillByID(ds, "CO1");
            ds.Tables["Company"].Rows[0]["Name"] = "Sahakari Bank";
            // A LastEntryDt far in the future is written here. The next parameterless update is
            // expected to leave that later value in place.
            ds.Tables["Company"].Rows[0]["LastEntryDt"] = new DateTime(2099, 1, 1);
            Assert.IsTrue(company.update(ds, new ErrorData()));
            Assert.AreEqual("Sahakari Bank", company.getCompanyList().Tables[0].Rows[0]["Name"]);
            // Updating through the data set keeps VersionDt as it was inserted.
            Assert.AreEqual(new DateTime(2024, 4, 1), company.getCompanyInfo().Tables[0].Rows[0]["VersionDt"]);
            company.update();
            Assert.AreEqual(new DateTime(2099, 1, 1), DateTime.Parse(company.getLastEntryDt()));

            Assert.IsTrue(company.delete(ds, new ErrorData()));
            // Once the company is deleted, the user limit reads as 0.
            Assert.AreEqual(0, company.getUserLmt());
        }

        [Test]
        public void aCompanyWithoutAValidCustomerIdIsNotWritten()
        {
            // Each candidate id is either empty or contains a tilde or a hyphen, and each one must
            // be refused with #AISCUSTERR.
            foreach (string customerId in new[] { "", "C1~2", "C1-2" })
            {
                ErrorData errorData = new ErrorData();
                Assert.IsFalse(company.insert(newCompany("CO2", customerId), errorData));
                Assert.AreEqual("#AISCUSTERR", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            }
            // None of the refused inserts may leave a CO2 row behind.
            Assert.AreEqual(0, company.getCompanyListByCondi("CompanyId = 'CO2'").Tables[0].Rows.Count);
        }
    }
}
