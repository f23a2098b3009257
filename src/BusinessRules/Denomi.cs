/*
 * Saves and reads denomination data through DenomiDB. Insert and update call setData and validate
 * before posting. As written, setData does nothing and validate returns true, so both always reach
 * post and return post's result. Delete flags rows with FillDeleteFlag on the "denomi" table and
 * "denomiId" key, then posts. postAnyWay bypasses both hooks through DataBase. Each remaining
 * method forwards a lookup or fill to a new DenomiDB.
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
	/// Summary description for Denomi.
	/// </summary>
	public class Denomi
	{

		/// <summary>
		/// Holds the outcome of the latest insert or update.
		/// </summary>
		bool isValidated;
		
		public bool insert(DataSet denomiDS, ErrorData errorData)
		{
			setData(denomiDS, EntryEnum.Insert);
			isValidated = validate(denomiDS, errorData, EntryEnum.Insert);
			if(isValidated)
			{
				DenomiDB denomiDB = new DenomiDB();
				isValidated = denomiDB.post(denomiDS, EntryEnum.Insert);
			}
			return isValidated;
		}

		public bool update(DataSet denomiDS, ErrorData errorData)
		{
			setData(denomiDS, EntryEnum.Insert);
			isValidated = validate(denomiDS, errorData, EntryEnum.Update);
			if(isValidated)
			{
				DenomiDB denomiDB = new DenomiDB();
				isValidated = denomiDB.post(denomiDS, EntryEnum.Update);
			}
			return isValidated;
		}

		/// <summary>
		/// Unlike the rule-set delete, this returns post's own result; an exception still becomes
		/// false.
		/// </summary>
		public bool delete(DataSet denomiDS, ErrorData errorData)
		{
			try
			{
				BusinessHelper.FillDeleteFlag(denomiDS, "denomi","denomiId");
				DenomiDB denomiDB = new DenomiDB();
				return denomiDB.post(denomiDS, EntryEnum.Delete);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Any exception from postanyway is swallowed and reported as false.
		/// </summary>
		public bool postAnyWay(DataSet denomiDS, EntryEnum entry)
		{
			try
			{
				DataBase dB = new DataBase();
				dB.postanyway(denomiDS, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}


		private void setData(DataSet denomiDS,EntryEnum entry)
		{
		
		}

		private bool validate(DataSet denomiDS, ErrorData errorData, EntryEnum entry)
		{
			bool isValidated = true;

			return isValidated;
		}

		public void fillByID(DataSet denomiDS, string denomiId)
		{
			DenomiDB denomiDB = new DenomiDB();
			denomiDB.fillByID(denomiDS, denomiId);
		}

		public DataSet getentityproperty(string denomiId)
		{
			DenomiDB denomiDB = new DenomiDB();
			return denomiDB.getentityproperty (denomiId );
		}
		/// <summary>
		/// The filter string is passed to the data layer untouched.
		/// </summary>
		public DataSet getDenominationList(string filterCondition)
		{
			DenomiDB denomiDB = new DenomiDB();
			return denomiDB.getDenominationList(filterCondition);
		}
		public DataSet getDenomination(string dt,string locId)
		{
			DenomiDB denomiDB=new DenomiDB();
			return denomiDB.getDenomination(dt,locId);
		}
	}
}
