/*
 * Returns the remote user ID from RemoteLogDB, creating a new data object on each call.
 */
using DataAccess;

namespace BusinessRules
{
    public class RemoteLog
    {
        public string getRemoteUserId()
        {
            RemoteLogDB objRemoteLogDB = new RemoteLogDB();
            return objRemoteLogDB.getRemoteUserId();
        }


    }
}
