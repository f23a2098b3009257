/*
 * Tests the table metadata master. Meta sets and validates the data set, MetaDB.post writes it,
 * Metacol reads the columns, and Meta deletes the table again. The second test shows a failed
 * validation and how it changes the fields in the caller's data set.
 */
using Common;
using DataAccess;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class MetaTests
    {
        private readonly Meta meta = new Meta();

        [Test]
        public void maintainATablesMetadataAndReadItsColumns()
        {
            MetaTableDS ds = new MetaTableDS();
            ds.Tables["MetaTable"].Rows.Add("3", "Party", "S");
            ds.Tables["MetaField"].Rows.Add("MTF1", "#3", "PName", "Name");
            ds.Tables["MetaField"].Rows.Add("MTF2", "#3", "");
            // setData runs before validate and before the post. The ids given as 3 and MTF1 are
            // read back as #3 and #MTF1.
            meta.setData(ds, "M1");
            Assert.IsTrue(meta.validate(ds, new ErrorData()));
            new MetaDB().post(ds, EntryEnum.Insert);

            Metacol metacol = new Metacol();
            Assert.AreEqual("Name", metacol.getMetacolList("#3").Tables[0].Rows[0]["Caption"]);
            // One column is expected for #A2, which this test never added.
            Assert.AreEqual(1, metacol.getMetacolList("#A2").Tables[0].Rows.Count);
            Assert.AreEqual("PName", metacol.getByMetaColId("#MTF1").Tables[0].Rows[0]["FieldName"]);
            Assert.AreEqual("#3", meta.getByName("Party"));

            MetaTableDS saved = new MetaTableDS();
            meta.fillByID(saved, "#3");
            Assert.IsTrue(meta.delete(saved, new ErrorData()));
            Assert.AreEqual(0, meta.getMetaTableList().Tables[0].Select("MetaTableID = '#3'").Length);
            // Deleting the table also removes its columns from the list.
            Assert.AreEqual(0, metacol.getMetacolList("#3").Tables[0].Rows.Count);
        }

        [Test]
        public void aTableWithoutNameFailsAndAnInheritedFieldListDropsTheFields()
        {
            MetaTableDS ds = new MetaTableDS();
            ds.Tables["MetaTable"].Rows.Add("MT1", "", "I");
            ds.Tables["MetaField"].Rows.Add("MTF3", "#MT1", "Name");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(meta.validate(ds, errorData));
            Assert.AreEqual("#CMTABLEENTRY1", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual(0, ds.Tables["MetaField"].Rows.Count);
        }
    }
}
