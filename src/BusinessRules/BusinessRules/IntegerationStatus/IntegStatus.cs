/*
 * Reads integration status and VPN sync status datasets through IntegStatusDB.
 */
using DataAccess;
using Common;
using System.Data;

namespace BusinessRules
{
    public class IntegStatus
    {
        public IntegStatus()
        {

        }

        public DataSet getIntegrationStatusByCondi(string commonCondiString)
        {
            IntegStatusDB integStatusDB = new IntegStatusDB();
            // A null or empty condition becomes "1=1", which is true for every row, so the query
            // runs unfiltered. getIntegrationStatus_P_ByCondi applies the same default.
            if (commonCondiString == null || commonCondiString == string.Empty) commonCondiString = "1=1";

            return integStatusDB.getIntegrationStatusByCondi(commonCondiString);

        }

        public DataSet getIntegrationStatus_P_ByCondi(string commonCondiString)
        {
            IntegStatusDB integStatusDB = new IntegStatusDB();
            if (commonCondiString == null || commonCondiString == string.Empty) commonCondiString = "1=1";

            return integStatusDB.getIntegrationStatus_P_ByCondi(commonCondiString);

        }

        public DataSet getVpnSyncStatusByLocId(string strLocId)
        {
            IntegStatusDB integStatusDB = new IntegStatusDB();
            return integStatusDB.getVpnSyncStatusByLocId(strLocId);
        }

    }

}
