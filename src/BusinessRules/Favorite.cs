/*
 * Saves a user's favorites through FavoriteDB. Insert and update first stamp each live favorite
 * row with the logged-in user's id, then drop rows with no favorite id, then post. The remaining
 * methods forward lookups to a new FavoriteDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Common;
using System.Windows.Forms;
using DataAccess;
using SmUtils;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for Favorite.
	/// </summary>
	public class Favorite
	{
		/// <summary>
		/// Holds the outcome of the latest insert or update.
		/// </summary>
		bool isValidated;

		public Favorite()
		{
		}
		public bool insert(DataSet favoriteDS, ErrorData errorData, string mid)
		{
			setData(favoriteDS,mid);
			isValidated = validate(favoriteDS, errorData);
			if(isValidated)
			{
				FavoriteDB favoriteDB = new FavoriteDB();
				isValidated = favoriteDB.post(favoriteDS, EntryEnum.Insert);
			}
			return isValidated;
		}

		public bool update(DataSet favoriteDS, ErrorData errorData, string mid)
		{
			setData(favoriteDS,mid);
			isValidated = validate(favoriteDS, errorData);
			if (isValidated)
			{
				FavoriteDB favoriteDB = new FavoriteDB();
				isValidated = favoriteDB.post(favoriteDS, EntryEnum.Update);
			}
			return isValidated;
		}
		/// <summary>
		/// Returns the DataSet handed back by the data layer's fill.
		/// </summary>
		public DataSet fillByID(DataSet favoriteDS,string appUserID)
		{
			FavoriteDB favoriteDB = new FavoriteDB();
			return favoriteDB.fillByID(favoriteDS,appUserID);
		}
		public DataSet getFavoriteByappUserID(string appUserID,string softwareId)
		{
			FavoriteDB favoriteDB=new FavoriteDB();
			return favoriteDB.getFavoriteByappUserID(appUserID,softwareId);
		}
		
		/// <summary>
		/// The user id written comes from Settings.userInfo.userId, not from mid. Deleted rows are
		/// skipped because their fields cannot be written.
		/// </summary>
		private void setData(DataSet favoriteDS , string mid)
		{
			foreach(DataRow configRow in favoriteDS.Tables[BusinessHelper.FAVORITE].Rows) 
			{
				if(configRow.RowState!=DataRowState.Deleted && configRow.RowState!=DataRowState.Deleted) 
				{
					configRow[BusinessHelper.FAVORITE_APPUSERID] = Settings.userInfo.userId;
				}
			}
		}

		/// <summary>
		/// Select() returns an array copy, so calling Delete inside the loop cannot disturb the
		/// enumeration even when an added row is removed from the table. Rows with a DBNull
		/// favorite id are dropped, never reported, and the result is always true.
		/// </summary>
		private bool validate(DataSet favoriteDS, ErrorData errorData)
		{
			bool isValidated=true;
			foreach(DataRow row in favoriteDS.Tables[BusinessHelper.FAVORITE].Select())
			{
				if(row.RowState!=DataRowState.Deleted && row[BusinessHelper.FAVORITE_FAVORITEID]==System.DBNull.Value)
				{
					row.Delete();
				}
			}
			return isValidated;
		}


		public string getByMenuItemId(string menuItemId)
		{
			FavoriteDB favoriteDB=new FavoriteDB();
			return favoriteDB.getByMenuItemId(menuItemId);
		}
		public string getFavoriteMenuIsExist(string menuItemId, string appuserId)
		{
			FavoriteDB favoriteDB = new FavoriteDB();
			return favoriteDB.getFavoriteMenuIsExist(menuItemId,appuserId);
		}
	}
}
