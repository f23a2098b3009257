using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the watch-dog events (actions logged for a supervisor to verify).
    /// </summary>
    public class WatchDogDB : DataBase
    {
        public DataSet getWatchDogEventByCondi(string strCondi)
        {
            return getDataSet("SELECT * FROM WatchDog" + (string.IsNullOrEmpty(strCondi) ? string.Empty : " WHERE " + strCondi) + " ORDER BY EDt");
        }

        /// <summary>
        /// Marks the event verified by the user of the session; false when there is no such event.
        /// </summary>
        public bool updateVerified(string strWatchDogID)
        {
            return ExecuteNonQuery(null, CommandType.Text, "UPDATE WatchDog SET Verified = 1, VerifiedBy = " + quote(Settings.userInfo.userId)
                + ", VerifiedDt = now() WHERE WatchDogID = " + quote(strWatchDogID)) > 0;
        }

        public DataSet getById(string strId)
        {
            return getDataSet("SELECT * FROM WatchDog WHERE WatchDogID = " + quote(strId));
        }
    }
}
