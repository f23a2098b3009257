/*
 * Validates and saves rack records held in a RackDS, and reads racks back through
 * DataAccess.RackDB, creating a new RackDB for each call. insert and update share one path.
 * setData clears blank NoMastId values, validate rejects a name that already belongs to another
 * rack, and only then is the DataSet posted in new or edit mode. Every list method passes a filter
 * text to getRackListByCondi.
 */
using System;
using System.Data;
using Common;

namespace BusinessRules
{
    public class Rack
    {
		/// <summary>
		/// Holds the outcome of the latest insert or update. Each call overwrites it, first with
		/// the validation result and then with the post result.
		/// </summary>
		private bool isValidated;		
        public Rack()
        {
        }

        /// <summary>
        /// Returns the validation result without posting when it is false; otherwise returns what
        /// the new-mode post reports.
        /// </summary>
        public bool insert(Common.RackDS ds, Common.ErrorData errorData)
        {          
            setData(ds);
            // validate the data
            isValidated = validate(ds, errorData);

            // if validated
            if (isValidated)
            {
                DataAccess.RackDB Racks = new DataAccess.RackDB();

                //post in new mode
                isValidated = Racks.post(ds, EntryEnum.Newmode);
            }
            return isValidated;
        }

        public bool update(Common.RackDS ds, Common.ErrorData errorData)
        {
            setData(ds);
            // validate the data
            isValidated = validate(ds, errorData);

            // if validated
            if (isValidated)
            {
                DataAccess.RackDB Racks = new DataAccess.RackDB();

                //post in edit mode
                isValidated = Racks.post(ds, EntryEnum.Editmode);

            }
            return isValidated;
        }

        public void fillByID(RackDS ds, string rackID)
        {
            DataAccess.RackDB Racks = new DataAccess.RackDB();
            
            Racks.fillByID(ds, rackID);
        }

        public System.Data.DataSet getentityproperty(string rackID)
        {
            DataAccess.RackDB Racks = new DataAccess.RackDB();

            return Racks.getentityproperty(rackID);
            
        }
		
		/// <summary>
		/// Only the first Rack row is checked, so the table must hold at least one row. A match
		/// whose ID equals the row's own rackID is the row itself and passes.
		/// </summary>
		private bool validate(RackDS ds, ErrorData errorData)
		{
			bool isvalid=true;
            string RackID;
			DataRow row=ds.Tables["Rack"].Rows[0];

			RackID=getRackIDByRackName(Utility.CleanString(row["name"].ToString()));
			
			// A null or empty ID means no rack has this name, and the result stays true. Otherwise
			// the result is true AND-ed with the value logerror returns.
			if (RackID != null && RackID != string.Empty && RackID != row["rackID"].ToString())
			{
                isvalid &= BusinessHelper.logerror("#CMMKMASTNAMEDUPLICATE", errorData);
			}			
			return (isvalid);			
		}

        private void setData(RackDS ds)
        {
            for (int irow = 0; irow < ds.Tables["Rack"].Rows.Count; irow++)
            {
                DataRow row= ds.Tables["Rack"].Rows[irow];
                // Deleted rows are skipped because reading a field of a deleted DataRow throws.
                if (row.RowState != DataRowState.Deleted)
                {
                    if ((row["NoMastId"] == DBNull.Value) || (row["NoMastId"] == null) || (row["NoMastId"].ToString().Trim() == string.Empty))
                    {
                        row["NoMastId"] = DBNull.Value;
                    }
                }
            }
        }
        public DataSet getRackList(int type)
        {
            // The type is appended as text, so type 3 gives the filter "Rack.Type =3".
            return getRackListByCondi("Rack.Type =" + type);
        }

        public DataSet getRackList()
        {
            return getRackListByCondi("Rack.Type = 2");
        }

        public DataSet getRackListByCondi(string condiString)
        {
            DataAccess.RackDB Racks = new DataAccess.RackDB();

            return Racks.getRackListByCondi(condiString);
        }
        public string getRackIDByRackName(string rackName)
        {
            DataAccess.RackDB Racks = new DataAccess.RackDB();
            return Racks.getRackIDByRackName(rackName);
        }
    }
}
