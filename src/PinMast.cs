/*
 * Validates and stores PinMast records. insert, update and insertupdateEntryMode check the first
 * PinMast row and post to PinMastDB only when that check passes. delete and postAnyWay post
 * without validation and turn any exception into false. The isValidated field holds the outcome of
 * the most recent save call on the instance.
 */
using System.Data;
using Common;

namespace BusinessRules
{
    public class PinMast
    {
        /// <summary>
        /// Written by every save method, so an instance used for several saves reflects only the
        /// last one.
        /// </summary>
        private bool isValidated;

        public bool insert(PinMastDS pinMastDS, ErrorData errorData)
        {
            setData(pinMastDS, EntryEnum.Insert);
            isValidated = validate(pinMastDS, errorData, EntryEnum.Insert);
            if (isValidated)
            {
                DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
                isValidated = pinMastDB.post(pinMastDS, EntryEnum.Insert);
            }
            return isValidated;

        }

        /// <summary>
        /// Works like insert, but the caller chooses the entry mode. That mode goes both to
        /// validation and to PinMastDB.postEntryMode, together with the fixed value 1.
        /// </summary>
        public bool insertupdateEntryMode(PinMastDS pinMastDS, ErrorData errorData, EntryEnum entry)
        {
            setData(pinMastDS, entry);
            isValidated = validate(pinMastDS, errorData, entry);
            if (isValidated)
            {
                DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
                isValidated = pinMastDB.postEntryMode(pinMastDS, entry, 1);
            }
            return isValidated;

        }


        public bool update(PinMastDS pinMastDS, ErrorData errorData)
        {
            setData(pinMastDS, EntryEnum.Insert);
            isValidated = validate(pinMastDS, errorData, EntryEnum.Update);
            if (isValidated)
            {
                DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
                isValidated = pinMastDB.post(pinMastDS, EntryEnum.Update);
            }
            return isValidated;

        }

        /// <summary>
        /// FillDeleteFlag is applied to the PinMast table keyed by PinMastID before posting. Any
        /// failure returns false, and nothing is added to errorData.
        /// </summary>
        public bool delete(PinMastDS pinMastDS, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(pinMastDS, "PinMast", "PinMastID");
                DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
                isValidated = pinMastDB.post(pinMastDS, EntryEnum.Delete);
                return isValidated;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Posts through DataBase.postanyway with no validation. An exception returns false, and
        /// its details are not kept.
        /// </summary>
        public bool postAnyWay(PinMastDS pinMastDS, EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase db = new DataAccess.DataBase();
                db.postanyway(pinMastDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }


        private void setData(PinMastDS pinMastDS, EntryEnum entry)
        {
        }

        /// <summary>
        /// Checks only the first PinMast row, and only that Post is not empty; a DBNull Post reads
        /// as empty text and also fails. logerror's result is ANDed into status, so any failed
        /// check makes the result false.
        /// </summary>
        private bool validate(PinMastDS pinMastDS, ErrorData errorData, EntryEnum entry)
        {
            bool status = true;
            DataRow pinMastRow = pinMastDS.Tables["PinMast"].Rows[0];
            if (string.IsNullOrEmpty(pinMastRow["Post"].ToString()))
            {
                status &= BusinessHelper.logerror(string.Empty, "Enter Post", errorData);
            }

            return status;

        }


        public void fillByID(PinMastDS pinMastDS, string paraPinMastID)
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            pinMastDB.fillByID(pinMastDS, paraPinMastID);
        }

        public DataSet getPinMastList(string paraCondiString)
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            return pinMastDB.getPinMastList(paraCondiString);
        }

        public DataSet getEntityProperty(string paraPinMastID)
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            return pinMastDB.getEntityProperty(paraPinMastID);
        }

        public DataSet getPinAndPostList()
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            return pinMastDB.getPinAndPostList();
        }

        public DataSet getByPinMastID(string paraPinMastID)
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            return pinMastDB.getByPinMastID(paraPinMastID);
        }

        public string getDistrictIDByPinMastID(string paraPinMastID)
        {
            DataAccess.PinMastDB pinMastDB = new DataAccess.PinMastDB();
            return pinMastDB.getDistrictIDByPinMastID(paraPinMastID);
        }
    }
}
