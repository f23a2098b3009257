namespace Common
{
    /// <summary>
    /// Small helpers on the values that the forms type.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The typed text without its surrounding blanks, as names are compared
        /// (the data layer escapes the quotes where it pastes the text into SQL).
        /// </summary>
        public static string CleanString(string text)
        {
            return (text ?? string.Empty).Trim();
        }
    }
}
