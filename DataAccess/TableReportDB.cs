using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the tables that reports are drawn from (GQTblMast) and their fields (GQField).
    /// </summary>
    public class TableReportDB : DataBase
    {
        public void fillByID(TableReportDS ds, string gqTblMastID)
        {
            fill(ds, "GQTblMast", "SELECT * FROM GQTblMast WHERE GQTblMastID = " + quote(gqTblMastID), string.Empty);
            fill(ds, "GQField", "SELECT * FROM GQField WHERE GQTblMastID = " + quote(gqTblMastID) + " ORDER BY OrdNo", string.Empty);
        }

        public DataSet getTblMastList()
        {
            return getDataSet("SELECT GQTblMast.* FROM GQTblMast ORDER BY TableName");
        }

        public DataSet getTblMastList(int T)
        {
            return getDataSet("SELECT GQTblMast.* FROM GQTblMast WHERE isnull(T, 0) = " + T + " ORDER BY TableName");
        }

        /// <summary>
        /// The report types: the entries of the general master #GQRPTTYPE.
        /// </summary>
        public DataTable getRptTypeList()
        {
            return getDataSet("SELECT AllMastId, Name FROM Allmast WHERE Type = 2 AND EntityId = '#GQRPTTYPE' ORDER BY OrdNo, Name").Tables[0];
        }

        /// <summary>
        /// The control types of the report fields: the entries of the general master #GQCTRLTYPE.
        /// </summary>
        public DataTable getRptCrltTypeList()
        {
            return getDataSet("SELECT AllMastId, Name FROM Allmast WHERE Type = 2 AND EntityId = '#GQCTRLTYPE' ORDER BY OrdNo, Name").Tables[0];
        }

        public string getByName(string tableName)
        {
            return getString("SELECT GQTblMastID FROM GQTblMast WHERE TableName = " + quote(tableName));
        }

        public DataSet getentityproperty(string gqTblMastID)
        {
            return getDataSet("SELECT GQTblMast.* FROM GQTblMast WHERE GQTblMastID = " + quote(gqTblMastID));
        }

        public DataSet getRecordByTableName(string tableName, string condition, string columns, string order)
        {
            return getDataSet("SELECT " + (string.IsNullOrEmpty(columns) ? "*" : columns) + " FROM " + tableName
                + (string.IsNullOrEmpty(condition) ? string.Empty : " WHERE " + condition)
                + (string.IsNullOrEmpty(order) ? string.Empty : " ORDER BY " + order));
        }

        /// <summary>
        /// The fields of a table that have a default value.
        /// </summary>
        public DataSet getGqFieldDefautDataList(string gqTblMastID)
        {
            return getDataSet("SELECT GQField.* FROM GQField WHERE GQTblMastID = " + quote(gqTblMastID)
                + " AND isnull(DefaultData, '') <> '' ORDER BY OrdNo");
        }
    }
}
