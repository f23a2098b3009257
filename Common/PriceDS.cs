namespace Common
{
    /// <summary>
    /// The rates of a price list from a date: per item, batch and sale unit (#NA: any), per piece (P),
    /// metre (M), ton (T) or kg (K), with the rate per item and the discount.
    /// </summary>
    public class PriceDS : TypedDataSet
    {
        public PriceDS()
        {
            addTable("RateMast", "RateMastId", "PriceListId", "Dt", "LocId", "SecId");
            addTable("RateDet", "RateDetId", "RateMastId", "ItmastId", "ItSubId", "ItSaleUnitId", "Rate", "RatePer", "RatePerItem", "Discount");
        }
    }
}
