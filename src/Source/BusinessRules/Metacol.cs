/*
 * Looks up meta columns through MetacolDB, first mapping some incoming ids onto others so that
 * several ids share one column list.
 */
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
	/// Summary description for Metacol.
	/// </summary>
	public class Metacol
	{
		public Metacol()
		{
		}

		#region  Fill / Validations / Fetch

		// Fill Entity Properties
		public DataSet getMetacolList(string allmastID)
		{
			// "#A2", "#14" and "#35" are all looked up as "#3", and "#13" as "#4"; any other id
			// passes through unchanged.
			if( allmastID == "#A2" || allmastID =="#14" ||  allmastID =="#35")
			{
				allmastID =  "#3";
			}
			if( allmastID == "#13")
			{
				allmastID =  "#4";
			}
			MetacolDB oMetacolDB = new MetacolDB();
			return oMetacolDB.getMetacolList(allmastID);
		}

		public DataSet getByMetaColId(string metaColID)
		{
			MetacolDB oMetacolDB = new MetacolDB();
			return oMetacolDB.getByMetaColId(metaColID);
	
		}
		#endregion
	}
}
