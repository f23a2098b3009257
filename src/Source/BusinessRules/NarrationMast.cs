/*
 * Business layer for narration records, passing NarrationMastDS datasets and filter strings to
 * NarrationMastDB. Insert, update and the entry-mode save each call setData and validate before
 * posting. Both of those are empty, so validation always passes and each save's result is exactly
 * what the post returns. delete and postAnyWay turn any exception into false.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DataAccess; //THIS IS DataAccess
using Common;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for NarrationMast.
	/// </summary>
	public class NarrationMast
	{
		public NarrationMast()
		{
		}

		#region  Insert / Update / Delete / Fill / Validations / Fetch

		/// <summary>
		/// Overwritten by each save with the post result, which is also what the save returns.
		/// </summary>
		private bool isValidated = false;

		// Insert the NarrationMast
		public bool insert(NarrationMastDS narrationMastDS, ErrorData  errorData)
		{
			this.setData(narrationMastDS, EntryEnum.CREATE);
			isValidated = this.validate(narrationMastDS, errorData, EntryEnum.CREATE);
			if(isValidated)
			{
				NarrationMastDB oNarrationMastDB = new NarrationMastDB();
				isValidated = oNarrationMastDB.post(narrationMastDS,EntryEnum.CREATE);
			}
			return isValidated;
		}

		// Insert the NarrationMast
		public bool insertupdateEntryMode(NarrationMastDS narrationMastDS, ErrorData  errorData, EntryEnum entry, int tStatus)
		{
			// Unlike insert and update, this posts through postEntryMode with the caller's entry
			// mode and tStatus.
			this.setData(narrationMastDS, entry);
			isValidated = this.validate(narrationMastDS, errorData, entry);
			if(isValidated)
			{
				NarrationMastDB oNarrationMastDB = new NarrationMastDB();
				isValidated = oNarrationMastDB.postEntryMode(narrationMastDS,entry, tStatus);
			}
			return isValidated;
		}

		// Insert the NarrationMast
		public bool insertupdateEntryMode(NarrationMastDS narrationMastDS, ErrorData  errorData, EntryEnum entry)
		{
			// Defaults tStatus to 1.
			return this.insertupdateEntryMode(narrationMastDS, errorData, entry, 1);
		}
		
		// Update the NarrationMast
		public bool update(NarrationMastDS narrationMastDS, ErrorData  errorData)
		{
			// setData has an empty body, so the entry value passed to it has no effect on the
			// dataset.
			this.setData(narrationMastDS, EntryEnum.CREATE);
			isValidated = this.validate(narrationMastDS, errorData, EntryEnum.MODIFY);
			if(isValidated)
			{
				NarrationMastDB oNarrationMastDB = new NarrationMastDB();
				isValidated = oNarrationMastDB.post(narrationMastDS,EntryEnum.MODIFY);
			}
			return isValidated;
		}

		//Delete the NarrationMast
		public bool delete(NarrationMastDS narrationMastDS, ErrorData errorData)
		{
			try
			{
				// The delete flag is filled on NarrationMast by NarrationMastId before the DELETE
				// post; the post's return value is ignored.
				BusinessHelper.FillDeleteFlag(narrationMastDS,"NarrationMast","NarrationMastId");
				NarrationMastDB oNarrationMastDB = new NarrationMastDB();
				oNarrationMastDB.post(narrationMastDS,EntryEnum.DELETE);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool postAnyWay(NarrationMastDS narrationMastDS, EntryEnum entry)
		{
			try
			{
				DataBase oDB = new DataBase();
				// Posts without setData or validate; any exception becomes false.
				oDB.postanyway(narrationMastDS, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}

		//Set the Data
		private void setData(NarrationMastDS narrationMastDS, EntryEnum entry)
		{
		}

		// Validate the Datasets
		private bool validate(NarrationMastDS narrationMastDS, ErrorData  errorData, EntryEnum entry)
		{
			// No checks are made, so every save goes straight to the post.
			return true;
		}
		
		// Fill the NarrationMast
		public void fillByID(NarrationMastDS narrationMastDS, string narrationMastId)
		{
			NarrationMastDB oNarrationMastDB = new NarrationMastDB();
			oNarrationMastDB.fillByID(narrationMastDS,narrationMastId);
		}

		// Fetch the Entity Properties
		public DataSet getentityproperty(string narrationMastId)
		{
			NarrationMastDB oNarrationMastDB = new NarrationMastDB();
			return oNarrationMastDB.getentityproperty(narrationMastId);
		}

		// Fetch the Narration
		public DataSet getNarrationMastList(string filterCondiString)
		{
			NarrationMastDB oNarrationMastDB = new NarrationMastDB();
			return oNarrationMastDB.getNarrationMastList(filterCondiString);
		}

		// Fetch the Narration
		public DataSet getNarration(string filterCondiString)
		{
			NarrationMastDB oNarrationMastDB = new NarrationMastDB();
			return oNarrationMastDB.getNarration(filterCondiString);
		}
		#endregion

	}
}
