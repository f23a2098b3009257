namespace Common.Model
{
    /// <summary>
    /// A number of a series (Nomast) in its parts: location, section and head prefixes,
    /// the series prefix, the zeros that fill it to the mask's width, the running number
    /// and the series suffix; no is the whole number, noEntryType 1 where it is typed in.
    /// </summary>
    public class Number
    {
        public string locPfix = string.Empty;
        public string secPfix = string.Empty;
        public string acPfix = string.Empty;
        public string pPfix = string.Empty;
        public string pZero = string.Empty;
        public int vcNo;
        public string sPfix = string.Empty;
        public string no = string.Empty;
        public int noEntryType;
    }
}
