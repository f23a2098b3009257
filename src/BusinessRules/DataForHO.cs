/*
 * Forwards sync-data cleanup and the pending-status query to DataForHoDB, one new instance per
 * call.
 */
using System.Data.SqlClient;
using DataAccess;
using Common;

namespace BusinessRules
{
	public class DataForHO
	{
		
		public void deleteSyncDataForHO()
		{
			DataForHoDB dataForHoDB = new DataForHoDB();
			dataForHoDB.deleteSyncDataForHO();
		}

		/// <summary>
		/// The status string is whatever getLastPendingDataForHO returns.
		/// </summary>
		public string  getUpdateStatusOfDataForHO()
		{
			DataForHoDB dataForHoDB = new DataForHoDB();
			return dataForHoDB.getLastPendingDataForHO();
		}
		public void deleteSyncDataForBR()
		{
			DataForHoDB dataForHoDB = new DataForHoDB();
			dataForHoDB.deleteSyncDataForBR();
		}
	}
}
