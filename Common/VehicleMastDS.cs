namespace Common
{
    /// <summary>
    /// The vehicles: number and name.
    /// </summary>
    public class VehicleMastDS : TypedDataSet
    {
        public VehicleMastDS()
        {
            addTable("VehicleMast", "VehicleMastId", "VehicleNo", "VehicleName", "T", "MId");
        }
    }
}
