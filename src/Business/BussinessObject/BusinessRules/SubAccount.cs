/*
 * Wraps every sub-account read and write in the AcMast tables and hands the storage work to
 * SubAccountDB, creating one short-lived instance per call. Writes go through insert, update or
 * insertupdateEntryMode, which run setData and then validate on the first AcMast and AcmastK rows
 * before posting. setData must run first because validate reads the NoEntryType value that setData
 * fills in on insert. The read side is mostly thin pass-throughs; a few methods add date cleaning,
 * quote escaping, SQL condition building, a computed closing-balance column or sums over several
 * accounts. The only shared state is the isValidated field, which each save call overwrites.
 */
#region Using Directives

using System;
using System.Data;
using Common;
using DataAccess;

#endregion

namespace BusinessRules
{
    /// <summary>
    /// Business-rule layer for sub-accounts. Every method builds its own SubAccountDB, Account,
    /// Party or other helper object, so no connection or cache is kept between calls apart from the
    /// isValidated field.
    /// </summary>
    public  class SubAccount
    {
        #region Method Definitions

        /// <summary>
        /// Result of the most recent validate-and-post sequence on this instance. insert, update
        /// and insertupdateEntryMode each overwrite it and then return it, so it shows only the
        /// outcome of the last save call.
        /// </summary>
        private bool isValidated;

        #region Constructor(s)
        /// <summary>
        /// Default Contructor
        /// </summary>
        public SubAccount() { }
        #endregion


        /// <summary>
        /// Saves a new sub-account. It fills derived columns, validates the first AcMast row and
        /// posts only when validation passed. It returns false when any validation rule logged an
        /// error or when the post itself reports failure.
        /// </summary>
        public bool insert(SubAccountDS subAccountDS, ErrorData errorData, string mid)
        {
                // Runs before validate because, on insert, it writes NoEntryType from the
                // numbering configuration. The "1" checks in validate depend on that value.
                setData(subAccountDS, EntryEnum.Insert, mid);
                isValidated = validate(subAccountDS, errorData);
            if(isValidated)
                {
                // Reached only when every validation rule passed, so a failed validation never
                // touches the database.
                SubAccountDB subAccountDB = new SubAccountDB();
                isValidated = subAccountDB.post(subAccountDS, EntryEnum.Insert);
                }
            
            return isValidated;
        }

        /// <summary>
        /// Same flow as insert and update, but the caller picks the entry mode. The post goes
        /// through postEntryMode with the extra argument 1 instead of post. setData does the
        /// number-master lookup only when entry is EntryEnum.Insert.
        /// </summary>
        public bool insertupdateEntryMode(SubAccountDS subAccountDS, ErrorData errorData, string mid, EntryEnum entry)
        {

            setData(subAccountDS, entry, mid);
            isValidated = validate(subAccountDS, errorData);
            if (isValidated)
            {
                SubAccountDB subAccountDB = new SubAccountDB();
                isValidated = subAccountDB.postEntryMode(subAccountDS, entry,1);
            }

            return isValidated;
        }
        /// <summary>
        /// Saves changes to an existing sub-account. setData skips the number-master lookup because
        /// entry is Update, so NoEntryType keeps whatever value the row already holds when validate
        /// reads it.
        /// </summary>
        public bool update(SubAccountDS subAccountDS
            , ErrorData errorData, string mid)
        {
            
            setData(subAccountDS, EntryEnum.Update, mid);
            isValidated = validate(subAccountDS, errorData);
            if(isValidated)
                {
                SubAccountDB subAccountDB = new SubAccountDB();
                isValidated = subAccountDB.post(subAccountDS, EntryEnum.Update);
                }
            return isValidated;
        }
        /// <summary>
        /// Deletes with no validation step. Any exception from flagging or posting is caught and
        /// turned into a false return, so callers get no error details.
        /// </summary>
        public bool delete(SubAccountDS subAccountDS, ErrorData errorData)
        {
            try
            {
                // Marks the rows for deletion through the helper, using the AcMast table name and
                // the AcMastId key column, before the Delete post.
                BusinessHelper.FillDeleteFlag(subAccountDS, "AcMast", "AcMastId");
                SubAccountDB subAccountDB = new SubAccountDB();
                return subAccountDB.post(subAccountDS, EntryEnum.Delete);
                }
            catch
            {
                return false;
            }
        }

     

        /// <summary>
        /// Fills the derived columns of the first AcMast row and of the first AcmastK row before
        /// validation and posting. It writes mid and Type on every call. On insert only, it
        /// resolves the number master. It always copies the balance-sheet flag from the parent
        /// account, replaces null or DBNull PRELATION and sex with empty strings, sets the
        /// language, and copies the party's regional-language name and address fields when a party
        /// is linked.
        /// </summary>
        private void setData(SubAccountDS subAccountDS, EntryEnum entry, string mid)
        {
            Account account = new Account();
            // Only row 0 is processed, so callers must put exactly the account being saved at the
            // front of AcMast. If the table is empty, Rows[0] throws.
            DataRow subAccountRow = subAccountDS.Tables["AcMast"].Rows[0];
            subAccountRow["mid"] = mid;
            // Type is forced to 3 on every save, whatever the caller put there.
            subAccountRow["Type"] = 3;
            string nomasterID = string.Empty;
            DateTime opendate;
            Nomast nomastBL;
            Common.Model.Number noConfig;

            // The number master is derived only for new accounts, from the parent account,
            // location and section IDs. Updates keep the stored NomastId.
            if (entry == EntryEnum.Insert)
            {
                nomasterID = account.getNomastid(subAccountRow["AcParentId"].ToString(), subAccountRow["LocId"].ToString(), subAccountRow["SecId"].ToString());
                subAccountRow["NomastId"] = nomasterID;
                // The numbering config is looked up by open date. So when AcOpenDt is empty,
                // noEntryType is left untouched and validate later reports the missing date
                // instead.
                if (subAccountRow["AcOpenDt"].ToString() != string.Empty)
                {
                    // DateTime.Parse throws on any non-empty text it cannot read as a date, and
                    // the exception propagates out of insert.
                    opendate = DateTime.Parse(subAccountRow["AcOpenDt"].ToString());
                    nomastBL = new Nomast();
                    noConfig = nomastBL.getNoConfig(nomasterID, opendate);
                    subAccountRow["noEntryType"] = noConfig.noEntryType;
                }
                
            }

            // Runs for every entry mode. BalSheet always follows the parent account's current
            // setting, so a changed parent flag is copied into the row on the next save.
            Common.Model.Account accountM = account.getAcProperties(subAccountRow["AcParentId"].ToString());
            subAccountRow["BalSheet"] = accountM.balsheet;

            // Null and DBNull are both replaced with empty strings so these two text columns are
            // never stored as nulls.
            if (subAccountRow["PRELATION"] == null || subAccountRow["PRELATION"] == DBNull.Value)
                subAccountRow["PRELATION"] = string.Empty;

            if (subAccountRow["sex"] == DBNull.Value || subAccountRow["sex"] == null)
                subAccountRow["sex"] = string.Empty;

            // AcmastK must also have at least one row. Its language is set on every save from the
            // general settings.
            DataRow subAccountKRow = subAccountDS.Tables["AcmastK"].Rows[0];
            subAccountKRow["Lang"] = Settings.generalSetting.lang;
            // The regional-language fields are copied only when a party is linked. Otherwise
            // AcmastK keeps whatever the caller supplied.
            if (subAccountRow["PartyMastId"] != null && subAccountRow["PartyMastId"] != DBNull.Value)
            {
                Party partyBL = new Party();
                // The lookup uses "PartymastId" while the check above uses "PartyMastId". DataRow
                // column lookup falls back to a case-insensitive match, so both resolve to the
                // same column.
                DataSet partyDS = partyBL.getPartyAddressByPartymastID(subAccountRow["PartymastId"].ToString());
                // If the party has no address row, AcmastK is left as supplied, including its
                // PartyMastId.
                if (partyDS.Tables[0].Rows.Count != 0)
                {
                    subAccountKRow["PartyMastId"] = subAccountRow["PartyMastId"];
                    // Each regional-language field falls back to an empty string when the party
                    // row holds DBNull, so AcmastK never receives nulls for these columns.
                    subAccountKRow["NameK"] = partyDS.Tables[0].Rows[0]["NameK"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["NameK"];
                    subAccountKRow["PNameK"] = partyDS.Tables[0].Rows[0]["PNameK"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["PNameK"];

                    subAccountKRow["DoorNoK"] = partyDS.Tables[0].Rows[0]["DoorNoK"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["DoorNoK"];
                    subAccountKRow["Add1K"] = partyDS.Tables[0].Rows[0]["Add1K"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["Add1K"];
                    subAccountKRow["Add2K"] = partyDS.Tables[0].Rows[0]["Add2K"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["Add2K"];
                    subAccountKRow["Add3K"] = partyDS.Tables[0].Rows[0]["Add3K"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["Add3K"];
                    subAccountKRow["PostK"] = partyDS.Tables[0].Rows[0]["PostK"] == DBNull.Value ? string.Empty : partyDS.Tables[0].Rows[0]["PostK"];
                }
            }
        }
        /// <summary>
        /// Checks the first AcMast row and returns true only if no rule fired. Each failing rule
        /// calls logerror with its code into errorData, and the result is combined with &amp;=, so
        /// all failures are collected rather than stopping at the first.
        /// </summary>
        private bool validate(SubAccountDS subAccountDS, ErrorData errorData)
        {
            bool isValidated = true;
            // "Acmast" differs in case from the "AcMast" used in setData. DataTableCollection
            // matches names case-insensitively when only one table fits.
            DataRow subaccountrow = subAccountDS.Tables["Acmast"].Rows[0];
            

            // A DBNull date gives an empty string from ToString, so both a missing and an empty
            // AcOpenDt log the error.
            if (subaccountrow["AcOpenDt"].ToString() == string.Empty || subaccountrow["AcOpenDt"].ToString() == null)
            {
                isValidated &= BusinessHelper.logerror("#CMSAC1", errorData);
            }
            if (subaccountrow["Name"].ToString() == string.Empty || subaccountrow["Name"].ToString() == string.Empty)
            {
                isValidated &= BusinessHelper.logerror("#CMSAC2", errorData);
            }
            // Both rules below apply only when NoEntryType is "1". On insert, that value comes
            // from the numbering config that setData looked up.
            if (subaccountrow["NoEntryType"].ToString() == "1")
            {
                // Vcno of "0" counts as a missing number here. A DBNull Vcno gives an empty
                // string, not "0", and is not caught by this check.
                if (subaccountrow["Vcno"] == null || subaccountrow["Vcno"].ToString() == "0")
                {
                    isValidated &= BusinessHelper.logerror("#CMSUBACCOUNTNOBLANK", errorData);
                }
            }

            if (subaccountrow["NoEntryType"].ToString() == "1" )
            {
                // Looks up the account number within the same parent. The error is logged only
                // when a different AcmastId already uses it, so re-saving the same account does
                // not trip it.
                string acmastid = getByAccount(subaccountrow["Account"].ToString(), subaccountrow["acparentid"].ToString());
                if (acmastid != null && acmastid != string.Empty && acmastid != subaccountrow["AcmastId"].ToString())
                    isValidated &= BusinessHelper.logerror("#CMAC2", errorData);
            }

            return isValidated;

        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal built by string
        /// concatenation. For example, O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string escapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Posts through the generic DataBase object with no setData or validate step. Any
        /// exception becomes a false return.
        /// </summary>
        public bool postAnyWay(SubAccountDS subAccountDS, EntryEnum entry)
        {
            try
            {
                DataBase objdb = new DataBase();
                objdb.postanyway(subAccountDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the sub-account with the given ID into the supplied dataset. No result is
        /// returned; the dataset is filled in place.
        /// </summary>
        public void fillByID(SubAccountDS subAccountDS, string paraID)
        {
            SubAccountDB subAccountDB = new SubAccountDB();
            subAccountDB.fillByID(subAccountDS, paraID);
        }

        /// <summary>
        /// Shortcut that passes 0 as the T argument of the two-argument overload.
        /// </summary>
        public DataSet getByAcParentID(string acParentID)
        {
            return getByAcParentID(acParentID, 0);

        }

        /// <summary>
        /// Passes T straight to the data layer, so its meaning is decided there.
        /// </summary>
        public DataSet getByAcParentID(string acParentID, int T)
        {

            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getByAcParentID(acParentID, T);
        }

        public DataSet getPlaceByAcMastId(string paraAcMastId)
        {
            SubAccountDB subAccDB = new SubAccountDB();
            return subAccDB.getPlaceByAcMastId(paraAcMastId);
        }
        public DataSet getPAcMastDetByID(string acMastID)
        {
            SubAccountDB objsubAcDB = new SubAccountDB();
            return objsubAcDB.getPAcMastDetByID(acMastID);
        }

        /// <summary>
        /// Looks up by account number alone. The two-argument overload limits the search to one
        /// parent, which is the form validate uses for its duplicate check.
        /// </summary>
        public string getByAccount(string paraAccount)
        {
            SubAccountDB subAccountDB = new SubAccountDB();
            return subAccountDB.getByAccount(paraAccount);
        }
        public string getByAccount(string paraAccount, string paraAcParentId)
        {
            SubAccountDB subAccountDB = new SubAccountDB();
            return subAccountDB.getByAccount(paraAccount, paraAcParentId);
        }
        public DataSet getEntityproperty(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getEntityproperty(acmastID);
        }
        /// <summary>
        /// Same lookup as above, but run on the caller's transaction so it can see rows not yet
        /// committed.
        /// </summary>
        public DataSet getEntityproperty(string acmastID, IDbTransaction mytran)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getEntityproperty(acmastID,mytran);
        }
        /// <summary>
        /// Returns whatever the data layer reports for this ID, with no empty-ID shortcut here,
        /// unlike isClosed and isDisabled.
        /// </summary>
        public bool isSubAcFound(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.isSubAcFound(acmastID);
        }

        /// <summary>
        /// for getting Account detail list
        /// </summary>
        public DataSet getByAcParentIDDetail(string acParentID)
        {
            // Defaults to the condition "1=1", which matches every row, and to no ordering.
            return getByAcParentIDDetail(acParentID, "1=1", string.Empty);
        }

        /// <summary>
        /// for getting Account detail list
        /// </summary>
        public DataSet getByAcParentIDDetail(string acParentID,
                                        string commonCondiString, string commonOrderString)
        {

            // A null or empty condition becomes "1=1" so the data layer always gets a valid WHERE
            // fragment.
            if (commonCondiString == null || commonCondiString == string.Empty)
            {
                commonCondiString = "1=1";
            }
            // Adds the ORDER BY keyword when the caller passed only column names. For example,
            // "Name DESC" becomes " ORDER BY Name DESC". The check is case-sensitive after
            // trimming spaces, so only an upper-case ORDER BY prefix is left as is.
            if (commonOrderString != null && commonOrderString != string.Empty)
            {
                if (!commonOrderString.Trim(' ').StartsWith("ORDER BY"))
                {
                    commonOrderString = " ORDER BY " + commonOrderString;
                }
            }


            SubAccountDB objsubAc =
                new SubAccountDB();

            return objsubAc.getByAcParentIDDetail(acParentID, commonCondiString, commonOrderString);
        }

        /// <summary>
        /// The overloads below all funnel into the four-argument version. They pass null for the
        /// balance date and/or the connection when those are not given.
        /// </summary>
        public Common.Model.SubAc getSubAcCommonAcProperties(string acmastID)
        {
            return getSubAcCommonAcProperties(acmastID, (string)null, null);
        }

        public Common.Model.SubAc getSubAcCommonAcProperties(string acmastID, IDbConnection connection)
        {
            return getSubAcCommonAcProperties(acmastID, (string)null, connection);
        }

        public Common.Model.SubAc getSubAcCommonAcProperties(string acmastID, string baldate)
        {
            return getSubAcCommonAcProperties(acmastID, baldate, null);
        }

        /// <summary>
        /// Reads one sub-account's properties, with its parent and branch data, into a SubAc model.
        /// If no row is found, a new SubAc with default field values is returned rather than null.
        /// The balance is filled only when a balance date is left after cleaning.
        /// </summary>
        public Common.Model.SubAc getSubAcCommonAcProperties(string acmastID, string baldate, IDbConnection connection)
        {

            // The date is normalised by CleanDate before it reaches the query.
            baldate = Common.Utility.CleanDate(baldate);

            SubAccountDB subAccountDB = new SubAccountDB();
            DataSet subAccountPropertyDs = subAccountDB.getSubAccountProperties(acmastID, baldate, connection);

            Common.Model.SubAc subAcM = new Common.Model.SubAc();

            // Only the first returned row is used. Extra rows are ignored.
            if (subAccountPropertyDs.Tables[0].Rows.Count != 0)
            {
                DataRow subacpropertyrow = subAccountPropertyDs.Tables[0].Rows[0];


                subAcM.acParentId = subacpropertyrow["AcParentId"].ToString();
                subAcM.acSuperId = subacpropertyrow["AcSuperId"].ToString();
                subAcM.acActId = subacpropertyrow["AcActId"].ToString();
                subAcM.acParentName = (subacpropertyrow["AcParentName"].ToString()).Trim();
                subAcM.acPfix = (subacpropertyrow["AcPfix"].ToString()).Trim();
                // AcBillToBill, IsClosed and T are parsed with int.Parse and no null check. A
                // DBNull in any of them gives an empty string and a FormatException.
                subAcM.acBillToBill = int.Parse(subacpropertyrow["AcBillToBill"].ToString());


                subAcM.acMastId = subacpropertyrow["AcmastId"].ToString(); ;
                subAcM.account = subacpropertyrow["Account"].ToString().Trim();
                subAcM.salute = subacpropertyrow["salute"].ToString().Trim();
                subAcM.name = subacpropertyrow["name"].ToString().Trim();
                subAcM.prelation = subacpropertyrow["prelation"].ToString().Trim();
                subAcM.pname = subacpropertyrow["Pname"].ToString().Trim();

                subAcM.doorNo = subacpropertyrow["DoorNo"].ToString().Trim();
                subAcM.add1 = subacpropertyrow["Add1"].ToString().Trim();
                subAcM.add2 = subacpropertyrow["Add2"].ToString().Trim();
                subAcM.add3 = subacpropertyrow["Add3"].ToString().Trim();
                // An empty Post stays empty. Otherwise the trimmed value gets a "POST " prefix;
                // for example, "Anna Nagar " becomes "POST Anna Nagar".
                subAcM.post = subacpropertyrow["Post"].ToString() == string.Empty ? string.Empty : "POST " + (subacpropertyrow["Post"].ToString()).Trim();
                subAcM.pincode = subacpropertyrow["PinCode"].ToString().Trim();

                subAcM.ophonecode = subacpropertyrow["OfficePhoneCode"].ToString().Trim();
                subAcM.ophoneno = subacpropertyrow["OfficePhoneNo"].ToString().Trim();
                subAcM.rphonecode = subacpropertyrow["ResPhoneCode"].ToString().Trim();
                subAcM.rphoneno = subacpropertyrow["ResPhoneNo"].ToString().Trim();

                subAcM.tinno = subacpropertyrow["TinNo"].ToString().Trim();
                subAcM.eccNo = subacpropertyrow["EccNo"].ToString().Trim();
                subAcM.cstNo = subacpropertyrow["CstNo"].ToString().Trim();


                // From here on, most columns map DBNull to an empty string or to 0 instead of
                // throwing.
                subAcM.partyNo = subacpropertyrow["PartyNo"] == DBNull.Value ? string.Empty : (subacpropertyrow["PartyNo"].ToString().Trim());
                subAcM.partyMastId = subacpropertyrow["PartymastId"] == DBNull.Value ? string.Empty : subacpropertyrow["PartyMastId"].ToString();
                subAcM.locID = subacpropertyrow["LocId"].ToString();
                subAcM.secID = subacpropertyrow["SecId"].ToString();

                // birthDt and acopendt are set only when the column has a value; otherwise the
                // model keeps its default.
                if (subacpropertyrow["BirthDt"] != DBNull.Value)
                {
                    subAcM.birthDt = DateTime.Parse(subacpropertyrow["BirthDt"].ToString());
                }
                if (!subacpropertyrow.IsNull("acopendt"))
                    subAcM.acopendt = DateTime.Parse(subacpropertyrow["acopendt"].ToString());

                // Parsed with no null check, so a DBNull here throws as described above.
                subAcM.isClosed = int.Parse(subacpropertyrow["IsClosed"].ToString());


                // FreezeType and ActiveType default to 0 when null.
                subAcM.freezeType = subacpropertyrow.IsNull("FreezeType") ? 0 : int.Parse(subacpropertyrow["FreezeType"].ToString());
                subAcM.activeType = subacpropertyrow.IsNull("ActiveType") ? 0 : int.Parse(subacpropertyrow["ActiveType"].ToString());
                subAcM.mobileNo = subacpropertyrow.IsNull("MobileNo") ? string.Empty : subacpropertyrow["MobileNo"].ToString();
                subAcM.panNo = subacpropertyrow.IsNull("PanNo") ? string.Empty : subacpropertyrow["PanNo"].ToString();

                subAcM.collectorSubId = subacpropertyrow.IsNull("collectorSubId") ? string.Empty : subacpropertyrow["collectorSubId"].ToString();
                subAcM.MemHdPfix = subacpropertyrow.IsNull("MemHdPfix") ? string.Empty : subacpropertyrow["MemHdPfix"].ToString();
                subAcM.MemberNo = subacpropertyrow.IsNull("MemberNo") ? string.Empty : subacpropertyrow["MemberNo"].ToString();


                subAcM.BrName = subacpropertyrow.IsNull("BrName") ? string.Empty : subacpropertyrow["BrName"].ToString();
                subAcM.BrPfix = subacpropertyrow.IsNull("BrPfix") ? string.Empty : subacpropertyrow["BrPfix"].ToString();

                // Bal is read only when a balance date was given, because only then does the query
                // bring back a balance. decimal.Parse throws if that balance is DBNull.
                if(baldate!=null)
                subAcM.acBalance = decimal.Parse(subacpropertyrow["Bal"].ToString());


                // T is parsed with no null check, like IsClosed.
                subAcM.t = int.Parse(subacpropertyrow["T"].ToString());

                subAcM.ucId = subacpropertyrow.IsNull("ucid") ? string.Empty : subacpropertyrow["UcId"].ToString();

                subAcM.acSubParentId = subacpropertyrow.IsNull("AcSubParentId") ? string.Empty : subacpropertyrow["AcSubParentId"].ToString();
                subAcM.acSubBaseId = subacpropertyrow.IsNull("AcSubBaseId") ? string.Empty : subacpropertyrow["AcSubBaseId"].ToString();
                subAcM.priPartyMastId = subacpropertyrow.IsNull("PriPartyMastId") ? string.Empty : subacpropertyrow["PriPartyMastId"].ToString();
                subAcM.contactPerson = subacpropertyrow.IsNull("ContactPerson") ? string.Empty : subacpropertyrow["ContactPerson"].ToString();

                subAcM.aadharidno = subacpropertyrow.IsNull("aadharidno") ? string.Empty : subacpropertyrow["aadharidno"].ToString();
                subAcM.voteridno = subacpropertyrow.IsNull("voteridno") ? string.Empty : subacpropertyrow["voteridno"].ToString();
                subAcM.passportno = subacpropertyrow.IsNull("passportno") ? string.Empty : subacpropertyrow["passportno"].ToString();
                subAcM.dlno = subacpropertyrow.IsNull("dlno") ? string.Empty : subacpropertyrow["dlno"].ToString();
                subAcM.rationcrdno = subacpropertyrow.IsNull("rationcrdno") ? string.Empty : subacpropertyrow["rationcrdno"].ToString();

                subAcM.GSTno = subacpropertyrow.IsNull("gstno") ? string.Empty : subacpropertyrow["gstno"].ToString();
                subAcM.stateID = subacpropertyrow.IsNull("StateID") ? string.Empty : subacpropertyrow["StateID"].ToString();
            }
            return subAcM;

        }
        /// <summary>
        /// Returns 0 without querying when the ID is null or empty. Otherwise it returns the data
        /// layer's value.
        /// </summary>
        public int isClosed(string acmastID)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(acmastID))
            {
                SubAccountDB objsubAc = new SubAccountDB();
                result = objsubAc.isClosed(acmastID);
            }
            return result;
        }

        public DataSet getSubAcEligibleStatus(string acmastID)
        {
            SubAccountDB subAccDB = new SubAccountDB();
            return subAccDB.getSubAcEligibleStatus(acmastID);
        }

        public int isDisabled(string acmastID)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(acmastID))
            {
                SubAccountDB objsubAc = new SubAccountDB();
                result = objsubAc.isDisabled(acmastID);
            }
            return result;
        }
        /// <summary>
        /// An account counts as authenticated only when the data layer returns a non-empty UCID. A
        /// null or empty ID returns false without a query.
        /// </summary>
        public bool isAuthonticatedSubAc(string acmastID)
        {
           string strvalue = null;
           if (!string.IsNullOrEmpty(acmastID))
            {
                SubAccountDB objsubAc = new SubAccountDB();
                strvalue = objsubAc.getUCID(acmastID);
            }            
            if (strvalue == null || strvalue == string.Empty)
            {
               return false;
            }
            return true;
        }
        /// <summary>
        /// Returns 0 without a query for a null or empty ID, the same default that
        /// getSubAcCommonAcProperties uses for a null ActiveType.
        /// </summary>
        public int getActiveType(string acmastID)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(acmastID))
            {
                SubAccountDB objsubAc = new SubAccountDB();
                result = objsubAc.getActiveType(acmastID);
            }
            return result;
        }
        public string getAcParentID(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcParentID(acmastID);
        }

        /// <summary>
        /// Runs on the caller's connection when one is given. The one-argument overload passes
        /// null.
        /// </summary>
        public string getAccountNo(string acmastID, IDbConnection connection)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAccountNo(acmastID, connection);
        }
        public string getAccountNo(string acmastID)
        {
            return this.getAccountNo(acmastID, null);
        }
        public string getName(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getName(acmastID);
        }
        public string getEccNo(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getEccNo(acmastID);
        }

        public string getSecID(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSecID(acmastID);
        }
        public string getLocID(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getLocID(acmastID);
        }

        /// <summary>
        /// condistring goes to the data layer as SQL condition text, so callers must quote any
        /// values inside it themselves.
        /// </summary>
        public DataSet getSubAcList(string condistring)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcList(condistring);
        }

        public DataSet getSubAcList(string condistring, IDbConnection myConnection)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcList(condistring, myConnection);
        }

        public DataSet getAcNoAndNameList(string acSubIDList)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcNoAndNameList(acSubIDList);
        }


        public DataSet getAcnoAndNameByID(string acmastID)
        {


            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcnoAndNameByID(acmastID);

        }

        public string getPartyMastID(string acMastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getPartyMastID(acMastID);

        }

        /// <summary>
        /// All condition and order strings pass through unchanged to the data layer, which builds
        /// the balance-status query from them.
        /// </summary>
        public DataSet getSubAcBalStatus(string paraCondi, string paraClBalDate, string paraBalCondi, string paraOrderString)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcBalStatus(paraCondi, paraClBalDate, paraBalCondi, paraOrderString);
        }



        public DataSet getSubAcStatusByCondi(string acCondiString, string balCondiString, string dtCondiString,
                                string otherCondiString, string orderString)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcStatusByCondi(acCondiString, balCondiString, dtCondiString, otherCondiString, orderString);
        }


        public DataSet getAcSubLedger(string fromDate, string toDate, string strLocation, string strSubLocation,
                                string condiString, string orderSting, string datePrdId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubLedger(fromDate, toDate, strLocation, strSubLocation, condiString, orderSting, datePrdId);
        }
        public DataSet getAcSubTranEntryWise(string fromDate, string toDate, string strLocation, string strSubLocation,
                                string condiString, string orderSting, string datePrdId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubTranEntryWise(fromDate, toDate, strLocation, strSubLocation, condiString, orderSting, datePrdId);
        }
        public System.Data.DataSet getMultiAcSubLedger(string fromDate, string toDate, string strLocation, string strSubLocation,
                       string condiString, string orderSting, string datePrdId)
        {
            SubAccountDB subAccBD = new SubAccountDB();
            return subAccBD.getMultiAcSubLedger(fromDate, toDate, strLocation, strSubLocation, condiString, orderSting, datePrdId);

        }


        public decimal getAcSubOpbal(string strAcmastId, string strAcParentId, string strOpDate, string strLocId, string strSecId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubOpbal(strAcmastId, strAcParentId, strOpDate, strLocId, strSecId);
        }

        public decimal getAcSubClbal(string strAcmastId, string strAcParentId, string strClDate, string strLocId, string strSecId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubClbal(strAcmastId, strAcParentId, strClDate, strLocId, strSecId);
        }
        public decimal getAcSubClbal(string strAcmastId, string strAcParentId, string strClDate, string strLocId, string strSecId, string strYrstartDt)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubClbal(strAcmastId, strAcParentId, strClDate, strLocId, strSecId, strYrstartDt);
        }
        public decimal getAcSubClbal(string strAcmastId, string strAcParentId, string strClDate,
            string strLocId, string strSecId, string strYrstartDt, System.Data.IDbConnection myConnection)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubClbal(strAcmastId, strAcParentId, strClDate, strLocId, strSecId, strYrstartDt, myConnection);
        }

        public DataSet getSubACTransaction(string paraAcmastId, string paraAcSubId,
                        string fromDate, string toDate, string extraFilterString)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcTransaction(paraAcmastId, paraAcSubId, fromDate, toDate, extraFilterString);
        }
        public DataSet getSubACDayWiseTransaction(string paraAcmastId, string paraAcSubId,
                        string fromDate, string toDate, string extraFilterString)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcDayWiseTransaction(paraAcmastId, paraAcSubId, fromDate, toDate, extraFilterString);
        }
        public DataSet getSubAcMonthWiseTransaction(string paraAcmastId, string paraAcSubId,
                        string fromDate, string toDate)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcMonthWiseTransaction(paraAcmastId, paraAcSubId, fromDate, toDate);
        }



        /// <summary>
        /// Cleans both dates, loads the opening balance with receipts and debits per account, then
        /// adds CLBAL as a computed column on the first table. That table must hold OPBAL, CR and
        /// DR columns, or adding the expression column throws.
        /// </summary>
        public DataSet getSubAcRandDWithOpBal(string mastViewName, string strAcParentIDLIST, string strFromDt, string strToDt,
                                               string strLocID, string strSecID, string strCondiString, string strOrderString)
        {
            strFromDt = Common.Utility.CleanDate(strFromDt);
            strToDt = Common.Utility.CleanDate(strToDt);

            SubAccountDB subAccBD = new SubAccountDB();
            DataSet DS = subAccBD.getSubAcRandDWithOpBal(mastViewName, strAcParentIDLIST, strFromDt, strToDt, strLocID, strSecID, strCondiString, strOrderString);

            // CLBAL is evaluated by the DataTable on read, not stored. For example, OPBAL 100, CR
            // 50 and DR 30 give CLBAL 120, and the value follows any later change to those
            // columns.
            DataColumn clBalColumn = new DataColumn();
            clBalColumn.DataType = System.Type.GetType("System.Decimal");
            clBalColumn.ColumnName = "CLBAL";
            clBalColumn.Expression = "OPBAL + CR - DR";
            DS.Tables[0].Columns.Add(clBalColumn);
            return DS;
        }
        /// <summary>
        /// Same as getSubAcRandDWithOpBal, but the query is limited by an IN list of parent IDs and
        /// a year-start date and takes no extra condition string. It adds the same computed CLBAL
        /// column.
        /// </summary>
        public DataSet getSubAcRandDWithOpBalnew(string mastViewName, string strAcParentIDINLIST, string strFromDt, string strToDt,
                                               string strLocID, string strSecID, string strOrderString, string strYrStartDt)
        {
            strFromDt = Common.Utility.CleanDate(strFromDt);
            strToDt = Common.Utility.CleanDate(strToDt);

            SubAccountDB subAccBD = new SubAccountDB();
            DataSet DS = subAccBD.getSubAcRandDWithOpBalnew(mastViewName, strAcParentIDINLIST, strFromDt, strToDt,
                       strLocID, strSecID, strOrderString, strYrStartDt);

            DataColumn clBalColumn = new DataColumn();
            clBalColumn.DataType = System.Type.GetType("System.Decimal");
            clBalColumn.ColumnName = "CLBAL";
            clBalColumn.Expression = "OPBAL + CR - DR";
            DS.Tables[0].Columns.Add(clBalColumn);
            return DS;
        }

        /// <summary>
        /// Same cleaned-date query as the two methods above, but without an opening balance or
        /// CLBAL column.
        /// </summary>
        public DataSet getSubAcRandD(string mastViewName, string strAcParentIDLIST, string strFromDt, string strToDt,
                                               string strLocID, string strSecID, string strCondiString, string strOrderString)
        {
            strFromDt = Common.Utility.CleanDate(strFromDt);
            strToDt = Common.Utility.CleanDate(strToDt);

            SubAccountDB subAccBD = new SubAccountDB();
            return subAccBD.getSubAcRandD(mastViewName, strAcParentIDLIST, strFromDt, strToDt, strLocID, strSecID, strCondiString, strOrderString);

        }

        public string getLastDrTranDate(string acmastId, string acHeadId, string acSubId, string asonDate)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getLastDrTranDate(acmastId, acHeadId, acSubId, asonDate);
        }
        /// <summary>
        /// Passes a null end date, so the search has no upper date bound set here.
        /// </summary>
        public string getFirstCrTranDate(string acmastId, string acHeadId, string acSubId, string fromDate)
        {
            return getFirstCrTranDate(acmastId, acHeadId, acSubId, fromDate, null);
        }
        /// <summary>
        /// Dates are passed through as given, with no CleanDate call.
        /// </summary>
        public string getFirstCrTranDate(string acmastId, string acHeadId, string acSubId, string fromDate, string todate)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getFirstCrTranDate(acmastId, acHeadId, acSubId, fromDate, todate);

        }

        public string getBranchSubAcByLocId(string locId, string acParentID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getBranchSubAcByLocId(locId, acParentID);
        }

        public string getLastAcMastId(string paraCondiString)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getLastAcMastID(paraCondiString);

        }

        /// <summary>
        /// Builds the equality condition on parent, location and section, escaping quotes in each
        /// value. For example, the IDs A, L1 and S2 give AcParentID ='A' AND LocId ='L1' AND Secid
        /// ='S2'.
        /// </summary>
        public int getLastAccountNumber(string acparentID, string locID, string secID)
        {
            string condString =
                "AcParentID ='" + escapeQuote(acparentID) + "' AND LocId ='" + escapeQuote(locID) + "'" +
            " AND Secid ='" + escapeQuote(secID) + "'";
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getLastAccountNumber(condString);
        }


        public string getShortAc(string acmastID)
        {

            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getShortAc(acmastID);
        }
        /// <summary>
        /// CleanDate is applied only when a date is given. A null toDate reaches the data layer
        /// unchanged.
        /// </summary>
        public decimal getTotDr(string acmastID, string acSubID, string toDate)
        {
            if (toDate != null)
            {
                toDate = Common.Utility.CleanDate(toDate);
            }

            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getTotDr(acmastID, acSubID, toDate);
        }


        /// <summary>
        /// Each date is cleaned only when it is not null, so either bound can be left open by
        /// passing null.
        /// </summary>
        public decimal getTotCr(string acmastID, string acSubID, string fdate, string toDate)
        {
            if (fdate != null)
            {
                fdate = Common.Utility.CleanDate(fdate);
            }
            if (toDate != null)
            {
                toDate = Common.Utility.CleanDate(toDate);
            }
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getTotCr(acmastID, acSubID, fdate, toDate);
        }

        /// <summary>
        /// Delegates with a null from-date, so the credit total has no lower date bound.
        /// </summary>
        public decimal getTotCr(string acmastID, string acSubID, string toDate)
        {
            return getTotCr(acmastID, acSubID, null, toDate);
        }


        /// <summary>
        /// The public overloads differ only in whether a connection or a transaction is passed. All
        /// of them reach the private implementation below.
        /// </summary>
        public decimal getTotCashCrOfParty(string partymastid, string date, DataSet confiAcListDs, string excludeBillmastId)
        {
            return getTotCashCrOfParty(partymastid, date, confiAcListDs, excludeBillmastId, null, null);
        }
        public decimal getTotCashCrOfParty(string partymastid, string date, DataSet confiAcListDs, string excludeBillmastId, IDbConnection connection)
        {
            return getTotCashCrOfParty(partymastid, date, confiAcListDs, excludeBillmastId, connection, null);
        }
        public decimal getTotCashCrOfParty(string partymastid, string date, DataSet confiAcListDs, string excludeBillmastId, IDbTransaction tran)
        {
            return getTotCashCrOfParty(partymastid, date, confiAcListDs, excludeBillmastId, null,tran);
        }
        /// <summary>
        /// Totals a party's credits for one date over a configured list of sub-accounts, optionally
        /// leaving out one bill. It returns 0 when the configured list yields no account IDs.
        /// </summary>
        private decimal getTotCashCrOfParty(string partymastid, string date, DataSet confiAcListDs, string excludeBillmastId, IDbConnection connection,IDbTransaction tran)
        {

            decimal sum = new decimal(0);
            // When the caller gives no account list, it is loaded from user configuration
            // "#CM719". If both a connection and a transaction are given, the connection branch is
            // the one used.
            if (confiAcListDs == null)
            {
                 UserConfig userConfig = new UserConfig();
                 if (connection == null && tran==null)
                     confiAcListDs = userConfig.getUserConfigByConfigMastID("#CM719");
                 else if (connection == null)
                     confiAcListDs = userConfig.getUserConfigByConfigMastID("#CM719", tran);
                 else
                     confiAcListDs = userConfig.getUserConfigByConfigMastID("#CM719", connection);
            }

            // Builds an IN-list string from the AcmastId and NumValue columns of the config rows.
            // An empty result means no account is configured.
            string strAcMastId = Common.Utility.inQueryString(confiAcListDs, "AcmastId", "NumValue");

            
            // The date is cleaned and the query is issued only when at least one account ID is
            // configured. Otherwise sum stays 0.
            if (strAcMastId != string.Empty)
            {
                date = Common.Utility.CleanDate(date);

               
                SubAccountDB objsubAc = new SubAccountDB();

                // The cleaned date and the ID list are placed straight into the condition text.
                // The IN list is used as built, with no quotes added here.
                string filtercondition= "Voucher.Dt='" + date + "' AND Voucher.AcmastId IN(" + strAcMastId + ")";

                // A null or empty bill ID adds no exclusion, so all vouchers of that date count.
                if(excludeBillmastId!=null && excludeBillmastId!=string.Empty)
                {
                    filtercondition= filtercondition + " AND Voucher.BillmastId NOT IN('" +
                             excludeBillmastId +  "')";
                }

                // The connection and transaction go together to the data layer, which chooses
                // which one to run on.
                sum = objsubAc.getTotCashCrOfParty(partymastid,
                     filtercondition,connection,tran);
            }

            return sum;
        }
        public bool isTranFound(string acSubId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.isTranFound(acSubId);
        }

        
        public string getSubAcNote(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcNote(acmastID);
        }


        /// <summary>
        /// Public overloads choose between running on a connection, a transaction or neither. All
        /// of them reach the private version below.
        /// </summary>
        public decimal getPDAShadowBalance(string acSubID, string statusDt, string filterCondiString)
        {
            return getPDAShadowBalance(acSubID, statusDt, filterCondiString, null, null);
        }

        public decimal getPDAShadowBalance(string acSubID, string statusDt, string filterCondiString,IDbConnection connection)
        {
            return getPDAShadowBalance(acSubID, statusDt, filterCondiString, connection, null);
        }

        public decimal getPDAShadowBalance(string acSubID, string statusDt, string filterCondiString,IDbTransaction tran)
        {
            return getPDAShadowBalance(acSubID, statusDt, filterCondiString, null,tran);
        }

        /// <summary>
        /// Adds an upper date bound on PmcDetSum.Dt when a status date is given. Because the bound
        /// is joined with " AND ", filterCondiString must already be a complete condition.
        /// </summary>
        private decimal getPDAShadowBalance(string acSubID, string statusDt, string filterCondiString, IDbConnection connection,IDbTransaction tran)
        {
            // An empty or null status date adds no date limit, so the balance covers all dates.
            if (!string.IsNullOrEmpty(statusDt))
            {
                filterCondiString = filterCondiString + " AND PmcDetSum.Dt <='" + escapeQuote(statusDt) + "'";
            }
            SubAccountDB objsubAc = new SubAccountDB();

            return objsubAc.getPDAShadowBalance(acSubID, filterCondiString, connection,tran);
        }


        public decimal getSubAcLinkedAcClBalance(string condiString,
                string dtCondiString, string locID, string secID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getSubAcLinkedAcClBalance(condiString, dtCondiString, locID, secID);
        }

        /// <summary>
        /// Returns the closing balance, as text, for the sub-account under the given parent with
        /// the given mobile number, as of the current entry date. "wrong acc_no" is returned unless
        /// the query yields exactly one table with exactly one row, so two accounts sharing a
        /// mobile number also give that text.
        /// </summary>
        public string getAcBalByMobileNo(string acParentID,string mobileNo)   
        {
            string result = "wrong acc_no";    
            DataSet acbal = new DataSet();
            // The entry date is turned into text and cleaned before being used as the balance
            // date.
            string date = Common.Utility.CleanDate(BusinessHelper.getEntryDt().ToString());
            SubAccountDB subAccDB = new SubAccountDB();
      
            acbal = subAccDB.getAcSubClbalByCondi("AcSub.AcParentId ='" + escapeQuote(acParentID) + "' AND AcSub.MobileNO ='" + escapeQuote(mobileNo) + "'", date);
            if (acbal != null && acbal.Tables.Count == 1 && acbal.Tables[0].Rows.Count == 1)
            {
                result = acbal.Tables[0].Rows[0]["Bal"].ToString();
            }

            return result;
        }

        /// <summary>
        /// Like getAcBalByMobileNo, but it matches on account number and accepts any non-zero row
        /// count, taking the first row's balance.
        /// </summary>
        public string getAcBalByAcNo(string acParentID, string accountno)
        {
            string result = "wrong acc_no";
            DataSet acbal = new DataSet();
            string date = Common.Utility.CleanDate(BusinessHelper.getEntryDt().ToString());
            SubAccountDB subAccDB = new SubAccountDB();

            acbal = subAccDB.getAcSubClbalByCondi("AcSub.AcParentId ='" + escapeQuote(acParentID) + "' AND AcSub.Account ='" + escapeQuote(accountno) + "'", date);
            if (acbal != null && acbal.Tables.Count == 1 && acbal.Tables[0].Rows.Count != 0)
            {
                result = acbal.Tables[0].Rows[0]["Bal"].ToString();
            }
          

            return result;
        }
        /// <summary>
        /// Sums the BAL column of getTotBalanceList's result. It returns 0 when the dataset is
        /// null, has no rows, or the sum is DBNull.
        /// </summary>
        public decimal getTotBalance(string filterCondiString, string date)
        {
            DataSet subAcBalDS=getTotBalanceList(filterCondiString, date);
            decimal amount=new decimal(0);
            if (subAcBalDS != null && subAcBalDS.Tables[0].Rows.Count != 0)
            {
                // DataTable.Compute does the SUM in memory. For example, rows with BAL 100 and -40
                // give 60.
                object obj=subAcBalDS.Tables[0].Compute("SUM(BAL)", null);
                amount = obj==DBNull.Value ? new decimal(0) : decimal.Parse(obj.ToString());
            }
            return amount;
        }
        /// <summary>
        /// The date is cleaned before the query. Here CleanDate runs even when the date is null.
        /// </summary>
        public DataSet getTotBalanceList(string filterCondiString, string date)
        {
            date = Common.Utility.CleanDate(date);
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getTotBalance(filterCondiString, date);
        }

        public string getPanNo(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getPanNo(acmastID);
        }

        #region Linked Account methods
         /// <summary>
         /// Straight pass-through to the data layer for the extra row of the given account.
         /// </summary>
         public DataSet getAcExtaRowByAcMastID(string acMastId)
        {
            SubAccountDB subAcDB = new SubAccountDB();
            return subAcDB.getAcExtaRowByAcMastID(acMastId);           
       }
        #endregion
        #region Licence

        /// <summary>
        /// Returns the data layer's value as an object. The one-argument overload passes a null
        /// connection.
        /// </summary>
        public object getLicenceExpDate(string strAcmastId)
        {
            return getLicenceExpDate(strAcmastId, null);
        }
        public object getLicenceExpDate(string strAcmastId, IDbConnection connection)
        {
            SubAccountDB subAcc = new SubAccountDB();
            return subAcc.getLicenceExpDate(strAcmastId, connection);
        }
        #endregion
        #region customer Verification for creating ac
        /// <summary>
        /// Checks whether an account may be opened for or linked to a party. On failure it returns
        /// false and puts the reason in strMessage. strMessage is left unchanged when the party is
        /// accepted or no check is run.
        /// </summary>
        public bool isValidParty(string partymastid,DataRow myAcmastRow,EntryEnum entry, ref string strMessage)
        {
            Party partyBL = new Party();
            bool isValid = true;
            DataSet partyDS = null;
            // A new account is always checked against the party's current status.
            if (entry == EntryEnum.Insert)
            {
                partyDS = partyBL.getPartyEligibleStatus(partymastid);
               
            }
            else
            {
                object obj = null;
                // A row with no Original version, such as a newly added row, leaves obj null, so
                // the party is checked.
                if(myAcmastRow.HasVersion(DataRowVersion.Original))
                    obj =myAcmastRow["PartymastId",DataRowVersion.Original];
                
                // On update, the party is rechecked only when PartymastId differs from its
                // original value. Unchanged links skip the check and return true.
                if(obj==null || !obj.Equals(myAcmastRow["PartymastId"]))
                    partyDS = partyBL.getPartyEligibleStatus(partymastid);
                

                
            }
            // A missing or empty status result counts as valid.
            if (partyDS != null && partyDS.Tables[0].Rows.Count != 0)
            {

                // The checks are ordered. An expired party is reported first, then a non-zero T.
                // The security check below runs only when both passed.
                if (int.Parse(partyDS.Tables[0].Rows[0]["IsExpired"].ToString()) == 1)
                { 
                    strMessage = "This Customer Is Expired, New A/c Creation restricted";
                    isValid = false;
                }
                else if (int.Parse(partyDS.Tables[0].Rows[0]["T"].ToString()) != 0)
                { 
                    strMessage = "This is Disabled Customer, New A/c creation restricted";
                    isValid = false;
                }
                if (isValid)
                {
                    // The third check applies only to parties with no UCID. It then depends on the
                    // company's mastSecurity value (1 or 2) and on whether the party's Dt is on or
                    // after mastSecurityFdt.
                    if (partyDS.Tables[0].Rows[0].IsNull("UCID"))
                    {
                        if ((Settings.companyInfo.mastSecurity == 1 
                            || Settings.companyInfo.mastSecurity == 2)
                            && DateTime.Parse(partyDS.Tables[0].Rows[0]["Dt"].ToString()) >= Settings.companyInfo.mastSecurityFdt)
                        {
                            strMessage = "Authontication pending Customer master entry , New A/c creation restricted";
                            isValid = false;
                        }
                    }

                }


            }
            // isValid starts true and is only ever set to false, so any one failed rule makes the
            // result false.
            return isValid;
        }
        #endregion


        public bool isTDSDeductedAccount(string acmastId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.isTDSDeductedAccount(acmastId);
        }
        /// <summary>
        /// Builds the parent-and-party condition with both values quote-escaped, then runs the
        /// filter-string lookup.
        /// </summary>
        public string getAcmastID(string acparentId, string partymastid)
        {
            return getAcmastID("AcParentId ='" + escapeQuote(acparentId) + "' AND PartyMastId ='" + escapeQuote(partymastid) + "'");
        }
        /// <summary>
        /// filterString goes to the data layer unchanged, so callers of this overload must escape
        /// any values themselves.
        /// </summary>
        public string getAcmastID(string filterString)
        {
            SubAccountDB subAccBD=new SubAccountDB();
            return subAccBD.getAcmastID(filterString);
        }
        public string getNameK(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getNameK(acmastID);
        }
        public string getAcSubBaseId(string acmastid)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubBaseId(acmastid);
        }
        #region subaccount for loanaccount and fdaccount
        /// <summary>
        /// Pass-through that finds the sub-accounts held by one party under one parent account.
        /// </summary>
        public DataSet getSubAccountByAcParentIDandPartyMastId(string strAcParentid, string strPArtyMastID)
        {
            SubAccountDB subAccDB = new SubAccountDB();
            return subAccDB.getSubAccountByAcParentIDandPartyMastId(strAcParentid, strPArtyMastID);
        }
        #endregion
        #region SubaccountLedger

        /// <summary>
        /// Summary form of getAcSubLedger with the same parameters, passed straight through.
        /// </summary>
        public System.Data.DataSet getAcSubLedgerSummary(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderSting, string datePrdId)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcSubLedgerSummary(fromDate, toDate, strLocation, strSubLocation, condiString, orderSting, datePrdId);
        }
        #endregion
        #region Multi PassBook
        /// <summary>
        /// Returns the data layer's pass-book structure dataset. The print variant below does the
        /// same for the print layout.
        /// </summary>
        public DataSet getMultiColPassBookStructure()
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getMultiColPassBookStructure();
        }
        public DataSet getMultiColPassBookPrintStructure()
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getMultiColPassBookPrintStructure();
        }
        #endregion
        #region PartymastId base methods

        /// <summary>
        /// Adds up the closing balances of every sub-account the party holds under the parent, as
        /// of the status date. Each account costs one separate balance query. For example, balances
        /// 100 and -20 give 80, and a party with no accounts gives 0.
        /// </summary>
        public decimal getAcSubClbalByPartyMastID(string strPartyMastid, string strAcparentid, string strStatusDt, string strLocID, string strSecID)
        {
            DataSet acmastDs = getAcMastIDByPartyMastID(strAcparentid, strPartyMastid);
            decimal bal = new decimal(0);
            // Each row's AcMastID is passed to the five-argument getAcSubClbal, with the same
            // parent, date, location and section for every row.
            foreach (DataRow row in acmastDs.Tables[0].Rows)
            {
                bal = bal + getAcSubClbal(row["AcMastID"].ToString(), strAcparentid, strStatusDt, strLocID, strSecID);

            }
            return bal;
        }
        /// <summary>
        /// Passes a null extra filter, so every sub-account of the party under that parent is
        /// returned.
        /// </summary>
        public DataSet getAcMastIDByPartyMastID(string strAcParentid, string strPartyMastID)
        {
            return getAcMastIDByPartyMastID(strAcParentid, strPartyMastID, null);
        }

        /// <summary>
        /// extrafilterstring is passed unchanged to the data layer for any further narrowing.
        /// </summary>
        public DataSet getAcMastIDByPartyMastID(string strAcParentid, string strPartyMastID,string extrafilterstring)
        {
            SubAccountDB subAccDB = new SubAccountDB();
            return subAccDB.getAcMastIDByPartyMastID(strAcParentid, strPartyMastID, extrafilterstring);
        }

        #endregion
        /// <summary>
        /// Pass-through for the account-level note, separate from getSubAcNote, which calls its own
        /// data-layer method.
        /// </summary>
        public string getAcNote(string acmastID)
        {
            SubAccountDB objsubAc = new SubAccountDB();
            return objsubAc.getAcNote(acmastID);
        }
    }
    
}
#endregion
