/*
 * Inserts, updates and deletes dictionary entries held in a LangDictDS through
 * DataAccess.LangDictDB, and looks up translated words. Before insert or update, setData stamps
 * the first LangDict row with Settings.generalSetting.lang, and then validate decides whether to
 * post. setData and validate are protected virtual, so a derived class can replace the stamping
 * and the checks; here validate accepts everything.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class LangDict
    {
        private bool isValidated;

        public bool insert(LangDictDS langDictDS, ErrorData errorData)
        {
            setData(langDictDS, EntryEnum.New);
            isValidated = validate(langDictDS, errorData, EntryEnum.New);
            if (isValidated)
            {
                DataAccess.LangDictDB langDictDB = new DataAccess.LangDictDB();
                // The post result becomes the return value, so a failed post returns false even
                // though validate passed.
                isValidated = langDictDB.post(langDictDS, EntryEnum.New);
            }
            return isValidated;
        }

        public bool update(LangDictDS langDictDS, ErrorData errorData)
        {
            // setData receives EntryEnum.New here too. The base setData ignores its entry
            // argument, while validate and post get Edit.
            setData(langDictDS, EntryEnum.New);
            isValidated = validate(langDictDS, errorData, EntryEnum.Edit);
            if (isValidated)
            {
                DataAccess.LangDictDB langDictDB = new DataAccess.LangDictDB();
                isValidated = langDictDB.post(langDictDS, EntryEnum.Edit);
            }
            return isValidated;
        }

        /// <summary>
        /// Exceptions from marking or posting give false. errorData is not written, and the post
        /// result is not checked.
        /// </summary>
        public bool delete(LangDictDS langDictDS, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(langDictDS, "LangDict", "LangDictId");
                DataAccess.LangDictDB langDictDB = new DataAccess.LangDictDB();
                langDictDB.post(langDictDS, EntryEnum.Delete);
                return true;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Skips setData and validate and posts through DataAccess.DataBase.postanyway with the
        /// caller's entry. Any exception gives false.
        /// </summary>
        public bool postAnyWay(LangDictDS langDictDS, EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase dataBase = new DataAccess.DataBase();
                dataBase.postanyway(langDictDS, entry);
                return true;
            }
            catch
            { return false; }
        }

        protected virtual void setData(LangDictDS langDictDS, EntryEnum entry)
        {
            // Only Rows[0] is stamped, so other rows keep whatever Lang they already hold. An
            // empty LangDict table makes this throw.
            langDictDS.Tables["LangDict"].Rows[0]["Lang"] = Settings.generalSetting.lang;
        }

        protected virtual bool validate(LangDictDS langDictDS, ErrorData errorData, EntryEnum entry)
        {
            return true;
        }

        public void fillByID(LangDictDS langDictDS, string langDictID)
        {
            LangDictDB langDictDB = new LangDictDB();
            langDictDB.fillByID(langDictDS, langDictID);
        }

        public string getWordByEnglisth(string englishWord)
        {
            DataAccess.LangDictDB idDB = new LangDictDB();
            return idDB.getWordByEnglisth(englishWord);

        }

        /// <summary>
        /// Unlike the one-argument form, this asks getByWord for the given language code.
        /// </summary>
        public string getWordByEnglisth(string engWord, string langCode)
        {
            DataAccess.LangDictDB idDB = new LangDictDB();
            return idDB.getByWord(engWord, langCode);

        }

        public DataSet getLangDictList()
        {
            LangDictDB langDictDB = new LangDictDB();
            return langDictDB.getLangDictList();
        }
    }
}
