/*
 * Forwards watchdog event queries, lookups by id and verification updates to a new WatchDogDB,
 * returning its results unchanged.
 */
using System.Data;
using DataAccess;

using Common;

namespace BusinessRules
{
    public class WatchDog
    {
        public WatchDog()
        {

        }

        public DataSet getWatchDogEventByCondi(string strCondi)
        {
            WatchDogDB db = new WatchDogDB();
            return db.getWatchDogEventByCondi(strCondi);
        }

        public bool updateVerified(string strWatchDogID)
        {
            WatchDogDB db = new WatchDogDB();
            return db.updateVerified(strWatchDogID);
        }

        public DataSet getById(string strId)
        {
            WatchDogDB db = new WatchDogDB();
            return db.getById(strId);
        }
    }
}
