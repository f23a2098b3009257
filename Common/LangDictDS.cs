namespace Common
{
    /// <summary>
    /// The language dictionary: the word of a language for an English word.
    /// </summary>
    public class LangDictDS : TypedDataSet
    {
        public LangDictDS()
        {
            addTable("LangDict", "LangDictId", "English", "Word", "Lang");
        }
    }
}
