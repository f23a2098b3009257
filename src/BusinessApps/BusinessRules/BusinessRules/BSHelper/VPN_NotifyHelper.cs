/*
 * Registers this client with the head office notify service over a duplex net.tcp channel and
 * pulls price-list data. getNotifyClient builds a new channel on each call, with a fresh
 * NotifyCallBack as callback object, so calls the server makes back arrive there. A client is
 * registered under the key "ActivePHID-userId". The shared Settings.companyInfo.IsRegVPNClient
 * flag stops re-registration until VPN_Helper.sendDataForHO clears it. After registering, a
 * background thread pulls #PRICELIST data through NotifyCallBack.DataDistributor.
 */
using VPNConnectionService;
using Common;
using DataAccess;
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

namespace BusinessRules
{
    public class VPN_NotifyHelper
    {
        public INotifyCallBack m_MyServiceCallback;

        #region registerClientAndPullData

        /// <summary>
        /// Does nothing when notify is switched off, the client is already registered, or the VPN
        /// is unavailable. With isRegOnly true it registers without pulling data.
        /// </summary>
        public void registerClientAndPullData(bool isRegOnly)
        {
            if (!Settings.companyInfo.IsVPNNotify)
                return;

            if (!Settings.companyInfo.IsRegVPNClient)
            {
                if (VPN_Helper.isVpnAvailable())
                {
                    INotifyService notifyClient = getNotifyClient();
                    // With ActivePHID "L1" and user id "7", the key is "L1-7".
                    // unRegisterNotifyClient sends the same key.
                    notifyClient.RegisterClient(Settings.companyInfo.ActivePHID + "-" + Settings.userInfo.userId);
                    Settings.companyInfo.IsRegVPNClient = true;

                    if(!isRegOnly)
                        pullDataByNotifiedClient();
                }
            }
        }

        /// <summary>
        /// This parameterless overload matches ThreadStart, which lets VPN_Helper.sendDataForHO run
        /// it on a new thread.
        /// </summary>
        public void registerClientAndPullData()
        {
            registerClientAndPullData(false);
        }

        #endregion

        #region getNotifyClient
        /// <summary>
        /// The binding has no transport security, a two-minute open timeout and 30-minute send,
        /// receive, close and operation timeouts. It allows messages up to Int32.MaxValue bytes.
        /// The address comes from getVPN_Notify_URL.
        /// </summary>
        public static INotifyService getNotifyClient()
        {
            VPN_NotifyHelper vPN_NotifyHelper = new VPN_NotifyHelper();
            #region Bind

            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.OpenTimeout = new TimeSpan(0, 2, 0);
            binding.ReceiveTimeout = new TimeSpan(0, 30, 0);
            binding.SendTimeout = new TimeSpan(0, 30, 0);
            binding.CloseTimeout = new TimeSpan(0, 30, 0);
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
                        binding.MaxBufferPoolSize = Int32.MaxValue;

            #endregion

            NotifyCallBack notifyCallback = new NotifyCallBack();
            InstanceContext instanceContext = new InstanceContext(notifyCallback);
            string notifyURL = vPN_NotifyHelper.getVPN_Notify_URL();
            EndpointAddress endPointAddress = new EndpointAddress(notifyURL);
            INotifyService myChannels = DuplexChannelFactory<INotifyService>.CreateChannel(instanceContext, binding, endPointAddress);
            ((IContextChannel)myChannels).OperationTimeout = TimeSpan.FromMinutes(30);
            return myChannels;
        }
        #endregion

        public ArrayList getRegdClientList()
        {            
            ArrayList regdClLst = new ArrayList();

            INotifyService notifyClient = getNotifyClient();
            if (notifyClient != null)
                regdClLst = notifyClient.GetRegdClients();

            return regdClLst;            
        }
        /// <summary>
        /// Pulls #PRICELIST on the calling thread without a VPN check. Errors go to the exception
        /// form.
        /// </summary>
        public void pullDataFromHO()
        {
            try
            {
                VPN_Helper vpnHelper = new VPN_Helper();
                object[] objParams = { "#PRICELIST", Settings.companyInfo.ActivePHID };
                DataSet distPriceDs = vpnHelper.getServerDataByNotifyID("BusinessRules.VPN_Helper", "getDistDataForBR", ref objParams);
                NotifyCallBack notifyCallback = new NotifyCallBack();
                notifyCallback.mergeDistDataToBranches(distPriceDs);
            }
            catch (Exception ex)
            {
                object[] objParams = { ex };
                loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
            }
        }

        /// <summary>
        /// Returns at once; the pull runs on a separate thread.
        /// </summary>
        public void pullDataByNotifiedClient()
        {
            Thread pullDataFromHOThread = new Thread(processPullDataFromHO);
            pullDataFromHOThread.Start();
        }

        /// <summary>
        /// Checks the VPN first, which also starts VPN_Helper's send timer, then pulls #PRICELIST.
        /// Errors are shown instead of ending the thread.
        /// </summary>
        private void processPullDataFromHO()
        {
            try
            {
                if (VPN_Helper.isVpnAvailable())
                {
                    NotifyCallBack notifyCallback = new NotifyCallBack();
                    notifyCallback.DataDistributor("#PRICELIST");
                }
            }
            catch (Exception ex)
            {
                object[] objParams = { ex };
                loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
            }
        }

        /// <summary>
        /// Same reflection lookup as VPN_Helper.loadExceptionForm. The assembly is the text before
        /// the first dot, and a missing type throws to the caller.
        /// </summary>
        private void loadExceptionForm(string formName, string methodName, object[] objparameter)
        {
            BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Static;

            Type type = System.Type.GetType(formName + "," + formName.Split('.')[0].ToString(), true);

            MethodInfo method = type.GetMethod(methodName, bindingFlags);

            try
            {
                method.Invoke(null, objparameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// The channel is built before the VPN check. Any error is swallowed, so unregistering
        /// never throws to the caller.
        /// </summary>
        public void unRegisterNotifyClient()
        {
            try
            {
                INotifyService notifyClient = getNotifyClient();
                if (VPN_Helper.isVpnAvailable() && notifyClient != null)
                {
                    notifyClient.UnRegisterClient(Settings.companyInfo.ActivePHID + "-" + Settings.userInfo.userId);
                }

            }
            catch (Exception)
            {
            }
        }
        public string getVPN_Notify_URL()
        {
            string notifyServerUri = string.Empty;
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            notifyServerUri = vPN_HelperDB.getNotify_URL();

            if (!string.IsNullOrEmpty(notifyServerUri))
            {
                return "net.tcp://" + notifyServerUri + "/NotifyService";
            }

            return notifyServerUri;
        }
    }
}
