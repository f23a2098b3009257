/*
 * Reads vehicles from VehicleMast: one vehicle by ID into a VehicleMastDS, lists sorted by
 * VehicleNo, or the #VEHICLEMAST Entity row for a vehicle.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the vehicles (VehicleMast).
    /// </summary>
    public class VehicleMastDB : DataBase
    {
        public void fillByID(VehicleMastDS ds, string vehicleMastID)
        {
            fill(ds, "VehicleMast", "SELECT * FROM VehicleMast WHERE VehicleMastId = " + quote(vehicleMastID), string.Empty);
        }

        public DataSet getVehicleList()
        {
            // The condition 1 = 1 is always true, so the shared query returns every vehicle.
            return getVehicleListByCondi("1 = 1");
        }

        public DataSet getVehicleListByCondi(string condition)
        {
            return getDataSet("SELECT VehicleMast.* FROM VehicleMast WHERE " + condition + " ORDER BY VehicleMast.VehicleNo");
        }

        public DataSet getentityproperty(string vehicleMastID)
        {
            // The join matches the fixed #VEHICLEMAST entity and not a vehicle column, so entity
            // rows come back only when the vehicle exists.
            return getDataSet("SELECT Entity.* FROM VehicleMast JOIN Entity ON Entity.EntityId = '#VEHICLEMAST' WHERE VehicleMast.VehicleMastId = " + quote(vehicleMastID));
        }
    }
}
