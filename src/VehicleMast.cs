/*
 * Business layer for vehicle master records: it validates a VehicleMastDS and passes it to
 * VehicleMastDB to insert, update or post in a caller-chosen entry mode, marks rows for deletion,
 * and forwards lookups unchanged. Writes run setData, then validate, then post, and failed
 * validation stops before any database call. Each operation creates its own VehicleMastDB, and
 * only insert and update store their outcome in the shared isValidated field.
 */
using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class VehicleMast
    {
        /// <summary>
        /// Holds the latest result of insert or update, covering both validation and posting; no
        /// other method reads or sets it.
        /// </summary>
        private bool isValidated = false;

        public VehicleMast()
        { }

        public bool insert(VehicleMastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                VehicleMastDB vehicleMastDB = new VehicleMastDB();
                isValidated = vehicleMastDB.post(ds, EntryEnum.NEW);
            }
            return isValidated;
        }

        /// <summary>
        /// Unlike insert and update, this returns the post result directly and leaves isValidated
        /// unchanged.
        /// </summary>
        public bool insertupdateEntryMode(VehicleMastDS ds, ErrorData errorData, EntryEnum entry)
        {
            setData(ds);
            if (validate(ds, errorData))
            {
                VehicleMastDB vehicleMastDB = new VehicleMastDB();
                return vehicleMastDB.postEntryMode(ds, entry, 1);
            }
            return false;
        }

        public bool update(VehicleMastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                VehicleMastDB vehicleMastDB = new VehicleMastDB();
                isValidated = vehicleMastDB.post(ds, EntryEnum.UPDATE);
            }
            return isValidated;
        }

        /// <summary>
        /// Skips validation, and FillDeleteFlag marks the rows using the VehicleMast table and its
        /// VehicleMastId key before posting as DELETE. An exception from either step becomes a
        /// false return, and nothing is logged to errorData.
        /// </summary>
        public bool delete(VehicleMastDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "VehicleMast", "VehicleMastId");
                VehicleMastDB vehicleMastDB = new VehicleMastDB();
                return vehicleMastDB.post(ds, EntryEnum.DELETE);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Bypasses setData and validate and posts through DataBase instead of VehicleMastDB; any
        /// exception becomes false.
        /// </summary>
        public bool postAnyWay(VehicleMastDS ds, EntryEnum entry)
        {
            try
            {
                DataBase database = new DataBase();
                database.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void setData(VehicleMastDS ds)
        {
        }

        /// <summary>
        /// Checks only the first VehicleMast row, so an empty table throws instead of returning
        /// false. A DBNull value converts to an empty string and counts as blank. Because &amp;=
        /// evaluates both operands, both checks always run, and a record missing both fields logs
        /// two errors.
        /// </summary>
        private bool validate(VehicleMastDS ds, ErrorData errorData)
        {
            bool isOk = true;
            DataRow masterRow = ds.Tables["VehicleMast"].Rows[0];
            if (masterRow["VehicleNo"].ToString() == String.Empty)
            {
                isOk &= BusinessHelper.logerror("#CMVNOBLANK", errorData);
            }
            if (masterRow["VehicleName"].ToString() == String.Empty)
            {
                isOk &= BusinessHelper.logerror("#CMVLNAMEBLANK", errorData);
            }

            return isOk;
        }

        public void fillByID(VehicleMastDS ds, string VehicleMastId)
        {
            VehicleMastDB objVehicleMastDB = new VehicleMastDB();
            objVehicleMastDB.fillByID(ds, VehicleMastId);
        }

        public DataSet getVehicleList()
        {
            VehicleMastDB objVehicleMastDB = new VehicleMastDB();
            return objVehicleMastDB.getVehicleList();
        }

        public DataSet getVehicleListByCondi(string condition)
        {
            VehicleMastDB objVehicleMastDB = new VehicleMastDB();
            return objVehicleMastDB.getVehicleListByCondi(condition);
        }

        public DataSet getentityproperty(string VehicleMastID)
        {
            VehicleMastDB objVehicleMastDB = new VehicleMastDB();
            return objVehicleMastDB.getentityproperty(VehicleMastID);
        }
    }
}
