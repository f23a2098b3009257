namespace Common
{
    /// <summary>
    /// The places by Type: 1 country, 2 state, 3 district, 4 taluk, 5 village, each under its parent
    /// (PlaceParentId; #ROOT for a country); a village may name the location (LocId) it belongs to.
    /// </summary>
    public class PlaceMastDS : TypedDataSet
    {
        public PlaceMastDS()
        {
            addTable("PlaceMast", "PlaceMastId", "PlaceName", "Type", "PlaceParentId", "LocId", "T", "MId");
        }
    }
}
