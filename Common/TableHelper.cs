namespace SmUtils
{
    /// <summary>
    /// Helpers of DataTables (the rules that use them bring their members).
    /// </summary>
    public class TableHelper
    {
    }
}
