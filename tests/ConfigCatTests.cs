/*
 * Tests configuration categories. setDSForUpdation prepares a data set so that an added row gets a
 * generated id. That row is then inserted, read back, renamed and deleted, and the lists are
 * checked after each step. Further tests cover the empty-name check and categories written through
 * Allmast.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ConfigCatTests
    {
        private readonly ConfigCat configCat = new ConfigCat();

        [Test]
        public void maintainAndReadConfigurationCategories()
        {
            ConfigCategoryDS ds = new ConfigCategoryDS();
            // Preparing the data set in NEW mode is what fills the ConfigCategoryId of the row
            // added with a null id. The test only requires that id to start with HO.
            configCat.setDSForUpdation(ds, EntryEnum.NEW);
            ds.Tables["ConfigCategory"].Rows.Add(null, "Billing");
            string id = ds.Tables["ConfigCategory"].Rows[0]["ConfigCategoryId"].ToString();
            StringAssert.StartsWith("HO", id);
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(configCat.insert(ds, errorData, "ADMIN"));

            ConfigCategoryDS saved = new ConfigCategoryDS();
            configCat.fillByID(saved, id);
            // Insert is expected to set ParentId to #CONFIGCATEGORY even though the added row did
            // not carry it.
            Assert.AreEqual("#CONFIGCATEGORY", saved.Tables["ConfigCategory"].Rows[0]["ParentId"]);
            Assert.AreEqual("Billing", configCat.getConfigCategory().Tables[0].Rows[0]["Name"]);

            saved.Tables["ConfigCategory"].Rows[0]["Name"] = "Billing Rules";
            Assert.IsTrue(configCat.update(saved, errorData, "ADMIN"));
            Assert.AreEqual(id, configCat.getListByCondi("Name = 'Billing Rules'").Tables[0].Rows[0]["ConfigCategoryId"]);

            Assert.IsTrue(configCat.delete(saved, errorData));
            // The category list is expected to be empty after the delete.
            Assert.AreEqual(0, configCat.getConfigCategory().Tables[0].Rows.Count);
        }

        [Test]
        public void aCategoryWithoutNameIsNotWritten()
        {
            ConfigCategoryDS ds = new ConfigCategoryDS();
            ds.Tables["ConfigCategory"].Rows.Add("CC1", "");
            ErrorData errorData = new ErrorData();
            // An empty name is refused with #CMNAME, and no row is written.
            Assert.IsFalse(configCat.insert(ds, errorData, "ADMIN"));
            Assert.AreEqual("#CMNAME", errorData.Tables["Error"].Rows[0]["ErrorCode"]);
            Assert.AreEqual(0, configCat.getListByCondi("ConfigCategoryId = 'CC1'").Tables[0].Rows.Count);
        }

        [Test]
        public void aCategoryAddedThroughAllmastIsReadById()
        {
            AllmastDS ds = new AllmastDS();
            ds.Allmast.Rows.Add("CC2", "Printing");
            Assert.IsTrue(new Allmast().insertConfigCat(ds, new ErrorData(), "ADMIN"));
            // A category inserted through Allmast reads back through ConfigCat with EntityId set
            // to #CONFIGCATEGORY.
            Assert.AreEqual("#CONFIGCATEGORY", configCat.getByID("CC2").Tables[0].Rows[0]["EntityId"]);
        }
    }
}
