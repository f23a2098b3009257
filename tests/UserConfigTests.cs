/*
 * Tests saving configuration through UserConfig. The master rows of a category are filled into a
 * DataSet along with their user or account rows, edited, and written back by update, after which
 * ConfigMast reads the effective values. The one-time setup inserts shared masters and subs, and
 * the other tests insert rows under their own id prefixes. Failed validation is expected to leave
 * master and user rows unchanged and to put messages in ErrorData, while blank user lines are
 * expected to be skipped.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class UserConfigTests
    {
        private readonly UserConfig userConfig = new UserConfig();

        [OneTimeSetUp]
        public void configurations()
        {
            // UC1 and UC2 share category UCCAT in slot order. UC3 is alone in UCCAT2 and owns two
            // subs, the first flagged as a password field, which the sub update test relies on.
            TestSql.run("INSERT INTO ConfigMast (ConfigMastId, ConfigName, ConfigCategoryId, ValueType, NumValue, AnyValue, SlNo) VALUES"
                + " ('UC1', 'Days', 'UCCAT', 'N', 1, '1', 1), ('UC2', 'Title', 'UCCAT', 'S', 0, 'Sir', 2), ('UC3', 'Limit', 'UCCAT2', 'N', 3, '3', 1);"
                + "INSERT INTO ConfigSub (ConfigSubId, ConfigMastId, ValueType, AnyValue, isPwdChar, SlNo) VALUES ('UCS1', 'UC3', 'S', '', 1, 1), ('UCS2', 'UC3', 'N', '', 0, 2)");
        }

        /// <summary>
        /// Adds a numeric user row tied to the first master row in the set. The caller keys it by
        /// setting AppUserId or by passing a ConfigKindField pair such as AcMastId.
        /// </summary>
        private static DataRow newUserConfig(DataSet ds, string id, string field, string fieldValue, string anyValue)
        {
            DataRow row = ds.Tables["UserConfig"].Rows.Add(id, ds.Tables["ConfigMast"].Rows[0]["ConfigMastId"]);
            row["ConfigKindFieldName"] = field;
            row["ConfigKindFieldValue"] = fieldValue;
            row["ValueType"] = "N";
            row["AnyValue"] = anyValue;
            return row;
        }

        [Test]
        public void readAndUpdateAUsersConfiguration()
        {
            DataSet ds = new DataSet();
            userConfig.fillConfigMast(ds, "UCCAT");
            userConfig.fillUserConfigByID(ds, "UC1");
            Assert.AreEqual(new[] { "UC1", "UC2" }, new[] { ds.Tables["ConfigMast"].Rows[0][0], ds.Tables["ConfigMast"].Rows[1][0] });
            ds.Tables["ConfigMast"].Rows[0]["AnyValue"] = "7";
            newUserConfig(ds, "UCU1", null, null, "9")["AppUserId"] = "UCUSER";
            newUserConfig(ds, "UCU2", "AcMastId", "UCAC", "4");
            // UCU3 names neither a user nor an account; with UCU1 and UCU2 it makes three rows,
            // yet only two are expected back below.
            newUserConfig(ds, "UCU3", null, null, "5");
            ErrorData errorData = new ErrorData();
            Settings.companyInfo.ActivePHID = "PH1";
            Assert.IsTrue(userConfig.update(ds, errorData, "MC1", "HO", "PH1", "ADMIN"));

            ConfigMast configMast = new ConfigMast();
            // With no user or account the master's edited 7 is read, for UCUSER the user's 9, and
            // for account UCAC its 4.
            Assert.AreEqual(new double[] { 7, 9, 4 }, new[] { configMast.getConfigNByID("UC1"),
                configMast.getConfigNByID("UC1", "UCUSER", ""), configMast.getAcConfigNByAcMastID("UC1", "UCAC") });
            Assert.AreEqual("Sir", configMast.getConfigSByID("UC2"));
            DataTable saved = userConfig.getUserConfigByConfigMastID("UC1").Tables[0];
            Assert.AreEqual(2, saved.Rows.Count);
            // The first saved row is expected to carry the user id and name, and the MId and PHID
            // given to update.
            Assert.AreEqual(new object[] { "ADMIN", "Admin", "MC1", "PH1" }, new[] { saved.Rows[0]["UID"], saved.Rows[0]["UN"], saved.Rows[0]["MId"], saved.Rows[0]["PHID"] });

            ds = new DataSet();
            userConfig.fillConfigMast(ds, "UCCAT");
            userConfig.fillUserConfigByID(ds, "UC1");
            // Editing the loaded user row is expected to update it in place, so UCUSER then reads
            // 8.
            ds.Tables["UserConfig"].Rows[0]["AnyValue"] = "8";
            Assert.IsTrue(userConfig.update(ds, errorData, "MC1", "HO", "PH1", "ADMIN"));
            Assert.AreEqual(8, configMast.getConfigNByID("UC1", "UCUSER", ""));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aConfigurationRemovedFromTheListIsDeleted()
        {
            TestSql.run("INSERT INTO ConfigMast (ConfigMastId, ConfigName, ConfigCategoryId, ValueType, NumValue, AnyValue, SlNo) VALUES"
                + " ('H4UC1', 'H4 Days', 'H4UCCAT', 'N', 1, '1', 1), ('H4UC2', 'H4 Limit', 'H4UCCAT', 'N', 2, '2', 2)");
            DataSet ds = new DataSet();
            userConfig.fillConfigMast(ds, "H4UCCAT");
            // A master row deleted from the set is removed from ConfigMast on update, leaving one
            // row in its category.
            ds.Tables["ConfigMast"].Rows[1].Delete();
            Assert.IsTrue(userConfig.update(ds, new ErrorData(), "MC1", "HO", "PH1", "ADMIN"));
            Assert.AreEqual(1L, TestSql.run("SELECT count(*) FROM ConfigMast WHERE ConfigCategoryId = 'H4UCCAT'"));
        }

        [Test]
        public void twoBlankUserLinesInARowAreBothLeftOut()
        {
            TestSql.run("INSERT INTO ConfigMast (ConfigMastId, ConfigName, ConfigCategoryId, ValueType, NumValue, AnyValue, SlNo) VALUES ('T3UC1', 'T3 Days', 'T3UCCAT', 'N', 1, '1', 1)");
            DataSet ds = new DataSet();
            userConfig.fillConfigMast(ds, "T3UCCAT");
            userConfig.fillUserConfigByID(ds, "T3UC1");
            newUserConfig(ds, "T3UCU1", null, null, "");
            newUserConfig(ds, "T3UCU2", null, null, "");
            Assert.IsTrue(userConfig.update(ds, new ErrorData(), "MC1", "HO", "PH1", "ADMIN"));
            Assert.AreEqual(0, userConfig.getUserConfigByConfigMastID("T3UC1").Tables[0].Rows.Count);
        }

        [Test]
        public void aConfigurationWithoutItsValueIsNotWritten()
        {
            DataSet ds = new DataSet();
            userConfig.fillConfigMast(ds, "UCCAT2");
            userConfig.fillUserConfigByID(ds, "UC3");
            // An empty value on a numeric master and an empty ConfigKindFieldValue on an account
            // row each add one message, in that order. Update then returns false with nothing
            // written: UC3 keeps 3 and has no user rows.
            ds.Tables["ConfigMast"].Rows[0]["AnyValue"] = "";
            newUserConfig(ds, "UCU4", "AcMastId", "", "2");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(userConfig.update(ds, errorData, "MC1", "HO", "PH1", "ADMIN"));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            Assert.AreEqual(2, errors.Count);
            StringAssert.EndsWith("In Master Configuration.For Numeric and Date Value Type,Any value not be null/empty string.", errors[0][1].ToString());
            StringAssert.EndsWith("In User Configuration.Related to ConfigKindFields values cannot be empty.", errors[1][1].ToString());
            Assert.AreEqual(3, new ConfigMast().getConfigNByID("UC3"));
            Assert.AreEqual(0, userConfig.getUserConfigByConfigMastID("UC3").Tables[0].Rows.Count);
        }

        [Test]
        public void updateTheSubsOfAConfigurationAPasswordKeptShifted()
        {
            DataSet ds = new DataSet();
            userConfig.fillConfigSub(ds, "UC3");
            ds.Tables[0].Rows[0]["AnyValue"] = "ab";
            ds.Tables[0].Rows[1]["AnyValue"] = "12";
            Assert.IsTrue(userConfig.updateConfigSub(ds, EntryEnum.Modify));
            ds = new DataSet();
            userConfig.fillConfigSub(ds, "UC3");
            // The sub flagged isPwdChar is expected back in encoded form rather than as ab. The
            // numeric sub keeps 12 as text and as a decimal NumValue.
            Assert.AreEqual(new object[] { "~93~92", "12", 12m }, new[] { ds.Tables[0].Rows[0]["AnyValue"], ds.Tables[0].Rows[1]["AnyValue"], ds.Tables[0].Rows[1]["NumValue"] });
        }
    }
}
