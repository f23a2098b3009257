/*
 * Builds ElementType filter strings and passes them to ElementDB to list elements, either on their
 * own or attached to an account. The shorter overloads fill missing arguments with null and defer
 * to the fullest one. Extra filters are joined with AND after the type filter.
 */
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Common;
using System.Windows.Forms;
using DataAccess;
using SmUtils;

namespace BusinessRules
{
	public class Element
	{

		#region Element

		public DataSet getIntElementList()
		{
			return getIntElementList(null);
		}
		public DataSet getIntElementList(string extrafilterString)
		{
			string filterStr = "ElementType IN('I','IO')";
			if(!string.IsNullOrEmpty(extrafilterString))
			{
				filterStr += " AND " + extrafilterString;
			}
			ElementDB elementDB = new ElementDB();
			return elementDB.getElementList(filterStr);
		}
		public DataSet getAcIntElementList(string acmastID)
		{
			return getAcIntElementList(acmastID,null,null);
		}
		public DataSet getAcIntElementList(string acmastID,string elementID)
		{
			return getAcIntElementList(acmastID,elementID,null);
		}
		/// <summary>
		/// A given elementID replaces the I/IO filter with that element's own type, read from
		/// ElementDB. For example, an element of type IO with extra filter "Y" gives "ElementType
		/// ='IO' AND Y".
		/// </summary>
		public DataSet getAcIntElementList(string acmastID,string elementID,string extraFilterString)
		{
			ElementDB elementDB = new ElementDB();
			string filterStr = "ElementType IN('I','IO')";
			if(!string.IsNullOrEmpty(elementID))
			{
				filterStr = "ElementType ='" + elementDB.getElementType(elementID) + "'";
			}
			if(!string.IsNullOrEmpty(extraFilterString))
			{
				filterStr += " AND " + extraFilterString;
			}
			return elementDB.getAcElementList(acmastID,elementID,filterStr);
		}

		public DataSet getAcShareElementList(string acmastID)
		{
			return getAcShareElementList(acmastID,null);
		}
		public DataSet getAcShareElementList(string acmastID,string elementID)
		{
			return getAcShareElementList(acmastID,elementID,null);
		}
		/// <summary>
		/// The type filter is fixed to 'S', and the order string is passed on, null included.
		/// </summary>
		public DataSet getAcShareElementList(string acmastID,string elementID,string orderString)
		{
			ElementDB elementDB = new ElementDB();
			return elementDB.getAcElementList(acmastID,elementID,"ElementType ='S'",orderString);
		}
		public string getElementAccount(string acmastID, string elementID)
		{
			ElementDB elementDB = new ElementDB();
			return elementDB.getElementAccount(acmastID,elementID);
		}
		/// <summary>
		/// Besides the listed types, three named element ids are excluded by a NOT IN clause.
		/// </summary>
		public DataSet getDepositElements()
		{
            string filterExp = "ElementType IN ('P', 'I', 'O','B','C') AND ElementID NOT IN('#INT-REBATE','#INT-ODINT','#INT-OCHINT')";
			return getElementList(filterExp);
		}
		public DataSet getLoanElements()
		{
            return getElementList("ElementType IN ('P', 'I', 'O','IO','ST','CG','SG','IG')");
		}

		public DataSet getShareElements()
		{
            return getElementList("ElementType IN ('P', 'S','ST','CG','SG','IG')");
		}
		/// <summary>
		/// Passes a null order string to the two-argument overload.
		/// </summary>
		public DataSet getElementList(string condition)
		{
			return getElementList(condition,null);
		}
		public DataSet getElementList(string condition, string orderString)
		{
			ElementDB elementDB = new ElementDB();
			return elementDB.getElementList(condition,orderString);
		}

		public DataSet getAcElementListByVoAcmastID(string acmastID)
		{
			ElementDB elementDB = new ElementDB();
			return elementDB.getAcElementListByVoAcmastID(acmastID);
		}
		public int getElementOrd(string elementID)
		{
			ElementDB elementDB = new ElementDB();
			return elementDB.getElementOrd(elementID);
		}
		#endregion
	}
}
