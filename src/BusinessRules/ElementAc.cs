/*
 * Updates and fills element-account data through ElementAcDB. Update calls setData and validate
 * before posting. As written, both hooks are empty and validate returns true, so update always
 * posts with EntryEnum.Update and returns post's result. postAnyWay bypasses them through
 * DataBase.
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
	/// <summary>
	/// Summary description for ElementAc.
	/// </summary>
	public class ElementAc
	{
		public bool update(DataSet ds, ErrorData errorData)
		{
			
			setData(ds);
			bool isValidated = validate(ds, errorData);
			if (isValidated)
			{
				ElementAcDB elementAcDB = new ElementAcDB();
				isValidated = elementAcDB.post(ds, EntryEnum.Update);
			}
			return isValidated;
		}
		/// <summary>
		/// Exceptions from postanyway are caught and reported as false.
		/// </summary>
		public bool postAnyWay(DataSet ds, EntryEnum entry)
		{
			try
			{
				DataBase dB = new DataBase();
				dB.postanyway(ds, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}
		

		private void setData(DataSet ds)
		{
		}

		private bool validate(DataSet ds, ErrorData errorData)
		{
			bool isValidated = true;
			
			return isValidated;
		}


		/// <summary>
		/// The id list is passed through as a single string, in whatever form the data layer
		/// expects.
		/// </summary>
		public void fillByAcSuperIDList(DataSet ds, string acSuperIDInList)
		{
			ElementAcDB elementAcDB=new ElementAcDB();
			elementAcDB.fillByAcSuperIDList(ds,acSuperIDInList);
		}

		#region Methods

		public DataSet getElementList()
		{
			ElementAcDB elementAcDB = new ElementAcDB();
			return elementAcDB.getElementList();
		}

		#endregion

       
	}
}
