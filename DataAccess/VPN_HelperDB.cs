using System;
using System.Configuration;
using System.Data;
using System.IO;
using Common;
using VPNConnectionService;

namespace DataAccess
{
    /// <summary>
    /// The head-office sync: named methods run at the head office (the service at CentralURL of the
    /// config), the data a branch keeps for the head office (DataForHO), the dates of its pulls
    /// (DataFromHO), and the data the head office distributes to branches (DataForBR, a row a branch in
    /// DataForBRDet). A DataSet is kept in byteData as its XML with schema.
    /// </summary>
    public class VPN_HelperDB : DataBase
    {
        private static string toXml(DataSet ds)
        {
            StringWriter writer = new StringWriter();
            ds.WriteXml(writer, XmlWriteMode.WriteSchema);
            return writer.ToString();
        }

        private static DataSet fromXml(string xml)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xml), XmlReadMode.ReadSchema);
            return ds;
        }

        #region Server calls

        private object callServer(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return ConnectionClient.Run(getVPN_URL(), classWithNamespace, methodName, ref objParameters);
        }

        private object callServer(string classWithNamespace, string methodName, params object[] objParameters)
        {
            return callServer(classWithNamespace, methodName, ref objParameters);
        }

        public DataSet getDataSetFromHO(string classWithNamespace, string methodName, object[] objParameters)
        {
            return (DataSet)callServer(classWithNamespace, methodName, ref objParameters);
        }

        public void fillServerData(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            callServer(classWithNamespace, methodName, ref objParameters);
        }

        /// <summary>
        /// False when the call fails or the method returns false.
        /// </summary>
        public bool fillServerDataWithStatus(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            try
            {
                object value = callServer(classWithNamespace, methodName, ref objParameters);
                return !(value is bool) || (bool)value;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataSet getServerDataByNotifyID(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return (DataSet)callServer(classWithNamespace, methodName, ref objParameters);
        }

        public DataSet getServerDataSet(string classWithNamespace, string methodName)
        {
            return (DataSet)callServer(classWithNamespace, methodName);
        }

        public DataSet getServerDataSet(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return (DataSet)callServer(classWithNamespace, methodName, ref objParameters);
        }

        public bool getBranchDataSyncStatus(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToBoolean(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public int getServerIntValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToInt32(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public string getServerStringValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToString(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public DateTime getServerDateTime(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToDateTime(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public double getServerDoubleValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToDouble(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public decimal getServerDecimalValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToDecimal(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public bool getServerBoolValue(string classWithNamespace, string methodName, ref object[] objParameters)
        {
            return Convert.ToBoolean(callServer(classWithNamespace, methodName, ref objParameters));
        }

        public string saveToBusiness(string classWithNamespace, string methodName, object[] objParameters)
        {
            return Convert.ToString(callServer(classWithNamespace, methodName, ref objParameters));
        }

        /// <summary>
        /// The date and time of the head-office database, as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public string getHOServerDt()
        {
            return ((DateTime)callServer("DataAccess.DataBase", "GetEntrydt")).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Whether the head office answers.
        /// </summary>
        public bool isVpnAvailable()
        {
            try
            {
                getHOServerDt();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The head office's host:port, from CentralURL of the config.
        /// </summary>
        public string getVPN_URL()
        {
            return ConfigurationManager.AppSettings.Get("CentralURL");
        }

        /// <summary>
        /// The host:port of the head office's notify service, from NotifyURL of the config.
        /// </summary>
        public string getNotify_URL()
        {
            return ConfigurationManager.AppSettings.Get("NotifyURL");
        }

        #endregion

        #region Branch to head office (DataForHO, DataFromHO)

        public bool getDataForHOandUpdate()
        {
            return sendDataForHO(0);
        }

        public bool getDataPForHOandUpdate()
        {
            return sendDataForHO(1);
        }

        /// <summary>
        /// Sends the oldest unsent DataForHO row of the priority to the head office, which merges it
        /// into its database, and marks it sent; false when none is left.
        /// </summary>
        private bool sendDataForHO(int priority)
        {
            string strDataForHoId = getString("SELECT DataForHoId FROM DataForHO WHERE isnull(IsSync, 0) = 0 AND isnull(Priority, 0) = " + priority + " ORDER BY Edt, DataForHoId LIMIT 1");
            if (strDataForHoId == string.Empty)
            {
                return false;
            }
            if (!Convert.ToBoolean(callServer("DataAccess.VPN_HelperDB", "MergeDistData", getUpdateDSDataForHoByID(strDataForHoId))))
            {
                return false;
            }
            execute("UPDATE DataForHO SET IsSync = 1, SyncDt = localtimestamp WHERE DataForHoId = " + quote(strDataForHoId));
            return true;
        }

        public DataSet getUpdateDSDataForHoByID(string strDataForHoId)
        {
            return fromXml(getString("SELECT byteData FROM DataForHO WHERE DataForHoId = " + quote(strDataForHoId)));
        }

        public DataSet getDataForHo(string strCondi)
        {
            return getDataSet("SELECT DataForHO.* FROM DataForHO WHERE " + strCondi + " ORDER BY Edt");
        }

        public DataSet getDataFromHo(string strCondi)
        {
            return getDataSet("SELECT DataFromHO.* FROM DataFromHO WHERE " + strCondi);
        }

        /// <summary>
        /// The unsent entries up to the entry date, as a line of status.
        /// </summary>
        public string checkBranch(DateTime entryDt)
        {
            string pending = getString("SELECT count(*) FROM DataForHO WHERE isnull(IsSync, 0) = 0 AND Edt <= " + quote(entryDt.ToString("yyyy-MM-dd HH:mm:ss.ffffff")));
            return pending == "0" ? "Branch is in sync with head office" : pending + " entries not yet sent to head office";
        }

        public string getLastDateById(string strDataFromHoId)
        {
            return getString("SELECT LastDt FROM DataFromHO WHERE DataFromHoId = " + quote(strDataFromHoId));
        }

        public void updateLastDateById(string strDataFromHoId, string strDt)
        {
            execute("INSERT INTO DataFromHO (DataFromHoId, LastDt) VALUES (" + quote(strDataFromHoId) + ", " + quote(strDt) + ") ON CONFLICT (DataFromHoId) DO UPDATE SET LastDt = excluded.LastDt");
        }

        #endregion

        #region Head office to branches (DataForBR, DataForBRDet)

        /// <summary>
        /// The DataForBR row of the data (its fact table and the id in its first row) and a DataForBRDet
        /// row for each branch location, to be posted at the head office.
        /// </summary>
        public DataSet prepareDsForDataForBR(DataSet branchDS, string factTableName, string factTableNameId, string notifyID)
        {
            DataSet distDS = new DataSet();
            fill(distDS, "DataForBR", "SELECT * FROM DataForBR WHERE 1 = 0", string.Empty);
            fill(distDS, "DataForBRDet", "SELECT * FROM DataForBRDet WHERE 1 = 0", string.Empty);
            DataRow dataForBR = distDS.Tables["DataForBR"].NewRow();
            dataForBR["DataForBRId"] = NewPrimaryID("DataForBR");
            dataForBR["NotifyId"] = notifyID;
            dataForBR["FactTableName"] = factTableName;
            dataForBR["FactTableId"] = branchDS.Tables[factTableName].Rows[0][factTableNameId].ToString();
            dataForBR["byteData"] = toXml(branchDS);
            dataForBR["Edt"] = GetEntrydt();
            distDS.Tables["DataForBR"].Rows.Add(dataForBR);
            foreach (DataRow branch in getDataSet("SELECT LocSecId FROM LocSec WHERE IsLoc = 1 AND isnull(IsHO, 0) = 0").Tables[0].Rows)
            {
                DataRow det = distDS.Tables["DataForBRDet"].NewRow();
                det["DataForBRDetId"] = NewPrimaryID("DataForBRDet");
                det["DataForBRId"] = dataForBR["DataForBRId"];
                det["BranchPhId"] = branch["LocSecId"];
                det["IsSync"] = 0;
                distDS.Tables["DataForBRDet"].Rows.Add(det);
            }
            return distDS;
        }

        /// <summary>
        /// Posts the distribution at the head office.
        /// </summary>
        public bool sendDataForBR(DataSet distDS)
        {
            return Convert.ToBoolean(callServer("DataAccess.VPN_HelperDB", "updateDataForBR", distDS));
        }

        public bool updateDataForBR(DataSet priceForBrDS)
        {
            return post(priceForBrDS, EntryEnum.Save);
        }

        /// <summary>
        /// Sends again the distributions of the fact, as not yet merged by any branch; false when there is none.
        /// </summary>
        public bool getDistDSByFactIdAndSendForBr(string factTableName, string strFactTableID)
        {
            string condi = "FactTableName = " + quote(factTableName) + " AND FactTableId = " + quote(strFactTableID);
            DataSet distDS = new DataSet();
            fill(distDS, "DataForBR", "SELECT * FROM DataForBR WHERE " + condi, string.Empty);
            fill(distDS, "DataForBRDet", "SELECT * FROM DataForBRDet WHERE DataForBRId IN (SELECT DataForBRId FROM DataForBR WHERE " + condi + ")", string.Empty);
            if (distDS.Tables["DataForBR"].Rows.Count == 0)
            {
                return false;
            }
            foreach (DataTable table in distDS.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                }
            }
            foreach (DataRow det in distDS.Tables["DataForBRDet"].Rows)
            {
                det["IsSync"] = 0;
                det["SyncDt"] = DBNull.Value;
            }
            return sendDataForBR(distDS);
        }

        private DataSet getDistData(string strCondi, string branchPhId)
        {
            return getDataSet("SELECT DataForBRDet.DataForBRDetId, DataForBRDet.DataForBRId, DataForBRDet.BranchPhId, DataForBR.NotifyId, DataForBR.FactTableName, DataForBR.FactTableId,"
                + " convert_to(DataForBR.byteData, 'UTF8') AS byteData FROM DataForBR JOIN DataForBRDet ON DataForBRDet.DataForBRId = DataForBR.DataForBRId"
                + " WHERE isnull(DataForBRDet.IsSync, 0) = 0 AND DataForBRDet.BranchPhId = " + quote(branchPhId) + " AND " + strCondi + " ORDER BY DataForBR.Edt, DataForBR.DataForBRId");
        }

        /// <summary>
        /// What the head office distributes for the notify id and the branch and the branch has not merged yet:
        /// DataForBRDetId and byteData (the DataSet's XML as bytes) a row.
        /// </summary>
        public DataSet getDistDataForBR(string strNotifyID, string branchPhId)
        {
            return getDistData("DataForBR.NotifyId = " + quote(strNotifyID), branchPhId);
        }

        public DataSet getDistDataForBRByCondi(string strCondi, string strDistLocID)
        {
            return getDistData(strCondi, strDistLocID);
        }

        /// <summary>
        /// Marks a branch's row merged.
        /// </summary>
        public bool setSyncStatusById(string strDataForBrDetId)
        {
            return execute("UPDATE DataForBRDet SET IsSync = 1, SyncDt = localtimestamp WHERE DataForBRDetId = " + quote(strDataForBrDetId)) > 0;
        }

        /// <summary>
        /// Writes every row of the distributed DataSet, new or existing.
        /// </summary>
        public bool MergeDistData(DataSet distDS)
        {
            MergeMasterData(distDS);
            return true;
        }

        /// <summary>
        /// The branches a distribution of the fact went to, with their merge status (IsSync, SyncDt).
        /// </summary>
        public DataSet getDataForBRList(string strNotifyID, string factTableId)
        {
            return getDataSet("SELECT DataForBRDet.*, LocSec.Name AS BranchName, DataForBR.NotifyId, DataForBR.FactTableName, DataForBR.FactTableId, DataForBR.Edt"
                + " FROM DataForBR JOIN DataForBRDet ON DataForBRDet.DataForBRId = DataForBR.DataForBRId LEFT JOIN LocSec ON LocSec.LocSecId = DataForBRDet.BranchPhId"
                + " WHERE DataForBR.NotifyId = " + quote(strNotifyID) + " AND DataForBR.FactTableId = " + quote(factTableId) + " ORDER BY DataForBR.Edt, LocSec.Name");
        }

        /// <summary>
        /// Whether the distribution of the fact has reached the head office.
        /// </summary>
        public bool isDataSyncToHo(string strNotifyID, string factTableId)
        {
            return getString("SELECT count(*) FROM DataForBR WHERE NotifyId = " + quote(strNotifyID) + " AND FactTableId = " + quote(factTableId)) != "0";
        }

        #endregion
    }
}
