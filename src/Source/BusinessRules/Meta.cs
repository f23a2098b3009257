/*
 * Business layer for meta table definitions: a MetaTable header with MetaField rows, handled
 * through MetaDB. validate both checks and reshapes the dataset. It logs a missing table name,
 * deletes field rows that do not apply and prefixes ids with '#'. setData and validate are public,
 * so callers run them before posting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DataAccess;
using Common;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for Meta.
	/// </summary>
	public class Meta
	{
		public Meta()
		{
		}

		#region  Delete / Insert / Update / Fill / Validations / Fetch

		//Delete the meta
		public bool delete(MetaTableDS ds, ErrorData errorData)
		{
			try
			{
				// The delete flag is filled on MetaTable by MetaTableID before the DELETE post;
				// any exception becomes false and the post's result is ignored.
				BusinessHelper.FillDeleteFlag(ds,"MetaTable","MetaTableID");
				MetaDB oMetaDB = new MetaDB();
				oMetaDB.post(ds,EntryEnum.DELETE);
				return true;
			}
			catch
			{
				return false;
			}
		}

		// Fill DS by ID
		public DataSet fillByID(MetaTableDS ds, string metaTableID)
		{
			MetaDB oMetaDB = new MetaDB();
			return oMetaDB.fillByID(ds, metaTableID);
		}

		// Fill By Condition
		public DataSet fillByCondi(MetaTableDS ds, string condiString)
		{
			MetaDB oMetaDB = new MetaDB();
			return oMetaDB.fillByCondi(ds,condiString);
		}

		// Meta Table List
		public DataSet getMetaTableList()
		{
			// Forwards 0 as T.
			return getMetaTableList(0);
		}


		// Meta Table List
		public DataSet getMetaTableList(int T)
		{
			MetaDB oMetaDB = new MetaDB();
			return oMetaDB.getMetaTableList(T);
		}

		// Get the Mane by Name
		public string getByName(string name)
		{
			MetaDB oMetaDB = new MetaDB();
			return oMetaDB.getByName(name);
		}

		// Fetch the Entity Properties
		public DataSet getentityproperty(string metaTableID)
		{
			MetaDB oMetaDB = new MetaDB();
			return oMetaDB.getentityproperty(metaTableID);
		}


		// Sets the Data
		public void setData(MetaTableDS ds, string mid)
		{
			// Requires at least one MetaTable row; only the first gets mid.
			DataRow drCurrent = ds.Tables["MetaTable"].Rows[0];
			drCurrent["mid"] = mid;
		}

		// Validate the Datasets
		public bool validate(MetaTableDS ds, ErrorData errorData)
		{
			bool success = true;
			DataRow drCurMetaTable = ds.Tables["MetaTable"].Rows[0];

			// A missing name logs #CMTABLEENTRY1 but does not stop the cleanup below.
			if(drCurMetaTable["MetaTableName"] == System.DBNull.Value || drCurMetaTable["MetaTableName"] == null || drCurMetaTable["MetaTableName"].ToString() == string.Empty)
			{
				success &= BusinessHelper.logerror("#CMTABLEENTRY1",errorData);
			}

			// When FieldListType is missing, empty or "I" (in any case, surrounding spaces
			// ignored), every live MetaField row is deleted. Select returns an array copy, so
			// deleting inside the loop does not disturb the iteration, even when newly added rows
			// are removed from the table outright.
			if(drCurMetaTable["FieldListType"] == System.DBNull.Value || drCurMetaTable["FieldListType"] == null || drCurMetaTable["FieldListType"].ToString() == string.Empty || drCurMetaTable["FieldListType"].ToString().ToUpper().Trim() == "I")
			{
				DataRow[] drMetaColl = ds.Tables["MetaField"].Select("1=1");
				foreach(DataRow drMetaField in drMetaColl)
				{
					if(drMetaField.RowState != DataRowState.Deleted)
					{
						drMetaField.Delete();
					}
				}
			}

			// Field rows with no FieldName are deleted, so only named fields remain to be posted.
			DataRow[] drColl = ds.Tables["MetaField"].Select("1=1");
			foreach(DataRow drMeta in drColl)
			{
				if(drMeta.RowState != DataRowState.Deleted )
				{
					if(drMeta["FieldName"] == System.DBNull.Value || drMeta["FieldName"] == null || drMeta["FieldName"].ToString() == string.Empty)
					{
						drMeta.Delete();
					}
				}
			}

			// Every MetaTable id without a leading '#' gets one, so "5" becomes "#5".
			for(int rowCount = 0; rowCount < ds.Tables["MetaTable"].Rows.Count; rowCount++)
			{
				DataRow drMetaTable = ds.Tables["MetaTable"].Rows[rowCount];
				if(drMetaTable["MetaTableID"].ToString().Substring(0,1).ToString() != "#")
				{
					drMetaTable["MetaTableID"] = "#" + drMetaTable["MetaTableID"];
				}
			}

			if(ds.Tables["MetaField"].Rows.Count > 0)
			{
				for(int rowCount = 0; rowCount < ds.Tables["MetaField"].Rows.Count; rowCount++)
				{
					DataRow drMetaField = ds.Tables["MetaField"].Rows[rowCount];
					// Deleted field rows are skipped because reading their id would throw.
					if(drMetaField.RowState != DataRowState.Deleted && drMetaField["MetaFieldID"].ToString().Substring(0,1).ToString() != "#")
					{
						drMetaField["MetaFieldID"] = "#" + drMetaField["MetaFieldID"];
					}
				}
			}
			return success;
		}

		public DataTable builtFieldType()
		{
			MetaDB objmetadb = new MetaDB();
			return objmetadb.builtFieldType();
		}
		#endregion
	}
}
