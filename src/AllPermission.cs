/*
 * Looks up permission and restriction data by passing each call straight to a new AllPermissionDB,
 * without changing the arguments.
 */
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
	/// <summary>
	/// Helps in managing the Permission/Restriction

	/// </summary>
	public class AllPermission 
	{
		public AllPermission(){}
		/// <summary>
		/// fromTable, selectCondi and name go to the data layer exactly as given.
		/// </summary>
		public DataSet getAllPermissionAct(string fromTable, string selectCondi, string name)
		{
			AllPermissionDB objAllPerm=new AllPermissionDB();
			return objAllPerm.getAllPermissionAct(fromTable, selectCondi, name);
		}
		
	
		public string getNameByAllActId(string allActId)
		{
			AllPermissionDB objAllPerm=new AllPermissionDB();
			return objAllPerm.getNameByAllActId(allActId);
		}
		
		public string getNameByAllMastId(string allMastId)
		{
			AllPermissionDB objAllPerm=new AllPermissionDB();
			return objAllPerm.getNameByAllMastId(allMastId);
		}
	
	}
}
