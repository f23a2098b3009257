/*
 * Reads document transaction types through DocTrTypeDB. Lookup by entity id builds its own
 * condition; the other methods pass condition strings or ids through as given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Common;
using System.Windows.Forms;
using System.Web;
using System.Web.Mail;
using DataAccess;
using SmUtils;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for DocTrType.
	/// </summary>
	public class DocTrType
	{
		/// <summary>
		/// Null becomes an empty string, and each single quote in the id is doubled before it is
		/// wrapped in quotes. For example, a'b becomes DocEntityID ='a''b' (using the column name
		/// from BusinessHelper).
		/// </summary>
		public DataSet getByDocEntityID(string docEntityID)
		{
			DocTrTypeDB docTrTypeDB = new DocTrTypeDB();
			return docTrTypeDB.getByDocEntityIDCondiString(BusinessHelper.DOCTRTYPE_DOCENTITYID + " ='" + (docEntityID ?? string.Empty).Replace("'", "''") + "'");
		}
		/// <summary>
		/// The caller's string is used as the whole condition, with no quoting added.
		/// </summary>
		public DataSet getByDocEntityIDString(string docEntityIDString)
		{
			DocTrTypeDB docTrTypeDB = new DocTrTypeDB();
			return docTrTypeDB.getByDocEntityIDCondiString(docEntityIDString);
		}
		public DataSet getByCondi( string strCondi)
		{
			DocTrTypeDB docTrTypeDB=new DocTrTypeDB();
			return docTrTypeDB.getByCondi(strCondi);
		}
		public string getNoID(string docTrTypeId)
		{
			DocTrTypeDB docTrTypeDB=new DocTrTypeDB();
			return docTrTypeDB.getNoID(docTrTypeId);
		}
		public DataSet getByID(string docTrTypeId)
		{
			DocTrTypeDB docTrTypeDB=new DocTrTypeDB();
			return docTrTypeDB.getByID(docTrTypeId);
		}
	}
}
