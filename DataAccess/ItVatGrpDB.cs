namespace DataAccess
{
    /// <summary>
    /// The SQL of the VAT item groups.
    /// </summary>
    public class ItVatGrpDB : DataBase
    {
        public double getTaxRate(string itVatGrpId)
        {
            string taxRate = getString("SELECT TaxRate FROM ItVatGrp WHERE ItVatGrpId = '" + itVatGrpId.Replace("'", "''") + "'");
            return taxRate == string.Empty ? 0 : double.Parse(taxRate);
        }
    }
}
