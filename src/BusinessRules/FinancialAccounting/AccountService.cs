/*
 * Holds the business rules for account master records and many account reports, and sits between
 * callers and the AccountDB data layer. Saving goes setData, then validate, then AccountDB.post.
 * setData fills derived columns from the account's AcAct row and its parent group, and validate
 * then checks the completed row and writes every failure into ErrorData. Update also runs
 * temperedValidation before it posts. Most other methods create a fresh AccountDB and forward
 * their arguments. The report methods getRanDALL, getRandDOpCl, getTradingAccount and getPandL
 * reshape or rebalance the rows they get back. State shared across calls is the isValidated field
 * and the account serial cache kept on BusinessHelper.accountSerialDS.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;

using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Keeps no per-record state beyond isValidated, and every operation builds its own AccountDB,
    /// so one instance can serve many calls in sequence.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Result of the most recent insert, update or updateOrder. Each of those calls overwrites
        /// it, first with the validation outcome and then with the post result.
        /// </summary>
        private Boolean isValidated = false;

        public Account()
        {
        }
        /// <summary>
        /// Returns false when validation logs a failure, and otherwise returns whatever
        /// AccountDB.post returns for CREATE. Exceptions from setData or the post are not caught
        /// here and reach the caller.
        /// </summary>
        public Boolean insert(AccountDS ds, ErrorData errorData)
        {
            // setData must run before validate, because the blank AcSuperId check in validate can
            // be satisfied by the group lookup in setData, and Type is derived there.
            setData(ds, EntryEnum.CREATE);
            this.isValidated = validate(ds, errorData, EntryEnum.CREATE);
            if (this.isValidated == true)
            {
                AccountDB acDB = new AccountDB();
                this.isValidated = acDB.post(ds, EntryEnum.CREATE);
            }
            return this.isValidated;
        }
        /// <summary>
        /// Same path as insert, except temperedValidation stamps the Logmast row between a
        /// successful validation and the UPDATE post.
        /// </summary>
        public Boolean update(AccountDS ds, ErrorData errorData)
        {
            setData(ds, EntryEnum.UPDATE);

            this.isValidated = validate(ds, errorData, EntryEnum.UPDATE);
            if (this.isValidated == true)
            {
                // Runs only after validation passes, so the Logmast tamper flags are set only for
                // rows that are about to be posted.
                temperedValidation(ds);
                AccountDB acDB = new AccountDB();
                this.isValidated = acDB.post(ds, EntryEnum.UPDATE);
            }
            return this.isValidated;
        }
        /// <summary>
        /// Marks the Acmast rows through BusinessHelper.FillDeleteFlag using the AcmastId key, then
        /// posts DELETE. No validation runs and errorData is not touched; any exception becomes a
        /// false return.
        /// </summary>
        public Boolean delete(AccountDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "Acmast", "AcmastId");
                AccountDB acDB = new AccountDB();
                return acDB.post(ds, EntryEnum.DELETE);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Posts the dataset through DataBase.postanyway with the caller's entry mode, skipping
        /// both setData and validate. Any exception is swallowed and reported only as false.
        /// </summary>
        public Boolean postAnyWay(AccountDS ds, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                db.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Works only on the first Acmast row, and throws if ds.Acmast has no rows. The tables
        /// AcLinkHasSub, AcHdExtra (with a first row) and AcNoSec must exist. Fills Type, the
        /// group-derived fields, LinkSubState and BillToBill, blanks empty NomastId values, and
        /// touches Trig_CurAc when BalSheet changes.
        /// </summary>
        private void setData(AccountDS ds, EntryEnum entry)
        {
            DataRow dr = ds.Acmast.Rows[0];
            AcActDB act = new AcActDB();
            // Fallback Type, used when the AcAct lookup returns no row, or when its Type is null,
            // DBNull, empty or "0".
            int type = 2;
            // Example: an AcAct row whose Type is "5" gives Type 5, and a row whose Type is "0" or
            // DBNull gives 2. A Type that is not numeric makes int.Parse throw a FormatException.
            DataSet acActDS = act.getAcActNameListByCondi("AcActID ='" + dr["AcActId"].ToString() + "'");
            if (acActDS.Tables[0].Rows.Count > 0)
            {
                type = (acActDS.Tables[0].Rows[0]["Type"] == null || acActDS.Tables[0].Rows[0]["Type"]== DBNull.Value || acActDS.Tables[0].Rows[0]["Type"].ToString() == "0" || acActDS.Tables[0].Rows[0]["Type"].ToString() == String.Empty)
                    ? 2
                    : int.Parse(acActDS.Tables[0].Rows[0]["Type"].ToString());
            }
            dr["Type"] = type;
            // Keeps the incoming BalSheet before the group lookup can overwrite it, so the
            // Trig_CurAc step at the end can tell whether the value changed.
            object billsheet = dr["BalSheet"];
            AccountGroup group = new AccountGroup();
            // When no group row matches AcParentId, AcSuperId, BalSheet, drcr and RefAcmastId all
            // keep the values the caller supplied.
            DataSet grpDS = group.getByID(dr["AcParentId"].ToString());
            if (grpDS.Tables[0].Rows.Count != 0)
            {
                // AcSuperId is inherited from the group only when the caller left it null, DBNull
                // or empty. BalSheet, drcr and RefAcmastId are always replaced by the group's
                // values.
                if (dr["AcSuperId"] == null || dr["AcSuperId"] == DBNull.Value || dr["AcSuperId"].ToString() == String.Empty)
                {
                    dr["AcSuperId"] = grpDS.Tables[0].Rows[0]["AcSuperId"].ToString();
                }
                dr["BalSheet"] = int.Parse(grpDS.Tables[0].Rows[0]["BalSheet"].ToString());
                dr["drcr"] = int.Parse(grpDS.Tables[0].Rows[0]["DrCr"].ToString());
                dr["RefAcmastId"] = grpDS.Tables[0].Rows[0]["RefAcmastId"];
            }
            // LinkSubState is 0 when LinkSub is not "1". It is 2 when LinkSub is "1" and at least
            // one AcLinkHasSub row has an AcHeadId, and 1 when LinkSub is "1" with no such row.
            if (dr["LinkSub"].ToString() == "1")
            {
                DataRow[] rAcLink = ds.Tables["AcLinkHasSub"].Select("AcHeadId IS NOT NULL");
                if (rAcLink.Length > 0)
                {
                    ds.Tables["AcHdExtra"].Rows[0]["LinkSubState"] = 2;
                }
                else
                {
                    ds.Tables["AcHdExtra"].Rows[0]["LinkSubState"] = 1;
                }
            }
            else
            {
                ds.Tables["AcHdExtra"].Rows[0]["LinkSubState"] = 0;
            }
            // An account under this AcActId is always forced to BillToBill 1, whatever the caller
            // set.
            if (dr["AcActId"].ToString() == "#TDSOPACS")
            {
                dr["BillToBill"] = 1;
            }

            // Empty-string NomastId values become DBNull so that the HasSubAc check in validate,
            // which tests for DBNull, catches them as missing. Deleted rows are skipped because
            // setting a field on a deleted row throws.
            DataRow[] acNoSecRows = ds.Tables["AcNoSec"].Select("NomastId =''");
            if (acNoSecRows.Length > 0)
            {
                foreach (DataRow cRow in acNoSecRows)
                {
                    if (cRow.RowState != DataRowState.Deleted)
                    {
                        cRow["NomastId"] = DBNull.Value;
                    }
                }
            }

            // The values are compared as strings. Example: a stored BalSheet of 1 changed by the
            // group to 2 triggers the update. An original DBNull gives "" from ToString, so any
            // group value counts as a change.
            if (billsheet != null && dr["BalSheet"] != null && billsheet.ToString() != dr["BalSheet"].ToString())
            {
                DataBase db = new DataBase();
                // Stamps LastEdt for this account with the entry date from DataBase.GetEntrydt,
                // normalised through Utility.CleanDate.
                String qry = "Update Trig_CurAc set  LastEdt = '" + Utility.CleanDate(db.GetEntrydt().ToString()) + "' where acmastid = '" + dr["AcMastId"].ToString() + "'";
                // The connection is disposed in the finally block, so it is released even when
                // ExecuteNonQuery throws.
                IDbConnection con = db.GetConnection();
                try
                {
                    db.ExecuteNonQuery(con, CommandType.Text, qry);
                }
                finally
                {
                    if (con != null) { con.Dispose(); }
                }
            }
        }
        /// <summary>
        /// Supplies the current location id from Settings.locationInfo to the four-argument
        /// overload.
        /// </summary>
        private Boolean validate(AccountDS ds, ErrorData errorData, EntryEnum entry)
        {
            return validate(ds, errorData, entry, Settings.locationInfo.locationID);
        }
        /// <summary>
        /// Every check always runs. The return value of each failing check's
        /// BusinessHelper.logerror call is ANDed into the result, so one pass can record several
        /// messages in errorData instead of stopping at the first.
        /// </summary>
        private Boolean validate(AccountDS ds, ErrorData errorData, EntryEnum entry, string strLocInfoLocID)
        {

            string strAcmastId;
            Boolean isValidate = true;
            DataRow dr = ds.Acmast.Rows[0];
            if (dr["AcmastId"].ToString() == String.Empty)
            {
                isValidate &= BusinessHelper.logerror("#INTERNALIDBLANK", errorData);
            }
            // The length limit applies only on CREATE. Example: "AB123" (5 characters) passes and
            // "AB1234" (6 characters) is logged. Ids of existing accounts are not re-checked on
            // UPDATE.
            if (entry == EntryEnum.CREATE && dr["AcmastId"].ToString().Length > 5)
            {
                isValidate &= BusinessHelper.logerror(string.Empty, "Internal ID Length should not be greater than 5", errorData);
            }

            if (dr["Account"].ToString() == String.Empty)
            {
                isValidate &= BusinessHelper.logerror("#CMAC1", errorData);
            }
            // A blank AcParentId is accepted only when AcmastId starts with "#".
            if (dr["AcParentId"].ToString() == String.Empty && !dr["AcmastId"].ToString().StartsWith("#"))
            {
                isValidate &= BusinessHelper.logerror("#CMAC3", errorData);
            }
            // Because setData runs first, this fails only when neither the caller nor the parent
            // group supplied an AcSuperId.
            if (dr["AcSuperId"] == null || dr["AcSuperId"].ToString() == string.Empty)
            {
                isValidate &= BusinessHelper.logerror("#CMSUPERGRPBLANK", errorData);
            }
            // HasSubAc and Linksub may not both be "1" on the same account.
            if (dr["HasSubAc"].ToString() == "1" && dr["Linksub"].ToString() == "1")
            {
                isValidate &= BusinessHelper.logerror("#CMACHLEQUAL", errorData);
            }
            if (dr["HasSubAc"].ToString() == "1" && dr["Pfix"].ToString() == string.Empty)
            {
                isValidate &= BusinessHelper.logerror(string.Empty, "Prefix/Code should not be blank", errorData);
            }
            // When HasSubAc is "1", a single live AcNoSec row with a DBNull NomastId is enough to
            // log the error. The break keeps the message from being repeated once per bad row.
            if (dr["HasSubAc"].ToString() == "1")
            {
                for (int i = 0; i < ds.Tables["AcNoSec"].Rows.Count; i++)
                {
                    DataRow cRow = ds.Tables["AcNoSec"].Rows[i];
                    if ((cRow.RowState != DataRowState.Deleted) && (cRow["NomastId"] == DBNull.Value))
                    {
                        isValidate &= BusinessHelper.logerror("#CMACNOIDBLANK", errorData);
                        break;
                    }
                }                
            }            
            // getByAccount trims the cleaned name and returns the id of an account that already
            // has it. A null or empty result means no match. A match that has this record's own id
            // is allowed, so an update may keep its own name.
            strAcmastId = getByAccount(Utility.CleanString(dr["Account"].ToString()));
            if (strAcmastId != null && strAcmastId != string.Empty && strAcmastId != dr["AcMastId"].ToString())
            {
 
                isValidate &= BusinessHelper.logerror("#CMAC2", errorData);
            }
            // The code lookup runs only when Pfix is filled. As with the name check, a match on
            // this record's own id is not treated as a duplicate.
            if (dr["Pfix"].ToString() != string.Empty)
            {
                strAcmastId = getByPfix(Utility.CleanString(dr["Pfix"].ToString()));
                if (strAcmastId != null && strAcmastId != string.Empty && strAcmastId != dr["AcmastId"].ToString())
                {
                    isValidate &= BusinessHelper.logerror(string.Empty, "Duplicate Code", errorData);
                }
            }
            // On UPDATE, switching HasSubAc to "0" is refused while SubAccount.isSubAcFound still
            // reports sub-accounts for this id.
            if (entry == EntryEnum.UPDATE && dr["HasSubAc"].ToString() == "0")
            {
                SubAccount subAc = new SubAccount();
                if (subAc.isSubAcFound(dr["Acmastid"].ToString()))
                {
                    isValidate &= BusinessHelper.logerror("#CMSUBACFOUND", errorData);
                }
            }
            return isValidate;
        }
        /// <summary>
        /// Requires a Logmast table with at least one row. The flags are reset to 0 and empty on
        /// every call, so a previous flag never carries over. They are set only when the incoming
        /// HasSubAc is "0" but isHasSubAc reports true for the stored id.
        /// </summary>
        private void temperedValidation(AccountDS ds)
        {
            DataRow drLog = ds.Tables["Logmast"].Rows[0];
            drLog["Tempered"] = 0;
            drLog["TemperedDesc"] = String.Empty;

            /** Tempered Validation for HasSubAc, if Trbal record found Then, hassub must be 1 **/
            if (ds.Tables["Acmast"].Rows[0]["HasSubAc"].ToString() == "0")
            {
                if (isHasSubAc(ds.Tables["Acmast"].Rows[0]["AcmastId"].ToString()))
                {
                    drLog["Tempered"] = 1;
                    drLog["TemperedDesc"] = "HasSub Changed";
                }
            }
        }

        #region  Methods calling dataaccess

        /// <summary>
        /// Fills the caller's dataset in place. This method and most of the thin wrappers below
        /// build a new AccountDB per call and return its result unchanged.
        /// </summary>
        public void fillByID(AccountDS ds, string acMastId)
        {
            AccountDB acDB = new AccountDB();
            acDB.fillByID(ds, acMastId);
        }
        public String getAcNameByID(String acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcNameByID(acmastID);
        }
        public String getAcNameKByID(String acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcNameKByID(acmastID);
        }
        public String getAcPfix(String acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcPfix(acmastID);
        }

        /// <summary>
        /// Returns the data layer's account tree datasets as they come. No filtering or reshaping
        /// happens at this level.
        /// </summary>
        public DataSet getAcTopTree()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcTopTree();
        }
        public DataSet getAcTree()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcTree();
        }
        public DataSet getAccountListByCondi(string condition)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAccountListByCondi(condition);
        }
        /// <summary>
        /// "1=1" is an always-true filter, so this overload asks for the has-sub list without any
        /// restriction.
        /// </summary>
        public DataSet getHasSubList()
        {
            return this.getHasSubList("1=1");
        }
        public DataSet getHasSubList(string filterString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getHasSubList(filterString);
        }
        public DataSet getInvEffectList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInvEffectList();
        }
        public DataSet getByActId(string actID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByActId(actID);
        }

        public DataSet getAccountDetailByID(string acMastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAccountDetailByID(acMastID);
        }
        public DataSet getByAcSuperID(string acSuperID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByAcSuperID(acSuperID);
        }
        public DataSet getByParetId(string parentId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByParetId(parentId);
        }
        /// <summary>
        /// The name is trimmed before the lookup, so surrounding spaces never change the match. A
        /// null name throws NullReferenceException before the data layer is reached.
        /// </summary>
        public String getByAccount(String account)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByAccount(account.Trim());
        }
        /// <summary>
        /// Same trimming rule as getByAccount; validate relies on this method for its
        /// duplicate-code check.
        /// </summary>
        public String getByPfix(String pfix)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getByPfix(pfix.Trim());
        }
        /// <summary>
        /// Passes a null connection, leaving the choice of connection to AccountDB.getVatClassId.
        /// </summary>
        public string getVatClassId(String acmastID)
        {
            return this.getVatClassId(acmastID, null);
        }
        public string getVatClassId(String acmastID, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getVatClassId(acmastID, connection);
        }
        public string getVatHeadId(String acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getVatHeadId(acmastID);
        }
        public string getAcActIdByID(String acmastID, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcActIdByID(acmastID, connection);
        }
        /// <summary>
        /// Convenience overload that passes a null connection to the two-argument form.
        /// </summary>
        public string getAcActIdByID(String acmastID)
        {
            return this.getAcActIdByID(acmastID, null);
        }

        public string getPartyRefTypeByID(string acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getPartyRefTypeByID(acmastID);
        }

        /// <summary>
        /// Uses a fixed filter on AcActId and TYPE. Callers cannot narrow it further.
        /// </summary>
        public DataSet getDepositCollectorAcList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getOtherAclistByCondi("AcActId ='#COLLECTOR' AND TYPE = 9");
        }
        public DataSet getAccountListWithoutAcPrefix(String filterCondiString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAccountListWithoutAcPrefix(filterCondiString);
        }
        /// <summary>
        /// The three getAcFeature overloads all reach AccountDB.getAcProperties. Each leaves null
        /// in whichever of the connection and transaction slots it does not receive.
        /// </summary>
        public DataSet getAcFeature(String acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcProperties(acmastID,null,null);
        }
        public DataSet getAcFeature(String acmastID, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcProperties(acmastID, connection, null);
        }
        public DataSet getAcFeature(String acmastID, IDbTransaction tran)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcProperties(acmastID,null, tran);
        }

        public DataSet getBillToBillList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getBillToBillList();
        }
        public String getNomastid(string acheadId, string locId, string secId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getNomastid(acheadId, locId, secId);
        }

        //Acmast and Account Serial Methods

        public DataSet getAccountList(string condi)
        {
            // The serial dataset is loaded once and stored on the shared BusinessHelper field.
            // Every later call, from any Account instance, filters that cached copy, so changes
            // saved afterwards show up only after the field is cleared.
            if (BusinessHelper.accountSerialDS == null)
            {
                AccountDB acDB = new AccountDB();
                BusinessHelper.accountSerialDS = acDB.populateSerial();
            }
            DataSet ds = BusinessHelper.accountSerialDS;

            // Returns a new dataset with only the three string columns, so callers cannot modify
            // the cached table through the result.
            DataSet accountds = new DataSet();
            DataTable accountdt = new DataTable();
            accountds.Tables.Add(accountdt);

            BusinessHelper.createColumn(accountds, "ACMASTID", "STRING");
            BusinessHelper.createColumn(accountds, "ACCOUNTPFIX", "STRING");
            BusinessHelper.createColumn(accountds, "ACCOUNT", "STRING");

            // condi is a DataTable filter expression evaluated in memory against the cached table,
            // not SQL, and results are sorted by ACCOUNTPFIX. When nothing matches, the result is
            // a table with the columns and no rows.
            DataRow[] rows = ds.Tables[0].Select(condi,"ACCOUNTPFIX");

            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    DataRow newrow = accountds.Tables[0].NewRow();
                    newrow["ACMASTID"] = row["AcmastId"];
                    newrow["ACCOUNTPFIX"] = row["AccountPfix"];
                    newrow["ACCOUNT"] = row["Account"];
                    accountds.Tables[0].Rows.Add(newrow);
                }
            }

            return accountds;
        }
        public DataSet getAcListByCondi(string dcondi, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcListByCondi(dcondi,connection);
        }
        /// <summary>
        /// Overload that passes a null connection to the two-argument form.
        /// </summary>
        public DataSet getAcListByCondi(string dcondi)
        {
            return this.getAcListByCondi(dcondi, null);
        }

        /**************** Reporting Methods  Calling Data access *******************/

        public DataSet getRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string parentId, string condiString, string orderSting)
        {
            // Passes all filters through to the data layer without changing them, date strings
            // included.
            AccountDB acDB = new AccountDB();
            return acDB.getRandD(fromDate, toDate, strLocation, strSubLocation, parentId, condiString, orderSting);
        }

        public DataSet getRandD(string acmastIdList, string fromDt, string toDt, string locID, string secID)
        {
            // Both dates are normalised with Utility.CleanDate before use, which the
            // seven-argument overload does not do.
            fromDt = Utility.CleanDate(fromDt);
            toDt = Utility.CleanDate(toDt);
            AccountDB acDB = new AccountDB();
            return acDB.getRandD(acmastIdList, fromDt, toDt, locID, secID);
        }        

        /// <summary>
        /// Defaults to the variant without opening and closing columns.
        /// </summary>
        public DataSet getRanDALL(string fromDate, string toDate, String userID)
        {
            return this.getRanDALL(fromDate, toDate, userID, false);
        }
        /// <summary>
        /// Picks the locations the user may see, loads the RandD rows, and builds a CashGTot table.
        /// CashGTot holds cash opening and closing balances per cash account and location, plus a
        /// grand-total row per location that is then raised by the cash figures. Rows with a zero
        /// or null balance are dropped, and CashGTot is added to the returned dataset next to the
        /// RandD table.
        /// </summary>
        public DataSet getRanDALL(string fromDate, string toDate, String userID, Boolean isWithOpCl)
        {
            String condiString = "1=1";
            DataSet dsLoc = null;
            Loc loc = new Loc();
            UserDB userDB = new UserDB();
            // Name of the dsLoc column that holds the location id. It is "LocSecID" for the full
            // location list and becomes "ViewLocID" for a user-restricted list.
            String cField = "LocSecID";

            // A result of 0 from getIsAllLoc means the user is limited to their view locations, so
            // both the location rows and the SQL filter come from that list.
            if (userDB.getIsAllLoc(userID) == 0)
            {
                dsLoc = loc.getViewLocationsByUserID(userID);
                //as all the AC values are based on locSecID, we create a field LocSecID to indentify AC values
                BusinessHelper.createColumn(dsLoc, "LOCSECID", "STRING");
                // condiString starts as null so that only the first id is written without a
                // leading comma. Example: ids A and B give "'A','B'", which becomes
                // "locsec.LocSecID IN('A','B')". With no view locations it stays null and the IN
                // list ends up empty.
                condiString = null;
                foreach (DataRow dr in dsLoc.Tables[0].Rows)
                {
                    condiString = (condiString == null) ? "'" + dr["ViewLocId"] + "'" : condiString + ",'" + dr["ViewLocId"]  + "'";
                    dr["LOCSECID"] = dr["ViewLocId"];
                }
                condiString = "locsec.LocSecID IN(" + condiString + ")";
                cField = "ViewLocID";
            }
            else
            {
                dsLoc = loc.getLocations();
 
            }
            
            AccountDB acDB = new AccountDB();

            DataSet acMastDS = null;
            // The opening and closing variant receives the location dataset itself, so condiString
            // is not used on that path.
            if (isWithOpCl)
            {
                acMastDS = acDB.getRanDALLWITHOP(fromDate, toDate, dsLoc);
            }
            else
            {
                acMastDS = acDB.getRanDALL(fromDate, toDate, condiString);
            }


            // CashGTot holds one row per cash account and location, and one grand-total row per
            // location. OPBAL and CLBAL are added only in the opening and closing variant and are
            // not filled here.
            DataTable cashGTot = new System.Data.DataTable("CashGTot");
            cashGTot.Columns.Add("AcActID", typeof(System.String));
            cashGTot.Columns.Add("AcmastId", typeof(System.String));
            cashGTot.Columns.Add("AcParentName", typeof(System.String));
            cashGTot.Columns.Add("AcParentNameK", typeof(System.String));
            cashGTot.Columns.Add("Account", typeof(System.String));
            cashGTot.Columns.Add("AccountK", typeof(System.String));
            cashGTot.Columns.Add("Pname", typeof(System.String));
            cashGTot.Columns.Add("LocSecID", typeof(System.String));
            cashGTot.Columns.Add("LocSecName", typeof(System.String));
            cashGTot.Columns.Add("OpBalDr", typeof(System.Decimal));
            cashGTot.Columns.Add("ClBalCr", typeof(System.Decimal));
            if (isWithOpCl)
            {
                cashGTot.Columns.Add("OPBAL", System.Type.GetType("System.Decimal"));
                cashGTot.Columns.Add("CLBAL", System.Type.GetType("System.Decimal"));

            }
            //------- Cash Op Cl Balance
            String qry = "SELECT AcParentId, AcparentName, AcparentNameK, AcMastId, Account, Accountk, Pname,AcActID FROM Account " + Settings.dbNoLockString + " WHERE AcActID = '#ACACTCASH'";
            // Loads every account whose AcActID is '#ACACTCASH'. Each of them gets one row per
            // location below.
            DataSet dsCashOpClBal = this.getByCommandString(qry);
            
                // Builds the cross product of cash accounts and locations. Example: 2 cash
                // accounts and 3 locations give 6 rows, and each row costs two balance queries.
                foreach (DataRow drC in dsCashOpClBal.Tables[0].Rows)
                {
                    foreach (DataRow drLoc in dsLoc.Tables[0].Rows)
                    {

                        DataRow drCash = cashGTot.NewRow();
                        drCash["AcActID"] = drC["AcActID"];
                        drCash["AcmastId"] = drC["AcmastId"];
                        drCash["AcParentName"] = drC["AcParentName"];
                        drCash["AcParentNameK"] = drC["AcParentNameK"];
                        drCash["Account"] = "Opening And Closing Cash";
                        drCash["AccountK"] = "DgÀA¨sÀzÀ ªÀÄvÀÄÛ CAwªÀÄ £ÀUÀzÀÄ ²®ÄÌ";
                        drCash["Pname"] = drC["Pname"];
                        drCash["LocSecID"] = drLoc[cField];
                        drCash["LocSecName"] = drLoc["Name"];
                        // The data layer balances are negated before they are stored, with section
                        // "#ALL". Example: getOpbal returning -500 stores 500 in OpBalDr. Opening
                        // uses fromDate and closing uses toDate.
                        decimal dOpBal = acDB.getOpbal(drC["AcmastId"].ToString(), fromDate, drLoc[cField].ToString(), "#ALL") * -1;
                        decimal dClBal = acDB.getClbal(drC["AcmastId"].ToString(), toDate, drLoc[cField].ToString(), "#ALL") * -1;
                        drCash["OpBalDr"] = dOpBal;
                        drCash["ClBalCr"] = dClBal;
                        cashGTot.Rows.Add(drCash);
                    }
                }

            DataSetHelper dSetHelper = new DataSetHelper();
            // Groups the RandD table by LocSecID and sums DR and CR per location into a RandDTot
            // table.
            DataTable dTdr = dSetHelper.SelectGroupByInto("RandDTot", acMastDS.Tables[0], "LocSecID,LocSecName,sum(DR) Dr,sum(Cr) Cr ", "1=1", "LocSecId");
            
            foreach (DataRow row in dTdr.Rows)
            {
                // Each grand-total row is tagged "#GTOT". OpBalDr receives the summed Cr and
                // ClBalCr receives the summed Dr for that location.
                DataRow newrow = cashGTot.NewRow();
                newrow["AcmastID"] = "#GTOT";
                newrow["AcParentName"] = "GrandTotal";
                newrow["AcParentNameK"] = "MlÄÖ dÄªÀiÁè";
                newrow["Account"] = "GrandTotal";
                newrow["AccountK"] = "MlÄÖ dÄªÀiÁè";
                newrow["Pname"] = "99999999999";
                newrow["LocSecID"] = row["LocSecID"];
                newrow["LocSecName"] = row["LocSecName"];
                // A null sum, meaning no Cr or Dr values for the location, is stored as 0 so the
                // additions below can parse it.
                newrow["OpBalDr"] = row.IsNull("Cr") ? 0 : row["Cr"];
                newrow["ClBalCr"] = row.IsNull("DR") ? 0 : row["Dr"];
                cashGTot.Rows.Add(newrow);
            }

            // Adds the cash balances of the same location to each grand total. Only the first
            // matching cash row is added, even when several cash accounts exist. Example: a Cr
            // total of 1000 plus cash opening 200 gives OpBalDr 1200.
            DataRow[] rowCashBal = cashGTot.Select("AcmastID ='#GTOT'");
            foreach (DataRow row in rowCashBal)
            {
                DataRow[] rowsC = cashGTot.Select("AcActID ='#ACACTCASH' AND LocSecId ='" + row["LocSecId"] + "'");
                if (rowsC.Length > 0)
                {
                    row["OpBalDr"] = decimal.Parse(row["OpBalDr"].ToString()) + decimal.Parse(rowsC[0]["OpBalDr"].ToString());
                    row["ClBalCr"] = decimal.Parse(row["ClBalCr"].ToString()) + decimal.Parse(rowsC[0]["ClBalCr"].ToString());
                }
            }
            // A row is removed when either balance is null or zero, so a row with a nonzero
            // opening but zero closing is removed too. Grand-total rows are subject to the same
            // rule.
            DataRow[] rows = cashGTot.Select("(OpBalDr IS NULL OR OpBalDr = 0) OR (ClBalCr IS NULL OR ClBalCr=0)");
            if (rows.Length > 0)
            {
                SmUtils.TableHelper.deleteRows(rows);
            }
            // Commits the pending changes, so any rows marked deleted leave the table and the rest
            // become Unchanged before the table is attached.
            cashGTot.AcceptChanges();
            // The table is attached under the name "CashGTot". The dataset from the data layer
            // must not already contain a table with that name.
            acMastDS.Tables.Add(cashGTot);
            return acMastDS;
        }

        public DataSet getMonthWiseRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string acmastID, string condiString, string orderSting)
        {
            // getThareeku supplies one row per period in the range, with startdt and enddt. CR and
            // DR are then added to those rows and filled by one query per period.
            DataSet datats = BusinessHelper.getThareeku(fromDate, toDate);
            BusinessHelper.createColumn(datats, "CR", "DECIMAL");
            BusinessHelper.createColumn(datats, "DR", "DECIMAL");

            DataSet ds;
            String startdt, enddt;
            AccountDB acDB = new AccountDB();

            for (int i = 0; i < datats.Tables[0].Rows.Count; i++)
            {
                startdt = Utility.CleanDate(datats.Tables[0].Rows[i]["startdt"].ToString());
                enddt = Utility.CleanDate(datats.Tables[0].Rows[i]["enddt"].ToString());

                ds = acDB.getMonthWiseRandD(startdt, enddt, strLocation, strSubLocation, acmastID, condiString, orderSting);
                // A period with no data keeps DBNull in CR and DR rather than 0, and only the
                // first returned row is read.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    datats.Tables[0].Rows[i]["CR"] = ds.Tables[0].Rows[0]["CR"];
                    datats.Tables[0].Rows[i]["DR"] = ds.Tables[0].Rows[0]["DR"];
                }
            }

            return datats; ;
        }
        public DataSet getDayWiseRandD(string fromDate, string toDate, string strLocation, string strSubLocation, string acmastId, string condiString, string orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getDayWiseRandD(fromDate, toDate, strLocation, strSubLocation, acmastId, condiString, orderSting); 
        }

        public DataSet getRandDOpCl(string fromDate, string toDate, string locID, string secID, string parentId)
        {
            return this.getRandDOpCl(fromDate, toDate, locID, secID, parentId, null);
        }
        /// <summary>
        /// Loads opening and closing rows from the data layer. When the '#ACMASPANDLAC' row is
        /// present, its opbal is replaced by a recomputed balance as of fromDate.
        /// </summary>
        public DataSet getRandDOpCl(string fromDate, string toDate, string locID, string secID, string parentId, string actid)
        {
            AccountDB acDB = new AccountDB();
            DataSet dsRD = acDB.getRandDOpCl(fromDate, toDate, locID, secID, parentId, actid);

            /**** As OP/CL balance for SP&L account is 0. Apply Income & Expenditure
                 Balance till Start of the Month & apply it as OP Balance for this ACMARSPANDLAC
             ***/
            DataRow[] rowPandL = dsRD.Tables[0].Select("AcmastId ='#ACMASPANDLAC'");
            if (rowPandL.Length > 0)
            {
                FinalAc fAc = new FinalAc();
                // Example: opNetProfitAtYearStart of 1000, plus ledger CR 300, minus DR 100
                // between year start and the day before fromDate, gives opbal 1200.
                string yrStartDt = fAc.getYearStartDt(fromDate);                
                decimal pandLBal = fAc.opNetProfitAtYearStart(yrStartDt, locID, secID);

                // The ledger runs from year start to one day before fromDate, so entries on
                // fromDate itself stay in the period figures and are not counted twice in the
                // opening.
                DataSet plDs = this.getAcLedger(yrStartDt, DateTime.Parse(fromDate).AddDays(-1).ToString(), locID, secID, "Voucher.AcmastId = '#ACMASPANDLAC'", null);
                if ((plDs != null) && (plDs.Tables[0].Rows.Count != 0))
                {
                    // Compute returns DBNull when there are no non-null values, and those totals
                    // are treated as 0 in the sum below.
                    object debitTotal = plDs.Tables[0].Compute("SUM(DR)", null);
                    object creditTotal = plDs.Tables[0].Compute("SUM(CR)", null);
                    pandLBal += (creditTotal == DBNull.Value ? 0 : decimal.Parse(creditTotal.ToString()))
                            - (debitTotal == DBNull.Value ? 0 : decimal.Parse(debitTotal.ToString()));
                }

                rowPandL[0]["opbal"] = pandLBal;
            }
            return dsRD;
        }
  
        /// <summary>
        /// Takes the year start from Settings.locationInfo; the next overload lets the caller
        /// supply it.
        /// </summary>
        public DataSet getBalSheet(String toDate, String location, String subLocation, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getBalSheet(Settings.locationInfo.yearStartDt, toDate, location, subLocation, condiString, orderSting);
        }
        public DataSet getBalSheet(String yrStartDt, String toDate, String location, String subLocation, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getBalSheet(yrStartDt, toDate, location, subLocation, condiString, orderSting);
        }
        public DataSet getDayBook(string fromDate, string toDate, string location, string subLocation, string condiString, string strUserID)
        {
            
            AccountDB acDB = new AccountDB();
            return acDB.getDayBook(fromDate, toDate, location, subLocation, condiString,strUserID); 
        }
        public DataSet getInterSoleDayBook(string dt, string locId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInterSoleDayBook(dt, locId);
        }
        public DataSet getInterSoleDayBookDetails(string dt, string locId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInterSoleDayBookDetails(dt, locId);
        }
        public DataSet getDayBookForGalsaZa(string fromDate, string toDate, string location, string subLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getDayBookForGalsaZa(fromDate, toDate, location, subLocation, condiString, orderString);
        }

        public DataSet getDayBookForGalsaZa1(string fromDate, string toDate, string locId, string secId, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getDayBookForGalsaZa1(fromDate, toDate, locId, secId, condiString, orderString);
        }


        /// <summary>
        /// isBilltypewiseSum is handed straight to the data layer. The six-argument overload passes
        /// 0.
        /// </summary>
        public DataSet getCashChittaSummerised(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderString, int isBilltypewiseSum)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getCashChittaSummerised(fromDate, toDate, strLocId, strSecId, condiString, orderString, isBilltypewiseSum);
        }
        public DataSet getCashChittaSummerised(string fromDate, string toDate, string locid, string secid, string condiString, string orderString)
        {
            return this.getCashChittaSummerised(fromDate, toDate, locid, secid, condiString, orderString, 0);
        }

        public DataSet getCashChittaDetail(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getCashChittaDetail(fromDate, toDate, strLocation, strSubLocation, condiString, orderString); 
        }

        public DataSet getMultiColumnDayBook(string fromDate, string toDate, string location, string subLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getMultiColumnDayBook(fromDate, toDate, location, subLocation, condiString, orderString);           
        }

        public DataSet getLedgerMonth(String fromDate, String toDate, String location, String subLocation, string condiString, string orderString)
        {
            DataSet datats = new DataSet();

            return datats;
        }

        /// <summary>
        /// getOpbal and getClbal forward to the data layer. getRanDALL calls the data layer
        /// versions of both directly, once per cash account and location.
        /// </summary>
        public Decimal getOpbal(String strAcmastId, String strOpDate, String strLocId, String strSecId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getOpbal(strAcmastId, strOpDate, strLocId, strSecId);
        }
        public Decimal getClbal(String strAcmastId, String strClDate, String strLocId, String strSecId)
        {
          
            AccountDB acDB = new AccountDB();
            return acDB.getClbal(strAcmastId, strClDate, strLocId, strSecId);
        }
        

        /// <summary>
        /// The closing date is normalised with Utility.CleanDate before it is passed on.
        /// </summary>
        public DataSet getClbalList(String filterCondiString, string strClDate, String strLocId, String strSecId)
        {
            strClDate = Utility.CleanDate(strClDate);
            AccountDB acDB = new AccountDB();
            return acDB.getClbalList(filterCondiString, strClDate, strLocId, strSecId);
        }
        /// <summary>
        /// Calls the same data method as getLinkedAcClBal with the same arguments. Whether the
        /// result is an opening or a closing balance depends only on the date condition the caller
        /// passes.
        /// </summary>
        public Decimal getLinkedAcOpBal(String paraAcCondiString, String paraDtCondiString, String paraLocID, String paraSecID)
        {
            AccountDB actDB = new AccountDB();
            return actDB.getLinkedAcOpClBalance(paraAcCondiString, paraDtCondiString, paraLocID, paraSecID);
        }
        public Decimal getLinkedAcClBal(String paraAcCondiString, String paraDtCondiString, String paraLocID, String paraSecID)
        {

            AccountDB actDB = new AccountDB();
            return actDB.getLinkedAcOpClBalance(paraAcCondiString, paraDtCondiString, paraLocID, paraSecID);
        }
        public DataSet getLinkedAcBalance(String condiString, String toDate, String locID, String secID, String orderString)
        {
            return getLinkedAcBalance(condiString, "1=1", toDate, locID, secID, orderString);
        }
        /// <summary>
        /// Appends an inclusive upper date bound on AcSubSum.DT, so condiString must already be a
        /// complete condition such as "1=1" for the " AND" to join correctly.
        /// </summary>
        public DataSet getLinkedAcBalance(String condiString, String strMastCondiString, String toDate, String locID, String secID, String orderString)
        {
            condiString += " AND AcSubSum.DT <='" + toDate + "'";
            AccountDB actDB = new AccountDB();
            return actDB.getLinkedAcBalance(condiString, strMastCondiString, toDate, locID, secID, orderString);
        }
        public DataSet getLinkedAcBalanceDetail(String condiString,String strMastCondiString, String strFDate, String toDate, String locID, String secID, String orderString)
        {
            // The Voucher.DT range uses the unshifted strFDate. strFDate is then moved back one
            // day for the opening balance. Example: a from-date of 1 April gives a range starting
            // 1 April and an opening taken at 31 March.
            string strCondiString = " VOUCHER.DT > = '" +  strFDate  + "' AND Voucher.DT <='" + toDate + "'";
            AccountDB actDB = new AccountDB();
            strFDate = DateTime.Parse(strFDate).AddDays(-1).ToString();
            strFDate = Utility.CleanDate(strFDate);
            return actDB.getLinkedAcBalanceDetail(condiString, strCondiString, strMastCondiString, strFDate, toDate, locID, secID, orderString);            
        }

        /// <summary>
        /// A null, empty or "#ALL" location or section adds no filter. Any other value restricts
        /// Trig_DayAc to it.
        /// </summary>
        public DataSet getLinkedAcHeadBalanceList(String condiString, String locID, String secID)
        {
            if (!String.IsNullOrEmpty(locID) && locID != "#ALL")
            {
                condiString += " AND Trig_DayAc.LOCID ='" + locID + "'";
            }
            if (!String.IsNullOrEmpty(secID) && secID != "#ALL")
            {
                condiString += " AND Trig_DayAc.secId ='" + secID + "'";
            }
            AccountDB acDB = new AccountDB();
            return acDB.getLinkedAcHeadBalanceList(condiString);
        }
        public DataSet getRanddwithOpByLinkAc(string AcMastId, string fromDt, string toDt, string locID, string secID)
        {
            // The financial year start comes from fromDt, and "#ALL" becomes null for location and
            // section before the data call.
            string strYrStartDt = Utility.getFinancialStartDt(fromDt);
            if (locID == "#ALL") { locID = null; }
            if (secID == "#ALL") { secID = null;}

            AccountDB acDB = new AccountDB();
            return acDB.getRanddwithOpByLinkAc(AcMastId, fromDt, toDt, strYrStartDt, locID, secID);
        }
        /// <summary>
        /// Same rule as the head balance list, but the filter is applied to the Voucher columns.
        /// </summary>
        public DataSet getALLLinkedAcGroupBalanceList(String condiString, String locID, String secID)
        {
            if (!String.IsNullOrEmpty(locID) && locID != "#ALL")
            {
                condiString += " AND Voucher.LOCID ='" + locID + "'";
            }
            if (!String.IsNullOrEmpty(secID) && secID != "#ALL")
            {
                condiString += " AND Voucher.secId ='" + secID + "'";
            }
            AccountDB acDB = new AccountDB();
            return acDB.getALLLinkedAcGroupBalanceList(condiString);
        }

        public Decimal getOpBalByActId(string strActId, string strDate, string strLocation, string strSubLocation)
        {
            AccountDB actDB = new AccountDB();
            return actDB.getOpBalByActId(strActId, strDate, strLocation, strSubLocation);
        }
        public Decimal getClBalByActId(string strActId, string strDate, string strLocation, string strSubLocation)
        {
            AccountDB actDB = new AccountDB();
            return actDB.getClBalByActId(strActId, strDate, strLocation, strSubLocation);
        }
        public DataSet getAcLedger(string fromDate, string toDate, string strLocId, string strSecId, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcLedger(fromDate, toDate, strLocId, strSecId, condiString, orderSting);
        }
        public DataSet getAcLedgerEntrywiseSummerised(string fromDate, string toDate, string strLocId, string strSecId, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcLedgerEntrywiseSummerised(fromDate, toDate, strLocId, strSecId, condiString, orderSting);
        }
        public DataSet getMultiAcLedger(string fromDate, string toDate, string strLocId, string strSecId, string condiString, string orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getMultiAcLedger(fromDate, toDate, strLocId, strSecId, condiString, orderSting);
        }

        /// <summary>
        /// The chain of overloads fills in defaults: balance filter "LedgBalance.Bal&lt;&gt;0",
        /// then "1=1" for the date condition and the sub view condition.
        /// </summary>
        public DataSet getAcLedgerbalance(String condistring, String orderstring)
        {
            return getAcLedgerbalance(condistring, "LedgBalance.Bal<>0", orderstring);
        }
        public DataSet getAcLedgerbalance(String condistring, String balCondiString, String orderstring)
        {
            return getAcLedgerbalance(condistring, balCondiString, "1=1", orderstring);
        }
        public DataSet getAcLedgerbalance(String condistring,String balCondiString, String dtCondiString, String orderstring)
        {
            return this.getAcLedgerbalance(condistring, balCondiString, dtCondiString, "1=1", orderstring);
        }
        public DataSet getAcLedgerbalance(String condistring, String balCondiString, String dtCondiString,String acsubViewCondiString,  String orderstring)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcLedgerbalance(condistring,balCondiString, dtCondiString, acsubViewCondiString, orderstring);
        }

        public DataSet getAcGroupLedger(String toDate, String strLocation, String strSubLocation, String strParentId, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcGroupLedger(toDate, strLocation, strSubLocation, strParentId, condiString, orderSting);
        }

        public DataSet getMultiAcGroupLedger(String toDate, String strLocID, String strSecID, String condiString, String orderSting)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getMultiAcGroupLedger(toDate, strLocID, strSecID, condiString, orderSting);
        }

        public DataSet getGeneralLedger(string fromDate, string toDate, string strLocID, string strSecID, String condiString, string orderString,bool includeCash)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getGeneralLedger(fromDate, toDate, strLocID, strSecID, condiString,orderString,includeCash);
        }

        /// <summary>
        /// Runs one transaction query over the whole range, then totals it in memory for each
        /// period row from getThareeku. This avoids one database call per period.
        /// </summary>
        public DataSet getMonthlyTransactionSummary(string fromDate, string toDate, string strLocation, string strSubLocation, String condiString, string orderString)
        {
            DataSet datats = BusinessHelper.getThareeku(fromDate, toDate);

            AccountDB acDB = new AccountDB();
            DataSet ds = acDB.getTranSactionSummary(fromDate, toDate, strLocation, strSubLocation, condiString, orderString);

            BusinessHelper.createColumn(datats, "CR", "DECIMAL");
            BusinessHelper.createColumn(datats, "AJCR", "DECIMAL");
            BusinessHelper.createColumn(datats, "DR", "DECIMAL");
            BusinessHelper.createColumn(datats, "AJDR", "DECIMAL");
            {
                
                for (int i = 0; i < datats.Tables[0].Rows.Count; i++)
                {
                    String startdt = Utility.CleanDate(datats.Tables[0].Rows[i]["startdt"].ToString());
                    String enddt = Utility.CleanDate(datats.Tables[0].Rows[i]["enddt"].ToString());

                    // The period filter is a DataTable expression that compares the dt column with
                    // the cleaned start and end strings, both inclusive.
                    String condi = "dt >='" + startdt + "' AND dt <='" + enddt + "'";

                    // Each period's CR, AJCR, DR and AJDR is summed from the column of the same
                    // name, whatever the local variable names suggest.
                    object debitTotal = ds.Tables[0].Compute("Sum(CR)", condi);
                    object ajDebitTotal = ds.Tables[0].Compute("Sum(AJCR)", condi);
                    object creditTotal = ds.Tables[0].Compute("Sum(DR)", condi);
                    object ajCreditTotal = ds.Tables[0].Compute("Sum(AJDR)", condi);

                    // Periods without rows give DBNull from Compute, and those are written as 0,
                    // so every period row ends up with numeric totals.
                    datats.Tables[0].Rows[i]["CR"] = (debitTotal == DBNull.Value ? 0 : decimal.Parse(debitTotal.ToString()));
                    datats.Tables[0].Rows[i]["AJCR"] = (ajDebitTotal == DBNull.Value ? 0 : decimal.Parse(ajDebitTotal.ToString()));
                    datats.Tables[0].Rows[i]["DR"] = (creditTotal == DBNull.Value ? 0 : decimal.Parse(creditTotal.ToString()));
                    datats.Tables[0].Rows[i]["AJDR"] = (ajCreditTotal == DBNull.Value ? 0 : decimal.Parse(ajCreditTotal.ToString()));

                }
            }

            return datats; ;
        }

        public DataSet getDailyTransactionSummary(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getTranSactionSummary(fromDate, toDate, strLocation, strSubLocation, condiString ,orderString);
        }
        public DataSet getDayWiseTranbalList(string fromDt, string toDt, string locID, string secID, string condiString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getDayWiseTranbalList(fromDt, toDt, locID, secID, condiString);
        }
        public DataSet getAcDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcDailyTransaction(fromDate, toDate, strLocation, strSubLocation, condiString, orderString);
        }
        public DataSet getVchWiseDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getVchWiseDailyTransaction(fromDate, toDate, strLocation, strSubLocation, condiString, orderString);
        }

        /// <summary>
        /// A location or section of "#ALL" adds no Billmast filter. condiString must already be a
        /// complete condition because " AND" is appended. The inclusive date range is passed
        /// separately as its own condition.
        /// </summary>
        public DataSet getJournalList(string fromDate, string toDate, string locID, string secID, String condiString, String orderString)
        {
            if (locID != "#ALL") { condiString = condiString + " AND Billmast.LocID ='" + locID + "'";}
            if (secID != "#ALL") { condiString = condiString + " AND Billmast.SEcID ='" + secID + "'";}
            string strCondiString = "Billmast.Dt >='" + fromDate + "' AND Billmast.Dt <='" + toDate + "'";
            return this.getJournalList(condiString, strCondiString, orderString);
        }
        public DataSet getJournalList(String filterCondiString, string dtCondiString, String orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getJournalList(filterCondiString, dtCondiString, orderString);
        }

        /// <summary>
        /// A null acmastID is passed through to getAcMastType in the data layer.
        /// </summary>
        public void getAcMastType(DataSet ds)
        {
            this.getAcMastType(ds, null);
        }
        public void getAcMastType(DataSet ds, String acmastID)
        {
            AccountDB acDB = new AccountDB();
            acDB.getAcMastType(ds, acmastID);
        }

        #region AcMast Order Starts
        /// <summary>
        /// No checks run here. isValidated is set to true just before the test, so postOrder always
        /// runs and true is returned unless it throws. An exception is not caught and reaches the
        /// caller.
        /// </summary>
        public bool updateOrder(DataSet ds, ErrorData errorData)
        {
            this.isValidated = true;
            if (this.isValidated == true)
            {
                AccountDB acDB = new AccountDB();
                acDB.postOrder(ds, EntryEnum.UPDATE);
            }
            return this.isValidated;
        
        }
        /// <summary>
        /// Same swallow-and-return-false pattern as postAnyWay, applied to any DataSet.
        /// </summary>
        public Boolean postOrderAnyWay(DataSet ds, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                db.postanyway(ds , entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #endregion

        #region P & L and Trading Methods

        public DataSet getTradingAccount(string fromDate, string toDate, string strLocID, string strSecID, String condiString, String orderString, string priceID,out decimal grossPL)
        {
            DataSet resultDS = BusinessHelper.createTPBds();
            


            // A location or section of "#ALL" leaves the "1=1" base, so the stock valuation covers
            // every BillSum location or section.
            string strFilterCondi = "1=1";
            if (strLocID != "#ALL")
            {
                strFilterCondi += " AND BillSum.LocId ='" + strLocID + "'";
            }
            if (strSecID != "#ALL")
            {
                strFilterCondi += " AND BillSum.SecId ='" + strSecID + "'";
            }
                        
            Stock stk = new Stock();
            // Opening stock is valued as of the day before fromDate, so stock moved on fromDate is
            // not counted in the opening.
            DateTime d1 = DateTime.Parse(fromDate);
            d1 = d1.AddDays(-1);

            DataRow frow = resultDS.Tables[0].NewRow();
            frow["SLNO"] = 1;
            frow["EACPARENTID"] = "#OPENING STOCK";
            frow["EACPARENTNAME"] = "OPENING STOCK";
            frow["EACMASTID"] = "#OPENINGSTOCK";
            frow["EACCOUNT"] = "OPENING STOCK";
            // Stock values are rounded to 2 places before they enter the totals.
            frow["EBALANCE"] = Utility.roundToNearest(stk.getTotAcOpStock(strFilterCondi, Utility.CleanDate(d1.ToString()), priceID), 2);

            resultDS.Tables[0].Rows.Add(frow);

            AccountDB _db = new AccountDB();
            DataSet ptStatement = _db.getTradingAccount(fromDate, toDate, strLocID, strSecID, condiString, orderString);

            if (ptStatement.Tables[0].Rows.Count != 0)
            {
                DataRow[] rows = ptStatement.Tables[0].Select("Balance < 0");
                if (rows.Length > 0)
                {
                    BusinessHelper.fillTPBtoDS(resultDS, rows, "E");
                }
                rows = ptStatement.Tables[0].Select("Balance > 0");
                if (rows.Length > 0)
                {
                    BusinessHelper.fillTPBtoDS(resultDS, rows, "I");
                }
            }
            object count = resultDS.Tables[0].Compute("Count(SLNO)", "1=1");
            // Counts the rows that carry a nonzero amount on each side. Rows with a null amount
            // fail the comparison and are not counted.
            object ecountObj = resultDS.Tables[0].Compute("Count(SLNO)", "EBALANCE <> 0");
            object icountObj = resultDS.Tables[0].Compute("Count(SLNO)", "IBALANCE <> 0");

            int icountTot = (icountObj == DBNull.Value ? 0 : int.Parse(icountObj.ToString()));
            int ecountTot = (ecountObj == DBNull.Value ? 0 : int.Parse(ecountObj.ToString()));

            DataRow[] findData;
            if (icountTot >= ecountTot)
            {
                icountTot += 1;
                frow = resultDS.Tables[0].NewRow();
                frow["SLNO"] = icountTot;
                resultDS.Tables[0].Rows.Add(frow);
            }
            else
            {
                icountTot += 1;
                string filterstr = "SLNO = " + icountTot;
                findData = resultDS.Tables[0].Select(filterstr);
                frow = findData[0];
            }
            frow["IACPARENTID"] = "#CLOSTING STOCK";
            frow["IACPARENTNAME"] = "CLOSING STOCK";
            frow["IACMASTID"] = "#CLOSINGSTOCK";
            frow["IACCOUNT"] = "CLOSING STOCK";
            frow["IBALANCE"] = Utility.roundToNearest(stk.getTotAcClStock(strFilterCondi, toDate, priceID), 2);

            // Both sums are taken after closing stock is added, so the gross figure includes
            // opening and closing stock.
            object E = resultDS.Tables[0].Compute("Sum(EBALANCE)", "1=1");
            decimal EBAL = (E == DBNull.Value ? 0 : decimal.Parse(E.ToString()));
            object I = resultDS.Tables[0].Compute("Sum(IBALANCE)", "1=1");
            decimal IBAL = (I == DBNull.Value ? 0 : decimal.Parse(I.ToString()));
            if (EBAL < IBAL)
            {
                ecountTot += 1;
                string filterstr = "SLNO =" + ecountTot;
                findData = resultDS.Tables[0].Select(filterstr);
                if (findData.Length > 0)
                {
                    frow = findData[0];
                }
                else
                {
                    frow = resultDS.Tables[0].NewRow();
                    frow["SLNO"] = ecountTot;
                    resultDS.Tables[0].Rows.Add(frow);
                }
                frow["EACPARENTID"] = "#GROSS PROFIT";
                frow["EACPARENTNAME"] = "GROSS PROFIT";
                frow["EACMASTID"] = "#GROSSPROFIT";
                frow["EACCOUNT"] = "G R O S S P R O F I T c/o";
                frow["EBALANCE"] = Math.Abs(IBAL - EBAL);

            }
            else if (EBAL > IBAL)
            {
                icountTot += 1;
                string filterstr = "SLNO =" + icountTot;
                findData = resultDS.Tables[0].Select(filterstr);
                if (findData.Length > 0)
                {
                    frow = findData[0];
                }
                else
                {
                    frow = resultDS.Tables[0].NewRow();
                    frow["SLNO"] = icountTot;
                    resultDS.Tables[0].Rows.Add(frow);
                }

                frow["IACPARENTID"] = "#GROSS LOSS";
                frow["IACPARENTNAME"] = "GROSS LOSS";
                frow["IACMASTID"] = "#GROSSLOSS";
                frow["IACCOUNT"] = "G R O S S L O S S c/o";
                frow["IBALANCE"] = Math.Abs(EBAL - IBAL);
            }
            // Positive means gross profit and negative means gross loss. Example: 1000 - 800 =
            // 200, while getPandL reads only the sign and size.
            grossPL = IBAL - EBAL;
            return resultDS;
        }
        public DataSet getPandL(string fromDate, string toDate, string strLocID, string strSecID, String condiString, String orderSting,string priceID,out decimal netPL)
        {

            decimal grossPL = 0;
            // getTradingAccount is run only for its grossPL output, and its statement dataset is
            // discarded.
            getTradingAccount(fromDate, toDate, strLocID, strSecID, condiString, orderSting, priceID, out grossPL);
            DataSet resultDS = BusinessHelper.createTPBds();

            DataRow frow;
            if (grossPL < 0)
            {
                frow = resultDS.Tables[0].NewRow();
                frow["SLNO"] = 1;
                frow["EACPARENTID"] = "#GROSS LOSS";
                frow["EACPARENTNAME"] = "GROSS LOSS";
                frow["EACMASTID"] = "#GROSSLOSS";
                frow["EACCOUNT"] = "G R O S S L O S S b/f";
                frow["EBALANCE"] = Math.Abs(grossPL);
                resultDS.Tables[0].Rows.Add(frow);
            }
            else if (grossPL > 0)
            {
                frow = resultDS.Tables[0].NewRow();
                frow["SLNO"] = 1;
                frow["IACPARENTID"] = "#GROSS PROFIT";
                frow["IACPARENTNAME"] = "GROSS PROFIT";
                frow["IACMASTID"] = "#GROSSPROFIT";
                frow["IACCOUNT"] = "G R O S S P R O F I T b/f";
                frow["IBALANCE"] = grossPL;
                resultDS.Tables[0].Rows.Add(frow);
            }
            AccountDB acDB = new AccountDB();
            // P&L account rows are split by the sign of Balance, the same way as in the trading
            // statement.
            DataSet plStatement = acDB.getPandL(fromDate, toDate, strLocID, strSecID, condiString, orderSting);


            if (plStatement.Tables[0].Rows.Count != 0)
            {
                DataRow[] rows = plStatement.Tables[0].Select("Balance < 0");
                if (rows.Length > 0)
                {
                    BusinessHelper.fillTPBtoDS(resultDS, rows, "E");
                }
                rows = plStatement.Tables[0].Select("Balance > 0");
                if (rows.Length > 0)
                {
                    BusinessHelper.fillTPBtoDS(resultDS, rows, "I");
                }
            }
            object count = resultDS.Tables[0].Compute("Count(SLNO)", "1=1");
            object ecountObj = resultDS.Tables[0].Compute("Count(SLNO)", "EBALANCE <> 0");
            object icountObj = resultDS.Tables[0].Compute("Count(SLNO)", "IBALANCE <> 0");
            int icountTot = (icountObj == DBNull.Value ? 0 : int.Parse(icountObj.ToString()));
            int ecountTot = (ecountObj == DBNull.Value ? 0 : int.Parse(ecountObj.ToString()));
            // The side totals include the brought-forward gross row, so the net result covers both
            // trading and P&L accounts.
            object E = resultDS.Tables[0].Compute("Sum(EBALANCE)", "1=1");
            decimal EBAL = (E == DBNull.Value ? 0 : decimal.Parse(E.ToString()));
            object I = resultDS.Tables[0].Compute("Sum(IBALANCE)", "1=1");
            decimal IBAL = (I == DBNull.Value ? 0 : decimal.Parse(I.ToString()));
            DataRow[] findData;
            if (EBAL < IBAL)
            {
                ecountTot += 1;
                string filterstr = "SLNO =" + ecountTot;
                findData = resultDS.Tables[0].Select(filterstr);
                if (findData.Length > 0)
                {
                    frow = findData[0];
                }
                else
                {
                    frow = resultDS.Tables[0].NewRow();
                    frow["SLNO"] = ecountTot;
                    resultDS.Tables[0].Rows.Add(frow);
                }

                frow["EACPARENTID"] = "#NET PROFIT";
                frow["EACPARENTNAME"] = "NET PROFIT";
                frow["EACMASTID"] = "#NETPROFIT";
                frow["EACCOUNT"] = "N E T P R O F I T";
                frow["EBALANCE"] = Math.Abs(IBAL - EBAL);

            }
            else if (EBAL > IBAL)
            {
                icountTot += 1;
                string filterstr = "SLNO =" + icountTot;
                findData = resultDS.Tables[0].Select(filterstr);
                if (findData.Length > 0)
                {
                    frow = findData[0];
                }
                else
                {
                    frow = resultDS.Tables[0].NewRow();
                    frow["SLNO"] = icountTot;
                    resultDS.Tables[0].Rows.Add(frow);
                }
                frow["IACPARENTID"] = "#NET LOSS";
                frow["IACPARENTNAME"] = "NET LOSS";
                frow["IACMASTID"] = "#NETLOSS";
                frow["IACCOUNT"] = "N E T L O S S c/o";
                frow["IBALANCE"] = Math.Abs(EBAL - IBAL);
            }
            netPL = IBAL - EBAL;
            return resultDS;
        }
        #endregion
        
        #region Serial Based Queries

        public DataSet getAclistByParentID(String parentID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAclistByParentID(parentID);
        }

        public string getAcNameByAcSubId(String acSubID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcNameByAcSubId(acSubID);
        }

        public String getAcParentNameByID(String acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcParentNameByID(acmastID);
        }
        #endregion

        #region Sales Reg & SUmmerise With Tax Break up

        public DataSet getSummerisedAcSalesWithTaxBreakUp(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getSummerisedAcSalesWithTaxBreakUp(fromDate, toDate, strLocID, strSecID, condiString, orderString);
        }

        public DataSet getAcSalesRegWithTaxBreakUp(string fromDate, string toDate, string strLocID, string strSecID, string condiString, string orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAcSalesRegWithTaxBreakUp(fromDate, toDate, strLocID, strSecID, condiString, orderString);
        }

        #endregion

        #region Fields FetchINg GET Methods

        /// <summary>
        /// The public overloads differ only in which of connection and transaction they pass,
        /// leaving the other null.
        /// </summary>
        public Common.Model.Account getAcProperties(string acmastID)
        {
            return this.getAcProperties(acmastID, null, null);
        }
        public Common.Model.Account getAcProperties(string acmastID, IDbConnection connection)
        {
            return this.getAcProperties(acmastID, connection, null);
        }
        public Common.Model.Account getAcProperties(string acmastID, IDbTransaction tran)
        {
            return this.getAcProperties(acmastID, null, tran);
        }
       
        /// <summary>
        /// Maps the first returned row onto the model. When no row comes back, the
        /// default-constructed model is returned, with all fields left at their defaults.
        /// </summary>
        private Common.Model.Account getAcProperties(string acmastID, IDbConnection connection, IDbTransaction tran)
        {
            AccountDB account = new AccountDB();
            DataSet ds = account.getAcProperties(acmastID, connection, tran);
            Common.Model.Account acInfo = new Common.Model.Account();
            if (ds.Tables[0].Rows.Count != 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                acInfo.acmastid = row["AcmastId"].ToString();
                acInfo.account = row["Account"].ToString();
                acInfo.acsuperid = row["AcSuperId"].ToString();
                acInfo.acactid = row["AcActId"].ToString();
                acInfo.acparentid = row["AcParentId"].ToString();
                acInfo.pfix = row["Pfix"].ToString();
                acInfo.accountk = row["AccountK"].ToString();
                // BalSheet, linksub, hassubac, BilltoBill, Inveffect, Printorder and the IsLn and
                // IsUsd flags are parsed without a null check. A DBNull there makes the parse
                // throw a FormatException, so the data must hold numbers in those columns.
                acInfo.balsheet = int.Parse(row["BalSheet"].ToString());
                acInfo.linksub = int.Parse(row["linksub"].ToString());
                acInfo.hassubac = int.Parse(row["hassubac"].ToString());
                acInfo.billtobill = int.Parse(row["BilltoBill"].ToString());
                acInfo.inveffect = int.Parse(row["Inveffect"].ToString());
                acInfo.printorder = decimal.Parse(row["Printorder"].ToString());
                acInfo.acparentname = row["AcParentName"] == DBNull.Value ? string.Empty : row["AcParentName"].ToString();
                // The null test uses "AcParentNameK" and the read uses "AcParentnamek". DataRow
                // falls back to a case-insensitive column match, so both refer to the same column
                // when only one column has that name.
                acInfo.acparentnamek = row["AcParentNameK"] == DBNull.Value ? string.Empty : row["AcParentnamek"].ToString();
                acInfo.intToPr = row["IntToPr"] == DBNull.Value ? 0 : int.Parse(row["IntToPr"].ToString());
                acInfo.isVatHead = row["IsVatHead"] == DBNull.Value ? 0 : int.Parse(row["IsVatHead"].ToString());
                acInfo.vatClassId = row["vatClassId"] == DBNull.Value ? string.Empty : row["vatClassId"].ToString();
                acInfo.intTrPrdType = row["IntTrPrdType"] == DBNull.Value ? 0 : int.Parse(row["IntTrPrdType"].ToString());
                acInfo.intwlPrdtype = row["IntwlPrdtype"] == DBNull.Value ? 0 : int.Parse(row["IntwlPrdtype"].ToString());
                acInfo.intwlPrd = row["IntwlPrd"] == DBNull.Value ? 0 : int.Parse(row["IntwlPrd"].ToString());
                acInfo.dpIntCalcType = row["DpIntCalcType"] == DBNull.Value ? 0 : int.Parse(row["DpIntCalcType"].ToString());
                acInfo.isLnUsedMast = int.Parse(row["IsLnUsedMast"].ToString());
                acInfo.lnUsdClassCode = row["LnUsdClassCode"].ToString();
                acInfo.isUsdDispTrk = int.Parse(row["IsUsdDispTrk"].ToString());
                acInfo.isUsdDispTlTrk = int.Parse(row["IsUsdDispTlTrk"].ToString());
                acInfo.isUsdRepayTrk = int.Parse(row["IsUsdRepayTrk"].ToString());
                acInfo.isUsdRepayTlTrk = int.Parse(row["IsUsdRepayTlTrk"].ToString());
                acInfo.npaLnCode = row["NpaLnCode"].ToString();
                acInfo.paySalDmdMastID = row.IsNull("paySalDmdMastID") ? string.Empty : row["paySalDmdMastID"].ToString();
                acInfo.lnSCalcTmpId = row.IsNull("LnSCalcTmpId") ? string.Empty : row["LnSCalcTmpId"].ToString();
                acInfo.taxActId = row["TaxActId"] == DBNull.Value ? string.Empty : row["TaxActId"].ToString();

            }

            return acInfo;
        }

        public String getAcSuperIDByID(string acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getAcSuperIDByID(acmastID);
        }

        public int getBalSheetByAcmastID(string acmastID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getBalSheetByAcmastID(acmastID);
        }

        /// <summary>
        /// The overloads without a year start pass isNonBlAllBal false. Those given a connection or
        /// transaction take the year start from Settings.locationInfo.yearStartDt.
        /// </summary>
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID,false);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, false, Settings.locationInfo.yearStartDt, connection);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, IDbTransaction tran)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID,false,Settings.locationInfo.yearStartDt,null,tran);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, Boolean isNonBlAllBal)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, Boolean isNonBlAllBal, String strYrStartDt)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, strYrStartDt);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, Boolean isNonBlAllBal, String strYrStartDt, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, strYrStartDt, connection);
        }
        public decimal getTotAcBalance(string acmastID, Object acHeadID, Object acSubID, String locID, string secID, Boolean isNonBlAllBal, String strYrStartDt, IDbTransaction tran)
        {
            AccountDB acDB = new AccountDB();

            return acDB.getTotAcBalance(acmastID, acHeadID, acSubID, locID, secID, isNonBlAllBal, strYrStartDt, null,tran);
        }
        /// <summary>
        /// Lists accounts whose ACPARENTID matches no ACMAST row with TYPE=1.
        /// </summary>
        public DataSet getInvalidGroupIdAcList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInvalidAcList("ACPARENTID NOT IN (SELECT ACMASTID FROM ACMAST WHERE TYPE=1)");
        }

        /// <summary>
        /// Lists accounts whose ACACTID has no row in ACACT.
        /// </summary>
        public DataSet getInvalidActIdAcList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInvalidAcList("ACACTID NOT IN (SELECT ACACTID FROM ACACT)");
        }

        /// <summary>
        /// Lists accounts whose ACSUPERID matches no ACMAST row with TYPE=1.
        /// </summary>
        public DataSet getInvalidSuperIDAcList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getInvalidAcList("ACSUPERID NOT IN (SELECT ACMASTID FROM ACMAST WHERE TYPE =1)");
        }

        /// <summary>
        /// temperedValidation uses this to compare the stored record with an incoming HasSubAc of
        /// "0".
        /// </summary>
        public Boolean isHasSubAc(String acmastId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.isHasSubAc(acmastId);
        }
        public Boolean isLinkSub(String acmastId)
        {
            AccountDB acDB = new AccountDB();

            return acDB.isLinkSub(acmastId);
        }
        public Boolean isBillToBill(String acmastId)
        {
            AccountDB acDB = new AccountDB();

            return acDB.isBillToBill(acmastId, null);
        }

        public Boolean isBillToBill(String acmastId, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.isBillToBill(acmastId, connection);
        }
        public Boolean isLnUsedMast(String acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.isLnUsedMast(acmastID);
        }

        public int balSheet(string acmastId)
        {
            AccountDB acDB = new AccountDB();

            return acDB.balSheet(acmastId);
        }
        /// <summary>
        /// The id is trimmed before the lookup, and a null id throws before the data layer is
        /// reached.
        /// </summary>
        public Boolean isAcmastId(String acmastId)
        {
            AccountDB acDB = new AccountDB();

            return acDB.isAcmastId(acmastId.Trim());
        }

        /// <summary>
        /// Runs the given command text as it is. getRanDALL uses this to load the cash accounts.
        /// </summary>
        public DataSet getByCommandString(string cmdString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByCommandString(cmdString);
        }
        public DataSet getByCommandString(string cmdString, IDbConnection connection)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getByCommandString(cmdString, connection);
        }

        public string getPaySalDmdMastID(String acmastId)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getPaySalDmdMastID(acmastId);
        }
        public int getDpIntCalcType(String acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getDpIntCalcType(acmastID);
        }
        public int getTypeByAcmastID(String acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getTypeByAcmastID(acmastID);
        }
        public string getParentById(string acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getParentById(acmastID);
        }

        public DataSet getLinkedTranListPartyWise(String filterString, String orderString)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getLinkedTranListPartyWise(filterString,  orderString);
        }
 
        public string getLnsCalcTmpId(String acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getLnsCalcTmpId(acmastID);
        }
        public string getMaxAcmastID()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getMaxAcmastID();
        }
        public DataSet getAccountCounts()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAccountCounts();
        }

        /// <summary>
        /// Runs one ledger query for each location the user may view. Each result gets BrPFix and
        /// BrName columns whose DefaultValue fills every existing row with that location's id and
        /// name. The results are merged into one dataset, and no view locations leaves an empty
        /// dataset with no tables.
        /// </summary>
        public DataSet getLedgerLocationwise(String strCondiString, String strFromDate, String toDate, String strSecID, String strUserID)
        {
            DataSet ds = new DataSet();
            DataSet dsCur;
            Loc loc = new Loc();
            DataSet dsL = loc.getViewLocationsByUserID(strUserID);
            foreach(DataRow dr in dsL.Tables[0].Rows )
            {
                AccountDB ac = new AccountDB();
                dsCur = ac.getLedgerLocationwise(strCondiString, strFromDate, toDate, dr["ViewLocId"].ToString(), strSecID);
                DataColumn dc = new DataColumn();
                dc.DataType = System.Type.GetType("System.String");
                dc.ColumnName = "BrPFix";
                dc.DefaultValue = dr["ViewLocId"].ToString(); ;
                dsCur.Tables[0].Columns.Add(dc);
                DataColumn dcN = new DataColumn();
                dcN.DataType = System.Type.GetType("System.String");
                dcN.ColumnName = "BrName";
                dcN.DefaultValue = dr["name"].ToString(); ;
                dsCur.Tables[0].Columns.Add(dcN);
                // Merge matches tables by name, so the rows for every location collect in the same
                // table.
                ds.Merge(dsCur);
            }

            return ds;
        }
        /// <summary>
        /// Pairs every view location with every view section, and each pair costs one query.
        /// Example: 2 locations and 3 sections run 6 queries. Each result is tagged with location
        /// and section id and name columns before the merge.
        /// </summary>
        public DataSet getLedgerLocationSectionWise(String strCondiString, String strFromDate, String toDate, String strUserID)
        {
            DataSet ds = new DataSet();
            DataSet dsCur;
            Loc loc = new Loc();
            DataSet dsL = loc.getViewLocationsByUserID(strUserID);
            DataSet dsLS = loc.getViewSectionsByUserID(strUserID);
            foreach (DataRow dr in dsL.Tables[0].Rows)
            {
                foreach (DataRow drLS in dsLS.Tables[0].Rows)
                {
                    AccountDB ac = new AccountDB();
                    dsCur = ac.getLedgerLocationwise(strCondiString, strFromDate, toDate, dr["ViewLocId"].ToString(), drLS["ViewSecID"].ToString());
                    DataColumn dc = new DataColumn();
                    dc.DataType = System.Type.GetType("System.String");
                    dc.ColumnName = "BrPFix";
                    dc.DefaultValue = dr["ViewLocId"].ToString(); ;
                    dsCur.Tables[0].Columns.Add(dc);
                    DataColumn dcN = new DataColumn();
                    dcN.DataType = System.Type.GetType("System.String");
                    dcN.ColumnName = "BrName";
                    dcN.DefaultValue = dr["name"].ToString(); ;
                    dsCur.Tables[0].Columns.Add(dcN);

                    DataColumn dcSec = new DataColumn();
                    dcSec.DataType = System.Type.GetType("System.String");
                    dcSec.ColumnName = "SecPFix";
                    dcSec.DefaultValue = drLS["ViewSecId"].ToString(); ;
                    dsCur.Tables[0].Columns.Add(dcSec);
                    DataColumn dcSecN = new DataColumn();
                    dcSecN.DataType = System.Type.GetType("System.String");
                    dcSecN.ColumnName = "SecName";
                    dcSecN.DefaultValue = drLS["name"].ToString(); ;
                    dsCur.Tables[0].Columns.Add(dcSecN);
                    ds.Merge(dsCur);
                }

            }

            return ds;
        }
        #endregion

        public DataSet getAllAccountList()
        {
            AccountDB acDB = new AccountDB();
            return acDB.getAllAccountList();
        }

        public DataSet getRandDOpClandFinStarttoToDt(string fromDate, string toDate, string locID, string secID, string parentId, string condiString, string orderSting)
        {
            // Takes the year start from Settings.locationInfo.
            return getRandDOpClandFinStarttoToDt(fromDate, toDate, locID, secID, parentId, condiString, orderSting,Settings.locationInfo.yearStartDt );
        }

        /// <summary>
        /// Like getRandDOpCl, but the '#ACMASPANDLAC' opening is taken directly from
        /// FinalAc.getBalanceSheetProfitOrLoss, from the supplied year start up to fromDate, with
        /// no separate ledger adjustment.
        /// </summary>
        public DataSet getRandDOpClandFinStarttoToDt(string fromDate, string toDate, string locID, string secID, string parentId, string condiString, string orderSting,string strYrStartDt)
        {
            AccountDB acDB = new AccountDB();
            DataSet dsRD = acDB.getRandDOpClandFinStarttoToDt(fromDate, toDate, locID, secID, parentId, condiString, orderSting);

            /**** As OP/CL balance for SP&L account is 0. Apply Income & Expenditure
                 Balance till Start of the Month & apply it as OP Balance for this ACMARSPANDLAC
             ***/
            DataRow[] rowPandL = dsRD.Tables[0].Select("AcmastId ='#ACMASPANDLAC'");
            if (rowPandL.Length > 0)
            {
                FinalAc fAc = new FinalAc();
                decimal pandLBal = fAc.getBalanceSheetProfitOrLoss(strYrStartDt, fromDate, locID, secID, true);
                rowPandL[0]["opbal"] = pandLBal;
            }

            return dsRD;
        }

        public void fillDS(DataSet ds)
        {
        }

        public DataSet getLocWiseBalance(string acmastID, string toDt, string secID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getLocWiseBalance(acmastID,toDt,secID);
        }
        /// <summary>
        /// The year start used as the lower bound comes from toDt itself.
        /// </summary>
        public DataSet getSecWiseBalance(string acmastID, string toDt,string locid,string secID)
        {
            FinalAc fAc = new FinalAc();
            string strFrmDt = fAc.getYearStartDt(toDt);
            AccountDB acDB = new AccountDB();
            return acDB.getSecWiseBalance(acmastID, strFrmDt, toDt, locid, secID);
        }
        public DataSet getLocWiseRandDWithOp(string acmastID, string fdate, string tDate, string secID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getLocWiseRandDWithOp(acmastID, fdate, tDate, secID);
        }

        /// <summary>
        /// The year start comes from fdate and is passed as the opening date, along with the actual
        /// range.
        /// </summary>
        public DataSet getSecWiseRandDWithOp(string acmastID, string fdate, string tDate, string LOCID, string secID)
        {
            FinalAc fAc = new FinalAc();
            string strOpdt = fAc.getYearStartDt(fdate);
            AccountDB acDB = new AccountDB();
            return acDB.getSecWiseRandDWithOp(acmastID, strOpdt, fdate, tDate, LOCID, secID);
        }

        #region VPN Code
        /// <summary>
        /// Reads the last import date for "#ACHEAD", falling back to a fixed early date when none
        /// is stored. It then asks the head-office helper to fill a dataset with account rows
        /// edited since that date, and merges them locally. Nothing is fetched or recorded when
        /// VPN_Helper.isVpnAvailable returns false.
        /// </summary>
        public void getAccountHeadFromHeadOffice()
        {
            VPN_Helper vr = new VPN_Helper();

            String MoLastDT = vr.getLastDateById("#ACHEAD");
            DateTime moLastDt;
            if (MoLastDT == null || MoLastDT == string.Empty)
            {
                moLastDt = DateTime.Parse("01/01/1950");
            }
            else
            {
                moLastDt = DateTime.Parse(MoLastDT);
            }
            DataSet serverDs = new DataSet();
            // Selects accounts with R and T at 0, TYPE neither 1 nor 3, and Edt on or after the
            // last import date.
            String fieldString = "SELECT ACMAST.ACMASTID FROM Acmast WHERE ACMAST.R = 0 AND ACMAST.T = 0 AND ACMAST.TYPE <> 3 AND ACMAST.TYPE <> 1 and AcMast.Edt>='" +  Utility.CleanDate(moLastDt.ToString()) + "'";
            // Passed by ref so the helper can replace element 0 with the filled dataset, which is
            // read back straight after the call.
            Object[] parameters = { serverDs, fieldString, "",false };
            if (VPN_Helper.isVpnAvailable())
            {
                vr.fillServerData("dbprocessUI.ExportImportHelper", "prepareAccountMasterDs", ref parameters);
                serverDs = (DataSet)parameters[0];
                MergeMasterData(serverDs);
                // The last import date advances to the server's date only after MergeMasterData
                // returns. A failed merge leaves it unchanged, so the same range is requested
                // again next time.
                vr.updateLastDateById("#ACHEAD", vr.getHOServerDt());

            }
        }

        /// <summary>
        /// Delegates the whole merge to DataBase.MergeMasterData.
        /// </summary>
        public void MergeMasterData(DataSet importDataDs)
        {
            DataBase db = new DataBase();
            db.MergeMasterData(importDataDs);
        }

        public string getTaxActID(string acmastID)
        {
            AccountDB acDB = new AccountDB();
            return acDB.getTaxActID(acmastID);
        }


        #endregion
    }

}
