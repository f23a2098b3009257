namespace Common
{
    /// <summary>
    /// The PIN codes with their post offices and the districts (PlaceMast, type 3) they lie in.
    /// </summary>
    public class PinMastDS : TypedDataSet
    {
        public PinMastDS()
        {
            addTable("PinMast", "PinMastId", "PinCode", "Post", "DistrictId", "T", "MId");
        }
    }
}
