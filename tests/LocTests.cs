/*
 * Covers the location and section master. A helper builds a data set as the entry form fills it,
 * and the tests insert it and check what was written. They also check the validation that refuses
 * bad prefixes, ids, extension counters and book dates, the properties read back, and the
 * locations and sections a user may enter and view. Some checks read tables directly through
 * TestSql.run. Every refused insert goes through one helper that also proves nothing was written.
 */
using System.Data;
using System.Linq;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class LocTests
    {
        private readonly Loc loc = new Loc();

        /// <summary>
        /// A location (isSec 0) or a section of locId (isSec 1) as the form fills it,
        /// entering and viewing itself and the sections given.
        /// </summary>
        internal static LocDS newLoc(string id, string locId, int isSec, string pfix, params string[] sections)
        {
            LocDS ds = new LocDS();
            // Fills the LocSec columns in order: id, name, a null, the parent location, then 1 -
            // isSec and isSec, so one of those two is 1 and the other 0 (isSec 1 gives 0, 1). Then
            // come the prefix and two zeros. The indexer on the returned row then sets
            // BookBeginDT.
            ds.Tables["LocSec"].Rows.Add(id, "Name " + id, null, locId, 1 - isSec, isSec, pfix, 0, 0)["BookBeginDT"] = "2024-04-01";
            ds.Tables["LocSecK"].Rows.Add(id, null, "Local " + id);
            // #SELF is put first so that each entry gets an entry right and a view right on itself
            // before the sections listed. The first insert test shows it stored as the entry's own
            // id.
            foreach (string secId in sections.Prepend("#SELF"))
            {
                ds.Tables["LocRight"].Rows.Add(id, secId);
                ds.Tables["LocView"].Rows.Add(id, secId);
            }
            return ds;
        }

        private static string[] column(DataSet ds, string name)
        {
            // Reads one column of the first table as strings in row order, so each comparison
            // below also checks the order the reader returns.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => row[name].ToString()).ToArray();
        }

        [Test]
        public void addEditAndDeleteALocation()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(loc.insert(newLoc("LC1", "LC1", 0, "L1"), errorData));
            // The #SELF right was stored with LC1 as both section and location, since the helper
            // passed LC1 as its own parent.
            Assert.AreEqual("LC1:LC1:LC1", TestSql.run("SELECT LocSecId || ':' || SecId || ':' || LocId FROM LocRight WHERE LocSecId = 'LC1'"));

            LocDS ds = new LocDS();
            loc.fillByID(ds, "LC1");
            ds.Tables["LocSec"].Rows[0]["Name"] = "Main";
            Assert.IsTrue(loc.update(ds, errorData));
            Assert.AreEqual("Main", loc.getNameByID("LC1"));

            Assert.IsTrue(loc.delete(ds, errorData));
            // Adds the counts from the four tables, so a single assertion proves that delete
            // removed the entry from each of them. The sum of count(*) comes back as a long, hence
            // 0L.
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM LocSec WHERE LocSecId = 'LC1') + (SELECT count(*) FROM LocSecK WHERE LocSecId = 'LC1')"
                + " + (SELECT count(*) FROM LocRight WHERE LocSecId = 'LC1') + (SELECT count(*) FROM LocView WHERE LocSecId = 'LC1')"));
            // The one errorData shared by insert, update and delete collected nothing.
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        /// <summary>
        /// The codes (or, where none, the texts) of the errors that refused the entry; nothing written.
        /// </summary>
        private static string[] refused(LocDS ds)
        {
            ErrorData errorData = new ErrorData();
            // Uses a fresh Loc and a fresh ErrorData, so errors from earlier calls cannot show up
            // in the result.
            Assert.IsFalse(new Loc().insert(ds, errorData));
            // The count of LocSec rows proves that the refused insert wrote nothing.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM LocSec WHERE LocSecId = '" + ds.Tables["LocSec"].Rows[0][0] + "'"));
            // An error row with an empty first column has no code, so its message from the second
            // column is taken instead. The extension test gets texts this way, and the prefix
            // tests get codes.
            return errorData.Tables[0].Rows.Cast<DataRow>().Select(row => row[row[0].ToString() == "" ? 1 : 0].ToString()).ToArray();
        }

        [Test]
        public void aPrefixOrIdBreakingTheRulesIsRefused()
        {
            // Prefixes as wide as the masks #NOMASKDET1 (locations) and #NOMASKDET2 (sections) say: 2.
            Assert.AreEqual(new[] { "#PREFIX", "#PREFIX" }, refused(newLoc("LC2", "LC2", 0, "L23")));
            // A one-character section prefix is short of the width. The prefix 00 has the width
            // but is refused with its own code.
            Assert.AreEqual(new[] { "#PREFIX" }, refused(newLoc("LC3", "LC1", 1, "S")));
            Assert.AreEqual(new[] { "#LOCBRPERR" }, refused(newLoc("LC3", "LC1", 1, "00")));
            // The prefix S4 has the allowed width, so both errors come from the id LC-456, and
            // they must arrive in this order.
            Assert.AreEqual(new[] { "#LOCSECLEN", "#LOCSECERR" }, refused(newLoc("LC-456", "LC1", 1, "S4")));
        }

        [Test]
        public void anExtensionCounterIsASectionUnderALocation()
        {
            LocDS ds = newLoc("LC5", "LC5", 0, "L5");
            ds.Tables["LocSec"].Rows[0]["IsExtention"] = 1;
            // An extension counter entered as a location gives two coded-less messages: it must
            // also be a section, and it must name the location it extends.
            Assert.AreEqual(new[] { "If Extention Counter is YES,  Make IsSection also YES ", "Select Extention Location  " }, refused(ds));
            ds = newLoc("LC5", "LC1", 1, "E5");
            ds.Tables["LocSec"].Rows[0]["IsExtention"] = 1;
            ds.Tables["LocSec"].Rows[0]["ExtUnderLocId"] = "LC1";
            // The same entry passes once it is a section with ExtUnderLocId set.
            Assert.IsTrue(loc.insert(ds, new ErrorData()));
        }

        [Test]
        public void readALocationsPropertiesAndPrefix()
        {
            LocDS ds = newLoc("LC6", "LC1", 1, "E6");
            ds.Tables["LocSec"].Rows[0]["IsExtention"] = 1;
            ds.Tables["LocSec"].Rows[0]["ExtUnderLocId"] = "LC1";
            loc.insert(ds, new ErrorData());
            Common.Model.Location location = loc.getLocProperties("LC6");
            // The extension flag reads back as the int 1, and getBrPfix returns the stored prefix
            // E6.
            Assert.AreEqual(new object[] { "LC6", "LC1", 1, "E6" }, new object[] { location.locSecID, location.extUnderLocID, location.isExtention, loc.getBrPfix("LC6") });
        }

        [Test]
        public void aHeadsBookBeginsAtTheLocationsDateOrItsOwnLater()
        {
            LocDS ds = newLoc("LC7", "LC7", 0, "L7");
            ds.Tables["LocAcBegin"].Rows.Add("LC7", "LCAC1", "2024-06-01");
            ds.Tables["LocAcBegin"].Rows.Add("LC7", "LCAC2", "2024-01-01");
            // LCAC2 begins on 2024-01-01, before the location's 2024-04-01, and this refuses the
            // whole entry. LCAC1, at the later 2024-06-01, would pass.
            Assert.AreEqual(new[] { "#CMSAC1" }, refused(ds));

            // Clearing the earlier date to null lets the same entry through.
            ds.Tables["LocAcBegin"].Rows[1]["Dt"] = null;
            Assert.IsTrue(loc.insert(ds, new ErrorData()));
            // With no head given, the location's date comes back. LCAC1 keeps its own later date,
            // and LCAC2, which has no date, falls back to the location's.
            Assert.AreEqual(new[] { "2024-04-01", "2024-06-01", "2024-04-01" },
                new[] { loc.getBookBeginingDate("LC7"), loc.getBookBeginingDate("LC7", "LCAC1"), loc.getBookBeginingDate("LC7", "LCAC2") });
        }

        [Test]
        public void aUserEntersAndViewsTheSectionsListedAtTheHomeLocation()
        {
            LocDS ds = newLoc("LC8", "LC8", 0, "L8", "LCS1", "LCS2");
            // LocRight rows are #SELF, LCS1 and LCS2 in that order, so this removes only the entry
            // right on LCS2. Both view rights stay.
            ds.Tables["LocRight"].Rows[2].Delete();
            loc.insert(ds, new ErrorData());
            loc.insert(newLoc("LCS1", "LC8", 1, "S1"), new ErrorData());
            loc.insert(newLoc("LCS2", "LC8", 1, "S2"), new ErrorData());
            // LCU1 has IsSelectedView and IsAllSec at 0. LCU2 has both at 1 and a single
            // UserLSView row, for LCS2.
            TestSql.run("INSERT INTO AppUser (AppUserId, HomeLocId, IsSelectedView, IsAllSec) VALUES ('LCU1', 'LC8', 0, 0), ('LCU2', 'LC8', 1, 1);"
                + " INSERT INTO UserLSView (UserLSViewId, AppUserId, LocSecId) VALUES ('LCV1', 'LCU2', 'LCS2')");

            // LCU1, homed at LC8, enters LC8 and only LCS1, but views both sections through LC8's
            // LocView rows.
            Assert.AreEqual(new[] { "LC8" }, column(loc.getEntryLocationsByUserID("LCU1"), "LocSecId"));
            Assert.AreEqual(new[] { "LCS1" }, column(loc.getEntrySectionsByUserID("LCU1"), "LocSecId"));
            Assert.AreEqual(new[] { "LC8" }, column(loc.getViewLocationsByUserID("LCU1"), "ViewLocId"));
            Assert.AreEqual(new[] { "LCS1", "LCS2" }, column(loc.getViewSectionsByUserID("LCU1"), "ViewSecId"));
            // For LCU2 the reader puts a #ALL row before the sections taken from UserLSView.
            Assert.AreEqual(new[] { "#ALL", "LCS2" }, column(loc.getViewSectionsByUserIDWithALL("LCU2"), "ViewSecId"));
        }
    }
}
