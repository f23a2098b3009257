/*
 * Reads backlog entries, and the menu items linked to them, through BackLogDB. Only the
 * conditional query adds its own rule, a default filter.
 */
using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Populates Demo  Mode Menu items
	/// </summary>
	public class BackLog
	{
		public BackLog()
		{
		}
		public DataSet getBackLogList()
		{
			BackLogDB objBackLog=new BackLogDB();
			return objBackLog.getBackLogList();	
		}

		public DataSet getBackLogLstByCondi(string condiStr)
		{
			BackLogDB objBacklog=new BackLogDB();
			// A null or empty condition becomes "1=1", which is true for every row, so all backlog
			// rows come back.
			if(condiStr==String.Empty || condiStr==null)
			{
				condiStr="1=1";
			}
			return objBacklog.getBackLogLstByCondi(condiStr);	
		}
        public DataSet getMenuItemListFromBacklog()
        {
            BackLogDB objBacklog = new BackLogDB();
            return objBacklog.getMenuItemListFromBacklog();
        }
	}
}
