using System.Data;
using DataAccess;
using Common;


namespace BusinessRules
{
	#region public class OrderTrack
	/// <summary>
	/// OrderTrack datatable based business rules for Treading application.
	/// </summary>
	public class OrderTrack
	{


		#region constructor
		/// <summary>
		/// This is OrderTracks class constructor
		/// To define the Order 
		/// <para>Class Members:</para>
		/// </summary>
		public OrderTrack()
		{
			//Default Constructor
		}
		#endregion constructor


		#region Task specific methods

		#region getSOrdNoPendingList
		/// <summary>
		/// Achive Sales Order No pending list.
		/// <para>Static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdNoPendingList()
		{
			// The empty account master and sub ids are forwarded to OrderTrackDB, which decides
			// how empty values filter the list.
			return getSOrdNoPendingList(string.Empty,string.Empty);
		}
		/// <summary>
		/// Achive Sales Order No pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdNoPendingList(string acmastId, string acsubId)
		{
			OrderTrackDB db=new OrderTrackDB();
			// Every sales-order query in this class passes "#5" and every purchase-order query
			// passes "#6". Keep the codes paired this way in any new method.
			return db.getOrdNoPendingList("#5", acmastId,acsubId);
		}
		#endregion getSOrdNoPendingList


		#region getPOrdNoPendingList
		/// <summary>
		/// Achive Purchase Order No pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdNoPendingList()
		{
			return getPOrdNoPendingList(string.Empty,string.Empty);
		}
		/// <summary>
		/// Achive Purchase Order No pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdNoPendingList(string acmastId, string acsubId)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getOrdNoPendingList("#6",acmastId,acsubId);
		}
		#endregion getPOrdNoPendingList



		#region getSOrdPendingList
		/// <summary>
		/// Achive Sales Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdPendingList(string orderMastIDlist)
		{
			// Every overload funnels into the four-argument version, with each missing argument
			// sent as string.Empty.
			return getSOrdPendingList(orderMastIDlist,string.Empty,string.Empty,string.Empty);
				 
		}
		/// <summary>
		/// Achive Sales Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdPendingList(string orderMastIDlist, string acmastID, string acSubID)
		{
			return getSOrdPendingList(orderMastIDlist,acmastID,acSubID,string.Empty);
				
		}
		/// <summary>
		/// Achive Sales Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdPendingList(string acmastID, string acSubID)
		{
			// This two-string overload takes account ids, not an order id list. A caller passing
			// (orderMastIDlist, acmastID) lands here with the wrong meaning.
			return getSOrdPendingList(string.Empty,acmastID,acSubID,string.Empty);
				
		}
		/// <summary>
		/// Achive Sales Order pending list.
		/// <para>Dynamic Condition Pass Table Aliase</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdPendingList(string orderMastIDlist, string acmastID, string acSubID, string itMastID)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getOrdPendingList("#5",orderMastIDlist,acmastID,acSubID,itMastID);
		}
		#endregion getSOrdPendingList
		


		#region getPOrdPendingList
		/// <summary>
		/// Achive Purchase Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdPendingList(string orderMastIDlist)
		{
			return getPOrdPendingList(orderMastIDlist,string.Empty,string.Empty,string.Empty);
				
		}
		/// <summary>
		/// Achive Purchase Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdPendingList(string orderMastIDlist, string acmastID, string acSubID)
		{
			return getPOrdPendingList(orderMastIDlist, acmastID,acSubID,string.Empty);

		}
		/// <summary>
		/// Achive Purchase Order pending list.
		/// <para>static condition.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdPendingList(string acmastID, string acSubID)
		{
			// This overload goes through the three-argument overload. The final call is the same
			// four-argument one the sales version reaches directly.
			return getPOrdPendingList(string.Empty,acmastID,acSubID);
				
		}
		/// <summary>
		/// Achive Purchase Order pending list.
		/// <para>Dynamic Condition Pass Table Aliase</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdPendingList(string orderMastIDlist, string acmastID, string acSubID, string itMastID)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getOrdPendingList("#6",orderMastIDlist, acmastID,acSubID,itMastID);
		}
		#endregion getPOrdPendingList


		
		#region getSOrdTrackNo
		/// <summary>
		/// Method return Sales order orderMastID.
		/// <para>I/P acMastID,acSubID,itMastID</para>
		/// <para>Dynamic Table Alias used.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getSOrdTrackNo(string acmastID, string acSubID, string itMastID, string orderMastIDList)
		{
			OrderTrackDB db=new OrderTrackDB();
			// The argument order here puts acmastID first and orderMastIDList last. This differs
			// from the pending-list methods, where the order id list comes first.
			return db.getOrdTrackNo("#5",acmastID, acSubID, itMastID, orderMastIDList);
		}
		#endregion getSOrdTrackNo


		#region getPOrdTrackNo
		/// <summary>
		/// Method return Purchase Order Track Mast ID.
		/// <para>I/P acMastID,acSubID,itMastID</para>
		/// <para>Dynamic Table Alias used.</para>
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getPOrdTrackNo(string acmastID, string acSubID, string itMastID, string orderMastIDList)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getOrdTrackNo("#6",acmastID, acSubID,itMastID,orderMastIDList);

		}
		#endregion getPOrdTrackNo
		


		#region getOrdTrackNoByBillDetId
		/// <summary>
		/// Method return Order Track Details against billDetId.
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getOrdTrackNoByBillDetId(string billDetID)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getOrdTrackNoByBillDetId(billDetID);

		}
		#endregion getOrdTrackByBillDetId
		

		#region getByBillMastID
		/// <summary>
		/// Method return Order Track Mast List using billMastID.
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getByBillMastID(string billmastID)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getByBillMastID(billmastID);

		}
		#endregion getOrdTrackByBillDetId


		#region getByOrderTrackMastID
		/// <summary>
		/// Method return Order Track Details using ordTrackMastID.
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getByOrderTrackMastID(string ordTrackMastID)
		{
			OrderTrackDB db=new OrderTrackDB();
			return db.getByOrderTrackMastID(ordTrackMastID);

		}
		#endregion getByOrderTrackMastID
		

		#region getByCondi
		/// <summary>
		/// Method return Order Track Mast List as per condition.
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getByCondi(string dCondi)
		{
			OrderTrackDB db=new OrderTrackDB();
			// The condition text reaches OrderTrackDB.getByCondi unchanged, so the caller composes
			// it entirely.
			return db.getByCondi(dCondi);

		}
		#endregion getByCondi
		


		#endregion Task specific methods		
	}
	#endregion OrderTrack
}
