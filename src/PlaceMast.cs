/*
 * Validates and stores place records whose Type level runs from country through state, district
 * and taluk to village, and forwards list and lookup queries to PlaceMastDB. insert and update
 * first stamp the Type level from the public placeCategory field, then require a place name, and
 * post only when that check passes. delete and postAnyWay post without validation and turn
 * exceptions into false. placeCategory must be set before insert or update, because setData reads
 * it.
 */
using System;
using System.Data;
using Common;

namespace BusinessRules
{

    public class PlaceMast
    {
        private bool isValidated;
        /// <summary>
        /// Chooses the Type level stamped on save. It is matched without regard to case, and a null
        /// value makes insert and update throw inside setData.
        /// </summary>
        public string placeCategory;

        /// <summary>
        /// BLL class of PlaceMast that hadles about the validatin and all 
        /// </summary>
        public PlaceMast()
        {
        }

        #region DB methods
        //=======================Database interraction============================
        public bool insert(PlaceMastDS ds, ErrorData errorData)
        {
            // setData runs before validate, so Type is stamped on the row even when validation
            // then fails and nothing is posted.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
                isValidated = placeMastDB.post(ds, EntryEnum.Insert);
            }
            return isValidated;
        }

        public bool update(PlaceMastDS ds, ErrorData errorData)
        {
            // Uses the same category stamping and name check as insert before posting as an
            // update.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
                isValidated = placeMastDB.post(ds, EntryEnum.Update);
            }
            return isValidated;
        }

        public bool delete(PlaceMastDS ds, ErrorData errorData)
        {
            try
            {
                // FillDeleteFlag is applied to the place table keyed by PlaceMastId before
                // posting. Any exception returns false, and errorData is not used.
                BusinessHelper.FillDeleteFlag(ds, "Placemast", "PlaceMastId");
                DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
                return placeMastDB.post(ds, EntryEnum.Delete);
            }
            catch
            {
                return false;
            }
        }

        public bool postAnyWay(PlaceMastDS ds, EntryEnum entry)
        {
            try
            {
                // Skips both setData and validate, so Type is not stamped and the name is not
                // checked.
                DataAccess.DataBase db = new DataAccess.DataBase();
                db.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void fillByID(PlaceMastDS ds, string placeMastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            placeMastDB.fillByID(ds, placeMastId);
        }

        private string getByID(string placemastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getByID(placemastId);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Levels run from 1 for COUNTRY to 5 for VILLAGE, and an empty category also gives 5. Only
        /// COUNTRY sets the parent, to #ROOT. Any other category leaves Type and the parent as they
        /// were.
        /// </summary>
        private void setData(PlaceMastDS ds)
        {
            DataRow placemastRow = ds.Tables["PlaceMast"].Rows[0];
            switch (placeCategory.ToUpper())
            {
                case "COUNTRY":
                    placemastRow["Type"] = 1;
                    placemastRow["placeParentid"] = "#ROOT";
                    break;
                case "STATE":
                    placemastRow["Type"] = 2;
                    break;
                case "DISTRICT":
                    placemastRow["Type"] = 3;
                    break;
                case "TALUK":
                    placemastRow["Type"] = 4;
                    break;
                case "VILLAGE":
                    placemastRow["Type"] = 5;
                    break;
                case "":
                    placemastRow["Type"] = 5;
                    break;
            }
        }

        private bool validate(PlaceMastDS ds, ErrorData errorData)
        {
            bool status = true;
            // Only the first row's PlaceName is checked. An empty or DBNull name logs the
            // blank-name message code and makes validation fail.
            DataRow placemastRow = ds.Tables["PlaceMast"].Rows[0];
            if (placemastRow["PlaceName"].ToString() == string.Empty)
            {
                status &= BusinessHelper.logerror("#CMPLACENAMEBLANK", errorData);
            }

            return status;
        }

        //DESC:To fetch the ID of an entry based on its place name.
        public string getIdByName(string paraName)
        {
            // Passes an empty parentId. How that affects the search is decided inside PlaceMastDB.
            return getIdByName(paraName, string.Empty);
        }

        public string getIdByName(string paraName, string parentId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getIdByName(paraName, parentId);
        }


        #endregion

        /// <summary>
        /// Each list and lookup method from here on opens a new PlaceMastDB and returns its result
        /// directly, keeping no state in this class.
        /// </summary>
        public DataSet getVillageList()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageList();
        }

        public DataSet getVillageListWithLoc()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListWithLoc();
        }

        public DataSet getTalukListByName(string strPlaceName)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukListByName(strPlaceName);
        }

        public DataSet getVillageListByName(string paraVillageName)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListByName(paraVillageName);
        }

        public DataSet getVillageListByLocId(string paralocId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListByLocId(paralocId);
        }

        public DataSet getByPlaceName(string paraVillageName)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            // Forwards to PlaceMastDB.getByVillageName, so the place name given is looked up
            // through that call.
            return placeMastDB.getByVillageName(paraVillageName);
        }

        public DataSet getVillageListByCondi(string paraCondi)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListByCondi(paraCondi);
        }

        public DataSet getVillageListByTalukID(string paraTalukID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListByTalukID(paraTalukID);
        }

        public DataSet getVillageListByID(string placeMastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageListByID(placeMastId);
        }

        public DataSet getCountryList()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getCountryList();
        }

        public DataSet getStateList()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getStateList();
        }

        public DataSet getStateListByCountryID(string paraCountryID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getStateListByCountryID(paraCountryID);
        }

        public DataSet getStateListByID(string placeMastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getStateListByID(placeMastId);
        }

        public DataSet getDistrictList()
        {
            // Passes a null filter to the filtered overload.
            return getDistrictList(null);
        }

        public DataSet getDistrictList(string filterString)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getDistrictList(filterString);
        }

        public DataSet getDistrictListByStateID(string paraStateID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getDistrictListByStateID(paraStateID);
        }

        public DataSet getDistrictListByID(string placeMastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getDistrictListByID(placeMastId);
        }

        public DataSet getTalukList()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukList();
        }

        /// <summary>
        /// Takes a state filter string rather than an ID, and passes it unchanged to PlaceMastDB.
        /// </summary>
        public DataSet getTalukListByState(string stateFilterString)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukListByState(stateFilterString);
        }

        public DataSet getTalukListByDistrictID(string paraDistID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukListByDistrictID(paraDistID);
        }

        public DataSet getTalukListByID(string placeMastId)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukListByID(placeMastId);
        }

        public DataSet getVillageTqDistList()
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageTqDistList();
        }

        public string getDistictIDByPlaceMastID(string paraPlaceMastID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getDistictIDByPlaceMastID(paraPlaceMastID);
        }

        public string getPlaceNameById(string placeMastID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getPlaceNameById(placeMastID);
        }

        /// <summary>
        /// This overload takes a village ID, unlike the parameterless getVillageList above.
        /// </summary>
        public DataSet getVillageList(string villageID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getVillageList(villageID);
        }

        public string getTalukIDByPlaceMastID(string paraPlaceMastID)
        {
            DataAccess.PlaceMastDB placeMastDB = new DataAccess.PlaceMastDB();
            return placeMastDB.getTalukIDByPlaceMastID(paraPlaceMastID);
        }
    }
}
