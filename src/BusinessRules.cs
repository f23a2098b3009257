/*
 * Business-layer classes that sit between callers and the DataAccess objects. They cover
 * sub-account opening balances, sub-account number lookup and formatting, generic number-or-name
 * lookups, support log entries, report table definitions and tax acts. Most methods create a fresh
 * data-access object per call and either pass arguments through or first build a SQL condition
 * string. Save paths run setData, then validate, then post, and post is reached only when
 * validation succeeds. The densest logic is account number formatting, which walks the rows of a
 * number mask and joins prefixes, a voucher number and a voucher prefix into one account number.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Data;
using DataAccess;


namespace BusinessRules
{
    /// <summary>
    /// Reads and saves sub-account opening balances through SubAccountOPBalDB, creating a new
    /// data-access object on every call.
    /// </summary>
    public class SubAccountOpBal
    {
    
        /// <summary>
        /// The whole DataSet goes to the data layer in one call, and its boolean result is returned
        /// unchanged.
        /// </summary>
        public  bool   updateOpBal(DataSet tempOpBalDs)
        {
            SubAccountOPBalDB dataaccess = new SubAccountOPBalDB();
            return dataaccess.updateOpBal(tempOpBalDs);

        }

        /// <summary>
        /// Lists sub-accounts of one parent at one location that were opened before the book
        /// beginning date. Each value has its single quotes doubled and a null becomes an empty
        /// string before it is quoted, so a parent id of O'K becomes 'O''K'. Rows are always
        /// ordered by Pfix, Vcno, Sfix through the private overload.
        /// </summary>
        public DataSet getAcSubOpBalList(string acParentID, string strLocID, string bookBegDate, string additionalCondiString)
        {
            string condiString =   "AcSub.AcParentId ='" + (acParentID ?? string.Empty).Replace("'", "''") + "' AND AcSub.LocId ='" + (strLocID ?? string.Empty).Replace("'", "''") + "' AND AcSub.AcOpenDt <'" + (bookBegDate ?? string.Empty).Replace("'", "''") + "'";

            // The extra condition is appended verbatim after AND, so the caller must pass a
            // complete, already escaped SQL fragment; null or empty adds nothing.
            if(additionalCondiString !=null && additionalCondiString !=string.Empty)
            {
                condiString+= " AND " + additionalCondiString;
            }
            return getAcSubOpBalList(condiString, "AcSub.Pfix,AcSub.Vcno,AcSub.Sfix");

        }

        /// <summary>
        /// The int parameter separates this overload from the string-date one. When updateBMr is 0
        /// the book beginning date is fetched from Loc for this location and parent and used as an
        /// upper bound on AcOpenDt; any other value drops the date filter and lists every
        /// sub-account of the parent at the location.
        /// </summary>
        public DataSet getAcSubOpBalList(string acParentID, string strLocID, string additionalCondiString, int updateBMr)
        {
            string condiString = "AcSub.AcParentId ='" + (acParentID ?? string.Empty).Replace("'", "''") + "' AND AcSub.LocId ='" + (strLocID ?? string.Empty).Replace("'", "''") + "'";

            if (updateBMr == 0)
            {
                Loc locobj = new Loc();
                // The date comes back from Loc.getBookBeginingDate and is placed between quotes as
                // returned, before any extra condition so the AND chain stays in order.
                condiString +=  "  AND AcSub.AcOpenDt <'" + locobj.getBookBeginingDate(strLocID,acParentID) + "'";
            }

            if (additionalCondiString != null && additionalCondiString != string.Empty)
            {
                condiString += " AND " + additionalCondiString;
            }
            return getAcSubOpBalList(condiString, "AcSub.Pfix,AcSub.Vcno,AcSub.Sfix");
        }

        /// <summary>
        /// Shared sink for both public overloads, which differ only in how they build the
        /// condition.
        /// </summary>
        private DataSet getAcSubOpBalList(string condiString,string orderString)
        {
            SubAccountOPBalDB dataAccessObj = new SubAccountOPBalDB();
            return dataAccessObj.getAcSubOpBalList(condiString,orderString );
        }

        /// <summary>
        /// Pure pass-through to the data layer keyed by the account master id.
        /// </summary>
        public DataSet getAcopProperties(string acmastid)
        {
            SubAccountOPBalDB dataaccess = new SubAccountOPBalDB();
            return dataaccess.getAcopProperties(acmastid);
        }
    }

    /// <summary>
    /// Finds sub-accounts from text a user typed and turns typed numbers into full account numbers
    /// according to the number mask configured for the parent account.
    /// </summary>
    public class SubAccountNo
    {
     
        /// <summary>
        /// The typed text is cleaned with Utility.CleanString before the data layer decides whether
        /// it matched an account number or a name, and that decision comes back in accountORname.
        /// </summary>
        public DataSet getListByAccountOrName(string acParentId, string acLocId, string typedString, out string accountORname, int defaultSeachCode)
        {
            typedString = Utility.CleanString(typedString);

            SubAccountDB subAccountDbObj = new SubAccountDB();
            return subAccountDbObj.getListByAccountOrName(acParentId, acLocId, typedString, out accountORname, defaultSeachCode);

        }

        /// <summary>
        /// With no location, the lookup skips the branch-prefix query and the formatter falls back
        /// to the current location's branch prefix from Settings.
        /// </summary>
        public DataSet getIdAcNameByTypedText(string acParentId, string typedText)
        {
            return getIdAcNameDsByTypedText(acParentId, null, typedText, Settings.locationInfo.brPfix);
        }

        public DataSet getIdAcNameByTypedText(string acParentId, string acLocId, string typedText)
        {
            return getIdAcNameDsByTypedText(acParentId, acLocId, typedText, Settings.locationInfo.brPfix);

        }

        /// <summary>
        /// Resolves typed text to id and name rows in three steps. It finds the number master and
        /// mask for the parent and location, then derives the account number either from a stored
        /// procedure or from the local mask formatter, and finally queries by that account number
        /// and the cleaned text together. The stored-procedure branch may replace the parent and
        /// location used in the final query.
        /// </summary>
        public DataSet getIdAcNameDsByTypedText(string acParentID, string acLocId, string typedText, string strBrPfix)
        {
            // The cleaned text feeds the local formatter and the final query, while the
            // stored-procedure branch and its no-match fallback use the raw typedText.
            string typedString = Utility.CleanString(typedText);

            Account accountObj = new Account();
            string nomastId = accountObj.getNomastid(acParentID, acLocId, null);

            Nomast nomastObj = new Nomast();
            string mask = nomastObj.getNoMaskIdByNoMastID(nomastId);

            // strBrID stays null without a location, and the six-argument formatter then treats it
            // as absent and uses strBrPfix instead.
            string strBrID = null;
            if ((acLocId != null) && (acLocId != string.Empty))
            {
                Loc locObj = new Loc();
                strBrID =   locObj.getBrPfix(acLocId);

            }

            string accountNo = string.Empty;
            string strAcSubId = null;
            SubAccountDB subAccountDbObj = new SubAccountDB();
            // Only the mask recognised by isAcNoFromSP takes this path; every other mask,
            // including a null one, is formatted locally.
            if (isAcNoFromSP(mask) == true)
            {
                DataSet dscode = subAccountDbObj.getAcsubidByTypedTextSP(typedText, mask, strBrID, acParentID);
                // When the procedure returns no DataSet or no rows, the raw typed text itself
                // becomes the account number and strAcSubId stays null.
                if (dscode == null || dscode.Tables[0].Rows.Count == 0)
                {
                    accountNo = typedText;
                }
                else
                {
                    DataRow dr = dscode.Tables[0].Rows[0];
                    // A first row with a non-empty AcSubId overrides the account number, id,
                    // parent and location, so the final query may search under a different parent
                    // or location than the caller passed. A row with an empty AcSubId leaves
                    // accountNo empty.
                    if (!dr.IsNull("AcSubId") && dr["AcSubId"].ToString() != string.Empty)
                    {
                        accountNo = dr["Account"].ToString();
                        strAcSubId = dr["AcSubId"].ToString();
                        acParentID = dr["AcParentId"].ToString();
                        acLocId = dr["LocId"].ToString();
                    }
                }
            }
            else
            {
                // Passes strBrID as the location prefix and null as the sub-location prefix, so
                // the formatter uses Settings.locationInfo.secBrPfix for the latter.
                accountNo = getAccountNoAsPerNoMastConfig(typedString, acParentID, mask, strBrID, (string)null, strBrPfix);
            }

            // Both the formatted account number and the cleaned text go to the data layer, which
            // can match on either.
            return subAccountDbObj.getIdAcNameDSByAccountOrTypedText( acParentID,  acLocId,  accountNo, typedString, strAcSubId);
            

        }

        /// <summary>
        /// Returns true for exactly one mask id; a switch on a null string matches no case, so null
        /// also falls to default and returns false.
        /// </summary>
        private bool isAcNoFromSP(string nomastkID)
        {
            bool ok = false;
            switch (nomastkID)
            {
                case "#LCAHVC": //Location HSN Code Alpha Numeric Vch Code 
                    ok = true;
                    break;
                default:
                    ok = false;
                    break;

            }

            return ok;
        }

        /// <summary>
        /// Uses the current location's branch prefix from Settings as the fallback prefix.
        /// </summary>
        public string getAccountNoByTypedText(string acParentID, string typedText, string acLocId)
        {
            return getAccountNoByTypedText(acParentID, typedText, acLocId, Settings.locationInfo.brPfix);
        }

        /// <summary>
        /// Runs the full lookup and returns the Account column of the first row, or an empty string
        /// when nothing is found.
        /// </summary>
        public string getAccountNoByTypedText(string acParentID, string typedText, string acLocId,string strBrPfix)
        {
            string typedString = Utility.CleanString(typedText);

            DataSet dsacc = getIdAcNameDsByTypedText(acParentID, acLocId, typedText, strBrPfix);

            if (dsacc == null || dsacc.Tables[0].Rows.Count == 0)
            {
                return string.Empty;
            }
            else
            {
                return dsacc.Tables[0].Rows[0]["Account"].ToString();
            }
            
        } 

        /// <summary>
        /// The condition string is handed to the data layer as given.
        /// </summary>
        public DataSet getSubNumberListByCondi(string condiString)
        {
            SubAccountDB subAccountDbObj = new SubAccountDB();
            return subAccountDbObj.getSubNumberListByCondi(condiString);
        }


        /// <summary>
        /// Overload chain that fills the branch prefix from Settings, then passes null location and
        /// sub-location prefixes so the six-argument version picks strBrPfix and
        /// Settings.locationInfo.secBrPfix.
        /// </summary>
        public  string getAccountNoAsPerNoMastConfig(string strAccountNumber, string acParentID, string nomaskID)
        {
            return getAccountNoAsPerNoMastConfig(strAccountNumber, acParentID, nomaskID, Settings.locationInfo.brPfix);
        }

        /// <summary>
        /// Null location and sub-location prefixes make the full formatter fall back to strBrPfix
        /// and the Settings sub-location prefix.
        /// </summary>
        public string getAccountNoAsPerNoMastConfig(string strAccountNumber, string acParentID, string nomaskID, string strBrPfix)
        {
            return getAccountNoAsPerNoMastConfig(strAccountNumber, acParentID, nomaskID, (string)null, (string)null, strBrPfix);
        }

        /// <summary>
        /// Fills the branch prefix from the current location settings before calling the
        /// six-argument older formatter.
        /// </summary>
        public string getAccountNoAsPerNoMastConfigold(string strAccountNumber, string acParentID, string nomaskID,string strLocPfix ,string strSecPfix)
        {
            return getAccountNoAsPerNoMastConfigold(strAccountNumber, acParentID, nomaskID, strLocPfix, strSecPfix, Settings.locationInfo.brPfix);
        }



        /// <summary>
        /// Older mask formatter that walks the mask rows in table order and appends one piece per
        /// row. Type 1 adds the location prefix, type 2 the sub-location prefix, type 4 a slice of
        /// the typed text taken as the voucher number, and type 5 the voucher prefix padded
        /// together with the type 6 width. Types 4 and 5 record their NoElementOrd when they run,
        /// so each can tell whether the other has already been processed.
        /// </summary>
        public string getAccountNoAsPerNoMastConfigold(string strAccountNumber, string acParentID, string nomaskID, string strLocPfix, string strSecPfix,string strBrPfix)
        {
            Nomast noMastObj = new Nomast();
            int iTotalWidth = noMastObj.getNoWidthByNoMaskID(nomaskID.Trim());
            string strAccountNo = string.Empty;

            // Typed text longer than the mask's total width is not formatted; strAccountNo stays
            // empty and the fallback at the end returns the typed text unchanged.
            if (strAccountNumber.Length <= iTotalWidth)
            {

                string strLocationPfix="";
                string strSubLocationPfix="";

                // An empty or null explicit prefix falls back to strBrPfix for the location and to
                // Settings.locationInfo.secBrPfix for the sub-location.
                if (strLocPfix == null || strLocPfix == string.Empty)
                {
                    strLocationPfix = strBrPfix;
                }
                else
                {
                    strLocationPfix = strLocPfix;
                }
                if (strSecPfix == null || strSecPfix == string.Empty)
                {
                    strSubLocationPfix = Settings.locationInfo.secBrPfix;
                }
                else
                {
                    strSubLocationPfix = strSecPfix;
                }
                

                DataTable noMaskTbl;
                int iNoElementType = 0;
                int iNoElementOrder = 0;
                int iPreElementType = 0;
                string strNoElement = string.Empty;
                string strSepString = string.Empty;
                int iElementWidth = 0;
                int iSaparatorPosition = 0;
                char cPrefixCharactar;



                // Mask #NOMASK1 is read from the table cached in Settings, and every other mask is
                // loaded through Nomast on each call.
                if (nomaskID.Trim().Equals("#NOMASK1"))
                {
                    noMaskTbl = Settings.nomaskConfigTBl;
                }
                else
                {
                    noMaskTbl = noMastObj.getNomaskDetByNomaskID(nomaskID).Tables[0];
                }

                foreach (DataRow nomaskRow in noMaskTbl.Rows)
                {
                    iNoElementType = int.Parse(nomaskRow["NoElementType"].ToString());
                    string strPreSepString;
                    strPreSepString = nomaskRow["Saparator"].ToString();

                    iElementWidth = int.Parse(nomaskRow["ElementWidth"].ToString());
                    iSaparatorPosition = int.Parse(nomaskRow["SaparatorPosition"].ToString());
                    // A blank PrefixChar gives a space as the padding character. A non-blank one
                    // must be a single character after trimming for char.Parse to accept it.
                    if (nomaskRow["PrefixChar"].ToString() == "")
                    {
                        cPrefixCharactar = char.Parse(" ");
                    }
                    else
                    {
                        cPrefixCharactar = char.Parse(nomaskRow["PrefixChar"].ToString().Trim());
                    }
                    if (iElementWidth>0 && nomaskRow["PrefixChar"].ToString().Trim() != "")
                    {
                        cPrefixCharactar = char.Parse(nomaskRow["PrefixChar"].ToString().Trim());
                    }

                    switch (iNoElementType)
                    {
                        case 1: //Branch Prefix
                            // With width 0 the separator goes before the prefix when
                            // SaparatorPosition is 0 and after it when it is 1; any other position
                            // appends nothing. With a width, the prefix is left-padded, so a
                            // prefix of 7 with width 3 and pad 0 becomes 007.
                            if (iElementWidth == 0)
                            {
                                if (iSaparatorPosition == 0)
                                {
                                    strAccountNo = strAccountNo + strPreSepString + strLocationPfix;
                                }
                                else if (iSaparatorPosition == 1)
                                {
                                    strAccountNo = strAccountNo + strLocationPfix + strPreSepString;
                                }
                                 
                            }
                            else
                            {
                                strAccountNo += strLocationPfix.PadLeft(iElementWidth, cPrefixCharactar);
                            }



                            
                            break;

                        case 2: //SubBranch Prefix
                            if (iElementWidth == 0)
                            {
                                if (iSaparatorPosition == 0)
                                {
                                    strAccountNo = strAccountNo + strPreSepString + strSubLocationPfix;
                                }
                                else if (iSaparatorPosition == 1)
                                {
                                    strAccountNo = strAccountNo + strSubLocationPfix + strPreSepString;
                                }

                            }
                            else
                            {
                                strAccountNo += strSubLocationPfix.PadLeft(iElementWidth, cPrefixCharactar);
                            }



                            break;
                        

                        case 4: //VoucherNoType 
                            // iNoElementOrder becomes non-zero here, which later tells case 5 that
                            // the number part has already been taken.
                            iNoElementOrder = int.Parse(nomaskRow["NoElementOrd"].ToString());
                            // No type 5 row seen yet, so the number is read from the start of the
                            // typed text. With a width the first width characters are taken, which
                            // needs the text to hold at least that many. With separator position 1
                            // everything up to and including the first separator is taken, so
                            // 12-AB with separator - gives 12- (split part 12, end index 3).
                            if (iPreElementType == 0)
                            {
                                int iStartStr = 0;
                                int iEndStr=0;
                                if (iElementWidth > 0)
                                {
                                    iEndStr = iElementWidth;
                                }
                                else if(iSaparatorPosition != 0 && iSaparatorPosition == 1)
                                {
                                    string[] strSplitWithSepString = strAccountNumber.Split(char.Parse(strPreSepString));
                                    iEndStr = strSplitWithSepString[0].Length + 1;
                                }
                                strNoElement = strAccountNumber.Substring(iStartStr,iEndStr - iStartStr);
                                strAccountNo += strNoElement;
                            }
                            else
                            {
                                // A type 5 row came first, so the number is read from the end.
                                // With separator position 0 the text after the last separator is
                                // taken, so AB-12 with separator - gives 12 (start index 3).
                                int iStartStr = 0;
                             

                                if (iElementWidth > 0)
                                {
                                    iStartStr = strAccountNumber.Length - strNoElement.Length;
                                }
                                else if (iSaparatorPosition == 0)
                                {
                                    string[] strSplitWithSepString = strAccountNumber.Split(char.Parse(strPreSepString));
                                    string strPartString = strSplitWithSepString[strSplitWithSepString.Length - 1].ToString();
                                    iStartStr = strAccountNumber.Length - strPartString.Length;
                                }



                                strNoElement = strAccountNumber.Substring(iStartStr, strAccountNumber.Length - iStartStr);
                                strAccountNo += strNoElement;
                            } 
                            break;

                        case 5: //VoucherPrefix
                            // Records this row's order so a later type 4 row reads its number from
                            // the end of the typed text.
                            iPreElementType = int.Parse(nomaskRow["NoElementOrd"].ToString());

                            // The voucher prefix is padded to its own width plus the width of the
                            // first type 6 row, so width 3 plus a type 6 width of 2 pads to 5.
                            int iRemainingWidth = iElementWidth;

                            DataRow[] vcSfixArry = noMaskTbl.Select("NoElementType = 6");
                            if (vcSfixArry.Length > 0)
                            {
                                iRemainingWidth += int.Parse(vcSfixArry[0]["ElementWidth"].ToString());
                            }

                            // A type 4 row already ran, so the prefix is the text left after the
                            // number element. With separator position 0 the code only strips a
                            // leading separator from that remainder; otherwise it appends the
                            // separator and the remainder padded to the combined width.
                            if (iNoElementOrder > 0)
                            {
                                int iStartStr = strNoElement.Length;
                                int iEndStr=strAccountNumber.Length;
                                string strVcPrefixAfterSeparator = strAccountNumber.Substring(iStartStr, iEndStr- iStartStr);


                                string strFileterdVcPfix = string.Empty;
                                string strFileterdSep = string.Empty;
                                if (iElementWidth != 0)
                                {
                                    if (iSaparatorPosition == 0)
                                    {
                                        //Find Saparator
                                        if (strVcPrefixAfterSeparator.Substring(0, 1).Equals(strPreSepString))
                                        {
                                            strVcPrefixAfterSeparator = strVcPrefixAfterSeparator.Substring(1, strVcPrefixAfterSeparator.Length - 1);
                                        }

                                    }
                                    else
                                    {
                                        strAccountNo = strAccountNo + strPreSepString + strVcPrefixAfterSeparator.PadLeft(iRemainingWidth, cPrefixCharactar);
                                    }
                                    
                                }
                            }
                            else
                            {
                                int iStartStr = 0;
                                // Without a prior number element the whole typed text is treated
                                // as the prefix.
                                string strVcPrefix = strAccountNumber.Substring(iStartStr, strAccountNumber.Length);

                                // With a width the whole typed text is padded to the combined
                                // width and appended, so 7 with widths 3 and 2 and pad 0 becomes
                                // 00007.
                                if (iElementWidth > 0)
                                {
                                    iStartStr = strAccountNumber.Length;
                                    DataRow[] vcNoArry = noMaskTbl.Select("NoElementType = 4");
                                    if (vcNoArry.Length > 0)
                                    {
                                        iStartStr += int.Parse(vcNoArry[0]["ElementWidth"].ToString());
                                    }
                                    strAccountNo += strVcPrefix.PadLeft(iRemainingWidth, cPrefixCharactar);
                                }
                                else
                                {
                                    // With width 0 and separator position 0 only the text after
                                    // the last separator is kept. Any other position keeps the
                                    // whole text, and the separator is always put in front of what
                                    // is appended.
                                    if (iSaparatorPosition == 0)
                                    {
                                        string[] strSplitWithSepString = strAccountNumber.Split(char.Parse(strPreSepString));
                                        string strPartString = strSplitWithSepString[strSplitWithSepString.Length - 1].ToString();
                                        iStartStr = strAccountNumber.Length - strPartString.Length;
                                    }
                                    strAccountNo = strAccountNo + strPreSepString + strAccountNumber.Substring(iStartStr, strAccountNumber.Length - iStartStr);
                                }
                            }
                            break;
                        
                    }

                } 
            }



            

            // Whenever the mask produced nothing, including the too-long case, the typed text is
            // returned as it was.
            if (strAccountNo == null || strAccountNo == string.Empty)
            {
                strAccountNo = strAccountNumber;
            }

            return strAccountNo;

        }


        /// <summary>
        /// Current mask formatter. It first lets non-numeric input exceed the mask width by the
        /// length of its alphabetic part, then picks prefixes. The voucher portion is built once at
        /// the first row of type 4, 5 or 6, and location, sub-location and account prefixes are
        /// added at their rows in table order. Input within the width whose mask has no rows or no
        /// type 5 row yields an empty string, while input longer than the width is returned
        /// unchanged.
        /// </summary>
        public string getAccountNoAsPerNoMastConfig(string strAccountNumber, string acParentID, string nomaskID, string strLocPfix, string strSecPfix, string strBrPfix)
        {
            string strAccountNo = string.Empty;
            Nomast noMastObj = new Nomast();
            int iTotalWidth = noMastObj.getNoWidthByNoMaskID(nomaskID.Trim());


            // Input that Utility.isNumber does not accept may carry an alphabetic voucher part, so
            // the allowed width is widened to fit it.
            if (!Utility.isNumber(strAccountNumber))
            {

                // Only the voucher number and voucher prefix rows of this mask are read, with the
                // mask id's quotes doubled.
                DataSet dsPfix = noMastObj.getNomaskDetRows("NoMasKId ='" + nomaskID.Replace("'", "''") + "' AND NoElementType IN(4,5)");

                //Voucher and vch.pfix; 
                DataRow[] filteredArry = dsPfix.Tables[0].Select("NoElementType = 4");
                if (filteredArry.Length > 0)
                {
                    int alphaNumericAccountStart = int.Parse(filteredArry[0]["NoElementOrd"].ToString());
                    string strSperator = filteredArry[0]["Saparator"].ToString();
                    // The first occurrence of the type 4 row's separator marks where the
                    // alphabetic part begins; string.IndexOf finds an empty separator at index 0.
                    int alphaIndex = strAccountNumber.IndexOf(strSperator);
                    if (alphaIndex >= 0)
                    {
                        string strAlphaPart = strAccountNumber.Substring(alphaIndex, strAccountNumber.Length - alphaIndex);



                        filteredArry = dsPfix.Tables[0].Select("NoElementType = 5");
                        if (filteredArry.Length > 0)
                        {
                            int alphaPfixIndex = int.Parse(filteredArry[0]["NoElementOrd"].ToString());

                            // If the type 5 row comes before the type 4 row, the alphabetic part
                            // is at the end and its length from the separator is added. Otherwise
                            // the characters before the separator are added. For 12-AB with width
                            // 5 and separator at index 2, the first case gives 5 + 3 = 8.
                            if (alphaPfixIndex < alphaNumericAccountStart)
                            {
                                iTotalWidth += strAccountNumber.Length - alphaIndex;
                            }
                            else
                            {
                                iTotalWidth += alphaIndex;
                            }
                        }
                    }
                }
            }

            if (strAccountNumber.Length <= iTotalWidth)
            {
                string strLocationPfix = string.Empty;
                string strSubLocationPfix = string.Empty;

                // #CUR is treated like an absent location prefix, so the branch prefix passed in
                // is used.
                if (strLocPfix == null || strLocPfix == string.Empty || strLocPfix == "#CUR")
                {
                    strLocationPfix = strBrPfix;
                }
                else
                {
                    strLocationPfix = strLocPfix;
                }
                if (strSecPfix == null || strSecPfix == string.Empty)
                {
                    strSubLocationPfix = Settings.locationInfo.secBrPfix;
                }
                else
                {
                    strSubLocationPfix = strSecPfix;
                }


                DataTable noMaskTbl = noMastObj.getNomaskDetByNomaskID(nomaskID).Tables[0];

                // A mask needs at least one type 5 row to be formatted; without one strAccountNo
                // stays empty and that empty string is returned.
                bool flgIsValidVch = true;

                if (noMaskTbl == null || noMaskTbl.Rows.Count == 0)
                {
                    flgIsValidVch = false;
                }
                else
                {
                    DataRow[] filteredArry = noMaskTbl.Select("NoElementType = 5");

                    if (filteredArry.Length == 0)
                    {
                        flgIsValidVch = false;
                    }
                }

                if (flgIsValidVch)
                {
                    string strAccountNumberTrim = strAccountNumber.Trim();
                    string strPreAccountNumber = string.Empty;
                    string strCurPartNumber = string.Empty;

                    string strLasetPart = string.Empty;



                    int iLoopNo = 0;
                    int prefixPart = 0;
                    string strSaperator;

                    int seperatorPostion = 0;

                    DataRow[] filteredArry;

                    filteredArry = noMaskTbl.Select("NoElementType = 5");

                    DataRow[] vcFixArry = noMaskTbl.Select("NoElementType = 4");

                    DataRow rowVchFix = null;

                    if (vcFixArry.Length > 0)
                    {
                        rowVchFix = vcFixArry[0];
                    }

                    DataRow rowVch = filteredArry[0];



                    // prefixPart is 1 when the type 4 part comes before the type 5 part in
                    // NoElementOrd, meaning the alphabetic part leads the account number rather
                    // than trailing it.
                    if (vcFixArry.Length > 0 && int.Parse(rowVchFix["NoElementOrd"].ToString()) < int.Parse(rowVch["NoElementOrd"].ToString()))
                    {
                        prefixPart = 1;
                    }



                    foreach (DataRow nomaskRow in noMaskTbl.Rows)
                    {                       
                        int noElementType;
                        noElementType = int.Parse(nomaskRow["NoElementType"].ToString());                        
                        // iLoopNo makes the voucher portion run once, at the first row of type 4,
                        // 5 or 6. Later rows of those types do no work here, and rows of types 1
                        // to 3 before it fall through to the prefix handling below.
                        if(iLoopNo == 0)
                        {
                            if (noElementType == 4 || noElementType == 5 || noElementType == 6)
                            {                               
                                if (vcFixArry.Length > 0)
                                {                                    
                                    strLasetPart = string.Empty;
                                    string strLastSep = rowVchFix["Saparator"].ToString();
                                    int iLastSepPosition = int.Parse(rowVchFix["SaparatorPosition"].ToString());
                                    int iLastWidth = 0;
                                    iLastWidth = int.Parse(rowVchFix["ElementWidth"].ToString());

                                    // With a fixed type 4 width and a longer text, exactly that
                                    // many characters are cut off the front when prefixPart is 1
                                    // and off the back otherwise, so 12AB with width 2 and
                                    // prefixPart 0 leaves 12 and keeps AB as the last part.
                                    if (iLastWidth > 0 && strAccountNumberTrim.Length > iLastWidth)
                                    {                                                                                              
                                        if (prefixPart == 1)
                                        {                                                                                                                                                                                                                                             
                                            strLasetPart = strAccountNumberTrim.Substring(0, iLastWidth);                                           
                                            strAccountNumberTrim = strAccountNumberTrim.Substring(iLastWidth, strAccountNumberTrim.Length - iLastWidth);
                                        }
                                        else
                                        {

                                            strLasetPart = strAccountNumberTrim.Substring(strAccountNumberTrim.Length - iLastWidth, iLastWidth);
                                            strAccountNumberTrim = strAccountNumberTrim.Substring(0, strAccountNumberTrim.Length - iLastWidth);
                                        }                                                                     
                                    }
                                    else if (prefixPart == 1)
                                    {
                                        if (iLastSepPosition != 0) // seperator is after alpha (default is before alpha)
                                        {
                                            string[] splittedArr = strAccountNumberTrim.Split(char.Parse(strLastSep));
                                            strLasetPart = splittedArr[0] + strLastSep;
                                            strAccountNumberTrim = strAccountNumberTrim.Substring(strLasetPart.Length, strAccountNumberTrim.Length - strLasetPart.Length);
                                        } 
                                    }
                                    else
                                    {
                                        // For a trailing alphabetic part with the separator before
                                        // it, the text after the last separator, with the
                                        // separator put back in front, is cut from the end. 12/AB
                                        // therefore gives /AB and leaves 12; no separator gives an
                                        // empty last part and leaves the text whole.
                                        if (iLastSepPosition == 0) // seperator is before alpha (default is before alpha)
                                        {
                                            string strFoundLastSep = string.Empty;

                                        strFoundLastSep = getPartFromLast(strAccountNumberTrim, strLastSep);

                                            if (strFoundLastSep.Length > 0)
                                            {
                                                strFoundLastSep = strLastSep + strFoundLastSep;
                                            }

                                            strLasetPart = strFoundLastSep;

                                            strAccountNumberTrim = strAccountNumberTrim.Substring(0, strAccountNumberTrim.Length - strLasetPart.Length);
                                        }
                                    }                                    
                                }


                                int iWidth = 0;
                                // The numeric part is padded with the type 5 row's width and
                                // PrefixChar, and a blank PrefixChar pads with spaces.
                                iWidth= int.Parse(rowVch["ElementWidth"].ToString());
                                string strPrefixChar = rowVch["PrefixChar"].ToString().Trim();

                                string strNumberPart = string.Empty;
                                string strCharPart = string.Empty;
                                string strChar = string.Empty;
                                // Collects the leading digits, stopping at the first character
                                // Utility.isNumber rejects, so 12X5 gives a number part of 12 and
                                // a char part of X5.
                                for (int i = 0; i <= strAccountNumberTrim.Length - 1; i++)
                                {

                                    strChar = strAccountNumberTrim.Substring(i, 1);
                                    if (!Utility.isNumber(strChar))
                                    {
                                        break;
                                    }
                                    strNumberPart += strChar;

                                }
                                
                                // Without leading digits the whole remaining text becomes the char
                                // part and nothing is padded.
                                if (strNumberPart.Length > 0)
                                {
                                    strCharPart = strAccountNumberTrim.Substring(strNumberPart.Length, strAccountNumberTrim.Length - strNumberPart.Length);
                                    if (iWidth>0)
                                    {
                                        strCurPartNumber = strNumberPart.PadLeft(iWidth, strPrefixChar == "" ? ' ' : char.Parse(strPrefixChar));
                                    }
                                    else
                                    {
                                        strCurPartNumber = strNumberPart;
                                    }                                    
                                }
                                else
                                {
                                    strCharPart = strAccountNumberTrim;
                                }                              
                               
                                strPreAccountNumber = strCharPart;
                                // The trailing example 12/AB with width 5 and pad 0 becomes
                                // 00012/AB; a leading part puts the split-off text first instead,
                                // and without a type 4 row only number and char part are joined.
                                if (vcFixArry.Length > 0)
                                {
                                    if (prefixPart == 1)
                                    {
                                        strAccountNo = strAccountNo + strLasetPart + strCurPartNumber + strPreAccountNumber;
                                    }
                                    else
                                    {
                                        strAccountNo = strAccountNo + strCurPartNumber + strPreAccountNumber + strLasetPart;
                                    } 
                                }
                                else
                                {
                                    strAccountNo = strAccountNo + strCurPartNumber + strPreAccountNumber;
                                }                                

                                

                                iLoopNo = 1;
                                continue;
                            }
                        }



                        noElementType = int.Parse(nomaskRow["NoElementType"].ToString());
                        strSaperator = nomaskRow["Saparator"].ToString();
                        // iTotalWidth is reused from here on as the current row's element width;
                        // the overall width check has already been made above.
                        iTotalWidth = int.Parse(nomaskRow["ElementWidth"].ToString());
                        seperatorPostion=int.Parse( nomaskRow["SaparatorPosition"].ToString());

                        char cPrefixCharactar;
                        

                        // A blank PrefixChar pads with a space; a non-blank one must trim to
                        // exactly one character.
                        if (nomaskRow["PrefixChar"].ToString() == "")
                        {
                            cPrefixCharactar = char.Parse(" ");
                        }
                        else
                        {
                            cPrefixCharactar = char.Parse(nomaskRow["PrefixChar"].ToString().Trim());
                        }


                        

                        // Width 0 puts the separator before the prefix for position 0 and after it
                        // for position 1, and adds nothing for other positions; otherwise the
                        // prefix is left-padded to the width.
                        if (noElementType == 1) //Location Prefix
                        {
                            if (iTotalWidth == 0)
                            {
                                if (seperatorPostion == 0)
                                {
                                    strAccountNo = strAccountNo + strSaperator + strLocationPfix;
                                }
                                else if(seperatorPostion == 1)
                                {
                                    strAccountNo = strAccountNo + strLocationPfix + strSaperator;
                                }                                
                                                             
                            }
                            else
                            {
                                strAccountNo += strLocationPfix.PadLeft(iTotalWidth, cPrefixCharactar);
                            }
                        }
                        else if (noElementType == 2) //SubLocation Prefix
                        {

                            if (iTotalWidth == 0)
                            {
                                if (seperatorPostion == 0)
                                {
                                    strAccountNo = strAccountNo + strSaperator + strSubLocationPfix;
                                }
                                else if (seperatorPostion == 1)
                                {
                                    strAccountNo = strAccountNo + strSubLocationPfix + strSaperator;
                                }   

                            }
                            else
                            {
                                strAccountNo += strSubLocationPfix.PadLeft(iTotalWidth, cPrefixCharactar);
                            }                            

                        }
                        else if (noElementType == 3) //Account PFix
                        {                            
                            // The account prefix is looked up again for every type 3 row, using
                            // the parent id passed in.
                            Account accObj = new Account();
                            string acPfix = accObj.getAcPfix(acParentID);
                            if (iTotalWidth == 0)
                            {
                                if (seperatorPostion == 0)
                                {
                                    strAccountNo = strAccountNo + strSaperator + acPfix;
                                }
                                else if (seperatorPostion == 1)
                                {
                                    strAccountNo = strAccountNo + acPfix + strSaperator;
                                }   

                            }
                            else
                            {
                                strAccountNo += acPfix.PadLeft(iTotalWidth, cPrefixCharactar);
                            }
                            
                        }                     
                    }
                }
               

            }
            else
            {
                // Input longer than the allowed width is returned unchanged.
                strAccountNo = strAccountNumber;
            }

            return strAccountNo;

        }

        /// <summary>
        /// Returns the characters after the last occurrence of the separator by walking backwards
        /// one character at a time, so it only matches single-character separators. With 12/AB and
        /// / it returns AB, and it returns an empty string when the separator is absent or the text
        /// ends with it.
        /// </summary>
        private string getPartFromLast(string strString, string strSeperator)
        {
            string strFoundString = string.Empty;
            if (strString.Contains(strSeperator))
            {
                string strLastString = string.Empty;
                for (int i = strString.Length-1; i >= 0; i--)
                {
                    strLastString = strString.Substring(i, 1);
                    if (strLastString == strSeperator)
                    {
                        break;
                    }
                    strFoundString = strLastString + strFoundString;
                }
            }
           
            return strFoundString;


        }

    }


    /// <summary>
    /// Builds ad hoc SELECT statements from caller-supplied table and field names for
    /// number-or-name lookups and passes them to SubOrgNoHelperDB.
    /// </summary>
    public class SubOrgNoHelper
    {
        /// <summary>
        /// Table and field list are inserted as given; the condition and the typed text go to the
        /// data layer separately.
        /// </summary>
        public DataSet getAnyIdAndNameByTypedText(string strTypedText, string searchTableName, string nofieldname, string namefieldname, string fieldList, string paraCondiString)
        {
            string sqlQry = "SELECT " + fieldList;

            sqlQry = sqlQry + " FROM " + searchTableName;

            SubOrgNoHelperDB orgNohelperdbObj = new SubOrgNoHelperDB();
            return orgNohelperdbObj.getIdAndNameByNoOrName(strTypedText, sqlQry, nofieldname, namefieldname, paraCondiString);

        }

        /// <summary>
        /// Only the id value has its quotes doubled and is quoted; the table, id field and field
        /// list are concatenated as given.
        /// </summary>
        public DataSet getOrgNoByID(string paraID, string searchTableName ,string idFieldName,string fieldList)
        {
            string sqlQry = "SELECT " + fieldList ;
            sqlQry = sqlQry + " FROM " + searchTableName + " WHERE " + idFieldName + "='" + (paraID ?? string.Empty).Replace("'", "''") + "'";
            SubOrgNoHelperDB orgNohelperdbObj = new SubOrgNoHelperDB();
            return orgNohelperdbObj.getOrgNoByID(sqlQry);
        }

        public DataSet getListByOrgNoOrName(string typedString, string searchtable, string nofieldname, string namefieldname, string fieldlist, string paraCondiString, out string noOrName)
        {

            string sqlQry = "SELECT " + fieldlist;
            sqlQry = sqlQry + " FROM " + searchtable;
            // A null or empty condition becomes 1=1 so the WHERE clause is always well formed.
            if (string.IsNullOrEmpty(paraCondiString))
            {
                paraCondiString = paraCondiString + "1=1";
            }
            sqlQry = sqlQry + " WHERE " + paraCondiString;
            // The typed text is cleaned only after the query text is built, since it is matched
            // inside the data layer, which also reports through noOrName what it matched.
            typedString = Utility.CleanString(typedString);


            SubOrgNoHelperDB orgNohelperdbObj = new SubOrgNoHelperDB();
            return orgNohelperdbObj.getListByOrgNoOrName(typedString, sqlQry, nofieldname, namefieldname, out noOrName);

        }
       
    }

    /// <summary>
    /// Saves and deletes support log entries through SupportLogDB; setData is empty and validate
    /// always returns true, so posting decides the result.
    /// </summary>
    public class SupportLog
    {
        /// <summary>
        /// Runs setData, then validate, and posts with Save only if validation passed, returning
        /// post's result.
        /// </summary>
        public bool insert(SupportLogDS supportLogDS, ErrorData errorData)
        {
            setData(supportLogDS, EntryEnum.Save);
            bool isValidated = validate(supportLogDS, errorData);

            if (isValidated)
            {
                SupportLogDB supportLogDbObj = new SupportLogDB();
                isValidated = supportLogDbObj.post(supportLogDS, EntryEnum.Save);
            }
            return isValidated;
        }

        /// <summary>
        /// Same sequence as insert but posting with Update.
        /// </summary>
        public bool update(SupportLogDS supportLogDS, ErrorData errorData)
        {
            setData(supportLogDS, EntryEnum.Update);
            bool isValidated = validate(supportLogDS, errorData);

            if (isValidated)
            {
                SupportLogDB supportLogDbObj = new SupportLogDB();
                isValidated = supportLogDbObj.post(supportLogDS, EntryEnum.Update);
            }
            return isValidated;

        }

        /// <summary>
        /// Marks rows for deletion using table SupportLog and key column SupportLodId, then posts
        /// with Delete. It returns true whenever no exception is thrown, without using post's
        /// return value, and false on any exception.
        /// </summary>
        public bool delete(SupportLogDS supportLogDS, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(supportLogDS, "SupportLog", "SupportLodId");

                SupportLogDB supportLogDbObj = new SupportLogDB();
                supportLogDbObj.post(supportLogDS, EntryEnum.Delete);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void setData(SupportLogDS supportLogDS, EntryEnum entry)
        {

        }
        private bool validate(SupportLogDS supportLogDS, ErrorData errorData)
        {
            bool tmpIsValidated = true;

            return tmpIsValidated;
        }
    }


    /// <summary>
    /// Saves and loads report table definitions held in a TableReportDS with a GQTblMast header
    /// table and GQField detail rows.
    /// </summary>
    public class TableDtls
    {
        /// <summary>
        /// Holds the result of the last insert or update on this instance.
        /// </summary>
        private bool isValidated;

        /// <summary>
        /// Prepares the DataSet for the given entry type against GQTblMast and then removes its
        /// PrepareDSForUpdation extended property.
        /// </summary>
        public void setDSForUpdation(TableReportDS tableReportDS, EntryEnum entry)
        {
            DataBase dataBaseObj = new DataBase();
            dataBaseObj.prepareDsForUpdation(tableReportDS, "GQTblMast", entry);

            tableReportDS.ExtendedProperties.Remove("PrepareDSForUpdation");

        }

        /// <summary>
        /// Stamps mid on the header, validates, which also normalises ids, links child rows through
        /// GQTblMastID and posts with Save. FillLink runs after validate so it sees the prefixed
        /// ids.
        /// </summary>
        public bool insert(TableReportDS ds, ErrorData errorData, string mid)
        {
            setData(ds, mid);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                BusinessHelper.FillLink(ds, "GQTblMast", "GQTblMastID");

                TableReportDB dataBaseObj = new TableReportDB();
                isValidated = dataBaseObj.post(ds, EntryEnum.Save);
            }
            return isValidated;
        }

        /// <summary>
        /// Same sequence as insert but posting with Update.
        /// </summary>
        public bool update(TableReportDS ds, ErrorData errorData, string mid)
        {
            setData(ds, mid);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                BusinessHelper.FillLink(ds, "GQTblMast", "GQTblMastID");

                TableReportDB dataBaseObj = new TableReportDB();
                isValidated = dataBaseObj.post(ds, EntryEnum.Update);
            }
            return isValidated;
        }

        /// <summary>
        /// Marks GQTblMast rows for deletion by GQTblMastID and posts with Delete; it returns true
        /// unless an exception is thrown.
        /// </summary>
        public bool delete(TableReportDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "GQTblMast", "GQTblMastID");

                TableReportDB dataBaseObj = new TableReportDB();
                dataBaseObj.post(ds, EntryEnum.Delete);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only the first header row receives mid, so the GQTblMast table must hold at least one
        /// row.
        /// </summary>
        public void setData(TableReportDS ds, string mid)
        {
            DataRow headerRow = ds.Tables["GQTblMast"].Rows[0];
            headerRow["mid"] = mid;
        }

        /// <summary>
        /// Requires non-blank TableName and Alias on the first header row, logging one error code
        /// for each that fails and combining the results with AND. It also rewrites ids: every
        /// GQTblMastID and every non-deleted GQFieldID not starting with # gets one, so 12 becomes
        /// #12. The ids must be non-empty for Substring(0, 1), and the rewrite happens even when
        /// the checks fail.
        /// </summary>
        public bool validate(TableReportDS ds, ErrorData errorData)
        {
            bool tmpIsValidated = true;

            DataRow headerRow = ds.Tables["GQTblMast"].Rows[0];

            if (headerRow["TableName"] == System.DBNull.Value || headerRow["TableName"] == null || headerRow["TableName"].ToString().Trim() == string.Empty)
            {
                tmpIsValidated &= BusinessHelper.logerror("#CMTABLEENTRY1", errorData);
            }

            if (headerRow["Alias"] == System.DBNull.Value || headerRow["Alias"] == null || headerRow["Alias"].ToString().Trim() == string.Empty)
            {
                tmpIsValidated &= BusinessHelper.logerror("#CMTABLEENTRY3", errorData);
            }

            for (int i = 0; i < ds.Tables["GQTblMast"].Rows.Count; i++)
            {
                DataRow currRow = ds.Tables["GQTblMast"].Rows[i];
                if (currRow["GQTblMastID"].ToString().Substring(0, 1).ToString() != "#")
                {
                    currRow["GQTblMastID"] = "#" + currRow["GQTblMastID"];
                }
            }

            for (int i = 0; i < ds.Tables["GQField"].Rows.Count; i++)
            {
                DataRow currRow = ds.Tables["GQField"].Rows[i];

                // Deleted rows are tested first because ADO.NET throws on reading current values
                // of a deleted row.
                if (currRow.RowState == DataRowState.Deleted)
                {
                    currRow.Delete();
                }
                else if (currRow["GQFieldID"].ToString().Substring(0, 1).ToString() != "#")
                {
                    currRow["GQFieldID"] = "#" + currRow["GQFieldID"];
                }
            }


            return tmpIsValidated;
        }

        /// <summary>
        /// The parameterless and int overloads differ only in whether T is passed on to
        /// getTblMastList.
        /// </summary>
        public DataSet getTblList()
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getTblMastList();
        }

        public DataSet getTblList(int T)
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getTblMastList(T);
        }

        public DataTable getRptTypeList()
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getRptTypeList();
        }

        public DataTable getRptCtrlTypeList()
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getRptCrltTypeList();
        }

        public void fillByID(TableReportDS ds, string paraID)
        {
            TableReportDB dataBaseObj = new TableReportDB();
            dataBaseObj.fillByID(ds, paraID);
        }


        public string getByName(string name)
        {
            TableReportDB tableReportDBObj = new TableReportDB();
            return tableReportDBObj.getByName(name);
        }

        public DataSet getentityproperty(string gQTblMastId)
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getentityproperty(gQTblMastId);
        }

        /// <summary>
        /// Table name, condition, column list and order are passed to the data layer unchanged.
        /// </summary>
        public DataSet getRecordByTableName(string tableName, string condiStr,string columnStr,string orderStr)
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getRecordByTableName(tableName, condiStr, columnStr, orderStr);

        }

        

        public DataSet getGqFieldDefautDataList(string strGqTblMastID)
        {
            TableReportDB dataBaseObj = new TableReportDB();
            return dataBaseObj.getGqFieldDefautDataList(strGqTblMastID);

        }
    }

    /// <summary>
    /// Saves, deletes and lists tax acts through TaxActDB, and offers fixed combo-list filters for
    /// goods and services.
    /// </summary>
    public class TaxAct
    {
        /// <summary>
        /// Runs setData, then validate in Save mode, and posts only if validation passed, returning
        /// post's result.
        /// </summary>
        public bool insert(TaxActDS taxActDS, ErrorData errorData)
        {
            setData(taxActDS, EntryEnum.Save);
            bool isValidated = validate(taxActDS, errorData, EntryEnum.Save);

            if (isValidated)
            {
                TaxActDB isfseriesdbobj = new TaxActDB();
                isValidated = isfseriesdbobj.post(taxActDS, EntryEnum.Save);
            }
            return isValidated;
        }

        /// <summary>
        /// Update skips the duplicate check, since validate only checks on Save.
        /// </summary>
        public bool update(TaxActDS taxActDS, ErrorData errorData)
        {
            setData(taxActDS, EntryEnum.Update);
            bool isValidated = validate(taxActDS, errorData, EntryEnum.Update);

            if (isValidated)
            {
                TaxActDB isfseriesdbobj = new TaxActDB();
                isValidated = isfseriesdbobj.post(taxActDS, EntryEnum.Update);
            }
            return isValidated;

        }

        /// <summary>
        /// validateDelete always allows the delete; any exception while flagging or posting turns
        /// the result into false, otherwise post's result is returned.
        /// </summary>
        public bool delete(TaxActDS taxActDS, ErrorData errorData)
        {
            bool isValidated = validateDelete(taxActDS, errorData);
            if (isValidated)
            {
                try
                {
                    BusinessHelper.FillDeleteFlag(taxActDS, "TaxAct", "TaxActId");

                    TaxActDB isfseriesdbobj = new TaxActDB();
                    isValidated = isfseriesdbobj.post(taxActDS, EntryEnum.Delete);
                }
                catch
                {
                    isValidated = false;
                }
            }
            return isValidated;
        }

        /// <summary>
        /// Posts through DataBase.postanyway with neither setData nor validate, returning false
        /// only when an exception is thrown.
        /// </summary>
        public bool postAnyWay(TaxActDS taxActDS, EntryEnum entry)
        {
            try
            {
                DataBase DBObj = new DataBase();
                DBObj.postanyway(taxActDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public DataSet getEntityProperty(string taxActID)
        {
            TaxActDB dataBaseObj = new TaxActDB();
            return dataBaseObj.getEntityProperty(taxActID);

        }

        public DataSet getTaxAcAct()
        {
            TaxActDB dataBaseObj = new TaxActDB();
            return dataBaseObj.getTaxAcAct();
        }

        private void setData(TaxActDS taxActDS, EntryEnum entry)
        {

        }
        
        /// <summary>
        /// On Save, a tax code already stored for the header row's TaxActId counts as a duplicate
        /// and logs the error text, making the result false.
        /// </summary>
        private bool validate(TaxActDS taxActDS, ErrorData errorData, EntryEnum entry)
        {
            bool tmpIsValidated = true;
            DataRow headerRow = taxActDS.Tables["TaxAct"].Rows[0];

           if (entry == EntryEnum.Save)
           {
               TaxActDB taxActDBObj = new TaxActDB();
               string taxCode = taxActDBObj.getTaxCodeByTaxActId(headerRow["TaxActId"].ToString());
               if (!string.IsNullOrEmpty(taxCode))
               {
                   tmpIsValidated &= BusinessHelper.logerror( string.Empty,"Duplicate TaxCode ! [Tax Code already exists !]", errorData);
               }
           }
            return tmpIsValidated;
        }

        private bool validateDelete(TaxActDS taxActDS, ErrorData errorData)
        {
            return true;
        }

        public void fillByID(TaxActDS taxActDS, string taxActId)
        {
            TaxActDB taxActDBObj = new TaxActDB();
            taxActDBObj.fillByID(taxActDS, taxActId);

        }

        /// <summary>
        /// The goods, services and all lists differ only in the filter: GS = 'G', GS = 'S', or null
        /// for no filter.
        /// </summary>
        public DataSet getGoodsTaxActComboList()
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActList("GS ='G'");
        }

        public DataSet getServiceTaxActComboList()
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActList("GS ='S'");
        }

        public DataSet getAllTaxActComboList()
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActList(null);
        }

        public string getTaxActName(string taxactid)
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxActName(taxactid);
        }

        /// <summary>
        /// Restricts goods tax acts to those referenced by at least one Itmast row of type 2.
        /// </summary>
        public DataSet getItemAssingedGoodsTaxActComboList()
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActList("TaxAct.GS ='G' AND TaxAct.TaxActId IN(Select TaxActId FROM Itmast where type = 2)");
        }

        public DataSet getHSNCodeList()
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getHSNCodeList();

        }

        /// <summary>
        /// The filter string reaches the data layer as given.
        /// </summary>
        public DataSet getTaxAcActList(string filtercondistring)
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActList(filtercondistring);
        }

        public DataSet getTaxAcActListByCondi(string filtercondistring)
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getTaxAcActListByCondi(filtercondistring);
        }

        public DataSet getGstTaxSettingList(string taxActID)
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getGstTaxSettingList(taxActID);
        }

        public string getItemTaxActId(string itmastid)
        {
            TaxActDB taxActdbObj = new TaxActDB();
            return taxActdbObj.getItemTaxActId(itmastid);
        }
    }

}
