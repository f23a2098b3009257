/*
 * Applies business rules to a branch sub-account held in a SubAccountDS before handing it to the
 * data layer. For insert and update, setData first fills derived fields on the first AcMast row,
 * validate then records any problems in errorData, and BranchAcDB.post runs only if validation
 * passed. delete and postAnyWay skip validation. The remaining methods pass lookups straight
 * through to BranchAcDB or AccountDB.
 */
using System.Data;

using Common;

namespace BusinessRules
{
    /// <summary>
    /// Summary description for BranchAc.
    /// </summary>
    public class BranchAc
    {
        /// <summary>
        /// Holds the result of the latest insert or update on this instance; each of those calls
        /// overwrites it.
        /// </summary>
        private bool isValidated = false;

        /// <summary>
        /// Returns false if any validation check fails or if the post itself returns false.
        /// </summary>
        public bool insert(SubAccountDS subAccountDS, ErrorData errorData)
        {
			// At entry level
			this.setData(subAccountDS,EntryEnum.NEW);

			// At stage of saving data
			isValidated = this.validate(subAccountDS, errorData, EntryEnum.NEW);
    		
			// When validation fails nothing is posted, and the messages are already in errorData
			// for the caller.
			if (isValidated)
			{
                DataAccess.BranchAcDB branchAcDB = new DataAccess.BranchAcDB();
                isValidated = branchAcDB.post(subAccountDS,EntryEnum.NEW);
    		}
			return this.isValidated;
		}

		/// <summary>
		/// Runs the same derive, validate and post sequence as insert, but validates and posts as
		/// EDIT.
		/// </summary>
		public bool update(SubAccountDS subAccountDS,ErrorData errorData)
		{
			this.setData(subAccountDS,EntryEnum.NEW);
			
			
			// At stage of saving data
			this.isValidated = this.validate(subAccountDS,errorData, EntryEnum.EDIT);
			if (isValidated)
			{
				DataAccess.BranchAcDB bDB = new DataAccess.BranchAcDB();
				this.isValidated = bDB.post(subAccountDS,EntryEnum.EDIT);

			}

			return this.isValidated;
			}

        /// <summary>
        /// Marks the AcMast rows for deletion using the AcMastId key, then posts as DELETE without
        /// validating; any exception is turned into a false result.
        /// </summary>
        public bool delete(SubAccountDS subAccountDS, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(subAccountDS, "Acmast","AcMastId");
                DataAccess.BranchAcDB branchAcDB = new DataAccess.BranchAcDB();
                return branchAcDB.post(subAccountDS, EntryEnum.DELETE);
            }

            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Function for used to post for ignoring warning
		/// </summary>
		public bool postAnyWay(SubAccountDS subAccountDS,EntryEnum entry)
		{
			// Posts through DataBase.postanyway without setData or validate; returns true unless
			// that call throws.
			try
			{
				DataAccess.DataBase dataBase = new DataAccess.DataBase();
				dataBase.postanyway(subAccountDS, entry);
				return true;
			}
			catch
			{
                return false;
			}
		}

		/// <summary>
		/// Reads and writes only the first row of AcMast and AcmastK, so both tables must already
		/// contain a row or the indexing throws.
		/// </summary>
		protected virtual void setData(SubAccountDS subAccountDS, EntryEnum entry)
        {
            DataRow acMast;

            acMast = subAccountDS.Tables["AcMast"].Rows[0];

            acMast["Type"] = 3;
            
            Account account = new Account();
            // The lookup uses the parent account, location and section, so these must be set
            // before setData runs.
            acMast["NomastId"] = account.getNomastid(acMast["AcParentId"].ToString(), acMast["LocId"].ToString(), acMast["SecId"].ToString());

            acMast["noEntryType"] = 1;


            //Synchroinise all parameters in accordance with AcParent values

            Common.Model.Account ObjAc = account.getAcProperties(subAccountDS.Tables["Acmast"].Rows[0]["AcParentId"].ToString());

            // These flags are copied from the parent account, so validate's HasSubAc check really
            // tests the parent: a parent with hassubac 0 gives "0" here and the entry is rejected.
            acMast["BalSheet"] = ObjAc.balsheet;
            acMast["HasSubAc"] = ObjAc.hassubac;
            acMast["LinkSub"] = ObjAc.linksub;
            acMast["Inveffect"] = ObjAc.inveffect;

            //Update shared field list of party

            if (acMast["PartyMastId"] != null && acMast["PartyMastId"] != System.DBNull.Value)
            {
                // This runs inside setData, before validate, so the party's shared field list is
                // updated even when validation later fails.
                Party party = new Party();
                party.updatePartySharedFieldList(subAccountDS, acMast["PartyMastId"].ToString());
            }

			// Takes the language from the general settings rather than from the caller's data.
			subAccountDS.Tables["AcmastK"].Rows[0]["Lang"] = Settings.generalSetting.lang; 

        }

        /// <summary>
        /// Every check runs and each failure is logged, and valid is ANDed with logerror's result,
        /// so the caller gets all messages at once rather than just the first.
        /// </summary>
        protected virtual bool validate(SubAccountDS subAccountDS, ErrorData errorData, EntryEnum entry)
        {
            bool valid = true;
            DataRow acMast;

            acMast = subAccountDS.Tables["AcMast"].Rows[0];

            if (acMast["LocId"]==null || acMast["LocId"].ToString() == string.Empty)
                valid &= BusinessHelper.logerror(string.Empty, "Select Location ", errorData);

            if (acMast["SecId"]==null || acMast["SecId"].ToString() == string.Empty)
                valid &= BusinessHelper.logerror(string.Empty, "Select Section", errorData);

            if (acMast["Name"].ToString() == string.Empty)
                valid &= BusinessHelper.logerror(string.Empty, "Name is Blank,Select/Enter proper customer number", errorData);

			// Compared as a string, so only a stored value whose text is exactly "1" passes.
			if (acMast["HasSubAc"].ToString() != "1")
				valid &= BusinessHelper.logerror(string.Empty, "This is not a valid SubAccount ledger,Verfiy Account Ledger entry", errorData);

            return valid;
            
        }

		/// <summary>
		/// Fills in the data from the database into the given subaccount dataset, given 
		/// the account id
		/// </summary>
		/// <param name="subAccountDS">Dataset to be filled</param>
		/// <param name="acMastID">Account id for filling the dataset</param>
		public void fillByID(SubAccountDS subAccountDS, string acMastID)
		{
			// Passes the fill straight to the data layer; no rules are applied on load.
			DataAccess.BranchAcDB branchAcDB = new DataAccess.BranchAcDB();
			branchAcDB.fillByID(subAccountDS, acMastID);
		}

        public DataSet getBranchSubAcList(string filterConditions)
        {
            DataAccess.BranchAcDB AcListDB = new DataAccess.BranchAcDB();
            return AcListDB.getBranchSubAcList(filterConditions);
        }

        public DataSet getBranchSubAccounts(string filterCondition)
        {
            DataAccess.BranchAcDB AcListDB = new DataAccess.BranchAcDB();
            return AcListDB.getBranchSubAccounts(filterCondition);
        }

        public DataSet getHoAccounts()
        {
            // Looks accounts up by a fixed activity code; getBranchAccounts below does the same
            // with a different code.
            DataAccess.AccountDB accountDB = new DataAccess.AccountDB();
            return accountDB.getByActId("#HOAC");
        }
        public DataSet getBranchAccounts()
        {
            DataAccess.AccountDB accountDB = new DataAccess.AccountDB();
            return accountDB.getByActId("#BRDIV");
        }

        /// <summary>
        /// To get the headoffice loc id corresponding to the acmastid. Here the acmast id must be of head office or branch.
        /// 
        /// </summary>
        /// <param name="strAcMastID"></param>
        /// <returns></returns>
        public  string getHomeLocIdByAcMastId(string strAcMastID)
        {
            DataAccess.AccountDB accountDB = new DataAccess.AccountDB();
            return accountDB.getHomeLocIdByAcMastId(strAcMastID);
        }

        public DataSet getBankBranchListByCondi(string filterCondiString)
        {
            DataAccess.BranchAcDB DBObj = new DataAccess.BranchAcDB();
            return DBObj.getBankBranchListByCondi(filterCondiString);
        }
        public DataSet getBankList()
        {
            DataAccess.BranchAcDB DBObj = new DataAccess.BranchAcDB();
            return DBObj.getBankList();
        }


    }
}
