/*
 * Tests number series: a Nomast row with dated NoConfig rows and an optional mask of its own. The
 * tests maintain a series, check the rules that refuse one, and check how newId builds each number
 * from the mask, the prefix and suffix for the location, and a counter kept per location. newId
 * advances a stored counter, so repeated calls in one test return successive numbers. Other tests
 * split and rebuild account and party numbers by the masks #NOMASK1 and #NOMASK2.
 */
using System;
using System.Data;
using Common;
using Common.Model;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class NomastTests
    {
        private readonly Nomast nomast = new Nomast();

        // A series with one configuration from 2000 (NoLocId left to the current location).
        private static NomastDS newSeries(string id, string name, int type, string genCode, string pfix, string sfix)
        {
            NomastDS ds = new NomastDS();
            ds.Tables["Nomast"].Rows.Add(id, name, type, genCode, 0, 0);
            ds.Tables["NoConfig"].Rows.Add(id + "1", id, new DateTime(2000, 1, 1), "#NR", 1, null, pfix, sfix);
            return ds;
        }

        internal static string[] messages(ErrorData errorData)
        {
            // Collects the Message column of each error row in order, so a whole list can be
            // compared at once.
            DataRowCollection rows = errorData.Tables["Error"].Rows;
            string[] texts = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                texts[i] = rows[i]["Message"].ToString();
            }
            return texts;
        }

        [Test]
        public void maintainASeries()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(nomast.insert(newSeries("NO1", "Receipts NO", 0, "C", "R", null), errorData));

            NomastDS ds = new NomastDS();
            nomast.fillByID(ds, "NO1");
            DataRow config = ds.Tables["NoConfig"].Rows[0];
            // The insert filled the unset NoLocId with HO and EndNo with 0, both held as text.
            Assert.AreEqual(new object[] { "HO", "#NR", "0" }, new[] { config["NoLocId"], config["PrdTypeId"], config["EndNo"] });
            config["Pfix"] = "RC";
            Assert.IsTrue(nomast.update(ds, errorData));
            Assert.AreEqual("RC", nomast.getNoPfixByID("NO1"));
            Assert.AreEqual("NO1", nomast.getByName("Receipts NO"));
            Assert.AreEqual(1, nomast.getNoMastList().Tables[0].Select("NoMastId = 'NO1'").Length);

            Assert.IsTrue(nomast.delete(ds, errorData));
            Assert.AreEqual(0, nomast.getentityproperty("NO1").Tables[0].Rows.Count);
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM NoConfig WHERE NoMastId = 'NO1'"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aSeriesBreakingItsRulesIsNotWritten()
        {
            nomast.insert(newSeries("NO2", "Payments NO", 0, "C", null, null), new ErrorData());
            NomastDS ds = newSeries("NO3", "Payments NO", 0, "C", "A-1", "1BCDEF");
            ds.Tables["NoConfig"].Rows[0]["EndNo"] = 9;
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(nomast.insert(ds, errorData));
            // One insert gives six messages in this order: the name already taken by NO2, the
            // checks on the prefix A-1 and the suffix 1BCDEF, and then the end number 9, which the
            // message ties to a limited range.
            Assert.AreEqual(new[] { "A number series of this name exists already", "Invalid Pfix [Pfix Should Not Allow '-']",
                "Invalid Sfix [Pfix Should be WithIn 5 Degits ]", "Invalid Number PFix [PFix Should End With Letters(A-Z,/)]",
                "Invalid Number SFix [SFix Should Start With Letters(A-Z,/)]", "End Number is Required  Only for Limit to Range" },
                messages(errorData));

            ds = newSeries("NO3", "", 4, "C", null, null);          // type 4 keeps its reset type
            ds.Tables["NoConfig"].Rows[0]["PrdTypeId"] = "#NB";    // no end number: 0
            Assert.IsFalse(nomast.insert(ds, errorData = new ErrorData()));
            Assert.AreEqual(new[] { "Name of the number series should not be blank", "Start Number Should be Lesser Than End Number" }, messages(errorData));

            ds = newSeries("NO3", "Section wise NO", 0, "S", null, null);
            ds.Tables["Nomast"].Rows[0]["HasOwnNoMask"] = 1;
            ds.Tables["NoMastMask"].Rows.Add("NO3", "#NOMASK2");  // a mask without a section part
            Assert.IsFalse(nomast.insert(ds, errorData = new ErrorData()));
            // Gen code S clashes with #NOMASK2, which has no section part; this is the same
            // message the mask tests expect.
            Assert.AreEqual(new[] { "No GenCode and No Mask is Mismatch" }, messages(errorData));
            Assert.AreEqual(0, nomast.getentityproperty("NO3").Tables[0].Rows.Count);
        }

        [Test]
        public void theNextNumberIsBuiltByTheMaskOfTheSeriesWithACounterPerLocation()
        {
            NoMaskDS mask = new NoMaskDS();                      // <location>/<prefix><number of 5 with prefix and suffix><suffix>
            mask.NoMask.Rows.Add("NOM1", "Loans NO", 0, "L");
            mask.NoMaskDet.Rows.Add("NOM11", "NOM1", 1, 1, 0, null, "/", 1);
            mask.NoMaskDet.Rows.Add("NOM12", "NOM1", 4, 2);
            mask.NoMaskDet.Rows.Add("NOM13", "NOM1", 5, 3, 5, "0");
            mask.NoMaskDet.Rows.Add("NOM14", "NOM1", 6, 4);
            Assert.IsTrue(new NoMask().insert(mask, new ErrorData()));
            NomastDS ds = newSeries("NO4", "Loans NO", 0, "L", "A", "B");
            ds.Tables["Nomast"].Rows[0]["HasOwnNoMask"] = 1;
            // A second configuration, for location BR, with its own prefix C and no suffix.
            ds.Tables["NoConfig"].Rows.Add("NO42", "NO4", new DateTime(2000, 1, 1), "#NR", 1, null, "C", null, 0, "BR");
            ds.Tables["NoMastMask"].Rows.Add("NO4", "NOM1");
            Assert.IsTrue(nomast.insert(ds, new ErrorData()));

            // At HO the number is the location, the separator /, prefix A, the counter padded with
            // 0 until prefix, number and suffix fill 5 characters, and suffix B: A+001+B. The
            // second call moves HO's counter to 2.
            Assert.AreEqual("HO/A001B", nomast.newId("NO4", "HO", "", "HO", ""));
            Assert.AreEqual("HO/A002B", nomast.newId("NO4", "HO", "", "HO", ""));
            // BR keeps its own counter, starting at 1. With prefix C and no suffix the padding
            // grows: C+0001.
            Assert.AreEqual("BR/C0001", nomast.newId("NO4", "BR", "", "BR", ""));
            Assert.AreEqual("C", nomast.getNoConfig("NO4", DateTime.Today, "BR", "").pPfix);
            // Reads "2" after two numbers at HO and one at BR.
            Assert.AreEqual("2", nomast.getLastNoByNoMastID("NO4"));
        }

        [Test]
        public void aLimitedRangeRunsOut()
        {
            NomastDS ds = newSeries("NO5", "Share certificates NO", 4, "C", null, null);
            ds.Tables["NoConfig"].Rows[0]["PrdTypeId"] = "#NB";
            ds.Tables["NoConfig"].Rows[0]["StartNo"] = 5;
            ds.Tables["NoConfig"].Rows[0]["EndNo"] = 6;
            Assert.IsTrue(nomast.insert(ds, new ErrorData()));

            // Start 5 and end 6 allow two numbers. The third call finds the range used up and
            // returns an empty string.
            Assert.AreEqual(new[] { "5", "6", "" }, new[] { nomast.newId("NO5", "HO", "", "", ""),
                nomast.newId("NO5", "HO", "", "", ""), nomast.newId("NO5", "HO", "", "", "") });
        }

        [Test]
        public void accountAndPartyNumbersFollowTheirMasks()
        {
            // As the front end after log-in: the account mask #NOMASK1, keyed by element order.
            Settings.nomaskConfigTBl = nomast.getNomaskDetByNomaskID("#NOMASK1").Tables[0];
            // The table sits in the shared Settings, so it stays set for any test run after this
            // one.
            Settings.nomaskConfigTBl.PrimaryKey = new[] { Settings.nomaskConfigTBl.Columns["NoElementOrd"] };
            // Pfix A, Vcno 12 and Sfix B match the Account text 0102A0012B.
            TestSql.run("INSERT INTO Acmast (AcmastId, Account, Type, Pfix, Vcno, Sfix) VALUES ('NOS1', '0102A0012B', 3, 'A', 12, 'B')");

            Number number = nomast.splitAccountNoAsPerMask("NOS1");
            // The mask cuts 0102A0012B into location 01, section 02, prefix A, counter 12, suffix
            // B, and the two zeros that pad 12 as pZero.
            Assert.AreEqual(new object[] { "01", "02", "A", 12, "B", "00" },
                new object[] { number.locPfix, number.secPfix, number.pPfix, number.vcNo, number.sPfix, number.pZero });
            number.no = string.Empty;
            // With no cleared, the same text is rebuilt from the parts alone.
            Assert.AreEqual("0102A0012B", nomast.setAccountNumberAsPerMask(number).no);

            // Counter 12 under location 01 and section 02 is padded with zeros to 000012.
            Assert.AreEqual("0102000012", new SubAccountNo().getAccountNoAsPerNoMastConfig("12", null, "#NOMASK1", "01", "02", "HO"));
            // A12 becomes HOA00012: the location HO comes first, and 12 is padded after the prefix
            // A.
            Assert.AreEqual("HOA00012", new Party().getPartyNoAsPerNoMastConfig("A12"));

            NomastDS ds = newSeries("NO6", "Members NO", 0, "L", "P", null);   // a series that owns the party mask
            ds.Tables["Nomast"].Rows[0]["HasOwnNoMask"] = 1;
            ds.Tables["NoMastMask"].Rows.Add("NO6", "#NOMASK2");
            Assert.IsTrue(nomast.insert(ds, new ErrorData()));
            // The first number of NO6 at HO follows #NOMASK2 with prefix P.
            Assert.AreEqual("HOP00001", nomast.newId("NO6", "HO", "", "HO", ""));
            Assert.AreEqual(2, nomast.getNoMaskList().Tables[0].Select("NoMaskId LIKE '#NOMASK%'").Length);
        }

        [Test]
        public void aTypedNumberKeepsThePrefixThatFollowsItsSeparator()
        {
            // A mask whose series prefix follows the number after a separator: 000012-AB.
            TestSql.run("INSERT INTO NoMaskDet (NoMaskDetId, NoMaskId, NoElementType, NoElementOrd, ElementWidth, Saparator, SaparatorPosition, PrefixChar)"
                + " VALUES ('H1M1', 'H1M', 5, 1, 6, '', 0, '0'), ('H1M2', 'H1M', 4, 2, 0, '-', 0, '')");
            SubAccountNo subAccountNo = new SubAccountNo();
            // 12-AB splits at the separator: 12 is padded to 000012 and AB is kept after the -. A
            // lone - comes back unchanged.
            Assert.AreEqual(new[] { "000012-AB", "-" }, new[] { subAccountNo.getAccountNoAsPerNoMastConfig("12-AB", null, "H1M", "HO"),
                subAccountNo.getAccountNoAsPerNoMastConfig("-", null, "H1M", "HO") });
        }
    }
}
