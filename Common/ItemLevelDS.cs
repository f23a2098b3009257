namespace Common
{
    /// <summary>
    /// The minimum and maximum stock levels of items at a location from a date.
    /// </summary>
    public class ItemLevelDS : TypedDataSet
    {
        public ItemLevelDS()
        {
            addTable("ItemLevelMast", "ItemLevelMastId", "Dt", "LocId", "Narration");
            addTable("ItemLevelDet", "ItemLevelDetId", "ItemLevelMastId", "ItmastId", "Dt", "MinLevel", "MaxLevel");
        }
    }
}
