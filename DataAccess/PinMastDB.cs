using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the PIN codes (PinMast), each with its post office and its district (PlaceMast).
    /// </summary>
    public class PinMastDB : DataBase
    {
        private const string LIST = "SELECT PinMast.*, District.PlaceName AS District FROM PinMast"
            + " LEFT JOIN PlaceMast AS District ON District.PlaceMastId = PinMast.DistrictId WHERE ";

        public void fillByID(PinMastDS ds, string pinMastID)
        {
            fill(ds, "PinMast", "SELECT * FROM PinMast WHERE PinMastId = " + quote(pinMastID), string.Empty);
        }

        /// <summary>
        /// The PIN codes of the condition with the names of their districts.
        /// </summary>
        public DataSet getPinMastList(string condiString)
        {
            return getDataSet(LIST + (string.IsNullOrEmpty(condiString) ? "1 = 1" : condiString) + " ORDER BY PinMast.PinCode, PinMast.Post");
        }

        public DataSet getByPinMastID(string pinMastID)
        {
            return getPinMastList("PinMast.PinMastId = " + quote(pinMastID));
        }

        /// <summary>
        /// Each PIN code with its post office, as "PinCode - Post" in PinAndPost.
        /// </summary>
        public DataSet getPinAndPostList()
        {
            return getDataSet("SELECT PinMastId, PinCode, Post, PinCode || ' - ' || Post AS PinAndPost FROM PinMast ORDER BY PinCode, Post");
        }

        public string getDistrictIDByPinMastID(string pinMastID)
        {
            return getString("SELECT DistrictId FROM PinMast WHERE PinMastId = " + quote(pinMastID));
        }

        public DataSet getEntityProperty(string pinMastID)
        {
            return getDataSet("SELECT Entity.* FROM PinMast JOIN Entity ON Entity.EntityId = '#PINMAST' WHERE PinMast.PinMastId = " + quote(pinMastID));
        }
    }
}
