/*
 * NUnit tests of the account-master business objects, each calling them and checking what the
 * database returns. They read the account action lists, keep account names per language in
 * AcUnicode, read the allow-closed flag of AcLinkHasSub rows and keep AcPartyHead properties.
 * Saves take an ErrorData whose Error table gathers each rejection message in order. Counts and
 * ids not inserted here come from rows already in the test database, and the two language tests
 * use separate ids and languages.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class AcMasterTests
    {
        [Test]
        public void readAccountActs()
        {
            AcAct acAct = new AcAct();
            Assert.AreEqual(7, acAct.getAcActNameList().Tables[0].Rows.Count);
            DataTable hoBranch = acAct.getHoBranchAct().Tables[0];
            // Compared as an ordered pair, so the order of the rows counts as much as the names.
            Assert.AreEqual(new[] { "Branch", "Head Office" }, new[] { hoBranch.Rows[0]["Name"], hoBranch.Rows[1]["Name"] });
            Assert.AreEqual("#TDSOPACS", acAct.getBySuperId("#LIABILITIES").Tables[0].Rows[1]["AcActId"]);
            Assert.AreEqual(2, acAct.getAcActNameListByCondi("AcActId = '#ACACTBANK'").Tables[0].Rows[0]["Type"]);
        }

        [Test]
        public void maintainAccountNamesInAnotherLanguage()
        {
            AcUnicode acUnicode = new AcUnicode { strLang = "ta" };
            AcUnicodeDS ds = new AcUnicodeDS();
            // Values follow the typed table's column order: AcUnicodeId first, Name last.
            ds.AcUnicode.Rows.Add("AU1", "AC1", "ta", "ரொக்கம்");
            ds.AcUnicode.Rows.Add("AU2", "AC2", "ta", "வங்கி");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(acUnicode.insert(ds, errorData));

            ds = new AcUnicodeDS();
            // Reloads only AU2 into a fresh dataset, so Rows[0] is that row.
            acUnicode.fillByID(ds, "AU2");
            ds.AcUnicode.Rows[0]["Name"] = "வங்கிக் கணக்கு";
            Assert.IsTrue(acUnicode.update(ds, errorData));
            Assert.AreEqual("வங்கிக் கணக்கு", acUnicode.getAcUniCodeListByLang("ta").Tables[0].Select("AcUnicodeId = 'AU2'")[0]["Name"]);
            Assert.AreEqual(1, acUnicode.getAcUniCodeList().Tables[0].Select("AcUnicodeId = 'AU1'").Length);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anAccountNamedTwiceInALanguageOrAnEmptyGridIsNotWritten()
        {
            AcUnicode acUnicode = new AcUnicode { strLang = "hi" };
            AcUnicodeDS ds = new AcUnicodeDS();
            ds.AcUnicode.Rows.Add("AU3", "AC3", "hi", "नकद");
            // Unchecked setup: AC3 now has a name in hi.
            acUnicode.insert(ds, new ErrorData());

            ds = new AcUnicodeDS();
            ds.AcUnicode.Rows.Add("AU4", "AC3", "hi", "रोकड़");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(acUnicode.insert(ds, errorData));
            Assert.AreEqual("Unicode Language already set to AC3", errorData.Tables["Error"].Rows[0]["Message"]);
            // Same ErrorData as the rejected insert, so this second message lands at Rows[1].
            Assert.IsFalse(acUnicode.update(new AcUnicodeDS(), errorData));
            Assert.AreEqual("No rows found in grid to save !!", errorData.Tables["Error"].Rows[1]["Message"]);
            // Only AU3 was written for hi; neither AU4 nor the empty update added a row.
            Assert.AreEqual(1, acUnicode.getAcUniCodeListByLang("hi").Tables[0].Rows.Count);
        }

        [Test]
        public void aLinkAllowsClosedSubAccountsOnlyWhenItSaysSo()
        {
            TestSql.run("INSERT INTO AcLinkHasSub VALUES ('AL1', 'ALAC', 'ALH1', 1), ('AL2', 'ALAC', 'ALH2', 0)");
            AcLinkHasSub acLinkHasSub = new AcLinkHasSub();
            Assert.AreEqual(1, acLinkHasSub.getAllowClosedAc("ALAC", "ALH1"));
            Assert.AreEqual(0, acLinkHasSub.getAllowClosedAc("ALAC", "ALH2"));
            // ALH3 has no row and gives 0, the same as the explicit 0 of ALH2.
            Assert.AreEqual(0, acLinkHasSub.getAllowClosedAc("ALAC", "ALH3"));
        }

        [Test]
        public void maintainPartyHeadProperties()
        {
            AcPartyHead acPartyHead = new AcPartyHead();
            DataSet ds = new DataSet();
            acPartyHead.fill(ds);
            ds.Tables["AcPartyHead"].Rows.Add("APAC1", "M", "NM9");
            Assert.IsTrue(acPartyHead.update(ds, new ErrorData()));

            DataRow row = acPartyHead.getByAcPartyHdPropertyList("M").Tables[0].Rows[0];
            // LocPfix and SecPfix, not given when the row was added, read back as empty strings
            // rather than null.
            Assert.AreEqual(new object[] { "APAC1", "NM9", "", "" }, new[] { row["AcMastId"], row["NoMaskId"], row["LocPfix"], row["SecPfix"] });

            ds.Tables["AcPartyHead"].Rows[0]["LocPfix"] = "HO";
            // The result and errors of this second update aren't checked; only the LocPfix read
            // back is.
            acPartyHead.update(ds, new ErrorData());
            Assert.AreEqual("HO", acPartyHead.getByAcPartyHdPropertyList("M").Tables[0].Rows[0]["LocPfix"]);
        }
    }
}
