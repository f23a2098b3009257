/*
 * Pulls distribution data for the active location from the server by notify id and merges it into
 * the local database. DataDistributor and DataDistributorById each fetch a DataSet through
 * VPN_Helper.getServerDataByNotifyID, naming a server-side method, and hand it to
 * mergeDistDataToBranches. Each row of its first table carries a serialized dataset in byteData.
 * getDistDS rebuilds that dataset, and VPN_HelperDB.MergeDistData merges it. When the merge
 * succeeds, the row's DataForBRDetId is reported back to the server as synced. Any failure in the
 * merge loop is logged to the notify service and rethrown.
 */
using VPNConnectionService;
using Common;
using DataAccess;
using System;
using System.Data;
using System.IO;
using System.Xml;

namespace BusinessRules
{
    /// <summary>
    /// Instances serve as the callback object of the duplex channel built in
    /// VPN_NotifyHelper.getNotifyClient, and they are also created directly for pulls started on
    /// this side.
    /// </summary>
    public class NotifyCallBack : INotifyCallBack
    {
        #region DataDistributor
        /// <summary>
        /// The id is upper-cased before matching, so "#pricelist" selects the same case as
        /// "#PRICELIST". Five ids are recognised. Any other id leaves ds as the freshly created
        /// DataSet, which has no tables, and passes it on to the merge.
        /// </summary>
        public void DataDistributor(string strNotifyId)
        {
            DataSet ds = new DataSet();
            VPN_Helper vpnHelper = new VPN_Helper();
            switch (strNotifyId.ToUpper())
            {
                case "#PRICELIST":
                    {
                        // The request pairs the notify id with this location's ActivePHID. It goes
                        // to getDistDataForBR on the server's BusinessRules.VPN_Helper, which
                        // returns the rows waiting for that branch.
                        object[] objParams = { "#PRICELIST", Settings.companyInfo.ActivePHID };
                        ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                        break;
                    }
                case "#ACGROUP":
                    {
                        object[] objParams = { "#ACGROUP", Settings.companyInfo.ActivePHID };
                        ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                        break;
                    }
                case "#ACHEAD":
                    {
                        object[] objParams = { "#ACHEAD", Settings.companyInfo.ActivePHID };
                        ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                        break;
                    }
                case "#ITMAST":
                    {
                        object[] objParams = { "#ITMAST", Settings.companyInfo.ActivePHID };
                        ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                        break;
                    }
                case "#PARTYMAST":
                    {
                        object[] objParams = { "#PARTYMAST", Settings.companyInfo.ActivePHID };
                        ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                        break;
                    }
            }

            // Runs once after the switch, whichever case matched.
            mergeDistDataToBranches(ds);
        }

        /// <summary>
        /// The condition text and branch id are sent to getDistDataForBrByCondi on the server
        /// instead of a notify id. The result goes through the same merge path.
        /// </summary>
        public void DataDistributorById(string strCondi, string strBranchId)
        {
            VPN_Helper vpnHelper = new VPN_Helper();
            object[] objParams = { strCondi, strBranchId };
            DataSet ds = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBrByCondi", ref objParams);

            mergeDistDataToBranches(ds);
        }

        #endregion

        #region MergeDistData
        /// <summary>
        /// byteData must hold XML that includes an inline schema. XmlReadMode.ReadSchema then
        /// recreates the tables and columns before the rows load. The reader refuses DTDs and
        /// resolves no external references. Any failure, including a DBNull byteData that fails the
        /// cast, is rethrown as a plain Exception whose message is the full text of the original
        /// error.
        /// </summary>
        private DataSet getDistDS(DataRow brDataRow)
        {
            DataSet distDS = new DataSet();
            try
            {
                byte[] bytes = (byte[])brDataRow["byteData"];
                MemoryStream mStream = new MemoryStream(bytes);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(mStream, readerSettings))
                {
                    distDS.ReadXml(xmlReader, XmlReadMode.ReadSchema);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            return distDS;

        }
        /// <summary>
        /// Only the first table is read, and a null set or zero rows does nothing. Rows are
        /// processed in order. A row whose merge returns false is left unreported to the server. An
        /// exception on any row stops the loop, but rows already reported stay reported.
        /// </summary>
        public void mergeDistDataToBranches(DataSet distBRDS)
        {
            try
            {
                if (distBRDS != null && distBRDS.Tables[0].Rows.Count > 0)
                {
                    VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
                    VPN_Helper vpnHelper = new VPN_Helper();
                    foreach (DataRow drDataForBr in distBRDS.Tables[0].Rows)
                    {
                        string strDataForBrDetId = drDataForBr["DataForBRDetId"].ToString();
                        DataSet distDS = getDistDS(drDataForBr);
                        if (vPN_HelperDB.MergeDistData(distDS))
                        {
                            #region Marked as merged
                            object[] objParam = { strDataForBrDetId };
                            // This runs setSyncStatusById on the server's VPN_Helper with this
                            // row's detail id. The returned status is not checked.
                            vpnHelper.fillServerDataWithStatus("BusinessRules.VPN_Helper", "setSyncStatusById", ref objParam);
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A new notify channel is built just to log the error under the active location.
                // The text is the message followed directly by "Inner Exception : " and the inner
                // exception text, with no separator before it.
                VPNConnectionService.INotifyService notifyClient = VPN_NotifyHelper.getNotifyClient();
                notifyClient.LogVPNError(Common.Settings.companyInfo.ActivePHID, ex.Message + "Inner Exception : " + ex.InnerException);
                throw ex;
            }
        }
        #endregion
    }
}
