/*
 * Builds configuration datasets the way the entry form fills them, saves them through setData,
 * validate and postAnyWay, and reads the settings back through ConfigMast's getters. A
 * configuration holds one value in the column of its value type, and UserConfig rows override it
 * by AcMastId, AcActId, AcSuperId, location, user, rule set or effective date. The tests check
 * which row each getter picks, what validation reports for missing fields, and that a delete
 * removes the settings.
 */
using System;
using System.Configuration;
using System.Data;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ConfigMastTests
    {
        private readonly ConfigMast configMast = new ConfigMast();

        /// <summary>
        /// A new configuration as the form fills it: its value in the column of its type.
        /// </summary>
        private ConfigMastDS newConfig(string id, string valueType, string valueColumn, object value)
        {
            ConfigMastDS ds = new ConfigMastDS();
            // setDSForUpdation runs before any row is added. With a null id the row still ends up
            // with an id, which the first test reads back before saving.
            configMast.setDSForUpdation(ds, EntryEnum.Insert);
            // The fifth value is the value type (N, S or D here), and valueColumn must be the
            // column that type uses: NumValue, CharValue or DtValue.
            DataRow row = ds.Tables["ConfigMast"].Rows.Add(id, "Setting " + id, null, "0", valueType);
            row[valueColumn] = value;
            row["InBuilt"] = 0;
            row["ErrorMessage"] = "Not allowed";
            return ds;
        }

        /// <summary>
        /// Adds an override to the first ConfigMast row. The field name chooses AcMastId, AcActId
        /// or AcSuperId, and the field value chooses which one. With a null field, callers narrow
        /// the row instead through ConfigLocId, AppUserId, RuleSetId or EffDt on the returned row.
        /// </summary>
        private static DataRow userConfig(ConfigMastDS ds, string id, string field, string fieldValue, string anyValue)
        {
            DataRow row = ds.Tables["UserConfig"].Rows.Add(id, ds.Tables["ConfigMast"].Rows[0][0]);
            row["ConfigKindFieldName"] = field;
            row["ConfigKindFieldValue"] = fieldValue;
            row["ValueType"] = "N";
            row["AnyValue"] = anyValue;
            return row;
        }

        private bool save(ConfigMastDS ds, ErrorData errorData)
        {
            configMast.setData(ds, "ADMIN");
            // setData must come before validate, and postAnyWay runs only when validation passes.
            return configMast.validate(ds, errorData, string.Empty) && configMast.postAnyWay(ds, EntryEnum.Insert);
        }

        [Test]
        public void maintainConfigurationsAndReadTheirSettings()
        {
            ConfigMastDS ds = newConfig(null, "N", "NumValue", 5);
            string id = ds.Tables["ConfigMast"].Rows[0]["ConfigMastId"].ToString();
            userConfig(ds, "CFMU1", "AcMastId", "CFMAC", "9");
            userConfig(ds, "CFMU2", "AcActId", "CFMACT", "7");
            userConfig(ds, "CFMU3", "AcSuperId", "CFMSG", "6");
            userConfig(ds, "CFMU4", null, null, "4")["ConfigLocId"] = "CFMLOC";
            ds.Tables["ConfigSub"].Rows.Add("CFMS1", id, "C1", "Sub", "S", 0, null, null, "Sub value");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(save(ds, errorData));
            Assert.IsTrue(save(newConfig("CFMS", "S", "CharValue", "Text"), errorData));
            Assert.IsTrue(save(newConfig("CFMD", "D", "DtValue", "2024-03-31"), errorData));

            // The base value is 5, and CFMAC, CFMACT, CFMSG and the location CFMLOC give 9, 7, 6
            // and 4. CFMOTHER has no row and falls back to 5.
            Assert.AreEqual(new double[] { 5, 9, 7, 6, 4, 5 }, new[] { configMast.getConfigNByID(id),
                configMast.getAcConfigNByAcMastID(id, "CFMAC"), configMast.getAcConfigNByAcActID(id, "CFMACT"),
                configMast.getAcConfigNByAcSuperID(id, "CFMSG"), configMast.getConfigNByID(id, "CFMLOC"),
                configMast.getAcConfigNByAcMastID(id, "CFMOTHER") });
            Assert.AreEqual("Text", configMast.getConfigSByID("CFMS"));
            Assert.AreEqual(new DateTime(2024, 3, 31), configMast.getConfigDByID("CFMD"));
            // CFMS and CFMD have no overrides, so every read by AcActId or AcSuperId returns their
            // base values.
            Assert.AreEqual(new object[] { "Text", "Text", new DateTime(2024, 3, 31) }, new object[] { configMast.getAcConfigSByAcActID("CFMS", "CFMACT"),
                configMast.getAcConfigSByAcSuperID("CFMS", "CFMSG"), configMast.getAcConfigDByAcSuperID("CFMD", "CFMSG") });
            Assert.AreEqual("Sub value", configMast.getConfigSubValuesByConfigMastId(id)[0].ConfigValue);
            Assert.AreEqual(3, configMast.getConfigMastListByCondi("ConfigMastId IN ('CFMS', 'CFMD', '" + id + "')", null).Tables[0].Rows.Count);

            ConfigMastDS saved = new ConfigMastDS();
            configMast.fillByRuleID(saved, id);
            Assert.AreEqual("9", saved.Tables["UserConfig"].Rows[0]["AnyValue"]);
            // After the delete, a read by account returns 0 rather than throwing.
            Assert.IsTrue(configMast.delete(saved, errorData));
            Assert.AreEqual(0, configMast.getConfigMastListByCondi("ConfigMastId = '" + id + "'", null).Tables[0].Rows.Count);
            Assert.AreEqual(0, configMast.getAcConfigNByAcMastID(id, "CFMAC"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aConfigurationMissingItsFieldsFailsValidation()
        {
            ConfigMastDS ds = newConfig("CFMV", "N", "NumValue", 1);
            DataRow row = ds.Tables["ConfigMast"].Rows[0];
            // Blanking the id, name, InBuilt and ErrorMessage and giving an override an empty
            // account yields five errors in this order.
            row["ConfigMastId"] = row["ConfigName"] = row["InBuilt"] = row["ErrorMessage"] = "";
            userConfig(ds, "CFMV1", "AcMastId", "", "1");
            ErrorData errorData = new ErrorData();
            configMast.setData(ds, "ADMIN");
            Assert.IsFalse(configMast.validate(ds, errorData, string.Empty));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            Assert.AreEqual(new[] { "#CMCONFIGMAST2", "#CMCONFIGMAST3", "#CMCONFIGMAST7", "#CMCONFIGMERMSGNULL", "#CMCONFIGRULEANYVALUEIVALID" },
                new[] { errors[0][0], errors[1][0], errors[2][0], errors[3][0], errors[4][0] });
            StringAssert.StartsWith("The value is invalid. In User Configuration.", errors[4][1].ToString());

            row["ConfigMastId"] = row["ConfigName"] = row["InBuilt"] = "CFMV";
            row["ConfigType"] = "F";
            ds.Tables["UserConfig"].Rows.Clear();
            // With the fields filled, ConfigType F and no overrides, validation passes even though
            // ErrorMessage is still empty.
            Assert.IsTrue(configMast.validate(ds, new ErrorData(), string.Empty));
        }

        [Test]
        public void aSettingComesFromTheRowThatFitsBest()
        {
            ConfigMastDS ds = newConfig("CFMP", "N", "NumValue", 1);
            userConfig(ds, "CFMP1", "AcMastId", "CFMAC", "2")["ConfigLocId"] = "CFMLOC";
            userConfig(ds, "CFMP2", null, null, "3")["ConfigLocId"] = "CFMLOC";
            userConfig(ds, "CFMP3", null, null, "4")["AppUserId"] = "CFMUSER";
            userConfig(ds, "CFMP4", null, null, "5")["RuleSetId"] = "CFMRULES";
            DataRow later = userConfig(ds, "CFMP5", null, null, "6");
            later["AppUserId"] = "CFMUSER";
            later["EffDt"] = "2999-01-01";
            Assert.IsTrue(save(ds, new ErrorData()));
            TestSql.run("INSERT INTO AppUser (AppUserId, AppUserName, RuleSetId) VALUES ('CFMRULER', 'Ruler', 'CFMRULES')");

            // Account with location beats location alone (2, not 3), and another account at that
            // location falls back to the location row.
            Assert.AreEqual(2, configMast.getAcConfigNByAcMastID("CFMP", "CFMAC", "CFMLOC"));
            Assert.AreEqual(3, configMast.getAcConfigNByAcMastID("CFMP", "CFMOTHER", "CFMLOC"));
            // The user reads 4 until the row dated 2999-01-01 applies (6), and CFMRULER matches
            // through its rule set (5). With no dimension the base 1 is read, an unknown id gives
            // 0, and an empty account id throws.
            Assert.AreEqual(4, configMast.getConfigNByID("CFMP", "CFMUSER", ""));
            Assert.AreEqual(6, configMast.getConfigNByID("CFMP", "CFMUSER", "", "2999-06-01"));
            Assert.AreEqual(5, configMast.getConfigNByID("CFMP", "CFMRULER", ""));
            Assert.AreEqual(1, configMast.getConfigNByID("CFMP"));
            Assert.AreEqual(0, configMast.getConfigNByID("CFMNONE"));
            Assert.AreEqual(1, configMast.getConfigObjectByID("CFMP").NumValue);
            Assert.Throws<Exception>(() => configMast.getAcConfigNByAcMastID("CFMP", ""));
        }

        [Test]
        public void anAccountSettingIsReadForTheUserAsked()
        {
            ConfigMastDS ds = newConfig("H1CF", "N", "NumValue", 1);
            userConfig(ds, "H1CF1", "AcMastId", "H1AC", "7")["AppUserId"] = "H1USER";
            Assert.IsTrue(save(ds, new ErrorData()));
            // With an empty location and the user H1USER, the account override limited to that
            // user is found, 7.
            Assert.AreEqual(7, configMast.getAcConfigNByAcMastID("H1CF", "H1AC", "", "H1USER"));
        }
    }
}
