/*
 * Tests Party against a party head PAH and two parties seeded once. It covers reading the head's
 * settings, completing a typed number into a full party number, copying a party's shared fields
 * into an account dataset, and reading the expired and disabled flags. PAP1 is seeded active, and
 * PAP2 with IsExpired 1, T 1 and ActiveType 2.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PartyTests
    {
        private readonly Party party = new Party();

        /// <summary>
        /// The head PAH (its members asked for all, AskMem 2) and its parties PAP1 (number HOA00012) and PAP2 (expired).
        /// </summary>
        [OneTimeSetUp]
        public void addParties()
        {
            // Location PA carries the prefix PB, which the number completion test uses when it
            // passes PA.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, IsLoc) VALUES ('PA', 'Party', 'PB', 1);"
                + " INSERT INTO PartyMast (PartyMastId, PartyNo, Type, ParentId, Name, NomastId, NoGenCode, AskMem, ShgPromoterId) VALUES ('PAH', NULL, 1, NULL, 'Members', 'PANO', 'L', 2, 'PAS');"
                + " INSERT INTO PartyMast (PartyMastId, PartyNo, ParentId, Salute, Name, PRelation, PName, SaluteK, NameK, IsExpired, T, ActiveType) VALUES"
                + " ('PAP1', 'HOA00012', 'PAH', 'Mr', 'Arun', 'S/o', 'Bala', 'திரு', 'அருண்', 0, 0, 0), ('PAP2', 'HO000013', 'PAH', 'Ms', 'Uma', '', '', '', '', 1, 1, 2)");
        }

        [Test]
        public void readAPartyHead()
        {
            Common.Model.PartyHead head = party.getPartyHeadProperties("PAH");
            // orgTypeId comes back as an empty string for this head.
            Assert.AreEqual(new object[] { "Members", "PANO", "L", 2, "PAS", "" },
                new object[] { head.partyHeadName, head.noMastId, head.noGenCode, head.askMem, head.shgPromoterID, head.orgTypeId });
        }

        [Test]
        public void aTypedPartyNumberIsCompletedByThePartyMask()
        {
            // A12 completes to the stored number HOA00012, and 7 at location PA becomes PB000007,
            // the prefix padded with zeros to eight characters. Text that is not a number, such as
            // a name, is returned unchanged.
            Assert.AreEqual(new[] { "HOA00012", "PB000007", "Arun" }, new[] { party.getPartyNoAsPerNoMastConfig("A12"),
                party.getPartyNoAsPerNoMastConfig("7", "PA"), party.getPartyNoAsPerNoMastConfig("Arun") });
            Assert.AreEqual("PAP1", party.getPartyIdAndNameByTypedText("A12").Tables[0].Rows[0]["PartyMastId"]);
            Assert.AreEqual("PAP2", party.getPartyMastIDByPartyNo("HO000013"));
            string field;
            // Typing Ar matches by name among the head's parties, and the out parameter reports
            // Name as the field searched.
            Assert.AreEqual("PAP1", party.getListByPartyNoOrName("Ar", "PartyMast.ParentId = 'PAH'", out field).Tables[0].Rows[0]["PartyMastId"]);
            Assert.AreEqual("Name", field);
        }

        [Test]
        public void anAccountTakesTheFieldsItSharesWithItsParty()
        {
            SubAccountDS ds = new SubAccountDS();
            // An account dataset with one row in each of AcMast, AcmastK and AcExtra, whose values
            // the shared fields of PAP1 overwrite.
            ds.Tables["AcMast"].Rows.Add("PAS1", "1", "Typed")["QuickAdd"] = 0;
            ds.Tables["AcmastK"].Rows.Add("PAS1");
            ds.Tables["AcExtra"].Rows.Add("PAS1");
            party.updatePartySharedFieldList(ds, "PAP1");
            DataRow row = ds.Tables["AcMast"].Rows[0];
            // Salutation, name, relation and relative's name go to AcMast and the K variants to
            // AcmastK; AcExtra gets PartyMemId #ALL and ContactPerson becomes ALL.
            Assert.AreEqual(new object[] { "Mr", "Arun", "S/o", "Bala", "திரு", "அருண்", "#ALL", "ALL" }, new[] { row["Salute"], row["Name"], row["PRelation"], row["PName"],
                ds.Tables["AcmastK"].Rows[0]["SaluteK"], ds.Tables["AcmastK"].Rows[0]["NameK"], ds.Tables["AcExtra"].Rows[0]["PartyMemId"], row["ContactPerson"] });

            // Without the AcExtra table the call throws a plain Exception naming the missing
            // table.
            ds.Tables.Remove("AcExtra");
            Assert.AreEqual("AcExtra not found in this DataSet", Assert.Throws<Exception>(() => party.updatePartySharedFieldList(ds, "PAP1")).Message);
        }

        [Test]
        public void anExpiredOrDisabledParty()
        {
            // isExpired and isDisabled give 0 for both on PAP1 and 1 for both on PAP2.
            Assert.AreEqual(new[] { 0, 0, 1, 1 }, new[] { party.isExpired("PAP1"), party.isDisabled("PAP1"), party.isExpired("PAP2"), party.isDisabled("PAP2") });
            DataRow status = party.getPartyActiveStatus("PAP2").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { 2, 1, 1 }, new[] { status["ActiveType"], status["IsExpired"], status["T"] });
        }
    }
}
