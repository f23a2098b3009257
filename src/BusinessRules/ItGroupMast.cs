/*
 * Validates and saves item-group records held in the first row of the "Itmast" table of an
 * ItGroupMastDS, and hands storage and lookups to DataAccess.ItGroupMastDB. insert and update
 * first copy the id into citCode, then run validate, which logs error codes into the supplied
 * ErrorData. They post only if every check passes. delete and postAnyWay skip validation and turn
 * any exception into false.
 */
using System.Windows.Forms;
using System.Data;
using Common;
 
namespace BusinessRules
{        
    public class ItGroupMast
    {
        /// <summary>
        /// Holds the outcome of the latest insert or update: first the validation result, then the
        /// post result.
        /// </summary>
        private bool isValidated;


        public ItGroupMast()
        {
        }
        
        public bool insert(ItGroupMastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
                // The post result replaces the validation result, so false can come from either
                // stage.
                isValidated = db.post(ds, EntryEnum.New);
            }
            return isValidated;
        }
        
        public bool update(ItGroupMastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
                isValidated = db.post(ds, EntryEnum.Modify);
            }
            return isValidated;
        }

       
        public bool delete(ItGroupMastDS ds, ErrorData errorData)
        {
            try
            {
                // Marks rows for deletion before posting; no validation runs.
                BusinessHelper.FillDeleteFlag(ds, "Itmast", "ItMastID");
                DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
                db.post(ds, EntryEnum.Delete);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Posts through the generic DataBase with the given entry kind, skipping setData and
        /// validate.
        /// </summary>
        public bool postAnyWay(ItGroupMastDS ds, EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase db = new DataAccess.DataBase();
                db.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void setData(ItGroupMastDS ds)
        {
            // Only the first row is used; an empty table throws here.
            DataRow dr = ds.Tables["Itmast"].Rows[0];
            dr["citCode"] = dr["itmastid"];
        }
        
        private bool validate(ItGroupMastDS ds, ErrorData errorData)
        {            
            bool isValidated = true;
            DataRow dr = ds.Tables["ItMast"].Rows[0];

            // Used for checking empty string in DataRow
            if (dr["ItName"].ToString() == string.Empty)
            {
                // The logerror result is combined with &=, so every check still runs and each
                // failure logs its own code.
                isValidated &= BusinessHelper.logerror("#CMITEMGROUPBLANK", errorData);
            }
            if (dr["ItParentId"].ToString() == string.Empty)
            {
                isValidated &= BusinessHelper.logerror("#CMITEMGROUPCODEBLANK", errorData);
            }

            // The cleaned name is looked up to get an id. A match counts as a duplicate only if it
            // belongs to another record: if the lookup returns "G5" for row "G5" there is no
            // error, but "G7" logs one.
            string str = getByName(Utility.CleanString(dr["ItName"].ToString()));
            if (str != null && str != string.Empty && str != dr["ItMastId"].ToString())
            {
                isValidated &= BusinessHelper.logerror("#CMITEMGROUPDUPLICATE", errorData);
            }

            return isValidated;
        }


        public void fillByID(ItGroupMastDS ds, string ItMastId)
        {
            DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
            db.fillByID(ds, ItMastId);
        }

        public string getByName(string itName)
        {
            DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
            return db.getByName(itName);
        }

        public DataSet getITGroupList()
        {
            DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
            return db.getITGroupList();
        }

        public DataSet getentityproperty(string itMastID)
        {
            DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
            return db.getentityproperty( itMastID);
        }

        public DataSet getITGroupListByCondi(string condition)
        {
            DataAccess.ItGroupMastDB db = new DataAccess.ItGroupMastDB();
            return db.getITGroupListByCondi(condition);
        }
    }
}
