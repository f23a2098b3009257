using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the service tax: the tax group of a head (Acmast.VatClassId, an ItVatGrp) and the rates of the
    /// group by tax class (ItVatGrpDet: VatParentId #S for the single service tax, else VatClassHeadId #CG, #SG or #IG),
    /// each from its date (WefDt) and for a location or all (LocId empty), with the heads the tax is posted to.
    /// </summary>
    public class ServiceTaxDB : DataBase
    {
        public string getItVatGrpID(string acmastID)
        {
            return getString("SELECT VatClassId FROM Acmast WHERE AcmastId = " + quote(acmastID));
        }

        /// <summary>
        /// The rates of the group in force on the date at the location: of each tax class its latest from that date.
        /// </summary>
        public DataSet getSTaxProperties(string itVatGrpID, string wefdt, string locID)
        {
            return getDataSet("SELECT DISTINCT ON (VatClassHeadId) ItVatGrpDet.* FROM ItVatGrpDet WHERE ItVatGrpId = " + quote(itVatGrpID)
                + " AND WefDt <= " + quote(wefdt) + " AND isnull(LocId, '') IN ('', " + quote(locID) + ")"
                + " ORDER BY VatClassHeadId, WefDt DESC, isnull(LocId, '') DESC");
        }

        /// <summary>
        /// The heads the GST (CGST, SGST, IGST) is posted to on sales.
        /// </summary>
        public DataSet getGSTOutPutAcmastIdList()
        {
            return getDataSet("SELECT DISTINCT OutputTaxAcmastId AS AcmastId FROM ItVatGrpDet WHERE VatClassHeadId IN ('#CG', '#SG', '#IG')"
                + " AND OutputTaxAcmastId IS NOT NULL ORDER BY 1");
        }
    }
}
