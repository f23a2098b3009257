/*
 * Wrappers over MaintenanceDB for database upkeep: reindexing, rebuilds, cleanup and listing
 * databases. Each call creates a new MaintenanceDB and runs one operation. Only cleanBackLog
 * prepares its input, building a filter string from a location id and a date.
 */
using System;
using System.Windows.Forms;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class Maintenance
    {

        public void reorganizeandreindex()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.reorganizeandreindex();
        }

        /// <summary>
        /// Each single quote in locID is doubled before it goes between quotes, so a'b becomes
        /// a''b, and the date goes through Utility.CleanDate. With locID L1 the filter reads LocId
        /// ='L1' AND Edt &lt;='cleaned date'. A null locID gives LocId =''.
        /// </summary>
        public void cleanBackLog(string locID, string edt)
        {
            string safeLocID = locID == null ? null : locID.Replace("'", "''");
            string criteria = "LocId ='" + safeLocID + "' AND Edt <='" + Utility.CleanDate(edt) + "'";
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.cleanBackLog(criteria);
        }

        public void resetCurItem()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.resetCurItem();
        }

        public void rebuildVoucher()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.rebuildVoucher();
        }

        public void rebuildInventory()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.rebuildInventory();
        }

        public void repaireDB()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.repaireDB();
        }

        public void clearUnUsedBatch()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.clearUnUsedBatch();
        }

        public void rebuildAcTree()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.rebuildAcTree();
        }


        public void rebuildAllTree()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.rebuildAllTree();
        }

        public string getDataBaseList()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            return maintenanceDB.getDataBaseList();
        }

        public void deleteDeletedRecords()
        {
            MaintenanceDB maintenanceDB = new MaintenanceDB();
            maintenanceDB.deleteDeletedRecords();
        }
    }
}
