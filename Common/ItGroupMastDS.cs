namespace Common
{
    /// <summary>
    /// An item group: an Itmast row of type 1.
    /// </summary>
    public class ItGroupMastDS : ItmastDS
    {
        public ItGroupMastDS()
        {
            Tables["ItMast"].Columns["Type"].DefaultValue = "1";
        }
    }
}
