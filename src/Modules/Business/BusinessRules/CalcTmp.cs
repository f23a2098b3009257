/*
 * Business layer for CalcTmp datasets. insert and update run setData and validate, then pass the
 * dataset to a new CalcTmpDB for posting. delete goes through BusinessHelper.FillDeleteFlag before
 * posting, and the fill and get methods forward straight to CalcTmpDB. setData and validate are
 * both empty here, so every insert or update reaches the database layer.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
	/// <summary>
	/// Summary description for CalcTmp.
	/// </summary>
	public class CalcTmp
	{
		/// <summary>
		/// Holds the outcome of the latest insert or update on this instance; each call overwrites
		/// it.
		/// </summary>
		private bool isValidated; 
		public CalcTmp(){}

		#region public functions
		public  bool insert(CalcTmpDS calcTmpDS, ErrorData errorData)
		{
			setData(calcTmpDS, EntryEnum.NEW);
			isValidated = validate(calcTmpDS, errorData, EntryEnum.NEW);
			
			if (isValidated) 
			{
				CalcTmpDB calcTmpDB = new CalcTmpDB();
				// The result of post replaces the validation result, so the caller sees false if
				// either step fails.
				isValidated = calcTmpDB.post(calcTmpDS, EntryEnum.NEW);
			}
			return isValidated;
		}


		public  bool update(CalcTmpDS calcTmpDS, ErrorData errorData)
		{
			setData(calcTmpDS, EntryEnum.MODIFY);
			isValidated = validate(calcTmpDS, errorData, EntryEnum.MODIFY);
			
			if (isValidated) 
			{
				CalcTmpDB calcTmpDB    = new CalcTmpDB();
				isValidated      = calcTmpDB.post(calcTmpDS, EntryEnum.MODIFY);
			}
			return isValidated;
		}


		public bool delete(CalcTmpDS calcTmpDS, ErrorData errorData)
		{
			try
			{
				// Passes the dataset to BusinessHelper.FillDeleteFlag with table CalcTmpM and key
				// column CalcTmpMId before it is posted in delete mode.
				BusinessHelper.FillDeleteFlag(calcTmpDS, "CalcTmpM", "CalcTmpMId");
				CalcTmpDB calcTmpDB    = new CalcTmpDB();
				calcTmpDB.post(calcTmpDS, EntryEnum.DELETE);
				// Reports true whenever post returns without throwing; the boolean post returns is
				// not consulted, and any exception becomes false.
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool postAnyWay(CalcTmpDS calcTmpDS, EntryEnum entry)
		{
			try
			{
				DataBase dataBase   = new DataBase();
				// Posts through the generic DataBase layer with the caller's entry mode, skipping
				// setData and validate.
				dataBase.postanyway(calcTmpDS, entry);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		#endregion

		#region private functions

		private void setData(CalcTmpDS calcTmpDS, EntryEnum entry)
		{
	
		}

		private bool validate(CalcTmpDS calcTmpDS, ErrorData errorData, EntryEnum entry)
		{
			bool tmpValidated = true;

			return tmpValidated;
		}

		#endregion

		#region fill details

		public void fillByID(CalcTmpDS calcTmpDS, string calcTmpMId)
		{
			CalcTmpDB calcTmpDB    = new CalcTmpDB();
			calcTmpDB.fillByID(calcTmpDS,calcTmpMId);
		}

		public DataSet getentityproperty(string calcTmpMId)
		{
			CalcTmpDB  calcTmpDB   = new CalcTmpDB();
			return    calcTmpDB.getentityproperty(calcTmpMId);
		}

		public DataSet getCalcTmpMList(string paraCondiString)
		{
			CalcTmpDB calcTmpDB    = new CalcTmpDB();
			return calcTmpDB.getCalcTmpMList(paraCondiString);
		}

		public DataSet getCalcTmps()
		{
			CalcTmpDB calcTmpDB    = new CalcTmpDB();
			return calcTmpDB.getCalcTmps();
		}

		public DataSet getCalcTmpByID(string calcTmpID)
		{
			CalcTmpDB calcTmpDB    = new CalcTmpDB();
			return calcTmpDB.getCalcTmpByID(calcTmpID);
		}
		#endregion
	}
}
