namespace Common
{
    /// <summary>
    /// Units: simple (#S1) or compound (#C1: one StockUnitId holds ConvQty of ConvUnitId).
    /// </summary>
    public class UnitDS : TypedDataSet
    {
        public UnitDS()
        {
            addTable("Unit", "UnitId", "UnitName", "UnitTypeId", "StockUnitId", "ConvUnitId", "ConvQty", "UsageCode",
                "EqualKg", "DefaultFilter", "DecPlaces", "T", "MId");
        }
    }
}
