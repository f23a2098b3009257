using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the language dictionary.
    /// </summary>
    public class LangDictDB : DataBase
    {
        public void fillByID(LangDictDS ds, string langDictID)
        {
            fill(ds, "LangDict", "SELECT * FROM LangDict WHERE LangDictId = '" + (langDictID ?? string.Empty).Replace("'", "''") + "'", string.Empty);
        }

        /// <summary>
        /// The word of the session's language for the English word (empty where there is none).
        /// </summary>
        public string getWordByEnglisth(string englishWord)
        {
            return getByWord(englishWord, Settings.generalSetting.lang);
        }

        public string getByWord(string engWord, string langCode)
        {
            return getString("SELECT Word FROM LangDict WHERE English = '" + (engWord ?? string.Empty).Replace("'", "''") + "' AND Lang = '" + (langCode ?? string.Empty).Replace("'", "''") + "'");
        }

        public DataSet getLangDictList()
        {
            return getDataSet("SELECT * FROM LangDict ORDER BY Lang, English");
        }
    }
}
