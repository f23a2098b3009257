using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The batches of the items (ItSub) and their track numbers (the base references holding stock).
    /// </summary>
    public class ItBatchDB : ItRefDB
    {
        private const string LIST = "SELECT ItSub.*, Itmast.ItName, Itmast.CitCode FROM ItSub LEFT JOIN Itmast ON Itmast.ItmastId = ItSub.ItmastId";

        public DataSet getItBacthList()
        {
            return getDataSet(LIST + " ORDER BY ItSub.BatchNo");
        }

        public DataSet getItBacthListByCondi(string condition)
        {
            return getDataSet(LIST + " WHERE " + condition + " ORDER BY ItSub.BatchNo");
        }

        public DataSet getItBatchNoList()
        {
            return getDataSet("SELECT ItSub.ItSubId, ItSub.BatchNo FROM ItSub ORDER BY ItSub.BatchNo");
        }

        /// <summary>
        /// The id of the batch of this number, or an empty string.
        /// </summary>
        public string getByBatchNo(string batchno)
        {
            return getString("SELECT ItSubId FROM ItSub WHERE BatchNo = " + quote(batchno));
        }

        public DataSet getBatchListByItMastId(string itMastId)
        {
            return getItBacthListByCondi("ItSub.ItmastId = " + quote(itMastId));
        }

        public DataSet getentityproperty(string itSubID)
        {
            return getDataSet("SELECT Entity.* FROM ItSub JOIN Entity ON Entity.EntityId = '#ITSUB' WHERE ItSub.ItSubId = " + quote(itSubID));
        }

        /// <summary>
        /// The track numbers beginning with trackNo that hold stock of the item at the location.
        /// </summary>
        public DataSet getItTrackNoList(string itmastId, string locId, string trackNo)
        {
            return getItTrackNoList(itmastId, locId, trackNo, string.Empty);
        }

        public DataSet getItTrackNoList(string itmastId, string locId, string trackNo, string secId)
        {
            return pending("#T", item(itmastId, locId) + " AND " + quote(secId) + " IN ('', '#ALL', ItRefDet.SecId) AND Base.TrackNo LIKE "
                + quote(trackNo + "%"), null);
        }

        public DataSet getItTrackNoListByTrackNo(string itmastid, string locId, string trackno)
        {
            return pending("#T", item(itmastid, locId) + " AND Base.TrackNo = " + quote(trackno), null);
        }
    }
}
