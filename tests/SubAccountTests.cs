/*
 * Exercises the sub-account rules of SubAccount, SubAccountNo and SubAccountOpBal on the database
 * that TestDatabase builds. setUpHeadAndParties runs once and lays down the head SAH1, the
 * location SA, the number series with its mask and four parties, partly through the rules and
 * partly by raw SQL. newSubAccount then builds the dataset that each test posts or checks. The
 * tests share that data and one SubAccount instance and never undo what they write, so each test
 * uses sub account ids and account numbers of its own.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class SubAccountTests
    {
        /// <summary>
        /// One instance serves every test of the fixture.
        /// </summary>
        private readonly SubAccount subAccount = new SubAccount();

        /// <summary>
        /// Location SA (prefix SB), the deposits head SAH1 whose sub accounts are numbered by typing (series SANO,
        /// mask SAM: the location prefix, then a number of 6), and parties: SAP1 checked, SAP2 expired,
        /// SAP3 disabled, SAP4 not checked.
        /// </summary>
        [OneTimeSetUp]
        public void setUpHeadAndParties()
        {
            AccountDS ds = AccountTests.newHead("SAH1", "Deposits", "#LIABILITIES", "DEP");
            // HasSubAc is set before the head is saved; every test's sub accounts are made under
            // this head.
            ds.Acmast.Rows[0]["HasSubAc"] = 1;
            // The AcNoSec row links the head SAH1 at location and section SA to the number series
            // SANO; the values go in by column order.
            ds.Tables["AcNoSec"].Rows.Add("SAN1", "SAH1", "SA", "SA", "SANO");
            new Account().insert(ds, new ErrorData());
            // Raw SQL for rows no rule needs to check. The mask SAM has two elements in order: a
            // 2-wide one, then a 6-wide one padded with '0', so prefix HO and typed 16 give
            // HO000016. The parties differ in the columns under test: SAP2 has IsExpired 1, SAP3
            // has T 1 and SAP4 a NULL UcId. SAP1 also gets the permanent address whose Add1K is
            // read back later.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, BookBeginDT, YearStartDt, YearEndDt, IsLoc, IsSec) VALUES ('SA', 'Subs', 'SB', '2024-06-01', '2024-04-01', '2025-03-31', 1, 1);"
                + " INSERT INTO Nomast (NoMastId, Name, NoGenCode) VALUES ('SANO', 'Deposits', 'C'); INSERT INTO NoMastMask VALUES ('SANO', 'SAM');"
                + " INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, NoEntryType, NoLocId, NoSecId) VALUES ('SAC1', 'SANO', '2024-01-01', '#NR', 1, '#ALL', '#ALL');"
                + " INSERT INTO NoMaskDet (NoMaskDetId, NoMaskId, NoElementType, NoElementOrd, ElementWidth, PrefixChar) VALUES ('SAM1', 'SAM', 1, 1, 2, '0'), ('SAM2', 'SAM', 5, 2, 6, '0');"
                + " INSERT INTO PartyMast (PartyMastId, PartyNo, Name, PName, NameK, UcId, Dt, IsExpired, T) VALUES ('SAP1', 'SB1', 'Ravi', 'Ram', 'ரவி', 'ADMIN', '2024-05-01', 0, 0),"
                + " ('SAP2', 'SB2', 'Old', '', '', 'ADMIN', '2024-05-01', 1, 0), ('SAP3', 'SB3', 'Off', '', '', 'ADMIN', '2024-05-01', 0, 1), ('SAP4', 'SB4', 'New', '', '', NULL, '2024-05-01', 0, 0);"
                + " INSERT INTO AddressAll (AddressAllId, PartyMastId, AddcategoryId, Add1K) VALUES ('SAA1', 'SAP1', '#PA', 'சென்னை')");
        }

        /// <summary>
        /// Builds one AcMast row under SAH1 at SA, opened on the first day of the year, with an
        /// AcmastK row of the same id; Rows.Add fills the first three columns by position.
        /// </summary>
        internal static SubAccountDS newSubAccount(string id, string account, string name, string partyMastId)
        {
            SubAccountDS ds = new SubAccountDS();
            DataRow row = ds.Tables["AcMast"].Rows.Add(id, account, name);
            row["AcParentId"] = "SAH1";
            row["LocId"] = row["SecId"] = "SA";
            row["AcOpenDt"] = "2024-04-01";
            // Vcno is the account number less its two-letter prefix: "SB000012" gives "000012",
            // and the stored Vcno of SB000016 later reads back as the number 16.
            row["Vcno"] = account.Substring(2);
            // A null party is allowed here; the party-check test passes its party ids straight to
            // isValidParty instead.
            row["PartyMastId"] = partyMastId;
            // After insert and fillByID this row holds the party's NameK and the Add1K of its
            // address, neither of which is set here.
            ds.Tables["AcmastK"].Rows.Add(id);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteASubAccount()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(subAccount.insert(newSubAccount("SAS1", "SB000012", "Ravi", "SAP1"), errorData, "ADMIN"));
            SubAccountDS ds = new SubAccountDS();
            subAccount.fillByID(ds, "SAS1");
            DataRow row = ds.Tables["AcMast"].Rows[0];
            // None of the first four columns were set by newSubAccount, yet after the insert and
            // read back the test expects them, as strings. The last value shows that typing 12
            // under SAH1 at SA finds the stored number SB000012.
            Assert.AreEqual(new object[] { "SANO", "1", "3", "1", "ரவி", "சென்னை", "SB000012" }, new[] { row["NomastId"], row["NoEntryType"], row["Type"], row["BalSheet"],
                ds.Tables["AcmastK"].Rows[0]["NameK"], ds.Tables["AcmastK"].Rows[0]["Add1K"], new SubAccountNo().getAccountNoByTypedText("SAH1", "12", "SA", "HO") });

            row["Name"] = "Ravi Kumar";
            Assert.IsTrue(subAccount.update(ds, errorData, "ADMIN"));
            Assert.AreEqual("Ravi Kumar", subAccount.getName("SAS1"));
            // True now that SAS1 sits under SAH1.
            Assert.IsTrue(subAccount.isSubAcFound("SAH1"));

            Assert.IsTrue(subAccount.delete(ds, errorData));
            // After delete, reading by id gives no row.
            Assert.AreEqual(0, subAccount.getAcnoAndNameByID("SAS1").Tables[0].Rows.Count);
            // The AcmastK row goes too: max over no rows is NULL, and coalesce turns that into "".
            Assert.AreEqual("", TestSql.run("SELECT coalesce(max(NameK), '') FROM AcmastK WHERE AcMastId = 'SAS1'"));
            // The one ErrorData went through insert, update and delete and stayed empty.
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aSubAccountThatBreaksARuleIsNotWritten()
        {
            // SAS2 takes SB000013 first, so the next dataset with the same number collides with
            // it.
            subAccount.insert(newSubAccount("SAS2", "SB000013", "Mala", null), new ErrorData(), "ADMIN");
            ErrorData errorData = new ErrorData();
            SubAccountDS ds = newSubAccount("SAS3", "SB000013", "", null);
            // Vcno 0, a blank name and a number already used all go to the refused insert.
            ds.Tables["AcMast"].Rows[0]["Vcno"] = 0;
            Assert.IsFalse(subAccount.insert(ds, errorData, "ADMIN"));
            // The missing opening date is what gives #CMSAC1, as the next test shows on its own.
            ds.Tables["AcMast"].Rows[0]["AcOpenDt"] = DBNull.Value;
            // The same ErrorData is passed again, so the update's errors are appended after the
            // insert's.
            Assert.IsFalse(subAccount.update(ds, errorData, "ADMIN"));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            // The codes are checked in the order the two calls added them.
            Assert.AreEqual(new[] { "#CMSAC2", "#CMSUBACCOUNTNOBLANK", "#CMAC2", "#CMSAC1" }, new[] { errors[0][0], errors[1][0], errors[2][0], errors[3][0] });
            // Neither refused call wrote SAS3.
            Assert.AreEqual(0, subAccount.getAcnoAndNameByID("SAS3").Tables[0].Rows.Count);
        }

        [Test]
        public void aSubAccountWithoutOpeningDateIsRefusedWithItsError()
        {
            // Only the opening date differs from what newSubAccount builds, and #CMSAC1 is
            // expected as the first error.
            SubAccountDS ds = newSubAccount("H1SA", "SB000091", "Hari", null);
            ds.Tables["AcMast"].Rows[0]["AcOpenDt"] = DBNull.Value;
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(subAccount.insert(ds, errorData, "ADMIN"));
            Assert.AreEqual("#CMSAC1", errorData.Tables["Error"].Rows[0][0]);
        }

        [Test]
        public void balanceAndLedgerFromTheOpeningBalanceAndVouchers()
        {
            subAccount.insert(newSubAccount("SAS4", "SB000014", "Anu", "SAP1"), new ErrorData(), "ADMIN");
            // An opening balance of 100, put in directly by the column order of AcOpBal.
            TestSql.run("INSERT INTO AcOpBal VALUES ('SAS4', 100)");
            VoucherTests.setUpVoucherEntry();
            // As the ledger below shows, SAV1 on 2024-06-05 credits SAS4 with 500 and SAV2 on
            // 2024-07-05 debits it with 200.
            Assert.IsTrue(new VoucherWF().insert(VoucherTests.newVoucher("SAV1", "2024-06-05", "SA", "#ACMASPANDLAC", null, 500, 0, "SAH1", "SAS4", 0, 500), new ErrorData()));
            Assert.IsTrue(new VoucherWF().insert(VoucherTests.newVoucher("SAV2", "2024-07-05", "SA", "SAH1", "SAS4", 200, 0, "#ACMASPANDLAC", null, 0, 200), new ErrorData()));
            // By 2024-06-30 the balance is 100 + 500 = 600, and by 2024-07-31 it is 600 − 200 =
            // 400, so a credit raises it. The opening balance as on 2024-06-05 is still 100, so
            // that day's voucher is not in it.
            Assert.AreEqual(new[] { 600m, 400m, 100m }, new[] { subAccount.getAcSubClbal("SAS4", "SAH1", "2024-06-30", "SA", "SA"),
                subAccount.getSubAcCommonAcProperties("SAS4", "2024-07-31").acBalance, subAccount.getAcSubOpbal("SAS4", "SAH1", "2024-06-05", "#ALL", "#ALL") });
            // The ledger condition is SQL on Voucher; the June credit comes first.
            DataTable ledger = subAccount.getAcSubLedger("2024-06-01", "2024-07-31", "SA", "SA", "Voucher.AcSubId = 'SAS4'", null, null).Tables[0];
            Assert.AreEqual(new object[] { 2, 500m, 200m }, new[] { ledger.Rows.Count, ledger.Rows[0]["Cr"], ledger.Rows[1]["Dr"] });
        }

        [Test]
        public void onlyALiveCheckedPartyOpensAnAccount()
        {
            // The party checks are run with mastSecurity on from 2024-01-01, both global settings.
            Settings.companyInfo.mastSecurity = 1;
            Settings.companyInfo.mastSecurityFdt = new DateTime(2024, 1, 1);
            DataRow row = newSubAccount("SAS5", "SB000015", "x", null).Tables["AcMast"].Rows[0];
            string[] messages = new string[4];
            bool[] valid = new bool[4];
            // SAP1 to SAP4, each with its own slot for the message isValidParty returns by ref.
            for (int i = 0; i < 4; i++)
            {
                valid[i] = subAccount.isValidParty("SAP" + (i + 1), row, EntryEnum.Insert, ref messages[i]);
            }
            // Reset before the asserts, so a failing assert cannot leave it on for later tests.
            Settings.companyInfo.mastSecurity = 0;
            // Only SAP1 passes; the messages are matched by their opening words, spelled as the
            // code has them.
            Assert.AreEqual(new[] { true, false, false, false }, valid);
            StringAssert.StartsWith("This Customer Is Expired", messages[1]);
            StringAssert.StartsWith("This is Disabled Customer", messages[2]);
            StringAssert.StartsWith("Authontication pending", messages[3]);
        }

        [Test]
        public void aTypedNumberIsCompletedByTheMaskOfTheSeries()
        {
            subAccount.insert(newSubAccount("SAS6", "SB000016", "Kala", null), new ErrorData(), "ADMIN");
            SubAccountNo subAccountNo = new SubAccountNo();
            string field;
            // The mask SAM puts the prefix HO in its 2-wide element and pads 16 to the 6-wide
            // 000016.
            Assert.AreEqual("HO000016", subAccountNo.getAccountNoAsPerNoMastConfig("16", "SAH1", "SAM", "HO"));
            Assert.AreEqual("SAS6", subAccountNo.getIdAcNameByTypedText("SAH1", "SA", "16").Tables[0].Rows[0]["AcmastId"]);
            // Mode 0 with "Kal" matches by name, and the out parameter reports the field used;
            // mode 1 below matches the full account number.
            Assert.AreEqual("Kala", subAccountNo.getListByAccountOrName("SAH1", "SA", "Kal", out field, 0).Tables[0].Rows[0]["Name"]);
            Assert.AreEqual("Name", field);
            Assert.AreEqual("SAS6", subAccountNo.getListByAccountOrName("SAH1", "SA", "SB000016", out field, 1).Tables[0].Rows[0]["AcmastId"]);
            // Vcno comes back as the number 16, not the text 000016.
            Assert.AreEqual(16, subAccountNo.getSubNumberListByCondi("AcmastId = 'SAS6'").Tables[0].Rows[0]["Vcno"]);
        }

        [Test]
        public void openingBalancesOfTheAccountsOpenedBeforeTheBooksBegin()
        {
            subAccount.insert(newSubAccount("SAS7", "SB000017", "Leela", null), new ErrorData(), "ADMIN");
            SubAccountOpBal opBal = new SubAccountOpBal();
            // The list under SAH1 at SA is narrowed to SAS7 by the SQL condition; its row is then
            // edited in place.
            DataSet ds = opBal.getAcSubOpBalList("SAH1", "SA", "AcSub.AcmastId = 'SAS7'", 0);
            ds.Tables[0].Rows[0]["OpBal"] = 250;
            // updateOpBal writes the edited OpBal back.
            Assert.IsTrue(opBal.updateOpBal(ds));
            Assert.AreEqual(250m, opBal.getAcopProperties("SAS7").Tables[0].Rows[0]["OpBal"]);
            // With no vouchers, the closing balance on 2024-06-30 is the opening 250.
            Assert.AreEqual(250m, subAccount.getAcSubClbal("SAS7", "SAH1", "2024-06-30", "SA", "SA"));
            // The list for 2024-04-01 holds no row for SAS7, which opened on that very date.
            Assert.AreEqual(0, opBal.getAcSubOpBalList("SAH1", "SA", "2024-04-01", "AcSub.AcmastId = 'SAS7'").Tables[0].Rows.Count);
        }
    }
}
