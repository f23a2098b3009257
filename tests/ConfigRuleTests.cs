/*
 * Tests rule sets. Each rule set carries one UserConfig value for a configuration master and one
 * detail row under that value, and newRuleSet builds these three linked rows. The tests insert,
 * look up by name, fill the combined view, rename and delete. They also check that blank override
 * lines are skipped, and that invalid rule sets and master updates are refused with their error
 * codes in order.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ConfigRuleTests
    {
        private readonly ConfigRule configRule = new ConfigRule();

        /// <summary>
        /// A rule set giving #CM467 the value 1, with one detail value.
        /// </summary>
        private static ConfigRuleDS newRuleSet(string id, string name, string detailValue)
        {
            ConfigRuleDS ds = new ConfigRuleDS();
            ds.Tables["RuleSet"].Rows.Add(id, name);
            // The override id is derived from the rule set id, and the detail row below links to
            // the override through that same id.
            DataRow row = ds.Tables["UserConfig"].Rows.Add(id + "U", "#CM467", id);
            row["ValueType"] = "N";
            // The chained assignment puts "1" in both NumValue and AnyValue.
            row["NumValue"] = row["AnyValue"] = "1";
            ds.Tables["UserConfigDet"].Rows.Add(id + "D", id + "U", id, null, detailValue);
            return ds;
        }

        [Test]
        public void maintainRuleSetsAndReadTheirValues()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(configRule.insert(newRuleSet("CFR1", "Head office", "X"), errorData, "ADMIN"));
            Assert.AreEqual("CFR1", configRule.getByRuleName("Head office"));
            DataSet all = new DataSet();
            // The filled ConfigAll table holds this rule set's own value for #CM467, and "0" for
            // #CM713, which the set does not override.
            configRule.fillAllByID(all, "CFR1", "0");
            Assert.AreEqual("1", all.Tables["ConfigAll"].Select("ConfigMastId = '#CM467'")[0]["AnyValue"]);
            Assert.AreEqual("0", all.Tables["ConfigAll"].Select("ConfigMastId = '#CM713'")[0]["AnyValue"]);

            ConfigRuleDS saved = new ConfigRuleDS();
            configRule.fillByID(saved, "CFR1");
            Assert.AreEqual("X", saved.Tables["UserConfigDet"].Rows[0]["AnyValue"]);
            saved.Tables["RuleSet"].Rows[0]["RuleSetName"] = "Branches";
            Assert.IsTrue(configRule.update(saved, errorData, "ADMIN"));
            Assert.AreEqual("CFR1", configRule.getByRuleName("Branches"));

            Assert.IsTrue(configRule.delete(saved, errorData));
            // A name that no longer exists gives an empty string, not null.
            Assert.AreEqual("", configRule.getByRuleName("Branches"));
            // Deleting the rule set also removes its overrides.
            Assert.AreEqual(0, configRule.getConfigAllByConfigMastId("#CM467").Tables[0].Select("RuleSetId = 'CFR1'").Length);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void blankLinesOfARuleSetAreNotWritten()
        {
            ConfigRuleDS ds = newRuleSet("H1R1", "H1 Rules", "X");
            // Two lines with no master id. Insert is expected to drop them, leaving only the line
            // built by newRuleSet.
            ds.Tables["UserConfig"].Rows.Add("H1R1B1", null, "H1R1");
            ds.Tables["UserConfig"].Rows.Add("H1R1B2", null, "H1R1");
            Assert.IsTrue(configRule.insert(ds, new ErrorData(), "ADMIN"));
            Assert.AreEqual(1L, TestSql.run("SELECT COUNT(*) FROM UserConfig WHERE RuleSetId = 'H1R1'"));
        }

        [Test]
        public void aRuleSetWithoutNameOrValueOrOfATakenNameIsNotWritten()
        {
            configRule.insert(newRuleSet("CFR2", "Cashiers", "X"), new ErrorData(), "ADMIN");
            ErrorData errorData = new ErrorData();
            // A blank name with a blank detail value raises the name error and then the value
            // error. A padded copy of a name already taken raises the duplicate-name error, so
            // names are compared after trimming.
            Assert.IsFalse(configRule.insert(newRuleSet("CFR3", "", ""), errorData, "ADMIN"));
            Assert.IsFalse(configRule.insert(newRuleSet("CFR3", " Cashiers ", "X"), errorData, "ADMIN"));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            Assert.AreEqual(new[] { "#CMCONFIGRULE2", "#CMCONFIGRULEANYVALUEIVALID", "#CMCONFIGRULE1" },
                new[] { errors[0][0], errors[1][0], errors[2][0] });
            // Neither refused insert may leave CFR3 behind.
            Assert.AreEqual(0, configRule.getRuleSetListByCondi("RuleSetId = 'CFR3'", null).Tables[0].Rows.Count);

            ConfigMastDS mast = new ConfigMastDS();
            new ConfigMast().fillByRuleID(mast, "#CM713");
            // With the master's AnyValue blanked, updateConfigMast fails with the value error.
            // That error is the fourth one in the shared errorData, and the stored value stays
            // "0".
            mast.Tables["ConfigMast"].Rows[0]["AnyValue"] = "";
            Assert.IsFalse(configRule.updateConfigMast(mast, errorData, "ADMIN"));
            Assert.AreEqual("#CMCONFIGRULEANYVALUEIVALID", errors[3][0]);
            Assert.AreEqual("0", configRule.getConfigDetByID("#CM713").Tables[0].Rows[0]["AnyValue"]);
        }
    }
}
