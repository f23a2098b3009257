/*
 * Client-side gateway for moving data between this location and the head office over a net.tcp VPN
 * connection. Most methods create a new VPN_HelperDB and forward one call. The calls that take a
 * class-with-namespace string, a method name and a parameter array name a method for the server to
 * run by reflection. Background sending is driven by a static five-minute timer, created on the
 * first isVpnAvailable call, whose ticks call sendDataForHO. That spawns a thread which checks the
 * VPN, sets isDataSendingByVPN, and starts two sender threads that take turns on a lock on the
 * VPN_Helper type. Errors are shown through WinUI.ExceptionDetail, loaded by reflection.
 */
using System;
using System.Data;
using Common;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using DataAccess;
using System.Configuration;
using System.Timers;
using VPNConnectionService;

namespace BusinessRules
{
    public class VPN_Helper
    {
        /// <summary>
        /// Shared by the whole process. It is created and enabled only by the first isVpnAvailable
        /// call that finds it null.
        /// </summary>
        static System.Timers.Timer sendDataTimer;

        /// <summary>
        /// Set just before the two sender threads start. Cleared when the normal-priority sender
        /// finishes or fails. While it is set, sendDataForHO starts no new send. The
        /// lowest-priority sender never changes it.
        /// </summary>
        public static bool isDataSendingByVPN = false;

        //Only call this method from the event of retry or manual call 
        public static void sendDataForHO()
        {
            // When a send is already running, only the send is skipped. Client registration below
            // still runs.
            if (!isDataSendingByVPN)
            {
                VPN_Helper helper = new VPN_Helper();
                Thread newThread = new Thread(helper.executeSendDataForHO);
                newThread.Start();
            }
            
            // Clearing IsRegVPNClient makes registerClientAndPullData register with the notify
            // service again. The parameterless overload is used, so a price-list pull follows
            // registration.
            VPN_NotifyHelper clientNotifyHelper = new VPN_NotifyHelper();
            Settings.companyInfo.IsRegVPNClient = false;
            Thread newClientThread = new Thread(clientNotifyHelper.registerClientAndPullData);
            newClientThread.Start();           
        }

        /// <summary>
        /// Runs on its own thread, so the VPN check, which may block on the network, does not hold
        /// up the caller or the timer.
        /// </summary>
        private void executeSendDataForHO()
        {
            if (isVpnAvailable())
            {
                // Set before the threads start, so a timer tick during startup sees a send in
                // progress and does not launch a second pair.
                isDataSendingByVPN = true;

                VPN_Helper helper = new VPN_Helper();

                // Create the thread with a normal priority (default)
                Thread sendDataHighPriorityThread = new Thread(helper.sendAndUpdateDataForHO);
                sendDataHighPriorityThread.Priority = ThreadPriority.Normal;
                sendDataHighPriorityThread.Start();

                // Create the thread with a lowest priority
                Thread sendDataLowPriorityThread = new Thread(helper.sendAndUpdateDataPForHO);
                sendDataLowPriorityThread.Priority = ThreadPriority.Lowest;
                sendDataLowPriorityThread.Start();
            }
        }

        private void sendAndUpdateDataForHO()
        {
            // Both senders lock the same Type object, so they run one after the other, never
            // together. The recursive call re-enters the lock on the same thread, which Monitor
            // allows. Each pass handles one batch, and it repeats while getDataForHOandUpdate
            // returns true, so call depth grows by one per batch.
            lock (typeof(VPN_Helper))
            {
                try
                {
                    VPN_HelperDB VPN_HelperDB = new VPN_HelperDB();

                    if (VPN_HelperDB.getDataForHOandUpdate())
                    {
                        //recursive call
                        sendAndUpdateDataForHO();
                    }

                    // Reached only after the last pass returns false.
                    isDataSendingByVPN = false;
                }
                catch (Exception ex)
                {
                    // Cleared on failure as well, so the next timer tick can start sending again.
                    isDataSendingByVPN = false;
                    object[] objParams = { ex };

                    loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
                }
            }
        }

        /// <summary>
        /// The assembly name is the text before the first dot, so "WinUI.ExceptionDetail" resolves
        /// as type "WinUI.ExceptionDetail,WinUI". GetType throws if that type is missing, and it
        /// sits outside the try, so that error reaches the caller. The named method must be public
        /// and static. The parameter array supplies its arguments, here the exception. Any failure
        /// inside the invoke is shown in a message box.
        /// </summary>
        private static void loadExceptionForm(string formName, string methodName, object[] objparameter)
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
        /// Same loop as sendAndUpdateDataForHO, but it uses getDataPForHOandUpdate and leaves
        /// isDataSendingByVPN alone.
        /// </summary>
        private void sendAndUpdateDataPForHO()
        {
            lock (typeof(VPN_Helper))
            {
                try
                {
                    VPN_HelperDB VPN_HelperDB = new VPN_HelperDB();

                    if (VPN_HelperDB.getDataPForHOandUpdate())
                    {
                        sendAndUpdateDataPForHO();
                    }
                }
                catch (Exception ex)
                {
                    object[] objParams = { ex };

                    loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
                }
            }
        }

        public static DataSet getDataSetFromHO(string classWithNamespace, string methodName, object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getDataSetFromHO(classWithNamespace, methodName, objParameters);
        }

        /// <summary>
        /// The array is passed by ref, so if the callee replaces it, the caller sees the new array.
        /// </summary>
        public void fillServerData(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            vpnHelper.fillServerData(classWithNamespace, methodName, ref objParameters);
        }

        public bool fillServerDataWithStatus(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.fillServerDataWithStatus(classWithNamespace, methodName, ref objParameters);
        }
        /// <summary>
        /// The remote call in NotifyCallBack.mergeDistDataToBranches names this method, so the
        /// server runs it there to mark a detail row as synced.
        /// </summary>
        public bool setSyncStatusById(string strDataForBrDetId)
        {
            VPN_HelperDB vpnHelperDB = new VPN_HelperDB(); 
            return vpnHelperDB.setSyncStatusById(strDataForBrDetId);
        }
        /// <summary>
        /// NotifyCallBack and VPN_NotifyHelper use this to ask the server for distribution data by
        /// notify id or condition.
        /// </summary>
        public DataSet getServerDataByNotifyID(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerDataByNotifyID(classWithNamespace, methodName, ref objParameters);
        }
        public bool getBranchDataSyncStatus(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getBranchDataSyncStatus(classWithNamespace, methodName, ref objParameters);
        }
        public int getServerIntValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerIntValue(classWithNamespace, methodName, ref objParameters);
        }

        public string getServerStringValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerStringValue(classWithNamespace, methodName, ref objParameters);
        }

        public DateTime getServerDateTime(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerDateTime(classWithNamespace, methodName, ref objParameters);
        }

        public double getServerDoubleValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerDoubleValue(classWithNamespace, methodName, ref objParameters);
        }

        public decimal getServerDecimalValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerDecimalValue(classWithNamespace, methodName,ref objParameters);
        }

        public bool getServerBoolValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            return vpnHelper.getServerBoolValue(classWithNamespace, methodName,ref objParameters);
        }

        public string saveToBusiness(string classWithNamespace, string methodName, object[] objParameters)
        {
            VPN_HelperDB _vpnHelperDB = new VPN_HelperDB();
            return _vpnHelperDB.saveToBusiness(classWithNamespace, methodName, objParameters);
        }

        public static string getVPN_URL()
        {
            string VPNServerIpPort = string.Empty;

            #region From LocalStorage

            ConfigMast configMast = new ConfigMast();
            string LocalStorage = ConfigurationManager.AppSettings.Get("LocalStorage");
            int isCentralServer = (int)configMast.getConfigNByID("#CM644");

              if (!string.IsNullOrEmpty(LocalStorage))
              {
                  if (LocalStorage == "1" && isCentralServer == 1)
                  {
                      VPN_HelperDB vpnHelper = new VPN_HelperDB();
                      VPNServerIpPort = vpnHelper.getVPN_URL();
                  }
                  else
                  {
                      VPNServerIpPort = ConfigurationManager.AppSettings.Get("CentralURL");
                  }
              }

            #endregion
            return "net.tcp://" + VPNServerIpPort + "/ConnectionService";            
        }

        /// <summary>
        /// Keeps the text before the first colon, so "host:9000" gives "host". A value with no
        /// colon is returned whole.
        /// </summary>
        public string getVPN_ServerIP()
        {
            VPN_HelperDB vpnHelper = new VPN_HelperDB();
            string strVPNServerUrl = vpnHelper.getVPN_URL();
            return strVPNServerUrl.Split(':')[0];
        }

        public DataSet getDataForHo(string strCondi)
        {
            VPN_HelperDB vpnHelperDB = new VPN_HelperDB();
            return vpnHelperDB.getDataForHo(strCondi);
        }

        public DataSet getDataFromHo(string strCondi)
        {
            VPN_HelperDB vpnHelperDB = new VPN_HelperDB();
            return vpnHelperDB.getDataFromHo(strCondi);
        }
        /// <summary>
        /// Returns "VPN Connection not found !" when the VPN is unavailable or the check throws. A
        /// thrown error is also shown in the exception form. Otherwise it returns whatever
        /// VPN_HelperDB.checkBranch reports for the current entry date.
        /// </summary>
        public static string checkBranch()
        {
            string strStatus = "VPN Connection not found !";

            try
            {
                if (isVpnAvailable())
                {
                    VPN_HelperDB vpnHelperDB = new VPN_HelperDB();
                    strStatus = vpnHelperDB.checkBranch(BusinessHelper.getEntryDt());
                }
            }
            catch (Exception ex)
            {
                object[] objParams = { ex };                
                loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
            
            }

            return strStatus;
        }

        /// <summary>
        /// Besides answering the check, the first call starts the 300000 ms (five-minute) timer.
        /// Any caller, including checkBranch and notify registration, therefore sets periodic
        /// sending going.
        /// </summary>
        public static bool isVpnAvailable()
        {
            if (sendDataTimer == null)
            {
                sendDataTimer = new System.Timers.Timer(300000);
                sendDataTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                sendDataTimer.Enabled = true;
            }
            VPN_HelperDB vpnHelperDB = new VPN_HelperDB();
            if (vpnHelperDB.isVpnAvailable())
                return true;
            
            return false;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. The long-running work is
        /// still moved onto threads created by sendDataForHO.
        /// </summary>
        static private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            sendDataForHO();
        }

        public string getLastDateById(string strDataFromHoId)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getLastDateById(strDataFromHoId);
        }

        public void updateLastDateById(string strDataFromHoId, string strDt)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            vPN_HelperDB.updateLastDateById(strDataFromHoId, strDt);
        }
        #region Branch to Ho
        public string getHOServerDt()
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getHOServerDt();
        }
        /// <summary>
        /// Sends only when IsVPNUpdate or IsVPNNotify is on and the table named factTableName has
        /// rows. If that table is missing, the lookup throws and the error goes to the exception
        /// form. The prepared tables are merged into a new DataSet before sending. Returns false
        /// when skipped or failed, otherwise the send result.
        /// </summary>
        public bool prepareDsAndsendDataForBR(DataSet priceForBrDS, string factTableName, string factTableNameId, string notifyID)
        {
            bool retVal = false;
            try
            {
                if (Settings.companyInfo.IsVPNUpdate || Settings.companyInfo.IsVPNNotify)
                {
                    if (priceForBrDS != null && priceForBrDS.Tables.Count > 0 && priceForBrDS.Tables[factTableName].Rows.Count > 0)
                    {
                        DataSet branchDS = prepareDsForDataForBR(priceForBrDS, factTableName, factTableNameId, notifyID);

                        DataSet distDS = new DataSet();

                        distDS.Merge(branchDS);

                        retVal = sendDataForBR(distDS);
                    }
                }
            }
            catch (Exception ex)
            {
                object[] objParams = { ex };
                loadExceptionForm("WinUI.ExceptionDetail", "loadMe", objParams);
            }

            return retVal;
        }

        private bool sendDataForBR(DataSet distDS)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.sendDataForBR(distDS);
        }

        public bool updateDataForBR(DataSet priceForBrDS)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.updateDataForBR(priceForBrDS);
        }
        #endregion

        #region Ho to Branch
        /// <summary>
        /// Both methods in this region are run on the server by name, through
        /// getServerDataByNotifyID calls from branch clients.
        /// </summary>
        public DataSet getDistDataForBR(string strNotifyID, string branchPhId)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getDistDataForBR(strNotifyID, branchPhId);
        }
        public DataSet getDistDataForBrByCondi(string strCondi, string strDistLocID)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getDistDataForBRByCondi(strCondi, strDistLocID);
        }
        #endregion

        /// <summary>
        /// At a branch, meaning ActivePHID is not the head office, the server is asked to run
        /// VPN_HelperDB.getDataForBRList. At the head office the same method runs locally.
        /// isBranchDataSyncToHo below splits the same way.
        /// </summary>
        public DataSet getDataForBRList(string strNotifyID, string factTableId)
        {
            Loc locObj = new Loc();
            DataSet dsBRData = new DataSet();
            if (!locObj.isHeadOffice(Settings.companyInfo.ActivePHID))
            {
                object[] objParams = { strNotifyID, factTableId };
                dsBRData = getServerDataByNotifyID("DataAccess.VPN_HelperDB", "getDataForBRList", ref objParams);

            }
            else
            {
                VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
                dsBRData = vPN_HelperDB.getDataForBRList(strNotifyID, factTableId);
            }
            return dsBRData;
        }

        public bool isBranchDataSyncToHo(string strNotifyID, string factTableId)
        {
            Loc locObj = new Loc();
            bool isSyncCompleted = false;

            if (!locObj.isHeadOffice(Settings.companyInfo.ActivePHID))
            {
                object[] objParams = { strNotifyID, factTableId };
                isSyncCompleted = getBranchDataSyncStatus("DataAccess.VPN_HelperDB", "isDataSyncToHo", ref objParams);
            }
            else
            {
                VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
                isSyncCompleted = vPN_HelperDB.isDataSyncToHo(strNotifyID, factTableId);
            }
            return isSyncCompleted;
        }
        
        /// <summary>
        /// The server runs BusinessRules.Loc.getBranchLocations with no parameters and returns the
        /// result.
        /// </summary>
        public DataSet getBrLocListFromHO()
        {
            DataSet dsBrLocList = new DataSet();
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            dsBrLocList = vPN_HelperDB.getServerDataSet("BusinessRules.Loc", "getBranchLocations");
            return dsBrLocList;
        }

        /// <summary>
        /// The bill id is sent to the server's Inventory.InventoryHelper.getTrReceiveStatus.
        /// </summary>
        public DataSet getTrReceiveStatus(string strBillmastID)
        {
            DataSet dsBrReceive = new DataSet();

            object[] objParams = { strBillmastID };
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            dsBrReceive = vPN_HelperDB.getServerDataSet("Inventory.InventoryHelper", "getTrReceiveStatus", ref objParams);
            return dsBrReceive;
        }
        public DataSet prepareDsForDataForBR(DataSet branchDS, string factTableName, string factTableNameId, string notifyID)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.prepareDsForDataForBR(branchDS, factTableName, factTableNameId, notifyID);
        }
        public bool getDistDSByFactIdAndSendForBr(string factTableName, string strFactTableID)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getDistDSByFactIdAndSendForBr(factTableName, strFactTableID);
        }
        public DataSet getUpdateDSDataForHoByID(string strDataForHoId)
        {
            VPN_HelperDB vPN_HelperDB = new VPN_HelperDB();
            return vPN_HelperDB.getUpdateDSDataForHoByID(strDataForHoId);
        }
    }
}
