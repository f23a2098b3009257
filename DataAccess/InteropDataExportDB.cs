using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the exports to NAV (IntExportMast: what is exported, from which table) and their maps
    /// (IntExportDet: a row a field, the NAV field it goes to).
    /// </summary>
    public class InteropDataExportDB : DataBase
    {
        public DataSet getExportMasterList()
        {
            return getDataSet("SELECT IntExportMast.* FROM IntExportMast ORDER BY Name");
        }

        public DataSet getExportMasterListByID(string exportMastID)
        {
            return getDataSet("SELECT IntExportMast.* FROM IntExportMast WHERE IntExportMastID = " + quote(exportMastID));
        }

        public DataSet getExportMapDetList(string exportMapMastID)
        {
            return getDataSet(mapOf(exportMapMastID));
        }

        public void fillByID(InteropDataExportDS ds, string exportMapMastID)
        {
            fill(ds, "IntExportDet", mapOf(exportMapMastID), string.Empty);
        }

        private static string mapOf(string exportMapMastID)
        {
            return "SELECT IntExportDet.* FROM IntExportDet WHERE IntExportMastID = " + quote(exportMapMastID) + " ORDER BY OrdNo";
        }
    }
}
