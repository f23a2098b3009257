using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the data a branch keeps for the head office (DataForHo) and that the head office keeps
    /// for its branches (DataForBR and its rows per branch, DataForBRDet).
    /// </summary>
    public class DataForHoDB : DataBase
    {
        /// <summary>
        /// Deletes the rows already sent to the head office.
        /// </summary>
        public void deleteSyncDataForHO()
        {
            ExecuteNonQuery(null, CommandType.Text, "DELETE FROM DataForHo WHERE IsSync = 1");
        }

        /// <summary>
        /// The entry time of the last row still to be sent, empty when all are sent.
        /// </summary>
        public string getLastPendingDataForHO()
        {
            return getString("SELECT to_char(max(EDt), 'YYYY-MM-DD HH24:MI:SS') FROM DataForHo WHERE IsSync = 0");
        }

        /// <summary>
        /// Deletes the branch rows already merged by their branches, and the data left with no branch rows.
        /// </summary>
        public void deleteSyncDataForBR()
        {
            using (IDbConnection connection = GetConnection())
            {
                ExecuteNonQuery(connection, CommandType.Text, "DELETE FROM DataForBRDet WHERE IsSync = 1");
                ExecuteNonQuery(connection, CommandType.Text,
                    "DELETE FROM DataForBR WHERE NOT EXISTS (SELECT 1 FROM DataForBRDet WHERE DataForBRDet.DataForBRId = DataForBR.DataForBRId)");
            }
        }
    }
}
