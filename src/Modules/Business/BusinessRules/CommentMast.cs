/*
 * Business layer for CommentMastDS. insert, update and insertupdateEntryMode run the empty setData
 * and the always-true validate, then post through a new CommentMastDB. delete passes the dataset
 * through BusinessHelper.FillDeleteFlag before posting. Reads (fillByID, getentityproperty,
 * getCommentList) forward directly to CommentMastDB.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for CommentMastMaster.
	/// </summary>
	public class CommentMast
	{
		/// <summary>
		/// Result of the latest insert or update on this instance, overwritten on each call.
		/// </summary>
		private bool isValidated;
		public CommentMast(){}

		#region public functions
		public  bool insert(CommentMastDS commentMastDS, ErrorData errorData)
		{
			setData(commentMastDS, EntryEnum.NEW);
			isValidated = validate(commentMastDS, errorData, EntryEnum.NEW);
			
			if (isValidated) 
			{
				CommentMastDB commentMastDB = new CommentMastDB();
				isValidated = commentMastDB.post(commentMastDS, EntryEnum.NEW);
			}
			return isValidated;
		}

		/// <summary>
		/// The entry mode comes from the caller instead of being fixed, and postEntryMode receives
		/// the constant 1 as its third argument.
		/// </summary>
		public  bool insertupdateEntryMode(CommentMastDS commentMastDS, ErrorData errorData, Common.EntryEnum entry)
		{
			setData(commentMastDS, entry);
			isValidated = validate(commentMastDS, errorData, entry);
			
			if (isValidated) 
			{
				CommentMastDB commentMastDB = new CommentMastDB();
				isValidated = commentMastDB.postEntryMode(commentMastDS, entry, 1);
			}
			return isValidated;
		}

		public  bool update(CommentMastDS commentMastDS, ErrorData errorData)
		{
			setData(commentMastDS, EntryEnum.MODIFY);
			isValidated = validate(commentMastDS, errorData, EntryEnum.MODIFY);
			
			if (isValidated) 
			{
				CommentMastDB commentMastDB    = new CommentMastDB();
				isValidated      = commentMastDB.post(commentMastDS, EntryEnum.MODIFY);
			}
			return isValidated;
		}


		public bool delete(CommentMastDS commentMastDS, ErrorData errorData)
		{
			try
			{
				// Uses table CommentMast keyed by CommentMastId; here delete returns post's own
				// result, and any exception becomes false.
				BusinessHelper.FillDeleteFlag(commentMastDS, "CommentMast", "CommentMastId");
				CommentMastDB commentMastDB    = new CommentMastDB();
				return commentMastDB.post(commentMastDS, EntryEnum.DELETE);
			}
			catch
			{
				return false;
			}
		}

		public bool postAnyWay(CommentMastDS commentMastDS, EntryEnum entry)
		{
			try
			{
				DataBase dataBase   = new DataBase();
				// Goes through the generic DataBase layer and skips setData and validate entirely.
				dataBase.postanyway(commentMastDS, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		#endregion

		#region fill details

		public void fillByID(CommentMastDS commentMastDS, string commentMastId)
		{
			CommentMastDB commentMastDB    = new CommentMastDB();
			commentMastDB.fillByID(commentMastDS,commentMastId);
		}

		#endregion

		#region private functions

		private void setData(CommentMastDS commentMastDS, EntryEnum entry)
		{
	
		}

		private bool validate(CommentMastDS commentMastDS, ErrorData errorData, EntryEnum entry)
		{
			// Always passes, so errorData is never filled by this class.
			return true;		
		}

		#endregion
		
		#region Entity property rule

		public DataSet getentityproperty(string commentMastId)
		{
			CommentMastDB  commentMastDB   = new CommentMastDB();
			return    commentMastDB.getentityproperty(commentMastId);
		}

		#endregion

		#region Get CommentMast By FactTableId

		/// <summary>
		/// Selects by fact table id, not by CommentMastId.
		/// </summary>
		public DataSet getCommentList(string factTableId)
		{
			CommentMastDB commentMastDB    = new CommentMastDB();
			return commentMastDB.getCommentList(factTableId);
		}

		#endregion
	}
}
