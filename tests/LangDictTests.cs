/*
 * Runs one insert, read, update, read and delete cycle on the word dictionary, with the language
 * for lookups set in the shared Settings first. Each step reuses the LD1 row saved by the step
 * before it, so the assertions must run in this order.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class LangDictTests
    {
        [Test]
        public void maintainTheDictionaryAndTranslateFromEnglish()
        {
            LangDict langDict = new LangDict();
            // The one-argument lookups below take their language from this setting. The call that
            // passes "hi" returns an empty string, because only a word for "ml" was stored.
            Settings.generalSetting.lang = "ml";
            LangDictDS ds = new LangDictDS();
            ds.Tables["LangDict"].Rows.Add("LD1", "Bill", "Bil");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(langDict.insert(ds, errorData));
            Assert.AreEqual("Bil", langDict.getWordByEnglisth("Bill"));
            Assert.AreEqual("", langDict.getWordByEnglisth("Bill", "hi"));

            LangDictDS saved = new LangDictDS();
            langDict.fillByID(saved, "LD1");
            saved.Tables["LangDict"].Rows[0]["Word"] = "Billu";
            Assert.IsTrue(langDict.update(saved, errorData));
            Assert.AreEqual("Billu", langDict.getWordByEnglisth("Bill", "ml"));
            Assert.AreEqual(1, langDict.getLangDictList().Tables[0].Select("LangDictId = 'LD1'").Length);

            Assert.IsTrue(langDict.delete(saved, errorData));
            // Once the row is deleted, the lookup gives an empty string rather than null.
            Assert.AreEqual("", langDict.getWordByEnglisth("Bill"));
        }
    }
}
