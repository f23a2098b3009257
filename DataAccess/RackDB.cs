using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the racks.
    /// </summary>
    public class RackDB : DataBase
    {
        public void fillByID(RackDS ds, string rackID)
        {
            fill(ds, "Rack", "SELECT * FROM Rack WHERE RackId = " + quote(rackID), string.Empty);
        }

        public DataSet getRackListByCondi(string condition)
        {
            return getDataSet("SELECT Rack.* FROM Rack WHERE " + condition + " ORDER BY Rack.Name");
        }

        /// <summary>
        /// The id of the rack of this name, or an empty string.
        /// </summary>
        public string getRackIDByRackName(string rackName)
        {
            return getString("SELECT RackId FROM Rack WHERE upper(Name) = upper(" + quote(rackName) + ")");
        }

        public DataSet getentityproperty(string rackID)
        {
            return getDataSet("SELECT Entity.* FROM Rack JOIN Entity ON Entity.EntityId = '#RACK' WHERE Rack.RackId = " + quote(rackID));
        }
    }
}
