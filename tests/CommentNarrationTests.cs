/*
 * Round-trip tests for the comment and narration masters. Rows are built in typed data sets and
 * written through insert or insertupdateEntryMode, then read back with fillByID, edited, updated
 * and deleted. Each step is checked through the list queries. The static names helper flattens one
 * column of a result table into an array, so an ordered list can be compared in one assertion;
 * DocTrTypeTests reuses it.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CommentNarrationTests
    {
        [Test]
        public void maintainCommentsAndReadTheListOfAFactTable()
        {
            CommentMast commentMast = new CommentMast();
            CommentMastDS ds = new CommentMastDS();
            // Columns are filled by position: id, name and the entity id that getCommentList
            // filters on, so both comment rows in this test land in the same list.
            ds.Tables["CommentMast"].Rows.Add("CMM1", "Delivered late", "#CMMBILL");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(commentMast.insert(ds, errorData));
            CommentMastDS merged = new CommentMastDS();
            merged.Tables["CommentMast"].Rows.Add("CMM2", "Damaged", "#CMMBILL");
            // In NEW entry mode the merge path is expected to insert, so CMM2 exists alongside
            // CMM1 before the fill below.
            Assert.IsTrue(commentMast.insertupdateEntryMode(merged, errorData, EntryEnum.NEW));

            CommentMastDS saved = new CommentMastDS();
            commentMast.fillByID(saved, "CMM2");
            // The row written through the merge path is expected to read back with "1" in T; the
            // row from the plain insert is not checked for this.
            Assert.AreEqual("1", saved.Tables["CommentMast"].Rows[0]["T"].ToString());
            saved.Tables["CommentMast"].Rows[0]["Name"] = "Broken";
            Assert.IsTrue(commentMast.update(saved, errorData));
            // The expected order puts the renamed CMM2 before CMM1, which follows the alphabetical
            // order of the names rather than the order of insertion.
            Assert.AreEqual(new[] { "Broken", "Delivered late" }, names(commentMast.getCommentList("#CMMBILL").Tables[0], "Name"));

            Assert.IsTrue(commentMast.delete(saved, errorData));
            Assert.AreEqual(new[] { "Delivered late" }, names(commentMast.getCommentList("#CMMBILL").Tables[0], "Name"));
        }

        [Test]
        public void aCommentMergedAgainInUpdateModeIsOverwritten()
        {
            CommentMast commentMast = new CommentMast();
            CommentMastDS ds = new CommentMastDS();
            ds.Tables["CommentMast"].Rows.Add("H4CM1", "Short", "#H4CMM");
            Assert.IsTrue(commentMast.insertupdateEntryMode(ds, new ErrorData(), EntryEnum.NEW));
            CommentMastDS merged = new CommentMastDS();
            merged.Tables["CommentMast"].Rows.Add("H4CM1", "Short shipped", "#H4CMM");
            // Merging a row whose id already exists, in Update mode, replaces the stored name
            // instead of adding a second row, so the list holds one entry.
            Assert.IsTrue(commentMast.insertupdateEntryMode(merged, new ErrorData(), EntryEnum.Update));
            Assert.AreEqual(new[] { "Short shipped" }, names(commentMast.getCommentList("#H4CMM").Tables[0], "Name"));
        }

        [Test]
        public void maintainNarrationsAndReadTheirList()
        {
            NarrationMast narrationMast = new NarrationMast();
            NarrationMastDS ds = new NarrationMastDS();
            ds.Tables["NarrationMast"].Rows.Add("NM1", "Being cash paid");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(narrationMast.insert(ds, errorData));
            NarrationMastDS merged = new NarrationMastDS();
            merged.Tables["NarrationMast"].Rows.Add("NM2", "Being goods sold");
            // The narration merge takes an extra argument of 1; the later T = 1 query is expected
            // to return NM2 as its first row.
            Assert.IsTrue(narrationMast.insertupdateEntryMode(merged, errorData, EntryEnum.NEW, 1));

            NarrationMastDS saved = new NarrationMastDS();
            narrationMast.fillByID(saved, "NM1");
            saved.Tables["NarrationMast"].Rows[0]["Narration"] = "Being cash received";
            Assert.IsTrue(narrationMast.update(saved, errorData));
            Assert.AreEqual(new[] { "Being cash received", "Being goods sold" },
                names(narrationMast.getNarration("NarrationMastId LIKE 'NM%'").Tables[0], "Narration"));
            Assert.AreEqual("NM2", narrationMast.getNarrationMastList("T = 1").Tables[0].Rows[0]["NarrationMastId"]);

            Assert.IsTrue(narrationMast.delete(saved, errorData));
            // After NM1 is deleted, only NM2 still matches the pattern.
            Assert.AreEqual(1, narrationMast.getNarrationMastList("NarrationMastId LIKE 'NM%'").Tables[0].Rows.Count);
        }

        /// <summary>
        /// Copies one column of every row, in table order, into an array. An empty table gives an
        /// empty array. Values keep their stored types, so callers compare against objects rather
        /// than strings.
        /// </summary>
        internal static object[] names(System.Data.DataTable table, string column)
        {
            object[] values = new object[table.Rows.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = table.Rows[i][column];
            }
            return values;
        }
    }
}
