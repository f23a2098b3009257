namespace DataAccess
{
    /// <summary>
    /// The SQL of the log of remote log-ins (RemoteLog).
    /// </summary>
    public class RemoteLogDB : DataBase
    {
        /// <summary>
        /// The user of the last remote log-in, or an empty string when there was none.
        /// </summary>
        public string getRemoteUserId()
        {
            return getString("SELECT UserId FROM RemoteLog ORDER BY EDt DESC, RemoteLogId DESC LIMIT 1");
        }
    }
}
