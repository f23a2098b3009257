using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The state of the head-office sync: the data this database keeps for the head office (DataForHO, in
    /// this database or the one of the P data), and at the head office what it distributed to a branch.
    /// </summary>
    public class IntegStatusDB : VPN_HelperDB
    {
        public DataSet getIntegrationStatusByCondi(string commonCondiString)
        {
            return getDataForHo(commonCondiString);
        }

        public DataSet getIntegrationStatus_P_ByCondi(string commonCondiString)
        {
            return new UserDB().getFingerMastListBySqlCommand("SELECT DataForHO.* FROM DataForHO WHERE " + commonCondiString + " ORDER BY Edt", true);
        }

        /// <summary>
        /// The data distributed to the branch location and whether it has merged them (IsSync, SyncDt).
        /// </summary>
        public DataSet getVpnSyncStatusByLocId(string strLocId)
        {
            return getDataSet("SELECT DataForBR.DataForBRId, DataForBR.NotifyId, DataForBR.FactTableName, DataForBR.FactTableId, DataForBR.EDt,"
                + " DataForBRDet.IsSync, DataForBRDet.SyncDt FROM DataForBRDet JOIN DataForBR ON DataForBR.DataForBRId = DataForBRDet.DataForBRId"
                + " WHERE DataForBRDet.BranchPhId = " + quote(strLocId) + " ORDER BY DataForBR.EDt, DataForBR.DataForBRId");
        }
    }
}
