namespace DataAccess
{
    /// <summary>
    /// The look-ups of the consumable items (IsCons = 1), beside those of all items.
    /// </summary>
    public class ConsItemDALHelperDB : InvDALHelperDB
    {
    }
}
