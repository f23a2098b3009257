namespace SmUtils
{
    /// <summary>
    /// Helpers on DataTables that the business rules share.
    /// </summary>
    public class TableHelper
    {
    }
}
