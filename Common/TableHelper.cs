namespace SmUtils
{
    /// <summary>
    /// The table helpers of SmUtils: holds the members that the business rules call
    /// (DocTrType.cs names the namespace and calls none yet).
    /// </summary>
    public class TableHelper
    {
    }
}
