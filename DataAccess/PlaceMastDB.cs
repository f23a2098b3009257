using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the places (PlaceMast) by Type: 1 country, 2 state, 3 district, 4 taluk, 5 village,
    /// each under its parent (PlaceParentId). The view Village gives a village with its taluk, district,
    /// state and country.
    /// </summary>
    public class PlaceMastDB : DataBase
    {
        private const int COUNTRY = 1, STATE = 2, DISTRICT = 3, TALUK = 4, VILLAGE = 5;
        private const string ORDER = " ORDER BY PlaceMast.PlaceName";

        /// <summary>
        /// The places of the type and of the condition, when there is one.
        /// </summary>
        private DataSet getList(int type, string condition)
        {
            return getDataSet("SELECT PlaceMast.* FROM PlaceMast WHERE PlaceMast.Type = " + type
                + (string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")") + ORDER);
        }

        private static string byID(string placeMastID)
        {
            return "PlaceMast.PlaceMastId = " + quote(placeMastID);
        }

        private static string byParent(string parentID)
        {
            return "PlaceMast.PlaceParentId = " + quote(parentID);
        }

        private static string nameStarts(string name)
        {
            return "PlaceMast.PlaceName ILIKE " + quote(name + "%");
        }

        /// <summary>
        /// The id of the place of the type that the place is, or lies in.
        /// </summary>
        private string getAncestorID(string placeMastID, int type)
        {
            return getString("WITH RECURSIVE Up AS (SELECT PlaceMastId, PlaceParentId, Type FROM PlaceMast WHERE " + byID(placeMastID)
                + " UNION ALL SELECT PlaceMast.PlaceMastId, PlaceMast.PlaceParentId, PlaceMast.Type FROM PlaceMast JOIN Up ON PlaceMast.PlaceMastId = Up.PlaceParentId)"
                + " SELECT PlaceMastId FROM Up WHERE Type = " + type);
        }

        public void fillByID(PlaceMastDS ds, string placeMastID)
        {
            fill(ds, "PlaceMast", "SELECT * FROM PlaceMast WHERE " + byID(placeMastID), string.Empty);
        }

        /// <summary>
        /// The id of the place, or an empty string when there is none.
        /// </summary>
        public string getByID(string placeMastID)
        {
            return getString("SELECT PlaceMastId FROM PlaceMast WHERE " + byID(placeMastID));
        }

        /// <summary>
        /// The id of the place of this name (under the parent, when one is given), or an empty string.
        /// </summary>
        public string getIdByName(string name, string parentID)
        {
            return getString("SELECT PlaceMastId FROM PlaceMast WHERE upper(PlaceName) = upper(" + quote(name) + ")"
                + (string.IsNullOrEmpty(parentID) ? string.Empty : " AND " + byParent(parentID)) + " ORDER BY PlaceMastId");
        }

        public string getPlaceNameById(string placeMastID)
        {
            return getString("SELECT PlaceName FROM PlaceMast WHERE " + byID(placeMastID));
        }

        /// <summary>
        /// The places of any type of this name.
        /// </summary>
        public DataSet getByVillageName(string name)
        {
            return getDataSet("SELECT PlaceMast.* FROM PlaceMast WHERE upper(PlaceMast.PlaceName) = upper(" + quote(name) + ")" + ORDER);
        }

        public DataSet getCountryList()
        {
            return getList(COUNTRY, null);
        }

        public DataSet getStateList()
        {
            return getList(STATE, null);
        }

        public DataSet getStateListByCountryID(string countryID)
        {
            return getList(STATE, byParent(countryID));
        }

        public DataSet getStateListByID(string placeMastID)
        {
            return getList(STATE, byID(placeMastID));
        }

        public DataSet getDistrictList(string filterString)
        {
            return getList(DISTRICT, filterString);
        }

        public DataSet getDistrictListByStateID(string stateID)
        {
            return getList(DISTRICT, byParent(stateID));
        }

        public DataSet getDistrictListByID(string placeMastID)
        {
            return getList(DISTRICT, byID(placeMastID));
        }

        public DataSet getTalukList()
        {
            return getList(TALUK, null);
        }

        /// <summary>
        /// The taluks of the filter, which may name StateId, the state of a taluk's district.
        /// </summary>
        public DataSet getTalukListByState(string stateFilterString)
        {
            return getDataSet("SELECT * FROM (SELECT PlaceMast.*, District.PlaceParentId AS StateId FROM PlaceMast"
                + " LEFT JOIN PlaceMast AS District ON District.PlaceMastId = PlaceMast.PlaceParentId WHERE PlaceMast.Type = " + TALUK + ") AS PlaceMast"
                + (string.IsNullOrEmpty(stateFilterString) ? string.Empty : " WHERE " + stateFilterString) + ORDER);
        }

        public DataSet getTalukListByDistrictID(string districtID)
        {
            return getList(TALUK, byParent(districtID));
        }

        public DataSet getTalukListByID(string placeMastID)
        {
            return getList(TALUK, byID(placeMastID));
        }

        public DataSet getTalukListByName(string name)
        {
            return getList(TALUK, nameStarts(name));
        }

        public DataSet getVillageList()
        {
            return getList(VILLAGE, null);
        }

        public DataSet getVillageList(string villageID)
        {
            return getVillageListByID(villageID);
        }

        public DataSet getVillageListByID(string placeMastID)
        {
            return getList(VILLAGE, byID(placeMastID));
        }

        public DataSet getVillageListByTalukID(string talukID)
        {
            return getList(VILLAGE, byParent(talukID));
        }

        public DataSet getVillageListByName(string name)
        {
            return getList(VILLAGE, nameStarts(name));
        }

        public DataSet getVillageListByLocId(string locID)
        {
            return getList(VILLAGE, "PlaceMast.LocId = " + quote(locID));
        }

        public DataSet getVillageListByCondi(string condition)
        {
            return getList(VILLAGE, condition);
        }

        /// <summary>
        /// The villages with the name of their location (LocName).
        /// </summary>
        public DataSet getVillageListWithLoc()
        {
            return getDataSet("SELECT PlaceMast.*, LocSec.Name AS LocName FROM PlaceMast LEFT JOIN LocSec ON LocSec.LocSecId = PlaceMast.LocId"
                + " WHERE PlaceMast.Type = " + VILLAGE + ORDER);
        }

        /// <summary>
        /// The villages with their taluks, districts, states and countries.
        /// </summary>
        public DataSet getVillageTqDistList()
        {
            return getDataSet("SELECT Village.* FROM Village ORDER BY Village.PlaceName");
        }

        public string getDistictIDByPlaceMastID(string placeMastID)
        {
            return getAncestorID(placeMastID, DISTRICT);
        }

        public string getTalukIDByPlaceMastID(string placeMastID)
        {
            return getAncestorID(placeMastID, TALUK);
        }
    }
}
