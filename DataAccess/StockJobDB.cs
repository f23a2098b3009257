using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The job work stock (ItRefDet of WorkId #J) of a party (the base reference's AcmastId and AcSubId), an item
    /// and a location, each '' for all.
    /// </summary>
    public class StockJobDB : StockDB
    {
        private static string condition(string acMastID, string acSubID, string itmastID, string locID, string strCondi)
        {
            return quote(acMastID) + " IN ('', Base.AcmastId) AND " + quote(acSubID) + " IN ('', Base.AcSubId) AND " + quote(itmastID)
                + " IN ('', ItRefDet.ItmastId) AND " + at("ItRefDet", locID) + (string.IsNullOrEmpty(strCondi) ? string.Empty : " AND " + strCondi);
        }

        public DataSet getPhysicalStockJob(string acMastID, string acSubID, string itmastID, string locID, string toDate, string strCondi)
        {
            return getRefJobQty(string.IsNullOrEmpty(toDate) ? null : toDate, condition(acMastID, acSubID, itmastID, locID, strCondi), "Base.TrackNo");
        }

        public DataSet getItRefLedger(string acMastID, string acSubID, string itmastID, string locID, string fromDt, string toDt, string strCondi)
        {
            return refLedger(true, "ItRefDet.ItRefMastId IN (SELECT ItRefMast.ItRefMastId FROM ItRefMast LEFT JOIN ItRefMast Base ON Base.ItRefMastId = ItRefMast.ItRefBaseId WHERE "
                + condition(acMastID, acSubID, itmastID, locID, strCondi) + ")", fromDt, toDt);
        }
    }
}
