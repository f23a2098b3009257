/*
 * Pass-through to ControlDB: each method creates a new ControlDB and returns its result, or
 * performs its call, unchanged.
 */
using DataAccess;
using System.Data;
using Common;
using System.Data.SqlClient;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for ControlBs.
	/// </summary>
	public class ControlBs
	{
		public string getImpCode(string controlID)
		{
			ControlDB controlDB=new ControlDB();
			return controlDB.getImpCode(controlID);
		}
		public void recreateControl()
		{
			ControlDB controlDB = new ControlDB();
			controlDB.recreateControl();
		}
		public string getTblPrefix(string controlID)
		{
			ControlDB controlDB=new ControlDB();
			return controlDB.getTblPrefix (controlID);
		}
		/// <summary>
		/// The connection comes from the caller and is handed on as-is, not created here.
		/// </summary>
		public string updateAgentControl(DataTable controltbl,IDbConnection connection)
		{
			ControlDB controlDB=new ControlDB();
			return controlDB.updateAgentControl(controltbl,connection);
		}
	}
}
