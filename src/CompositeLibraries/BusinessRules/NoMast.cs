/*
 * Holds the business rules for a number master, which is a "NoMast" header row together with its
 * "NoConfig" rows and an optional "NoMastMask" row. It also builds and splits account numbers by
 * following the mask layout. Saving runs setData to fill defaults, then validate, which checks the
 * header and each config row and, only if all of that passes, checks the resolved mask against
 * NoGenCode. Only after that does NomastDB post the data. splitAccountNoAsPerMask and
 * setAccountNumberAsPerMask both walk the shared Settings.nomaskConfigTBl layout and pad with
 * zeros up to the width of mask "#NOMASK1". Most of the other methods make a new NomastDB and
 * return its result unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Common;
using DataAccess;
using BusinessRules;

namespace BusinessRules
{
    public  class Nomast
    {
        /// <summary>
        /// Stores the result of the latest insert or update and is overwritten on each call.
        /// insertupdateEntryMode, delete and postAnyWay return their result without setting it.
        /// </summary>
        private bool isValidated;
        #region  CRUD OPeration
        public bool insert(NomastDS ds, ErrorData errorData)
        {
            // setData runs before validate so that the config rows already hold their default
            // location, section and reset type when they are checked.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated == true)
            {
                NomastDB nomast = new NomastDB();
                isValidated = nomast.post(ds, Common.EntryEnum.NEW);
            }
            return isValidated;
        }
       // Update for NoEntry Mode While Change in Design Mode
        public bool insertupdateEntryMode(NomastDS ds, ErrorData errorData,Common.EntryEnum entry)
        {
            setData(ds);
            if (validate(ds, errorData))
            {
                NomastDB nomast = new NomastDB();
                return nomast.postEntryMode(ds, entry,1);
             }
            return false;
        }
        public bool update(NomastDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated == true)
            {
                NomastDB nomast = new NomastDB();
                isValidated = nomast.post(ds, Common.EntryEnum.UPDATE);
            }
            return isValidated;
        }
        /// <summary>
        /// Skips setData and validate entirely. The "NoMastId" delete flag is filled through
        /// BusinessHelper before the DELETE post, and any exception is turned into a false return.
        /// </summary>
        public bool delete(NomastDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "Nomast", "NoMastId");
                NomastDB nomast = new NomastDB();
                nomast.post(ds, Common.EntryEnum.DELETE);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Posts through DataBase.postanyway with no defaults and no validation; any exception
        /// gives false.
        /// </summary>
        public bool postAnyWay(Common.NomastDS ds, Common.EntryEnum entry)
        {
            try
            {
                DataBase dbObj = new DataBase();
                dbObj.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private void setData(NomastDS ds)
        {
            // Requires at least one header row; the first row supplies NoMastType and NoGenCode
            // for every config row.
            DataRow dr = ds.Tables["NoMast"].Rows[0];
            if (dr["NoMastType"].ToString() == "2")
            {
                // NoMastType "2" always stores BrPrefixType 0, whatever the user entered.
                dr["BrPrefixType"] = 0;
            }
            string noGenCode = dr["NoGenCode"].ToString();
            string t;
            t = dr["NoMastType"].ToString();
            foreach (DataRow dr1 in ds.Tables["NoConfig"].Rows)
            {
                if (dr1.RowState != DataRowState.Deleted && dr1.RowState != DataRowState.Detached)
                {
                    // chkDupli is set to 1 on every live config row.
                    dr1["chkDupli"] = 1;
                    // A missing StartNo or EndNo becomes 0; the int.Parse calls and the EndNo
                    // check in validate rely on this.
                    if (dr1["StartNo"] == null || dr1["StartNo"] == DBNull.Value)
                    {
                        dr1["StartNo"] = 0;
                    }
                    if (dr1["EndNo"] == null || dr1["EndNo"] == DBNull.Value)
                    {
                        dr1["EndNo"] =0;
                    }
                    // For NoMastType "0", "5" or "2", the reset type is forced to "#NR". As a
                    // result, the "#NB" range checks in validate never apply to these types.
                    if (t == "0" || t == "5" || t == "2" )
                    {
                        dr1["PrdTypeID"] = "#NR";
                    }
                    if (dr["noGenCode"].ToString() == "DT")
                    {
                        dr1["NoEntryType"] = "0";
                    }
                    // A blank location takes the current location from Settings.locationInfo.
                    if (dr1["NoLocID"] == null || dr1["NoLocID"] == DBNull.Value || dr1["NoLocID"].ToString() ==string.Empty )
                    {
                        dr1["NoLocID"] = Settings.locationInfo.locationID;
                    }
                    // A blank section becomes "#ALL" when NoGenCode is "L", and otherwise takes
                    // the current section from Settings.locationInfo.
                    if (dr1["NoSEcID"] == null || dr1["NoSecID"] == DBNull.Value || dr1["NoSecID"].ToString() == string.Empty)
                    {
                        if (noGenCode == "L")
                        {
                            dr1["NoSecID"] = "#ALL";
                        }
                        else
                        {
                            dr1["NoSecID"] = Settings.locationInfo.SecID;
                        }

                    }
                    if (dr1["SqFillType"] == null || dr1["SqFillType"] == DBNull.Value || dr1["SqFillType"].ToString()==string.Empty)
                    {
                        dr1["SqFillType"] = 0;
                    }
                }

            }
            // When the master does not use its own mask, every NoMastMask row is removed so that
            // no mask link is saved.
            if (dr["HasOwnNoMask"].ToString() == "0")
            {
                SmUtils.TableHelper.deleteRows(ds.Tables["NoMastMask"]);
            }
        }

        #endregion
        #region " Query Methods "
        public DataSet getNoMastList() 
        {
            // Defaults tState to 0.
            return getNoMastList(0);
        }
        public DataSet getNoMastList(int tState)
        {
            NomastDB nomast=new NomastDB();
            return nomast.getNoMastList(tState);
        }
        public DataSet getNoMastListByCondi(string strCondi)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoMastListByCondi(strCondi);
        }
        public DataSet getNoMastListBySecId(string secId)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoMastListBySecId(secId);
        
        }
        public void fillByID(NomastDS ds, String paraID)
        {
            NomastDB noConfig = new NomastDB();
            noConfig.fillByID(ds,paraID);
        }
        public string getByName(string name)
        {
            NomastDB nomast=new NomastDB();
            return nomast.getByName(name);
        }
        public DataSet getentityproperty(string nomastID)
        {
            NomastDB nomast =new NomastDB();
            return nomast.getentityproperty(nomastID);
        }
        public string newId(string nomastId, string locId, string secId, string locpfix, string secpfix)
        {
            NomastDB nomast = new NomastDB();
            return nomast.newId(nomastId, locId, secId, locpfix, secpfix);
        }
        /// <summary>
        /// Takes location and section from Settings.locationInfo and passes null for both the
        /// connection and the transaction.
        /// </summary>
        public Common.Model.Number getNoConfig(string nomastID ,DateTime dt) 
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoConfig(nomastID, dt,Settings.locationInfo.locationID,Settings.locationInfo.SecID,null,null);
        }
        public Common.Model.Number getNoConfig(string nomastID, DateTime dt,string strLocID,string strSecID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoConfig(nomastID, dt, strLocID, strSecID,null,null);
        }
        /// <summary>
        /// This overload and the next forward either a connection or a transaction to
        /// NomastDB.getNoConfig, passing null for the other one.
        /// </summary>
        public Common.Model.Number getNoConfig(string nomastID, DateTime dt, string strLocID, string strSecID,IDbConnection connection)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoConfig(nomastID, dt, strLocID, strSecID, connection, null);
        }
        public Common.Model.Number getNoConfig(string nomastID, DateTime dt, string strLocID, string strSecID, IDbTransaction tran)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoConfig(nomastID, dt, strLocID, strSecID, null, tran);
        }

        #endregion
        #region " validate "
        /// <summary>
        /// Checks the header, then every live config row, and finally the mask, collecting messages
        /// in errorData. Each check combines its result with &amp;, so logerror still runs after an
        /// earlier failure.
        /// </summary>
        private bool validate(NomastDS ds, ErrorData errorData)
        {
            bool isValid = true;
            DataRow dr=ds.Tables["Nomast"].Rows[0];
            if (dr["Name"].ToString().Trim() == string.Empty)
            {
                isValid = isValid & BusinessHelper.logerror("#CMNOMAS2", errorData);
            }
            string noMastID;
            // The name is looked up after Utility.CleanString. If it belongs to a different
            // NoMastId, it is a duplicate (#CMNOMAS1); if it belongs to this record, as happens
            // when an existing master is re-saved, it is allowed.
            noMastID = getByName(Utility.CleanString(dr["Name"].ToString()));
            if (noMastID != null && noMastID!=string.Empty && noMastID !=dr["NoMastId"].ToString() )
            {
                isValid = isValid & BusinessHelper.logerror("#CMNOMAS1", errorData);
            }

            // Rows.Count also counts rows that are marked deleted.
            if (ds.Tables["NoConfig"].Rows.Count == 0)
            {
                isValid = isValid & BusinessHelper.logerror(string.Empty, "Empty No Config Can't  Saved ", errorData);
            }
            bool chkPfix;
            bool chkSfix;
            foreach (DataRow _dr in ds.Tables["NoConfig"].Rows)
            {
                if (_dr.RowState != DataRowState.Deleted && _dr.RowState != DataRowState.Detached)
                {
                    // Config rows of NoMastType "3" skip the date, reset type, prefix and suffix
                    // checks.
                    if (dr["NomastType"].ToString() != "3")
                    {
                        if (_dr["Dt"].ToString() == string.Empty)
                        {
                            // The break exits the whole foreach, so once one row has no date or
                            // reset type, no later rows are checked.
                            isValid = isValid & BusinessHelper.logerror("", "Select Date   ", errorData); break;
                        }
                        if (_dr["PrdTypeId"].ToString() == string.Empty)
                        {
                            isValid = isValid & BusinessHelper.logerror("", "Select Reset No  type ", errorData); break;
                        }
                        // Pfix and Sfix may not contain '-' and are limited to 5 characters:
                        // "AB-1" fails the first check and "ABCDEF" fails the length check.
                        if (_dr["pfix"] != null && _dr["pfix"] != DBNull.Value && _dr["pfix"].ToString().Contains("-"))
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Pfix [Pfix Should Not Allow '-']", errorData);

                        }
                        if (_dr["Sfix"] != null && _dr["Sfix"] != DBNull.Value && _dr["Sfix"].ToString().Contains("-"))
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Sfix [Sfix Should Not Allow '-']", errorData);
                        }
                        if (_dr["pfix"] != null && _dr["pfix"] != DBNull.Value && _dr["pfix"].ToString().Length > 5)
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Pfix [Pfix Should be WithIn 5 Degits ]", errorData);
                        }
                        if (_dr["Sfix"] != null && _dr["Sfix"] != DBNull.Value && _dr["Sfix"].ToString().Length > 5)
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Sfix [Pfix Should be WithIn 5 Degits ]", errorData);
                        }
                        if (_dr["Pfix"] != null && _dr["pfix"] != DBNull.Value)
                        {
                            // validateNoPfix returns false when the last character counts as a
                            // number. For example, "AB1" logs an error while "AB/" passes.
                            chkPfix = validateNoPfix(_dr["pfix"].ToString());
                            if (chkPfix == false)
                            {
                                isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Number PFix [PFix Should End With Letters(A-Z,/)]", errorData);
                            }
                        }
                        if (_dr["Sfix"] != null && _dr["Sfix"] != DBNull.Value)
                        {
                            // validateNoSfix tests the first character in the same way: "1X" fails
                            // and "X1" passes.
                            chkSfix = validateNoSfix(_dr["Sfix"].ToString());
                            if (chkSfix == false)
                            {
                                isValid = isValid & BusinessHelper.logerror(string.Empty, "Invalid Number SFix [SFix Should Start With Letters(A-Z,/)]", errorData);
                            }
                        }
                    }
                    // For reset type "#NB", StartNo must not exceed EndNo: StartNo 100 with EndNo
                    // 50 logs an error. int.Parse throws on text that is not numeric.
                    if (_dr["prdtypeID"].ToString().Trim() == "#NB")
                    {
                        if (_dr["startNo"].ToString() == string.Empty)
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Start Number Should not be Blank", errorData);
                        }
                        if (_dr["EndNo"].ToString() == string.Empty)
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "End Number Should not be Blank", errorData);
                        }
                        if (int.Parse(_dr["StartNo"].ToString()) > int.Parse(_dr["EndNo"].ToString()))
                        {
                            isValid = isValid & BusinessHelper.logerror(string.Empty, "Start Number Should be Lesser Than End Number", errorData);
                        }

                    }
                    if (_dr["prdtypeID"].ToString().Trim() != "#NB")
                    {
                        if (_dr["EndNo"] != DBNull.Value || _dr["EndNo"].ToString() != string.Empty)
                        {
                            // Any reset type other than "#NB" must keep EndNo at 0. For example,
                            // EndNo 500 on an "#NR" row is rejected.
                            if (_dr["EndNo"].ToString() != "0")
                            {
                                isValid = isValid & BusinessHelper.logerror(string.Empty, "End Number is Required  Only for Limit to Range", errorData);
                            }
                        }

                    }
                }
            }
            // The mask is checked only when everything else passed, so mask mismatch messages
            // never appear together with row errors.
            if (isValid)
            { isValid = ValidateNoMask(ds, errorData); }
            return isValid;
        }

        /// <summary>
        /// Reads the first row of the result and returns its prefix and suffix along with the next
        /// number, which is the stored vcno plus 1 (vcno 41 gives 42).
        /// </summary>
        private Common.Model.Number getLastNo(string noMastId, string table, string condi)
        {
            NomastDB nomast = new NomastDB();
            System.Data.DataSet ds = nomast.getLastNo(noMastId, table, condi);
            Common.Model.Number number = new Common.Model.Number();
            number.sPfix = ds.Tables[0].Rows[0]["sfix"].ToString();
            number.pPfix = ds.Tables[0].Rows[0]["pfix"].ToString();
            number.vcNo = int.Parse(ds.Tables[0].Rows[0]["vcno"].ToString()) + 1;
            return number;
        }
        public DataSet getNoTranIdByNoConfigId(string strNoConfigId)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoTranIdByNoConfigId(strNoConfigId);
        }
        
        public DataSet getNomaskDetByNomaskID(string nomaskID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNomaskDetByNomaskID(nomaskID);
        }

        public DataSet getNomaskDetByNoMaskDetID(string nomaskDetID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNomaskDetByNoMaskDetID(nomaskDetID);
        }
        public int getNoWidthByNoMaskID(string paraNomaskID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoWidthByNoMaskID(paraNomaskID);
        }
        public string getNoGenCode(string paraNoMastID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoGenCode(paraNoMastID);
        }

        /*******************************************************
         * Split the Account no as per Nomask Config (Location , Section Prefix, all there Prefix, VCNo, PFix , SFix)
         * Set Account any format
        *******************************************************/

        public Common.Model.Number splitAccountNoAsPerMask(string acmastId)
        {
            SubAccount subAcObj = new SubAccount();
            DataSet ds = subAcObj.getEntityproperty(acmastId);
            Common.Model.Number number = new Common.Model.Number();
            number.locPfix = string.Empty;
            number.secPfix = string.Empty;
            number.acPfix = string.Empty;
            number.pPfix = ds.Tables[0].Rows[0]["Pfix"].ToString().Trim();
            number.vcNo = int.Parse(ds.Tables[0].Rows[0]["Vcno"].ToString());
            number.sPfix = ds.Tables[0].Rows[0]["Sfix"].ToString().Trim();
            number.no = ds.Tables[0].Rows[0]["Account"].ToString().Trim();
            number.pZero = string.Empty;
             int convertRes;
            int eleWidth;
            DataRow  drNoMaskDet,dr;
            DataTable nomaskDet = Settings.nomaskConfigTBl;
            string AcNo = number.no;
            for (int i = 0; i < nomaskDet.Rows.Count; i++)
            {
                
                dr = nomaskDet.Rows[i];
                // Looks up the layout row keyed by the 1-based position i + 1, while the width
                // comes from the row at index i. Positions with no keyed row are skipped.
                drNoMaskDet = nomaskDet.Rows.Find(i+1);
                if (drNoMaskDet != null)
                {
                    convertRes = int.Parse(drNoMaskDet["NoElementType"].ToString());
                    eleWidth = int.Parse(dr["ElementWidth"].ToString());
                    // Every element with a positive width removes its characters from the front of
                    // AcNo, but only types 1, 2 and 3 store them. For "HOSA0042" with a type 1
                    // width 2 and a type 2 width 2, this gives locPfix "HO", secPfix "SA" and
                    // leaves "0042". Substring throws if fewer characters remain than the width.
                    if (eleWidth > 0)
                    {
                        switch (convertRes.ToString().Trim())
                        {
                            case "1":
                                number.locPfix = AcNo.Substring(0,eleWidth);
                                break;
                            case "2":
                                number.secPfix = AcNo.Substring(0, eleWidth);
                                break;
                            case "3":
                                number.acPfix = AcNo.Substring(0, eleWidth);
                                break;
                            case "4":
                                break;
                            case "5":
                                break;
                            case "6":
                                break;
                            default :
                                break;
                        }
                        AcNo = AcNo.Remove(0, eleWidth);
                    }
                }
            }
            // The zero padding fills the width of mask "#NOMASK1" minus the length of pPfix + vcNo
            // + sFix. For width 6 and vcNo 42 with no fixes, pZero is "0000"; if the width is not
            // larger, pZero stays empty.
            int PrefixWidth = getNoWidthByNoMaskID("#NOMASK1");
            string noWOlocSecPfix = number.pPfix + number.vcNo.ToString().Trim() + number.sPfix;
            int noWOlocSecPfixLen = noWOlocSecPfix.Length;
            int zeroCount = PrefixWidth-noWOlocSecPfixLen;
            if (zeroCount > 0)
            {
                number.pZero = new string('0', zeroCount);
            }
            return number;
        }
        /// <summary>
        /// Rebuilds an account number from its parts: the prefixes are appended to number.no in
        /// mask order, followed by pPfix, zero padding, vcNo and sFix.
        /// </summary>
        public Common.Model.Number setAccountNumberAsPerMask(Common.Model.Number number)
        {
            DataTable nomaskDet = Settings.nomaskConfigTBl;
            string AcNo = number.no;
            
            int eleWidth, noWidth;
            DataRow drNomaskDet,dr;
            int convertRes;
            for (int i = 0; i < nomaskDet.Rows.Count; i++)
            {
                dr = nomaskDet.Rows[i];
                drNomaskDet = nomaskDet.Rows.Find(i + 1);
                if (drNomaskDet != null)
                {
                    convertRes = int.Parse(drNomaskDet["NoElementType"].ToString());
                    eleWidth = int.Parse(dr["ElementWidth"].ToString());
                    // Elements with a width of 0 add nothing. Types 4, 5 and 6 are never appended
                    // here; only vcNo is added, at the end.
                    if (eleWidth > 0)
                    {
                        switch (convertRes.ToString().Trim())
                        {
                            case "1":
                                number.no  = number.no + number.locPfix.Trim();
                                break;
                            case "2":
                                number.no = number.no + number.secPfix.Trim();
                                break;
                            case "3":
                                number.no = number.no + number.acPfix.Trim();
                                break;
                            case "4":
                                break;
                            case "5":
                                break;
                            case "6":
                                break;
                            default :
                                break;

                        }
                    }
                }
            }

            noWidth = getNoWidthByNoMaskID("#NOMASK1");
            string noWOlocSecPfix = number.pPfix + number.vcNo.ToString().Trim() + number.sPfix;
            int noWOlocSecPfixLen = noWOlocSecPfix.Length;
            int zeroCount = noWidth - noWOlocSecPfixLen;
            // If there is no room for padding, pZero keeps whatever value it already had on the
            // incoming Number.
            if (zeroCount > 0)
            {
                number.pZero = new string('0', zeroCount);
            }
            // Example: starting from an empty number.no, with locPfix "HO", secPfix "SA", vcNo 42
            // and width 6, the result is "HOSA000042".
            number.no = number.no + number.pPfix.Trim() + number.pZero.Trim() + number.vcNo.ToString().Trim() + number.sPfix.Trim();
            return number;
        }


        public DataSet GetNoGenCode()
        {
            NomastDB nomast = new NomastDB();
            return nomast.GetNoGenCode();
        }
        public DataSet GetNoGenCodeForParty()
        {
            NomastDB nomast = new NomastDB();
            return nomast.GetNoGenCodeForParty();
        }
        public DataSet GetNoGenCodeForShareAndTran()
        {
            NomastDB nomast = new NomastDB();
            return nomast.GetNoGenCodeForShareAndTran();
        }
        public string GetNoMaskIDByCondi(string strCondi)
        {
            NomastDB nomast = new NomastDB();
            return nomast.GetNoMaskIDByCondi(strCondi);
        }
        /// <summary>
        /// Returns true for an empty prefix, or when Utility.isNumber rejects the last character;
        /// otherwise it returns false.
        /// </summary>
        public bool validateNoPfix(string strNoPfix)
        {
            bool isValid = false;
            if (strNoPfix.Length > 0)
            {
                isValid = Utility.isNumber(strNoPfix.Substring(strNoPfix.Length - 1, 1));
            }
            if (isValid == false)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Works like validateNoPfix but tests the first character of the suffix.
        /// </summary>
        public bool validateNoSfix(string strNoSfix)
        {
            bool isValid = false;
            if (strNoSfix.Length > 0)
            {
                isValid = Utility.isNumber(strNoSfix.Substring(0, 1));
            }
            if (isValid == false)
            {
                return true;
            }
            return false;
        }
        public string getLastNoByNoMastID(string strNoMastID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getLastNoByNoMastID(strNoMastID);
        }

        public string getNoMaskIdByNoMastID(string strNoMastId)
        {
            NoMask nomask = new NoMask();
            return nomask.getNoMaskIdByNoMastID(strNoMastId);
        }

        public DataSet getNoMaskList()
        {
            NomastDB noMast = new NomastDB();
            return noMast.getNoMaskList();
        }
        public DataSet getNoMaskListByNoGenCode(string strNoGencode)
        {
            NomastDB noMast = new NomastDB();
            return noMast.getNoMaskListByNoGenCode(strNoGencode);
        }
        /// <summary>
        /// Applies only when NoMastType is not "1". It finds the mask that applies to this master
        /// and checks that the mask contains the element types that NoGenCode requires.
        /// </summary>
        private bool ValidateNoMask(NomastDS ds, ErrorData errorData)
        {
            bool isValid = true;
            string noMaskId;
            string condi = string.Empty;

            DataRow dr = ds.Tables["NoMast"].Rows[0];


            if (dr["NoMastType"] != null && dr["NoMastType"].ToString() != "1")
            {

                // Single quotes in the id are doubled so that the condition string stays well
                // formed.
                condi = "NoMastId = '" + dr["NoMastID"].ToString().Replace("'", "''") + "'";
                noMaskId = GetNoMaskIDByCondi(condi);
                // A master with its own mask takes the mask id from the first NoMastMask row, so
                // at least one row has to exist in that case.
                if (dr["hasownnomask"].ToString() == "1")
                {
                    DataRow drNoMask = ds.Tables["NoMastMask"].Rows[0];
                    noMaskId = drNoMask["NoMastId"] != null && drNoMask["NoMastID"] != DBNull.Value ? drNoMask["NoMaskId"].ToString() : string.Empty;
                }
                // If no linked mask is found, it falls back to the general mask, one with no
                // NoMastId, for the same NoMastType.
                if (noMaskId == string.Empty)
                {
                    condi = "NoMastId   is null ";

                    if (dr["NoMastType"] != null && dr["NoMastType"] != DBNull.Value)
                    {
                        condi = condi + " and NoMastType = '" + dr["NoMastType"].ToString().Replace("'", "''") + "'";
                    }
                    noMaskId = GetNoMaskIDByCondi(condi);
                }
                // The rules match NoMask.validate: "L" needs type 1, "S" needs type 2, "LS" needs
                // both, and "DT" needs types 7 and 8. If no mask id is found, these checks are
                // skipped and the result is true.
                if (noMaskId != string.Empty)
                {
                    DataSet dsNoMask = getNomaskDetByNomaskID(noMaskId);
                    string noGenCode = dr["NoGenCode"].ToString();
                    if (noGenCode == "L" && dsNoMask.Tables[0].Select("NoElementType=1 ").Length == 0)
                    {
                        isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);

                    }
                    if (noGenCode == "S" && dsNoMask.Tables[0].Select("NoElementType=2 ").Length == 0)
                    {
                        isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                    }

                    if (noGenCode == "LS")
                    {
                        if (dsNoMask.Tables[0].Select("NoElementType=1 ").Length == 0 || dsNoMask.Tables[0].Select("NoElementType=2 ").Length == 0)
                        {
                            isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                        }
                    }
                    if (noGenCode == "DT")
                    {
                        if (dsNoMask.Tables[0].Select("NoElementType=8 ").Length == 0 || dsNoMask.Tables[0].Select("NoElementType=7 ").Length == 0)
                        {
                            isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                        }
                    }
                }
            }
            return isValid;
        }
        public bool isAdditionalSequenceFound(string strNoMastID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.isAdditionalSequenceFound(strNoMastID);
        }
        public DataSet GetNoMastByVcTypeID(string strVcTypeID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.GetNoMastByVcTypeID(strVcTypeID);
        }
        public string getNoPfixByID(string strNoMastID)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNoPfixByID(strNoMastID);
        }
        /// <summary>
        /// Works in two steps: it first finds the latest config master id for the master, then
        /// reads the latest number stored under that config.
        /// </summary>
        public string getLastNoByNomastid(string strNoMastID)
        {
            NomastDB nomast = new NomastDB();
            string noconfigmasterid = nomast.getLatestConfigMastIdByNomastid(strNoMastID);
            return nomast.getLatestNobyNoConfigID(noconfigmasterid);

        }

        public DataSet getNomaskDetRows(string filterString)
        {
            NomastDB nomast = new NomastDB();
            return nomast.getNomaskDetRows(filterString);
        }
    }
    #endregion
}
