namespace Common
{
    /// <summary>
    /// Small helpers of the rules.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// The typed text as the rules compare it: trimmed, and empty for null.
        /// </summary>
        public static string CleanString(string text)
        {
            return (text ?? string.Empty).Trim();
        }
    }
}
