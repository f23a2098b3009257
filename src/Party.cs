/*
 * Business-layer access to party records, in which nearly every method creates a new PartyDB,
 * forwards its arguments and keeps no state between calls. Two paths do more work.
 * getPartyIdAndNameByTypedText can resolve a one-character account head prefix plus a member
 * number into a party number, then reformats the text through getPartyNoAsPerNoMastConfig before
 * searching. updatePartySharedFieldList copies fields from the stored party into a caller's
 * account DataSet in memory and does not save it. Overloads that take a connection or transaction
 * hand them on, so the read can share the caller's database work.
 */
using System;
using System.Data;
using Common;
using Common.Model;
using BusinessRules;
using DataAccess;

namespace BusinessRules
{
    public class Party
    {
        public Party()
        {
        }

        /// <summary>
        /// Reads only the first row of the head feature query. When that query returns no rows, the
        /// result is a new PartyHead whose fields are left untouched. OrgTypeId and ShgPromoterId
        /// become empty text when null. AskMem goes through int.Parse, so a DBNull value, which
        /// reads as empty text, or any non-integer text throws.
        /// </summary>
        public PartyHead getPartyHeadProperties(string partyMastId)
        {
            PartyDB partyDB = new PartyDB();

            DataSet ds = partyDB.getPartyHeadFeatureByID(partyMastId);

            PartyHead partyHead = new PartyHead();

            if (ds.Tables[0].Rows.Count != 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                partyHead.partyHeadId = dr["PartyMastId"].ToString();
                partyHead.partyHeadName = dr["Name"].ToString();
                partyHead.partyHeadParentId = dr["ParentId"].ToString();
                partyHead.noMastId = dr["NomastId"].ToString();
                partyHead.noGenCode = dr["NoGenCode"].ToString();
                partyHead.orgTypeId = dr.IsNull("OrgTypeId") ? string.Empty : dr["OrgTypeId"].ToString();
                partyHead.askMem = int.Parse(dr["AskMem"].ToString());
                partyHead.shgPromoterID = dr.IsNull("ShgPromoterId") ? string.Empty : dr["ShgPromoterId"].ToString();

            }
            return partyHead;

        }

        /// <summary>
        /// Only typedString is passed through Utility.CleanString. filterString reaches PartyDB as
        /// received, and PartyDB is the one that sets partyORname.
        /// </summary>
        public DataSet getListByPartyNoOrName(string typedString, string filterString, out string partyORname)
        {
            typedString = Utility.CleanString(typedString);
            PartyDB partyDB = new PartyDB();
            return partyDB.getListByPartyNoOrName(typedString, filterString, out partyORname);
        }

        public DataSet getCustomerListByCondi(string condiString)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getCustomerListByCondi(condiString);
        }

        /// <summary>
        /// Uses the current location's branch prefix from Settings.locationInfo as the default.
        /// </summary>
        public DataSet getPartyIdAndNameByTypedText(string strTypedText)
        {
            return getPartyIdAndNameByTypedText(strTypedText, Settings.locationInfo.brPfix);
        }

        public DataSet getPartyIdAndNameByTypedText(string strTypedText, string strBrPfix)
        {
            // The text is cleaned and trimmed before its length and first character are used
            // below.
            strTypedText = Utility.CleanString(strTypedText).Trim();

            ConfigMast configMast = new ConfigMast();

            // The config value read by this ID switches the member-number lookup on. Any value
            // other than 1 goes straight to number formatting.
            int autoNo = (int)configMast.getConfigNByID("#CM445");

            // A single character leaves no room for both a prefix and a number, so the lookup is
            // skipped.
            if (autoNo == 1 && strTypedText.Length > 1)
            {
                // The first character is taken as an account head prefix. For typed text B105, the
                // head is found by B, and the rest, 105, is formatted as a member account number
                // using that head's account, mask, location and section prefixes and the branch
                // prefix.
                string pPfix = strTypedText.Substring(0, 1);

                AcPartyHead apModel = new AcPartyHead();
                DataSet dsPartyHead = apModel.getByAcPartyHdPropertyList(pPfix.Trim());

                if (dsPartyHead != null && dsPartyHead.Tables[0].Rows.Count != 0)
                {
                    SubAccountNo subaccountnoBLL = new SubAccountNo();
                    string strMemNo = subaccountnoBLL.getAccountNoAsPerNoMastConfig(strTypedText.Substring(1), 
                        dsPartyHead.Tables[0].Rows[0]["AcmastId"].ToString(), 
                        dsPartyHead.Tables[0].Rows[0]["NomaskId"].ToString(),
                        dsPartyHead.Tables[0].Rows[0]["LocPfix"].ToString(),
                        dsPartyHead.Tables[0].Rows[0]["SecPfix"].ToString(),
                        strBrPfix);

                    // If the member maps to a party number, that number replaces the typed text.
                    // Otherwise the original text is kept and formatted below as a party number or
                    // a name.
                    string strPartyNo = this.getPartyNoByMemberNo(dsPartyHead.Tables[0].Rows[0]["AcmastId"].ToString(), strMemNo);

                    if (strPartyNo != string.Empty)
                    {
                        strTypedText = strPartyNo;
                    }
                }

            }

            // Runs on both paths, so a resolved party number or plain typed text is reformatted to
            // the party number mask whenever it parses as one.
            strTypedText = this.getPartyNoAsPerNoMastConfig(strTypedText);

            PartyDB partyDB = new PartyDB();
            return partyDB.getIdAndNameByPartyNoOrName(strTypedText);
        }

        public string getPartyNoAsPerNoMastConfig(string strPartyNumber)
        {
            // With no location given, the overload below uses the current branch prefix.
            return this.getPartyNoAsPerNoMastConfig(strPartyNumber, null);
        }

        public string getPartyNoAsPerNoMastConfig(string strPartyNumber, string strLocID)
        {
            // Passes the current location's branch prefix as the default.
            return this.getPartyNoAsPerNoMastConfig(strPartyNumber, strLocID, Settings.locationInfo.brPfix);
        }

        /// <summary>
        /// Splits a short party number into leading letters, a run of digits and trailing letters.
        /// It then asks NomastDB to rebuild the number under the party number mask, with location
        /// and section prefixes.
        /// </summary>
        public string getPartyNoAsPerNoMastConfig(string strPartyNumber, string strLocID, string strBrPfix)
        {
            Nomast nomast = new Nomast();
            int noWidth = nomast.getNoWidthByNoMaskID("#NOMASK2");

            // Text longer than the mask width is returned unchanged, so a long name passes through
            // untouched.
            if (strPartyNumber.Length <= noWidth)
            {
                Number no = new Number();
                no.pPfix = string.Empty;
                no.sPfix = string.Empty;
                string finalString;
                bool isNumberPfixExists = false;
                bool isNumberExists = false;
                bool isNumberSfixExists = false;
                // The three flags close each segment in order: the first non-letter ends the
                // prefix, the first non-digit after it ends the number, and the first non-letter
                // after that ends the suffix. Later characters are ignored. For AB12C-9 this gives
                // pPfix AB, digits 12 and sPfix C, and the trailing -9 is dropped.
                for (int i = 0; i < strPartyNumber.Length; i++)
                {
                    if (char.IsLetter(strPartyNumber, i) && !isNumberPfixExists)
                    {
                        no.pPfix = no.pPfix.Trim() + strPartyNumber.Substring(i, 1);
                    }
                    // If a numeric character is found, store it.
                    else
                    {
                        isNumberPfixExists = true;
                        if (char.IsNumber(strPartyNumber, i) && !isNumberExists)
                        {
                            // Each digit is appended to the decimal text of vcNo and parsed again.
                            // Starting from 0, the digits 1 and 2 give 1 and then 12. Leading
                            // zeros are therefore lost, and a digit run too long for int makes
                            // int.Parse throw.
                            finalString = no.vcNo.ToString().Trim();
                            finalString = finalString + strPartyNumber.Substring(i, 1);
                            no.vcNo = int.Parse(finalString);
                        }
                        else
                        {
                            isNumberExists = true;
                            if (char.IsLetter(strPartyNumber, i) && !isNumberSfixExists)
                            {
                                no.sPfix = no.sPfix.Trim() + strPartyNumber.Substring(i, 1);
                            }
                            else
                            {
                                isNumberSfixExists = true;
                            }
                        }
                    }
                }

                // When vcNo is not positive, the input is returned as typed with no mask applied.
                if (no.vcNo > 0)
                {
                    // A null, empty or current location uses the branch prefix passed in. Any
                    // other location's prefix is read through Loc.
                    if (strLocID == null || strLocID == string.Empty || Settings.locationInfo.locationID.Equals(strLocID))
                    {
                        no.locPfix = strBrPfix;
                    }
                    else
                    {
                        Loc loc = new Loc();
                        no.locPfix = loc.getBrPfix(strLocID);
                    }

                    no.secPfix = Settings.locationInfo.secBrPfix;

                    NomastDB nomastDB = new NomastDB();

                    // The formatted number comes back in the returned Number's no field.
                    no = nomastDB.setPartyNoAsPerNoMask(no);

                    strPartyNumber = no.no;
                }
            }

            return strPartyNumber;
        }

        public DataSet getPartyNoByID(string partyMastId)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyNoByID(partyMastId);
        }
        
        public string getPartyMastIDbyAcmastID(string acmastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyMastIDbyAcmastID(acmastID);
        }

        /// <summary>
        /// The caller's connection is passed to PartyDB so the lookup can run on it.
        /// </summary>
        public string getPartyMastIDbyAcmastID(string acmastID, System.Data.IDbConnection connection)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyMastIDbyAcmastID(acmastID, connection);
        }

        public DataSet getPartyAndPriPartyMastIDByAcmastID(string acmastId)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyAndPriPartyMastIDByAcmastID(acmastId);
        }
        
        /// <summary>
        /// The three public overloads all reach the private one, passing null for whichever of
        /// connection and transaction the caller did not supply.
        /// </summary>
        public string getPriPartyMastID(string acmastID)
        {
            return getPriPartyMastID(acmastID, null, null);
        }

        public string getPriPartyMastID(string acmastID, IDbConnection connection)
        {
            return getPriPartyMastID(acmastID, connection, null);
        }

        public string getPriPartyMastID(string acmastID, IDbTransaction tran)
        {
            return getPriPartyMastID(acmastID, null, tran);
        }

        private string getPriPartyMastID(string acmastID, IDbConnection connection, IDbTransaction tran)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPriPartyMastID(acmastID, connection, tran);
        }

        #region IParty Members

        public DataSet getPermanentAddress(string condiString)
        {
            PartyDB partyDB = new PartyDB();
            // A fixed address category filter is appended with AND, so condiString must be a
            // complete condition that AND can follow.
            condiString = condiString + " AND AddressAll.AddcategoryId ='#PA'";
            return partyDB.getPermanentAddress(condiString);
        }

        public DataSet getCommunicationAddress(string condiString)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getCommunicationAddress(condiString);
        }

        public DataSet getTopRecByPartyMastID(string paraPartyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getTopRecByPartyMastID(paraPartyMastID);
        }

        public DataSet getPartySharedFieldList(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartySharedFieldList(partyMastID);
        }

        /// <summary>
        /// Overwrites the shared fields in the caller's account DataSet from the stored party row.
        /// It needs Acmast, AcmastK and AcExtra tables, each with a first row. It also needs the
        /// party to have a row, because Rows[0] throws otherwise.
        /// </summary>
        public void updatePartySharedFieldList(DataSet sharedDS, string partyMastID)
        {
            DataSet ds = getPartySharedFieldList(partyMastID);
            DataRow partyMastrow = ds.Tables[0].Rows[0];
            DataRow acMastrow = sharedDS.Tables["Acmast"].Rows[0];
            acMastrow["salute"] = partyMastrow["salute"];
            // QuickAdd 0 copies the party name into Acmast. Any other value keeps the name already
            // there.
            int quickadd = int.Parse(sharedDS.Tables["Acmast"].Rows[0]["QuickAdd"].ToString());
            if (quickadd == 0)
            {
                acMastrow["name"] = partyMastrow["name"];
            }
            acMastrow["prelation"] = partyMastrow["prelation"];
            acMastrow["pname"] = partyMastrow["pname"];

            // The Acmast changes made above remain in place if this branch throws.
            if (sharedDS.Tables.Contains("AcmastK"))
            {
                DataRow acmastKRow = sharedDS.Tables["AcmastK"].Rows[0];
                acmastKRow["PartyMastId"] = partyMastID;
                // Null party values for the AcmastK fields are stored as empty text rather than
                // DBNull.
                acmastKRow["SaluteK"] = partyMastrow["SaluteK"] == DBNull.Value ? string.Empty : partyMastrow["SaluteK"];

                // With QuickAdd 2, an existing NameK is kept and only a null or empty one is
                // filled from the party. Every other QuickAdd value overwrites NameK.
                if (quickadd == 2)
                {
                    if (acmastKRow.IsNull("NameK") || acmastKRow["NameK"].ToString() == string.Empty)
                    {
                        acmastKRow["NameK"] = partyMastrow["NameK"] == DBNull.Value ? string.Empty : partyMastrow["NameK"];
                    }
                }
                else
                {
                    acmastKRow["NameK"] = partyMastrow["NameK"] == DBNull.Value ? string.Empty : partyMastrow["NameK"];
                }
                acmastKRow["PNameK"] = partyMastrow["PnameK"] == DBNull.Value ? string.Empty : partyMastrow["PnameK"];
            }
            else
            {
                throw (new Exception("AcmastK not found in this DataSet"));
            }
            if (sharedDS.Tables.Contains("AcExtra"))
            {
                DataRow acExtraRow = sharedDS.Tables["AcExtra"].Rows[0];
                // The party's AskMem decides AcExtra's member link. A value of 1 leaves it as is.
                // A value of 2 sets it to #ALL and sets the contact person to ALL. Any other value
                // clears it to DBNull.
                switch (partyMastrow["AskMem"].ToString().Trim())
                {
                    case "1":
                        break;
                    case "2":
                        acExtraRow["PartyMemId"] = "#ALL";
                        acMastrow["Contactperson"] = "ALL";
                        return;
                    default:
                        acExtraRow["PartyMemId"] = DBNull.Value;
                        return;
                }
            }
            else
            {
                throw (new Exception("AcExtra not found in this DataSet"));
            }
        }

        /// <summary>
        /// Called only from getPartyIdAndNameByTypedText, to map a member number under an account
        /// head to a party number.
        /// </summary>
        private string getPartyNoByMemberNo(string acParentID, string memberNo)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyNoByMemberNo(acParentID, memberNo);
        }
        #endregion

        public string getPartyMastIDByPartyNo(string partyNo)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyMastIDByPartyNo(partyNo);
        }

        public int isExpired(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getIsExpired(partyMastID);
        }

        public DataSet getPartyEligibleStatus(string partymastid)
        {
            PartyDB pdb = new PartyDB();
            return pdb.getPartyEligibleStatus(partymastid);
        }

        public int isDisabled(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getIsDisabled(partyMastID);
        }

        public DataSet getPartyAddressByPartymastID(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyAddressByPartymastID(partyMastID);
        }

        public DataSet getPartyAddressByPartymastID(string partyMastID, System.Data.IDbConnection connection)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyAddressByPartymastID(partyMastID, connection);
        }

        public string getPartyIntroducerID(string partyMastiD)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyIntroducerID(partyMastiD);
        }

        public DataSet getPartyActiveStatus(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyActiveStatus(partyMastID);
        }

        public DataSet getCustomerListByParentID()
        {
            PartyDB partyDB = new PartyDB();
            // Always passes the fixed parent code CU to PartyDB.
            return partyDB.getCustomerListByParentID("CU");
        }


        public string getPartyNote(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartyNote(partyMastID);
        }

        public string getPartySex(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPartySex(partyMastID);
        }

        public Boolean updatePartyMemberNo(string memAcmastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.updatePartyMemberNo(memAcmastID);
        }

        public DataSet getSHGPromoters()
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getSHGPromoters();
        }

        public string getNameK(string partymastid)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getNameK(partymastid);
        }

        public bool isTDSDeductedParty(string partyMastId)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.isTDSDeductedParty(partyMastId);
        }

        /// <summary>
        /// Routed like getPriPartyMastID: the public overloads fill whichever of connection and
        /// transaction is missing with null before reaching the private one.
        /// </summary>
        public string getPanNO(string partymastid)
        {
            return getPanNO(partymastid, null, null);
        }

        public string getPanNO(string partymastid, IDbConnection connection)
        {
            return getPanNO(partymastid, connection, null);
        }

        public string getPanNO(string partymastid, IDbTransaction tran)
        {
            return getPanNO(partymastid, null, tran);
        }

        private string getPanNO(string partymastid, IDbConnection connection, IDbTransaction tran)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getPanNO(partymastid, connection, tran);
        }

        public string getGSTNoByPasrtyMastID(string partyMastID)
        {
            PartyDB partyDB = new PartyDB();
            return partyDB.getGSTNoByPasrtyMastID(partyMastID);
        }


    }
}
