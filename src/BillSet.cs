using System;
using System.Data;
using Common;
using Common.Model;
using DataAccess;
using BusinessRules;

namespace BusinessRules
{
    /// <summary>
    /// Business rules for bill types stored as Allmast rows, together with their BillTypeSet,
    /// BillRight and BillRepXLayout tables. Many lookups choose between the parent level and the
    /// bill type's own level through getOverride.
    /// </summary>
    public class BillSet
    {
        #region Variable declaration

        private bool isValidated;

        #endregion
        #region Construction
        public BillSet()
        {
        }
        #endregion

        #region EventHandler
        public bool insert(BillSetDS ds, ErrorData errorData)
        {
            // setData fills AllSuperId and EntityId from the parent before validation and posting.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                BillSetDB objBillSetDB = new BillSetDB();
                isValidated = objBillSetDB.post(ds, EntryEnum.add);
            }
            return isValidated;
        }
        public bool update(BillSetDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                BillSetDB objBillSetDB = new BillSetDB();
                isValidated = objBillSetDB.post(ds, EntryEnum.edit);
            }
            return isValidated;
        }

        public bool delete(BillSetDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "Allmast", "AllMastId");
                BillSetDB objBillSetDB = new BillSetDB();
                return objBillSetDB.post(ds, EntryEnum.delete);
            }
            catch (Exception ex)
            {
                // Unlike AllmastGroup.delete, this reports the exception message through
                // errorData.
                BusinessHelper.logerror(string.Empty, ex.Message, errorData);
                return false;
            }
        }
        public bool postAnyWay(BillSetDS ds, EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase objGen = new DataAccess.DataBase();
                objGen.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Takes AllSuperId and EntityId from the Allmast row found by lookup. This only happens
        /// when a parent is set. Otherwise both columns keep whatever the dataset already holds.
        /// </summary>
        private void setData(BillSetDS ds)
        {
            //Fills AllSuperId and EntityId of table ALLMAST from the parent
            DataRow objRow;
            objRow = ds.Tables["Allmast"].Rows[0];
            if (objRow["AllParentId"].ToString() != string.Empty)
            {
                Allmast objAllmast = new Allmast();
                DataSet tempDS;
                // A type 1 row reads its own record, and other types read their parent's record.
                // Both cases throw if the lookup returns no rows.
                if (objRow["Type"].ToString() == "1")
                {
                    tempDS = objAllmast.getByID(objRow["AllMastId"].ToString());
                }
                else
                {
                    tempDS = objAllmast.getByID(objRow["AllParentId"].ToString());
                }
                objRow["AllSuperId"] = tempDS.Tables[0].Rows[0]["AllSuperId"].ToString();
                objRow["EntityId"] = tempDS.Tables[0].Rows[0]["EntityId"].ToString();
            }
        }
        /// <summary>
        /// Checks the first Allmast row and the first BillTypeSet row, then the detail tables.
        /// Every failure is logged and the result is the AND of all checks.
        /// </summary>
        private bool validate(BillSetDS ds, ErrorData errorData)
        {
            bool returnValue = true;
            DataRow row = ds.Tables["Allmast"].Rows[0];
            DataRow rowBillArea = ds.Tables["BillTypeSet"].Rows[0];
            if (row["Name"].ToString() == string.Empty)
            {
                returnValue &= BusinessHelper.logerror("#CMNAME", errorData);
            }
            if (row["AllParentId"].ToString() == string.Empty)
            {
                returnValue &= BusinessHelper.logerror("#CMAC3", errorData);
            }
            // int.Parse throws if Type is blank or non-numeric. The section and number checks
            // below apply only to types other than 1.
            if (int.Parse(row["Type"].ToString()) != 1)
            {
                // A blank section is allowed only when AllowanySec is 1.
                if ((row["SecId"].ToString() == string.Empty) && (int.Parse(rowBillArea["AllowanySec"].ToString()) != 1))
                {
                    returnValue &= BusinessHelper.logerror("#CMBLANKSECTION", errorData);
                }
                if (row["NoId"].ToString() == string.Empty)
                {
                    returnValue &= BusinessHelper.logerror("#CMBLANKNOID", errorData);
                }
            }
            string expression;
            DataRow[] foundRows;
            // Deleted rows are skipped, and Select with no row-state argument also leaves out
            // deleted rows.
            foreach (DataRow billRightrow in ds.Tables["BillRight"].Rows)
            {
                if (billRightrow.RowState != DataRowState.Deleted)
                {

                    expression = "BillLocID = '" + billRightrow["BillLocID"] + "' and BillSecID = '" + billRightrow["BillSecID"] + "'";
                    // Use the Select method to find all rows matching the filter.
                    foundRows = ds.Tables["BillRight"].Select(expression);
                    // Select matches the current row too, so a count above 1 means another row has
                    // the same location and section. Each row of a duplicated pair logs the
                    // message, so it can appear more than once.
                    if (foundRows.Length > 1)
                    {
                        returnValue &= BusinessHelper.logerror(string.Empty, "Location+Section duplicate selected !, Please select unique Location+Section", errorData);
                    }

                }

            }
            if (rowBillArea["IsPrg"].ToString() == "2")
            {
                // When IsPrg is "2", every layout row must name a layout. Rows with a null or
                // empty RepXLayoutId fail.
                if (ds.Tables["BillRepXLayout"].Select("RepXLayoutId IS NULL OR RepXLayoutId =''").Length > 0)
                {
                    returnValue &= BusinessHelper.logerror(string.Empty, "Please Select the Devex Report Layout", errorData);
                }
            }

            // Keyed by RepLocId to allow at most one layout per location. Each repeat after the
            // first logs an error.
            System.Collections.Hashtable locidAdded = new System.Collections.Hashtable();
            foreach (DataRow billRepXLayoutRow in ds.Tables["BillRepXLayout"].Rows)
            {
                if (billRepXLayoutRow.RowState != DataRowState.Deleted)
                {
                    if (!locidAdded.ContainsKey(billRepXLayoutRow["RepLocId"].ToString()))
                    {
                        locidAdded.Add(billRepXLayoutRow["RepLocId"].ToString(), billRepXLayoutRow["RepLocId"].ToString());
                    }
                    else
                    {
                        returnValue &= BusinessHelper.logerror(string.Empty, "Locwise duplicate Devex Layout selected !, Please select unique Locwise Layout", errorData);
                    }
                }
            }
            return returnValue;
        }

        #endregion
        public void fillByID(BillSetDS ds, string allMastId)
        {
            BillSetDB objAllmastGroup = new BillSetDB();
            objAllmastGroup.fillByID(ds, allMastId);
        }

        /// <summary>
        /// To retrieve the Group's VATHEAD Id  to which the Bill Type belongs
        /// </summary>
        /// <param name="taxRate"> Tax Rate of the Bill Type</param>
        /// <param name="billType">Sales/Purchase</param>        
        /// <returns>VATHead Set ALLMASTID</returns>
        public string getVatHeadId(double taxRate, string billType)
        {
            BillSetDB objBillVatHead = new BillSetDB();
            return (objBillVatHead.getVatHeadId(taxRate, billType));
        }

        /// <summary>
        /// To retrieve the Trade Head Type from the Third Level Billtype or Forth Level BillType
        /// </summary>
        /// <param name="paretnID"> To Get Te 3rd Level Trade Head Configuration</param>
        /// <param name="allmastID"> To Get Te 4th Level Trade Head Configuration</param>
        /// <returns> Trade Head Type</returns>
        public string getTradeHeadTypeByBilltype(string paretnID, string allmastID)
        {
            // An override value of 0 reads the parent (3rd level) configuration, and any other
            // value reads the bill type's own (4th level). The same rule is used in
            // getTradeConfigItAcmastId, getTermConfigByAllmastId, getBillTypeAcmastId and
            // getRoundOfftype.
            int isAllmast = getOverride(allmastID);
            BillSetDB tmpBillSet = new BillSetDB();
            string tradeHeadType;
            if (isAllmast == 0)
            {
                tradeHeadType = tmpBillSet.getTradeHeadTypeByBilltype(paretnID);
            }
            else
            {
                tradeHeadType = tmpBillSet.getTradeHeadTypeByBilltype(allmastID);
            }
            return tradeHeadType;
        }
        /// <summary>
        /// To retrieve Trade Cofiguration By AllmastId
        /// </summary>
        /// <param name="allmastId">>Allomast Id</param>
        /// <returns>Trade Head Type</returns>
        public string getAcmastIdByBilltype(string allmastId)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            return tmpBillSet.getAcmastIdByBilltype(allmastId);
        }


        /// <summary>
        /// To retrieve the Trade Configuration from the Third Level Billtype or Forth Level BillType
        /// </summary>
        /// <param name="parentID"> To Get Te 3rd Level Trade Configuration </param>
        /// <param name="allmastID"> To Get Te 4th Level Trade Configuration</param>
        /// <param name="taxRate">Tax rate</param>
        /// <returns>BillReference</returns>
        public BillItem getTradeConfigItAcmastId(string parentID, string allmastID, double taxRate)
        {
            int isAllmast = getOverride(allmastID);
            BillSetDB objBill = new BillSetDB();
            BillItem objBillReference;
            if (isAllmast == 0)
            {
                objBillReference = objBill.getTradeConfigItAcmastId(parentID, taxRate);
            }
            else
            {
                objBillReference = objBill.getTradeConfigItAcmastId(allmastID, taxRate);
            }
            return objBillReference;
        }

        /// <summary>
        /// To retrieve the Trade Term Configuration from the Third Level Billtype or Forth Level BillType
        /// </summary>
        /// <param name="parentID"> To Get Te 3rd Level Trade Configuration </param>
        /// <param name="allmastID"> To Get Te 4th Level Trade Configuration</param>
        /// <returns>DataSet</returns>
        public DataSet getTermConfigByAllmastId(string parentID, string allmastID)
        {
            DataSet objDs;
            int isAllmast = getOverride(allmastID);
            BillSetDB objBill = new BillSetDB();
            if (isAllmast == 0)
            {
                objDs = objBill.getTermConfigByAllmastId(parentID);
            }
            else
            {
                objDs = objBill.getTermConfigByAllmastId(allmastID);
            }
            return objDs;
        }

        /// <summary>
        /// To Get the Trade Configuration of the BillType
        /// </summary>
        /// <param name="parentID"> To Get Te 3rd Level Trade Configuration </param>
        /// <param name="allmastID"> To Get Te 4th Level Trade Configuration</param>
        /// <returns>AcmastId</returns>
        public string getBillTypeAcmastId(string parentID, string allmastID)
        {
            string AcmastId;
            int isAllmast = getOverride(allmastID);
            BillSetDB objBill = new BillSetDB();
            if (isAllmast == 0)
            {
                AcmastId = objBill.getBillTypeAcmastId(parentID);
            }
            else
            {
                AcmastId = objBill.getBillTypeAcmastId(allmastID);
            }

            return AcmastId;

        }
        /// <summary>
        /// To retrieve the List of SubAccount from the Particular BillType
        /// Added to apply BillType Wise Restirction
        /// </summary>
        /// <param name="allmastID">BillType AllMastId</param>
        /// <returns> DataSet</returns>
        public DataSet getSubNoValuelistAllMastId(string allmastID)
        {
            BillSetDB objBillTypeSetDB = new BillSetDB();
            return objBillTypeSetDB.getSubNoValuelistAllMastId(allmastID);
        }

        /// <summary>
        /// To retrieve the List of SubAccount from the Particular BillType
        /// Added to apply BillType Wise Restirction for Restricting Narration
        /// </summary>
        /// <param name="allmastID">BillType AllMastId</param>
        /// <returns> DataSet</returns>
        public DataSet getTradeConfigSubNoListByAllMastId(string allmastID)
        {
            BillSetDB objBillTypeSetDB = new BillSetDB();
            return objBillTypeSetDB.getTradeConfigSubNoListByAllMastId(allmastID);
        }


        /// <summary>
        /// To Get RoundOff Configuratin the BillType
        /// </summary>
        /// <param name="parentID"> To Get Te 3rd Level Trade Configuration </param>
        /// <param name="allmastID"> To Get Te 4th Level Trade Configuration</param>
        /// <returns>AcmastId</returns>
        public decimal getRoundOfftype(string parentID, string allmastID)
        {
            decimal roundOfftype = 0;
            int isAllmast = getOverride(allmastID);
            BillSetDB objBill = new BillSetDB();
            if (isAllmast == 0)
            {
                roundOfftype = objBill.getRoundOfftype(parentID);
            }
            else
            {
                roundOfftype = objBill.getRoundOfftype(allmastID);
            }
            return roundOfftype;
        }


        /// <summary>
        /// To Get the BillTypeFeatures
        /// </summary>
        /// <param name="parenID"> To Get Te 3rd Level Trade Configuration </param>
        /// <param name="allmastID">To Get Te 4th Level Trade Configuration</param>
        public DataSet getBillFeaturesByID(string parenID, string allmastID)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            return tmpBillSet.getBillFeaturesByID(allmastID);
        }

        /// <summary>
        /// To Get Narration Properties
        /// </summary>
        /// <param name="allmastID">To Get Te 4th Level Trade Configuration</param>
        public int getLineNarYN(string allmastID)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            return tmpBillSet.getLineNarYN(allmastID);
        }
        /// <summary>
        /// retrieving  price list set in the Bill Type Properties
        /// </summary>
        public string getPriceListId(string allmastID)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            DataSet tmpTrdConfigDS = tmpBillSet.getPriceIdList(allmastID);
            string priceListId = string.Empty;
            // Returns an empty string when no row exists or PricelistId is DBNull.
            if (tmpTrdConfigDS.Tables[0].Rows.Count != 0)
            {
                priceListId = tmpTrdConfigDS.Tables[0].Rows[0]["PricelistId"] == System.DBNull.Value ? string.Empty : tmpTrdConfigDS.Tables[0].Rows[0]["PricelistId"].ToString();
            }
            return priceListId;

        }
        /// <summary>
        /// To Get Pricelist From BillType
        /// </summary>
        /// <param name="allmastID">BillType AllMastId</param>
        public DataSet getPriceIDList(string allmastID)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            return tmpBillSet.getPriceIdList(allmastID);
        }
        /// <summary>
        /// To Get Properties From Entity
        /// </summary>
        /// <param name="allmastID"> AllMastId</param>
        public DataSet getentityproperty(string allmastID)
        {
            BillSetDB objAllmastGrp = new BillSetDB();
            return objAllmastGrp.getentityproperty(allmastID);
        }
        /// <summary>
        /// Added to Check the Field In the Layout is Visible or Not
        /// </summary>
        /// <param name="allmastID">BillType AllMastID</param>
        public DataSet getFieldConfigartion(string allmastID)
        {
            // The field configuration is read from the level chosen by getOverrideAllmastID.
            string resultAllmastID = getOverrideAllmastID(allmastID);
            BillSetDB objBillSet = new BillSetDB();
            return objBillSet.getFieldConfigartion(resultAllmastID);
        }


        /// <summary>
        /// To Get BillType Reset Default Proepties
        /// </summary>
        /// <param name="allmastID">>BillType AllMastId</param>
        public DataSet getById(string allmastID)
        {
            BillSetDB objBillSet = new BillSetDB();
            return objBillSet.getById(allmastID);
        }
        /// <summary>
        /// To Reset BillType Reset Default Proepties
        /// </summary>
        /// <param name="strBillSetId">>To retrive BillSet Id</param>
        /// <param name="strLayoutName">>To Reset Layout Name</param>
        public void updateLocalDevLayout(string strBillSetId, string strLayoutName)
        {
            BillSetDB objBillSet = new BillSetDB();
            objBillSet.updateLocalDevLayout(strBillSetId, strLayoutName);
        }

        /// <summary>
        /// NQKR 7329 : To retrieve the List of Custome From the Particular BillType
        /// </summary>
        /// <param name="allmastID">>BillType AllMastId</param>
        public DataSet getPartyAccountByBilltype(string allmastID)
        {
            string resultAllmastID = getOverrideAllmastID(allmastID);
            BillSetDB objBillSet = new BillSetDB();
            return objBillSet.getPartyAccountByBilltype(resultAllmastID);
        }
        /// <summary>
        /// Added To Get Overrid Option
        /// </summary>
        /// <param name="allmastID">BillType AllMastId</param>
        public int getOverride(string allmastID)
        {
            // The returned value decides whether the bill type's own ID or its parent's ID is used
            // for configuration lookups.
            BillSetDB objBillSet = new BillSetDB();
            return objBillSet.getOverride(allmastID);
        }
        /// <summary>
        /// To Get AllMastId By overrid Option
        /// </summary>
        /// <param name="allmastID">>Suppplied AllmastID</param>
        private string getOverrideAllmastID(string allmastID)//NQKR 7329
        {
            string resultAllmastID = allmastID;
            int isAllOverride = getOverride(resultAllmastID);
            // Here only the value 1 keeps the bill type's own ID. Every other value switches to
            // the parent, which differs from the "== 0" test used in the methods above.
            if (isAllOverride != 1)
            {
                Allmast tempAllmast = new Allmast();
                resultAllmastID = tempAllmast.getParentById(resultAllmastID);
            }
            return resultAllmastID;
        }

        /// <summary>
        /// NQKR 95864 : To retrived BillTypeProperties
        /// </summary>
        /// <param name="allmastID">>To BillType AllMastId BillTypeProperties</param>
        /// <param name="FillableDS">>To Fill Retrived PropertiesValue</param>
        /// <param name="tblName">To fill NATarget Table Which In BillSetDS</param>
        public void fillDSByID(string allmastID, DataSet FillableDS, string tblName)
        {
            BillSetDB objBillset = new BillSetDB();
            objBillset.fillDSByID(allmastID, FillableDS, tblName);
        }

        /// <summary>
        /// To retrieve the Prefix of BillType
        /// </summary>
        /// <param name="allmastId">AllmasId Of the BillType</param>
        public string getVcPfix(string allmastId)
        {
            BillSetDB tmpBillSet = new BillSetDB();
            return tmpBillSet.getVcPfix(allmastId);
        }

        public Common.Model.BillSet getBillSetProperties(string parenID, string allmastID)
        {
            int isAllmast = getOverride(allmastID);
            BillSetDB tmpBillSet = new BillSetDB();
            DataSet mspropDS;
            DataSet nBillPropDS;
            // With override 1, the bill type's own properties are used as they are.
            if (isAllmast == 1)
            {
                mspropDS = tmpBillSet.getBillSetProperties(allmastID);
            }
            else
            {
                // Without override, the parent's properties are the base. Five columns are then
                // taken from the bill type's own row: price list, fixed rate, section, any-section
                // and line narration. Both lookups throw if they return no rows.
                mspropDS = tmpBillSet.getBillSetProperties(parenID);
                nBillPropDS = tmpBillSet.getBillSetProperties(allmastID);
                DataRow dRow = mspropDS.Tables[0].Rows[0];
                dRow["PricelistId"] = nBillPropDS.Tables[0].Rows[0]["PricelistId"];
                dRow["IsFixedRate"] = nBillPropDS.Tables[0].Rows[0]["IsFixedRate"];
                dRow["SecId"] = nBillPropDS.Tables[0].Rows[0]["SecId"];
                dRow["AllowanySec"] = nBillPropDS.Tables[0].Rows[0]["AllowanySec"];
                dRow["IsLineNar"] = nBillPropDS.Tables[0].Rows[0]["IsLineNar"];
            }
            Common.Model.BillSet objBillSet = new Common.Model.BillSet();
            // Only validateVat is copied into the model. int.Parse throws if the value is blank or
            // non-numeric.
            objBillSet.validateVat = int.Parse(mspropDS.Tables[0].Rows[0]["validateVat"].ToString());
            return objBillSet;
        }

        /// <summary>
        /// To Check the lock After Print is Enabled For theparticular AllMast on (NQKR 76171).        
        /// </summary>
        /// <param name="allmastID">>Allmaster ID</param>
        /// <returns>Boolean Return</returns>
        public bool isLockAfterPrint(string allmastID)
        {
            BillSetDB objBillSetDb = new BillSetDB();
            return objBillSetDb.isLockAfterPrint(allmastID);
        }

        public int getTotBillTypeSetRecs()
        {
            BillSetDB objBillSetDb = new BillSetDB();
            return objBillSetDb.getTotBillTypeSetRecs();
        }

        /// <summary>
        /// To check whether licence verification feature is enable for the selected voucher type.
        /// </summary>
        public int getLicenceValidationRequired(string strAllmastId)
        {
            // Passes no connection to the data layer.
            return getLicenceValidationRequired(strAllmastId, null);
        }
        /// <summary>
        /// To check whether licence verification feature is enable for the selected voucher type.
        /// </summary>
        public int getLicenceValidationRequired(string strAllmastId, IDbConnection connection)
        {
            BillSetDB objBillSetDb = new BillSetDB();
            return objBillSetDb.getLicenceValidationRequired(strAllmastId, connection);

        }

        #region Skip Invoice Entry
        public DataSet getMTTypeProperty(string allmastID)
        {
            BillSetDB objBillSet = new BillSetDB();
            return objBillSet.getMTTypeProperty(allmastID);
        }
        #endregion
        #region Sales Hold
        /// <summary>
        /// To retrieve the Save Type of Bill Types
        /// </summary>
        public int getSaveType(string allmastID)
        {
            BillSetDB objBillSetDb = new BillSetDB();
            return objBillSetDb.getSaveType(allmastID);
        }


        #endregion
    }
}
