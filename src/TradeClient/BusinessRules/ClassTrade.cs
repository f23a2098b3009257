/*
 * Implements the business layer that saves, edits, deletes and cancels a trade bill held in a
 * Common.TradeDS, and passes read queries through to TradeDB. A save runs in this order: setData
 * fills derived columns across BillMast, BillDet, BillAdd and the goods, order and item-reference
 * tables; validate checks them in memory and removes tracking rows that no detail line claims;
 * tranValidate checks pending and stock balances inside the caller's transaction; for most bill
 * types Voucher steps follow; TradeDB.post then writes the data. Three config flags read in the
 * constructor, chosen by bill type, decide which tracking tables each step fills and checks.
 */
using System;
using System.Data;
using DataAccess;
using Common;
using SmUtils;
using Common.Model;
namespace BusinessRules
{
	public partial class Trade
	{
		#region "Declaration & Constructor
        /// <summary>
        /// These config switches are compared only with 1 or 0. With the parameterless constructor
        /// they stay 0, so every branch that needs a flag of 1 is off.
        /// </summary>
        public double orderPROCESSING;
        public double deliveryNOTEGRNTRACKINGSYSTEM;
        public double stockBilltoBill;
        /// <summary>
        /// Set only by the typed constructor. setData and setdataToGoodsTrack test it alongside the
        /// row's own VcTypeId.
        /// </summary>
        public string strVcType;

        /// <summary>
        /// Leaves all three flags at 0 and strVcType null.
        /// </summary>
        public Trade()
		{
		}

        /// <summary>
        /// #CMSTOCKBILLTOBILL is read for every type. The order and delivery flags come from one of
        /// two config pairs, depending on which group vcType belongs to. "#53" sets delivery
        /// tracking to 1 without reading config, and any other type leaves both flags at 0.
        /// </summary>
        public Trade(string vcType)
        {
            strVcType = vcType;
            ConfigMast configMast = new ConfigMast();
            stockBilltoBill = configMast.getConfigNByID("#CMSTOCKBILLTOBILL");
            if (vcType == "#3" || vcType == "#124" || vcType == "#125")
            {
                orderPROCESSING = configMast.getConfigNByID("#CMSORDSYS");
                deliveryNOTEGRNTRACKINGSYSTEM = configMast.getConfigNByID("#CMDCSYS");
            }
            else if (vcType == "#4" || vcType == "#123" || vcType == "#41" || vcType == "#42")
            {
                orderPROCESSING = configMast.getConfigNByID("#CMPORDSYS");
                deliveryNOTEGRNTRACKINGSYSTEM = configMast.getConfigNByID("#CMGRNSYS");
            }
            else if (vcType == "#53")
            {
                deliveryNOTEGRNTRACKINGSYSTEM = 1;
            }
        }
		#endregion
        #region "Business Functions"
        /// <summary>
        /// When isValidated is true, setData and validate are skipped because the caller has
        /// already run them; tranValidate still runs. Each later step runs only if everything
        /// before it passed, and errors accumulate in errorData. Commit and rollback of tran are
        /// left to the caller.
        /// </summary>
        public bool insert(Common.TradeDS ds, Common.ErrorData errorData, bool isValidated,IDbTransaction tran, DataAccess.DataBase dataBase)
        {
            bool isValid = isValidated;
            if (!isValidated)
            {
                setData(ds, EntryEnum.New);
                isValid = validate(ds, errorData, EntryEnum.New);
            }
            if (isValid)
            {
                    isValid = tranValidate(ds, errorData, tran, dataBase,EntryEnum.New);
            }
            // The Voucher steps are skipped for header types #28, #120, #54 and #53. For all other
            // types a Voucher must set and validate its data before its transactional check runs.
            if (ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#28" && ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#120" && ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#54" && ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#53")
            {
                if (isValid)
                {
                    Voucher voucher = new Voucher();
                    voucher.setData(ds, EntryEnum.New);
                    isValid = voucher.validate(ds, errorData, EntryEnum.New);
                }
                if (isValid)
                {
                    // A fresh Voucher instance performs the transactional check; it does not reuse
                    // the one that ran setData.
                    Voucher voucher = new Voucher();
                    isValid = voucher.tranValidate(ds,  tran, dataBase, EntryEnum.New);
                }
            }           
            if (isValid)
            {
                // Posting happens only when every earlier step has passed; the post result becomes
                // the method's result.
                TradeDB tradeDB = new TradeDB();
                    isValid = (tradeDB.post(ds, EntryEnum.New, tran, dataBase));
            }
            return (isValid);
        }
        /// <summary>
        /// Runs the same pipeline as insert, except that validation and posting use Edit, and the
        /// Voucher steps are excluded only for #28 and #120.
        /// </summary>
        public bool update(Common.TradeDS ds, Common.ErrorData errorData, bool isValidated, IDbTransaction tran, DataAccess.DataBase dataBase)
        {
            bool isValid = isValidated;
            if (!isValidated)
            {
                setData(ds, EntryEnum.New);
                isValid = validate(ds, errorData, EntryEnum.Edit);
            }
            if (isValid)
            {
                isValid = tranValidate(ds, errorData, tran, dataBase, EntryEnum.Edit);
            }
            if (ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#28" && ds.Tables["BillMast"].Rows[0]["VctypeID"].ToString() != "#120")
            {
                if (isValid)
                {
                    Voucher voucher = new Voucher();
                    voucher.setData(ds, EntryEnum.Edit);
                    isValid = voucher.validate(ds, errorData, EntryEnum.Edit);
                }
                if (isValid)
                {
                    Voucher voucher = new Voucher();
                    isValid = voucher.tranValidate(ds,  tran, dataBase, EntryEnum.Edit);
                }
            }
            if (isValid)
            {
                TradeDB tradeDB = new TradeDB();
                isValid = (tradeDB.post(ds, EntryEnum.Edit, tran, dataBase));
            }
            return (isValid);
        }
        /// <summary>
        /// When isValidated is false, validateDel decides whether deletion may proceed. Any
        /// exception from flagging or posting is caught and reported as false, and the transaction
        /// is left for the caller to roll back.
        /// </summary>
        public bool delete(Common.TradeDS ds, Common.ErrorData errorData, bool isValidated,IDbTransaction tran,DataAccess.DataBase dataBase)
        {
            bool isValid = isValidated;
            if (!isValidated)
            {
                isValid = validateDel(ds, errorData);
            }
            if (isValid)
            {
                try
                {
                    // Marks the Billmast rows for deletion through the helper before TradeDB posts
                    // with EntryEnum.Delete.
                    BusinessHelper.FillDeleteFlag(ds, "Billmast", "BillmastId");
                    TradeDB tradeDB = new TradeDB();
                    isValid = (tradeDB.post(ds, EntryEnum.Delete, tran, dataBase));
                }
                catch
                {
                    isValid = false;
                }                
            }
            return (isValid);
        }
        /// <summary>
        /// Unlike insert and update, cancel opens its own connection and ReadCommitted transaction.
        /// It commits when the post succeeds and rolls back otherwise. The cancel flag is set
        /// before the connection opens, and the bill is posted as an Edit of the flagged rows.
        /// </summary>
        public bool cancel(Common.TradeDS ds, Common.ErrorData errorData)
        {
            bool isValid;
            IDbTransaction dbTransaction = null;
            DataBase dataBase = new DataBase();
            try
            {
                BusinessHelper.fillCancelFlag(ds, "Billmast");
                using (IDbConnection cnn = dataBase.GetConnection())
                {
                    dbTransaction = cnn.BeginTransaction(IsolationLevel.ReadCommitted);
                    TradeDB tradeDB = new TradeDB();
                    isValid = (tradeDB.post(ds, EntryEnum.Edit, dbTransaction, dataBase));
                    if (isValid)
                    {
                        dbTransaction.Commit();
                    }
                    else
                    {
                        dbTransaction.Rollback();
                    }
                }
            }
            finally
            {
                dbTransaction.Dispose();
            }
            return (isValid);
        }
        /// <summary>
        /// Writes the dataset through DataBase.postanyway with no setData or validation. Any
        /// exception is reduced to a false result.
        /// </summary>
        public bool postAnyWay(Common.TradeDS ds, EntryEnum entry)
        {
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(ds, entry);
                return (true);
            }
            catch
            {
                return (false);
            }
        }
        #endregion

        #region "SetData Functions"
        /// <summary>
        /// Order matters: BillMast is set first because its NoMastId and BillNo are copied into the
        /// goods and reference rows, and BillDet is set next because BillAdd totals and GoodsDet
        /// copies read the converted quantities. Billmast and BillAdd must each have a row 0.
        /// </summary>
        public virtual void setData(Common.TradeDS ds, EntryEnum entry)
        {
            DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0];
            DataRow myBillAddRow = ds.Tables["BillAdd"].Rows[0];
            string strBilltype = myBillmastRow["VcTypeId"].ToString();
            setdataToBillMast(myBillmastRow, entry);
            setdataToBillDet(ds, entry);
            setdataToBillAdd(myBillAddRow, ds.Tables["BillDet"]);
            // With delivery tracking on, except for #28 and #120, the GoodsTrack rows are stamped
            // and every GoodsMast row is deleted, so no goods note is built from this bill.
            if (deliveryNOTEGRNTRACKINGSYSTEM == 1 && strBilltype != "#28" && strBilltype != "#120")
            {
                setdataToGoodsTrack(ds.Tables["GoodsTrack"], myBillmastRow, ds.Tables["BillDet"]);
                TableHelper.deleteRows(ds.Tables["GoodsMast"]);
            }
            // Order tracking is filled only when delivery tracking is off, so the two tracking
            // paths do not both run for one bill.
            if (orderPROCESSING == 1 && deliveryNOTEGRNTRACKINGSYSTEM == 0 && strBilltype != "#28" && strBilltype != "#120")
            {
                setdataToOrdTrackDet(ds);
            }
            // The goods note is built from the bill when delivery tracking is off, or when
            // strVcType is #28 or #120 whatever the flag says. GoodsMast and GoodsAdd must each
            // already hold a row 0.
            if (deliveryNOTEGRNTRACKINGSYSTEM == 0 || strVcType == "#28" || strVcType == "#120")
            {
                setdataToGoodsMast(ds.Tables["GoodsMast"], myBillmastRow, myBillAddRow);
                setdataToGoodsAdd(ds.Tables["GoodsAdd"], ds.Tables["Goodsmast"].Rows[0], myBillmastRow, myBillAddRow);
                // GoodsDet is rebuilt once, from the first GoodsMast row that is not deleted and
                // whose R is not "5"; the break stops it being rebuilt again.
                foreach (DataRow myDataRow in ds.Tables["GoodsMast"].Rows)
                {
                    if (myDataRow.RowState != DataRowState.Deleted && myDataRow["R"].ToString() != "5" )
                    {
                        setdataToGoodsDet(ds.Tables["GoodsDet"], ds.Tables["BillDet"], myBillmastRow, myDataRow);
                        break;
                    }
                }
            }
            // Reference rows are filled only when bill-to-bill or delivery tracking is on. #120 is
            // routed to the physical variant, and #53 gets neither.
            if (stockBilltoBill == 1 || deliveryNOTEGRNTRACKINGSYSTEM == 1)
            {
                if (strBilltype != "#53" && strBilltype!= "#120")
                {
                    setdataToItRefMastDet(ds);  //DN/GRN etc
                }
            }
            if (stockBilltoBill == 1 || deliveryNOTEGRNTRACKINGSYSTEM == 1)
            {
                if (strBilltype == "#120")
                {
                    setdataToItRefMastDetPhisical(ds);  //DN/GRN etc
                }
            }
        }
        /// <summary>
        /// Cleans the date and looks up NoMastId from VcTypeSubId on every call. Blank AcHeadId and
        /// AcSubId are stored as DBNull.
        /// </summary>
        private void setdataToBillMast(DataRow myBillmastRow, EntryEnum entry)
        {
            Allmast allMast = new Allmast();
            myBillmastRow["dt"] = Common.Utility.CleanDate(myBillmastRow["dt"].ToString());
            myBillmastRow["NoMastId"] =  allMast.getNOID(myBillmastRow["VcTypeSubId"].ToString());
            if (myBillmastRow["AcHeadId"].ToString() == string.Empty)
            {
                myBillmastRow["AcHeadId"] = DBNull.Value;
            }
            if (myBillmastRow["AcSubId"].ToString() == string.Empty)
            {
                myBillmastRow["AcSubId"] = DBNull.Value;
            }
            // On a new entry, noEntryType comes from the number configuration for that NoMastId as
            // of the bill date. On other entries the stored value is kept.
            if (entry == EntryEnum.New)
            {
                Nomast nomast = new Nomast();
                Common.Model.Number number = nomast.getNoConfig(myBillmastRow["NoMastId"].ToString(), DateTime.Parse(myBillmastRow["Dt"].ToString()));
                myBillmastRow["noEntryType"] = number.noEntryType;               
            }
            // When noEntryType is "1", BillNo is the trimmed prefix, number and suffix joined; for
            // example Pfix " S-", Vcno "105 " and Sfix "" give "S-105".
            if (myBillmastRow["noEntryType"].ToString() == "1")
            {
                myBillmastRow["BillNo"] = myBillmastRow["Pfix"].ToString().Trim() + myBillmastRow["Vcno"].ToString().Trim() + myBillmastRow["Sfix"].ToString().Trim();
            }
        }
        // need not insert data while saving,since we are going to calculate it.
        private void setdataToBillTerm(DataTable dtbBillTerm, EntryEnum entry)
        {
            // Blank Percentage and Amount on live term rows are set to 0.
            foreach (DataRow myBillDetRow in dtbBillTerm.Rows)
            {
                if (myBillDetRow.RowState != DataRowState.Deleted)
                {
                    if (myBillDetRow["Percentage"] == DBNull.Value || myBillDetRow["Percentage"] == null)
                    {
                        myBillDetRow["Percentage"] = 0;
                    }
                    if (myBillDetRow["Amount"] == DBNull.Value || myBillDetRow["Amount"] == null)
                    {
                        myBillDetRow["Amount"] = 0;
                    }
                }                
            }
        }
        /// <summary>
        /// Fills derived columns of every live BillDet row: base-unit Qty, a share of the
        /// cost-affecting bill terms as direct expense, cost split into Dr or Cr, and purchase or
        /// sales quantity columns chosen by header type.
        /// </summary>
        private void setdataToBillDet(DataSet ds, EntryEnum entry)
        {
            String costCalcType = "S"; //S-Sales, P-Purchase
            string strUnitID, strItmastID;
            decimal decConvQty, decSubTotal, decAmount, currCost = 0;
            decimal decTotalCost = 0;
            decimal decTotalAmount = 0;
            decimal decSectionCost = 0;
            Unit unit = new Unit();
            DataRow myBillmastRow = ds.Tables["BillMast"].Rows[0];
            string strBilltype = myBillmastRow["VctypeId"].ToString();
            // The "#120" header is handled entirely by SetPhisicalStockDataToBillDet, which
            // bypasses all logic below.
            if (strBilltype == "#120")
            {
                SetPhisicalStockDataToBillDet(ds, entry, myBillmastRow, strBilltype);
                return;
            }
            // These five types treat cost as purchase ("P"); all others use the sales default.
            if (strBilltype == "#4" || strBilltype == "#123" || strBilltype == "#41" || strBilltype == "#28" || strBilltype == "#42")
            {
                costCalcType = "P";
            }                       
            // The sum of BillTerm Amount over rows whose Inveffect is 1, with DBNull read as 0.
            // For #4, #123, #41 and #42 the sign is flipped; #28 keeps the original sign.
            Object objBillTermSum = ds.Tables["BillTerm"].Compute("Sum(Amount)", "Inveffect = 1");                      
            decSectionCost = objBillTermSum == System.DBNull.Value ? 0 : decimal.Parse(objBillTermSum.ToString());
            if (strBilltype == "#4" || strBilltype == "#123" || strBilltype == "#41" || strBilltype == "#42")
            {
                decSectionCost *= -1;
            }
            decimal decAVAXAmount = decimal.Parse(ds.Tables["BillAdd"].Rows[0]["Totamt"].ToString());
            decimal decDirectExp = 0;
            decimal decPerunitCost = 0;
            // The per-unit rate is the term total divided by BillAdd Totamt, and it stays 0 if
            // either is 0, which avoids dividing by zero. For example, terms 50 and Totamt 1000
            // give 0.05.
            if (decSectionCost != 0 && decAVAXAmount != 0)
            {
                decPerunitCost = decSectionCost / decAVAXAmount;
            }
            String strBillmastId = myBillmastRow["BillmastId"].ToString();
            foreach (DataRow myBillDetRow in ds.Tables["BillDet"].Rows)
            {
                if (myBillDetRow.RowState != DataRowState.Deleted)
                {
                    myBillDetRow.BeginEdit();
                    myBillDetRow["VcTypeId"] = myBillmastRow["VcTypeId"];
                    myBillDetRow["VcTypeSubId"] = myBillmastRow["VcTypeSubId"];
                    myBillDetRow["Dt"] = myBillmastRow["Dt"];
                    myBillDetRow["SecId"] = myBillmastRow["SecId"];
                    if (myBillDetRow["RatePer"] == DBNull.Value || myBillDetRow["RatePer"].ToString() == "" || myBillDetRow["RatePer"].ToString() == string.Empty)
                    {
                        myBillDetRow["RatePer"] = "P";
                    }
                    if (myBillDetRow["SDRate"] == DBNull.Value || myBillDetRow["SDRate"].ToString() == "" || myBillDetRow["SDRate"].ToString() == string.Empty)
                    {
                        myBillDetRow["SDRate"] = 0;
                    }
                    if (myBillDetRow["SD"] == DBNull.Value || myBillDetRow["SD"].ToString() == "" || myBillDetRow["SD"].ToString() == string.Empty)
                    {
                        myBillDetRow["SD"] = 0;
                    }
                    strUnitID = myBillDetRow["UnitId"].ToString();
                    decConvQty = unit.getConvQtyByUnitId(strUnitID);
                    // #53 takes its entered amount from Qty; other types take it from EntryQty.
                    // Qty is then overwritten in base units; for example EntryQty 2 with factor 6
                    // gives Qty 12.
                    if (strBilltype == "#53")
                    {
                        decSubTotal = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
                    }
                    else
                        decSubTotal = myBillDetRow["EntryQTy"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["EntryQty"].ToString());

                    myBillDetRow["Qty"] = decSubTotal * decConvQty;
                    decAmount = myBillDetRow["Amount"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Amount"].ToString());
                    // Each line's share is rate × line Amount, rounded to 2 places; with rate 0.05
                    // and Amount 200 this gives 10.00.
                    decDirectExp = Common.Utility.roundToNearest(decPerunitCost * decAmount, 2);
                    myBillDetRow["directExp"] = Common.Utility.roundToNearest(decDirectExp, 2);
                    myBillDetRow["DirectCr"] = 0;
                    myBillDetRow["DirectDr"] = 0;                    
                    // A positive share goes to DirectCr and anything else to DirectDr. With the
                    // sign flipped, -10 gives DirectDr 10. A share of 0 leaves both at 0.
                    if (decDirectExp > 0)
                    {
                        myBillDetRow["DirectCr"] = Math.Abs(decDirectExp);
                    }
                    else
                    {
                        myBillDetRow["DirectDr"] = Math.Abs(decDirectExp);
                    }
                    // #54 posts no cost. #53 keeps the Cr and Dr entered on the row. All other
                    // types read Cost: the sales side puts it in Cr and the purchase side in Dr. A
                    // negative value is passed to swapIT with the zero side, and both are made
                    // absolute; for example Cost 300 on the purchase side gives Dr 300 and Cr 0.
                    if (strBilltype == "#120" || strBilltype == "#54")
                    {
                        currCost = 0;
                        decTotalCost = 0;                        
                    }
                    else if (strBilltype == "#53")
                    {
                        currCost = myBillDetRow["Cr"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Cr"].ToString());
                        decTotalCost = myBillDetRow["Dr"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Dr"].ToString());
                    }
                    else
                    {
                        if (costCalcType == "S")
                        {
                            currCost = myBillDetRow["Cost"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Cost"].ToString());
                            decTotalCost = 0;
                            if (currCost < 0)
                            {
                                Common.Utility.swapIT(ref currCost, ref decTotalCost);
                            }
                        }
                        else if (costCalcType == "P")
                        {
                            decTotalCost = myBillDetRow["Cost"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Cost"].ToString());
                            currCost = 0;
                            if (decTotalCost < 0)
                            {
                                Common.Utility.swapIT(ref decTotalCost, ref currCost);
                            }
                        }
                        decTotalCost = Math.Abs(decTotalCost);
                        currCost = Math.Abs(currCost);
                    }                   
                    myBillDetRow["Dr"] = decTotalCost;
                    myBillDetRow["Cr"] = currCost;
                    // An empty ItSubId is stored as DBNull.
                    myBillDetRow["ItSubId"] = myBillDetRow["ItSubId"] == null || myBillDetRow["ItSubId"].ToString() == string.Empty ? DBNull.Value : myBillDetRow["ItSubId"];
                    // Each header type copies base-unit quantities into either the sales or the
                    // purchase columns. #3, #17 and #125 also copy SmanAmt to Scr and Rate to
                    // SmanRate; #124 omits SmanRate. Purchase-side types copy SmanAmt to Sdr, and
                    // #123 also sets SmanRate. Columns that are not named here keep their previous
                    // values.
                    if (strBilltype == "#3" || strBilltype == "#17" || strBilltype == "#125")
                    {
                        myBillDetRow["SalesQty"] = myBillDetRow["Qty"];
                        myBillDetRow["MSalesQty"] = myBillDetRow["MQty"];
                        myBillDetRow["TsalesQty"] = myBillDetRow["Tqty"];
                        myBillDetRow["Scr"] = myBillDetRow["SmanAmt"];
                        myBillDetRow["SmanRate"] = myBillDetRow["Rate"];
                    }
                    else if (strBilltype == "#4" || strBilltype == "#28" || strBilltype == "#41" || strBilltype =="#42" || strBilltype == "#120")
                    {
                        myBillDetRow["PurchQty"] = myBillDetRow["Qty"];
                        myBillDetRow["MPurchQty"] = myBillDetRow["MQty"];
                        myBillDetRow["TpurchQty"] = myBillDetRow["TQty"];
                        myBillDetRow["Sdr"] = myBillDetRow["SmanAmt"];
                    }
                    else if (strBilltype == "#124")
                    {
                        myBillDetRow["SalesQty"] = myBillDetRow["Qty"];
                        myBillDetRow["MSalesQty"] = myBillDetRow["MQty"];
                        myBillDetRow["TsalesQty"] = myBillDetRow["Tqty"];
                        myBillDetRow["Scr"] = myBillDetRow["SmanAmt"];
                    }
                    else if (strBilltype == "#123")
                    {
                        myBillDetRow["PurchQty"] = myBillDetRow["Qty"];
                        myBillDetRow["MPurchQty"] = myBillDetRow["MQty"];
                        myBillDetRow["TpurchQty"] = myBillDetRow["TQty"];
                        myBillDetRow["Sdr"] = myBillDetRow["SmanAmt"];
                        myBillDetRow["SmanRate"] = myBillDetRow["Rate"];
                    }
                    else if (strBilltype == "#53")
                    {
                        // #53 clears all six columns, then fills the sales side for TradeCode
                        // "OUT" or the purchase side for "IN", compared in upper case. Any other
                        // or null TradeCode leaves all six at 0.
                        myBillDetRow["SalesQty"] = 0;
                        myBillDetRow["MSalesQty"] = 0;
                        myBillDetRow["TsalesQty"] = 0;
                        myBillDetRow["PurchQty"] = 0;
                        myBillDetRow["MPurchQty"] = 0;
                        myBillDetRow["TpurchQty"] = 0;
                        if (myBillDetRow["TradeCode"] != null && myBillDetRow["TradeCode"] != DBNull.Value)
                        {
                            if (myBillDetRow["TradeCode"].ToString().ToUpper() == "OUT")
                            {
                                decimal decQty = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
                                decimal decMqty = myBillDetRow["MQty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["MQty"].ToString());
                                decimal decTqty = myBillDetRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());
                                myBillDetRow["SalesQty"] = decQty;
                                myBillDetRow["MSalesQty"] = decMqty;
                                myBillDetRow["TsalesQty"] = decTqty;
                            }
                            else if (myBillDetRow["TradeCode"].ToString().ToUpper() == "IN")
                            {
                                myBillDetRow["PurchQty"] = myBillDetRow["Qty"];
                                myBillDetRow["MPurchQty"] = myBillDetRow["MQty"];
                                myBillDetRow["TpurchQty"] = myBillDetRow["TQty"];
                            }
                        }
                    }
                    else if (strBilltype == "#54")
                    {
                        // #54 splits each dimension by sign: a negative value goes, made positive,
                        // to the purchase column, and zero or positive goes to the sales column.
                        // For example Qty -3 gives PurchQty 3, while Qty itself stays -3 and the
                        // opposite column is not reset.
                        decimal decQty = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
                        decimal decMqty = myBillDetRow["MQty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["MQty"].ToString());
                        decimal decTqty = myBillDetRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());
                        if (decQty < 0)
                        {
                            decQty = Math.Abs(decQty);
                            myBillDetRow["PurchQty"] = decQty;
                        }
                        else
                            myBillDetRow["SalesQty"] = myBillDetRow["Qty"];
                        if (decMqty < 0)
                        {
                            decMqty = Math.Abs(decMqty);
                            myBillDetRow["MpurchQty"] = decMqty;
                        }
                        else
                            myBillDetRow["MSalesQty"] = myBillDetRow["MQty"];

                        if (decTqty < 0)
                        {
                            decTqty = Math.Abs(decTqty);
                            myBillDetRow["TpurchQTy"] = decTqty;
                        }
                        else
                            myBillDetRow["TSalesqty"] = myBillDetRow["TQty"];

                    }
                    myBillDetRow.EndEdit();
                }
            }
        }
        /// <summary>
        /// Totals are taken across BillDet by DataTable.Compute with the always-true filter "1=1".
        /// A DBNull result, such as the sum over a table with no rows, becomes 0. It runs after
        /// setdataToBillDet, so Qty is already in base units.
        /// </summary>
        private void setdataToBillAdd(DataRow myBillAddRow, DataTable dtbBillDet)
        {
            object objcount = dtbBillDet.Compute("Count(ItmastId)", "1=1");
            object objNoteminusSum = dtbBillDet.Compute("Sum(Qty)", "1=1");
            object objNoteminus1Sum = dtbBillDet.Compute("Sum(Mqty)", "1=1");
            object objminus1Sum = dtbBillDet.Compute("Sum(Tqty)", "1=1");
            object objNoteSum = dtbBillDet.Compute("Sum(BillQty)", "1=1");
            object objNote1Sum = dtbBillDet.Compute("Sum(BillMQty)", "1=1");
            object objSum = dtbBillDet.Compute("Sum(BillTQty)", "1=1");
            // TotItem counts the non-null ItmastId values. The other totals are sums of the
            // entered and billed quantity columns.
            myBillAddRow["TotItem"] = objcount == System.DBNull.Value ? 0 : decimal.Parse(objcount.ToString());
            myBillAddRow["TotQty"] = objNoteminusSum == System.DBNull.Value ? 0 : decimal.Parse(objNoteminusSum.ToString());
            myBillAddRow["TotMQty"] = objNoteminus1Sum == System.DBNull.Value ? 0 : decimal.Parse(objNoteminus1Sum.ToString());
            myBillAddRow["TotTQty"] = objminus1Sum == System.DBNull.Value ? 0 : decimal.Parse(objminus1Sum.ToString());
            myBillAddRow["TotBillQty"] = objNoteSum == System.DBNull.Value ? 0 : decimal.Parse(objNoteSum.ToString());
            myBillAddRow["TotBillMqty"] = objNote1Sum == System.DBNull.Value ? 0 : decimal.Parse(objNote1Sum.ToString());
            myBillAddRow["TotBillTQty"] = objSum == System.DBNull.Value ? 0 : decimal.Parse(objSum.ToString());
        }
        /// <summary>
        /// Stamps header values onto each live GoodsTrack row. Only rows linked to an ItRefMastId
        /// get quantities: for strVcType #3, #124 or #125, GoodsQty and the purchase columns mirror
        /// Qty; for #4, #123, #41 or #42, FulfillQty and the sales columns mirror Qty. tranValidate
        /// later reads FulfillQty minus GoodsQty as the pending amount.
        /// </summary>
        private void setdataToGoodsTrack(DataTable dtbGoodsTrack, DataRow myBillMastRow, DataTable dtbBillDet)
        {
            Unit unit = new Unit();
            foreach (DataRow myDataRow in dtbGoodsTrack.Rows)
            {
                if (myDataRow.RowState != DataRowState.Deleted && myDataRow["R"].ToString() != "5"  )
                {
                    myDataRow.BeginEdit();
                    myDataRow["dt"] = myBillMastRow["dt"];
                    myDataRow["SecId"] = myBillMastRow["SecId"];
                    myDataRow["VcTypeId"] = myBillMastRow["VctypeId"];
                    myDataRow["VcTypeSubId"] = myBillMastRow["VctypeSubId"];
                    if (myDataRow["ItRefMastId"] != DBNull.Value)
                    {
                        if (strVcType == "#3" || strVcType == "#124" || strVcType == "#125")
                        {
                            myDataRow["GoodsQty"] = 0;
                            myDataRow["MGoodsQty"] = 0;
                            myDataRow["tgoodsqty"] = 0;
                            myDataRow["GoodsQty"] = myDataRow["Qty"];
                            myDataRow["MGoodsQty"] = myDataRow["MQty"];
                            myDataRow["tgoodsqty"] = myDataRow["TQty"];
                            myDataRow["PurchQty"] = myDataRow["Qty"];
                            myDataRow["MpurchQty"] = myDataRow["MQty"];
                            myDataRow["TpurchQty"] = myDataRow["Tqty"];
                        }
                        else if (strVcType == "#4" || strVcType == "#123" || strVcType == "#41" || strVcType == "#42")
                        {
                            myDataRow["FulfillQty"] = 0;
                            myDataRow["MFulfillQty"] = 0;
                            myDataRow["TFulfillQty"] = 0;
                            myDataRow["FulfillQty"] = myDataRow["Qty"];
                            myDataRow["MFulfillQty"] = myDataRow["MQty"];
                            myDataRow["TFulfillQty"] = myDataRow["TQty"];
                            myDataRow["SalesQty"] = myDataRow["Qty"];
                            myDataRow["MsalesQty"] = myDataRow["Mqty"];
                            myDataRow["TsalesQty"] = myDataRow["Tqty"];
                        }
                    }
                    myDataRow.EndEdit();
                }
            }
        }
        /// <summary>
        /// For each live OrdTrackDet row, the parent BillDet is found by primary key to get its
        /// unit. Rows.Find returns null when there is no match, so indexing the result would then
        /// throw.
        /// </summary>
        private void setdataToOrdTrackDet(DataSet ds)
        {
            string strUnitId;
            decimal decConvQty;
            Unit unit = new Unit();
            for (int myDataRow = 0; myDataRow < ds.Tables["OrdTrackDet"].Rows.Count; myDataRow++)
            {
                DataRow myOrdTrackDetRow = ds.Tables["OrdTrackDet"].Rows[myDataRow];
                if (myOrdTrackDetRow.RowState != DataRowState.Deleted && myOrdTrackDetRow["R"].ToString() != "5" )
                {
                    myOrdTrackDetRow["dt"] = ds.Tables["BillMast"].Rows[0]["dt"];
                    myOrdTrackDetRow["SecId"] = ds.Tables["BillMast"].Rows[0]["SecId"];
                    strUnitId = ds.Tables["BillDet"].Rows.Find(myOrdTrackDetRow["BillDetId"])["UnitId"].ToString();
                    decConvQty = unit.getConvQtyByUnitId(strUnitId);
                    // Qty is EntryQty times the parent unit's factor. FulfillQty equals Qty only
                    // when the row is linked to an order master; otherwise it is 0.
                    myOrdTrackDetRow["Qty"] = decimal.Parse(myOrdTrackDetRow["EntryQty"].ToString()) * decConvQty;
                    if (myOrdTrackDetRow["OrdTrackMastId"] != DBNull.Value)
                    {
                        myOrdTrackDetRow["FulfillQty"] = myOrdTrackDetRow["Qty"];
                    }                   
                    else
                    {
                        myOrdTrackDetRow["FulfillQty"] = 0;
                    }                   
                }
            }
        }
        /// <summary>
        /// Copies header identity, numbering, account and section values into GoodsMast row 0,
        /// which must exist.
        /// </summary>
        private void setdataToGoodsMast(DataTable dtbGoodsMast, DataRow myBillmastRow, DataRow myBillAddRow)
        {
            DataRow myGoodsMastRow = dtbGoodsMast.Rows[0];
            myGoodsMastRow.BeginEdit();
            myGoodsMastRow["billmastid"] = myBillmastRow["BillmastId"];
            myGoodsMastRow["Dt"] = myBillmastRow["dt"];
            myGoodsMastRow["VcTypeId"] = myBillmastRow["VcTypeId"];
            myGoodsMastRow["VcTypeSubId"] = myBillmastRow["VcTypeSubId"];
            myGoodsMastRow["NoMastId"] = myBillmastRow["NomastId"];
            myGoodsMastRow["NoEntryType"] = myBillmastRow["NoEntryType"];
            myGoodsMastRow["AcheadId"] = myBillmastRow["AcheadId"];
            myGoodsMastRow["AcsubId"] = myBillmastRow["AcsubId"];
            myGoodsMastRow["AcmastId"] = myBillmastRow["AcmastId"];
            myGoodsMastRow["BillNo"] = myBillmastRow["BillNo"];
            myGoodsMastRow["Pfix"] = myBillmastRow["Pfix"];
            myGoodsMastRow["Vcno"] = myBillmastRow["Vcno"];
            myGoodsMastRow["Sfix"] = myBillmastRow["Sfix"];
            myGoodsMastRow["SecId"] = myBillmastRow["SecId"];
            myGoodsMastRow["mid"] = myBillmastRow["mid"];
            myGoodsMastRow["Totamt"] = myBillAddRow["Totamt"];
            myGoodsMastRow["TNO"] = myBillmastRow["TNO"];
            myGoodsMastRow.EndEdit();
        }
        /// <summary>
        /// Links GoodsAdd row 0 to the goods master and the bill, and copies the delivery details
        /// from BillAdd.
        /// </summary>
        private void setdataToGoodsAdd(DataTable dtbGoodsAdd, DataRow myGoodsMastRow, DataRow myBillmastRow, DataRow myBillAddRow)
        {
            DataRow myGoodsAddRow = dtbGoodsAdd.Rows[0];
            myGoodsAddRow.BeginEdit();
            myGoodsAddRow["GoodsmastId"] = myGoodsMastRow["GoodsMastId"];
            myGoodsAddRow["BillmastId"] = myBillmastRow["BillmastId"];
            myGoodsAddRow["VehicleNo"] = myBillAddRow["VehicleNo"];
            myGoodsAddRow["TinNo"] = myBillAddRow["TinNo"];
            myGoodsAddRow["DeliName"] = myBillAddRow["DeliName"];
            myGoodsAddRow["DeliAdd1"] = myBillAddRow["DeliAdd1"];
            myGoodsAddRow["DeliAdd2"] = myBillAddRow["DeliAdd2"];
            myGoodsAddRow["DeliAdd3"] = myBillAddRow["DeliAdd3"];
            myGoodsAddRow.EndEdit();
        }
        /// <summary>
        /// Clears GoodsDet and then adds one new row for each live BillDet row whose R is not "5".
        /// It must run after setdataToBillDet, because it copies the final Qty, split quantities
        /// and direct-expense columns.
        /// </summary>
        private void setdataToGoodsDet(DataTable dtbGoodsDet, DataTable dtbBillDet, DataRow myBillmastRow, DataRow myGoodsMastRow)
        {
            TableHelper.deleteRows(dtbGoodsDet);
            int intSlno = 0;
            DataRow myGoodsDetRow;
            foreach (DataRow myBilldetRow in dtbBillDet.Rows)
            {
                if (myBilldetRow.RowState != DataRowState.Deleted && myBilldetRow["R"].ToString() != "5" )
                {
                    intSlno = intSlno + 1;                    
                    myGoodsDetRow = dtbGoodsDet.NewRow();
                    // Each goods line gets a new primary id from BusinessHelper, so rebuilding
                    // never reuses an earlier line's id.
                    myGoodsDetRow["GoodsDetId"] = BusinessHelper.NewPrimaryID("GoodsDet");
                    myGoodsDetRow["GoodsMastId"] = myGoodsMastRow["GoodsMastId"];
                    myGoodsDetRow["billmastid"] = myBillmastRow["billmastid"];
                    myGoodsDetRow["SecId"] = myBilldetRow["SecId"];
                    myGoodsDetRow["ItMastId"] = myBilldetRow["ItMastId"];
                    myGoodsDetRow["Qty"] = myBilldetRow["Qty"];
                    myGoodsDetRow["EntryQty"] = myBilldetRow["EntryQty"];
                    myGoodsDetRow["UnitId"] = myBilldetRow["UnitId"];
                    myGoodsDetRow["ItSubId"] = myBilldetRow["ItSubId"];
                    myGoodsDetRow["MQty"] = myBilldetRow["MQty"];
                    myGoodsDetRow["Rate"] = myBilldetRow["Rate"];
                    myGoodsDetRow["Amount"] = myBilldetRow["Amount"];                    
                    myGoodsDetRow["AcMastId"] = myBillmastRow["AcMastId"];
                    myGoodsDetRow["AcHeadId"] = myBillmastRow["AcHeadId"];
                    myGoodsDetRow["AcSubId"] = myBillmastRow["AcSubId"];
                    myGoodsDetRow["PurchQty"] = myBilldetRow["PurchQty"];
                    myGoodsDetRow["salesQty"] = myBilldetRow["salesQty"];
                    myGoodsDetRow["MPurchQty"] = myBilldetRow["MPurchQty"];
                    myGoodsDetRow["MSalesQty"] = myBilldetRow["MSalesQty"];
                    myGoodsDetRow["StockBookId"] = myBilldetRow["StockBookId"];
                    myGoodsDetRow["Tqty"] = myBilldetRow["Tqty"];
                    myGoodsDetRow["TpurchQty"] = myBilldetRow["TpurchQty"];
                    myGoodsDetRow["TsalesQty"] = myBilldetRow["TsalesQty"];
                    myGoodsDetRow["DirectExp"] = myBilldetRow["DirectExp"];
                    myGoodsDetRow["DirectDr"] = myBilldetRow["DirectDr"];
                    myGoodsDetRow["DirectCr"] = myBilldetRow["DirectCr"];
                    myGoodsDetRow["rackid"] = myBilldetRow["rackid"];
                    myGoodsDetRow["Remark"] = myBilldetRow["Remark"];
                    Common.Utility.FillLink(myGoodsDetRow, myBillmastRow, "BILLMASTID", myBillmastRow["billmastid"].ToString(), intSlno);
                    dtbGoodsDet.Rows.Add(myGoodsDetRow);
                }
            }
        }
        /// <summary>
        /// Fills derived columns of live ItRefDet rows for types other than #53 and #120. The
        /// direction comes from the header type alone; unlike the physical variant, BillDet is not
        /// consulted.
        /// </summary>
        private void setdataToItRefMastDet(DataSet ds)
        {
            decimal decCr = 0;
            decimal decDr = 0;
            ItRef itRef = new ItRef();
            DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0];
            string strBilltype = myBillmastRow["VcTypeId"].ToString();
            string strBillmastId = myBillmastRow["BillmastId"].ToString();
            string costCalcType = "S";
            if (strBilltype == "#17")
            {
                costCalcType = "S";
            }
            // These five types put the amount on the debit side; every other type, #17 included,
            // uses the sales default.
            if (strBilltype == "#4" || strBilltype == "#123" || strBilltype == "#41" || strBilltype == "#28" || strBilltype == "#42")
            {
                costCalcType = "P";
            }
            int intEDLflag;
            int intSlno = 0;            
            foreach (DataRow myDataRow in ds.Tables["ItRefDet"].Rows)
            {
                if (myDataRow.RowState != DataRowState.Deleted && myDataRow["R"].ToString() != "5")
                {
                    intSlno = intSlno + 1;
                    myDataRow["dt"] = myBillmastRow["dt"];
                    myDataRow["SecId"] = myBillmastRow["SecId"];
                    myDataRow["workid"] = myDataRow["workid"] == System.DBNull.Value ? "#T" : myDataRow["workid"];
                    myDataRow["VctypeId"] = myBillmastRow["VctypeId"];
                    myDataRow["VctypeSubId"] = myBillmastRow["VctypeSubId"];
                    myDataRow["TNO"] = myBillmastRow["TNO"];
                    if (myDataRow["RackId"] == System.DBNull.Value)
                    {
                        myDataRow["RackId"] = "#NA";
                    }
                    // Sales-side types copy Qty to the sales columns and purchase-side types copy
                    // it to the purchase columns. #54 splits by sign as in setdataToBillDet, and
                    // other types set no split column.
                    if (strBilltype == "#3" || strBilltype == "#124" || strBilltype == "#125")
                    {
                        myDataRow["SalesQty"] = myDataRow["Qty"];
                        myDataRow["MSalesQty"] = myDataRow["MQty"];
                        myDataRow["TsalesQty"] = myDataRow["Tqty"];
                    }
                    else if (strBilltype == "#4" || strBilltype == "#123" || strBilltype == "#28" || strBilltype == "#41" || strBilltype == "#42")
                    {
                        myDataRow["PurchQty"] = myDataRow["Qty"];
                        myDataRow["MPurchQty"] = myDataRow["MQty"];
                        myDataRow["TpurchQty"] = myDataRow["Tqty"];
                    }
                    else if (strBilltype == "#54")
                    {
                        decimal decQty = myDataRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myDataRow["Qty"].ToString());
                        decimal decMqty = myDataRow["MQty"] == DBNull.Value ? 0 : decimal.Parse(myDataRow["MQty"].ToString());
                        decimal decTqty = myDataRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myDataRow["Tqty"].ToString());
                        if (decQty < 0)
                        {
                            decQty = Math.Abs(decQty);
                            myDataRow["PurchQty"] = decQty;
                        }
                        else
                            myDataRow["SalesQty"] = myDataRow["Qty"];
                        if (decMqty < 0)
                        {
                            decMqty = Math.Abs(decMqty);
                            myDataRow["MpurchQty"] = decMqty;
                        }
                        else
                            myDataRow["MSalesQty"] = myDataRow["MQty"];

                        if (decTqty < 0)
                        {
                            decTqty = Math.Abs(decTqty);
                            myDataRow["TpurchQTy"] = decTqty;
                        }
                        else
                            myDataRow["TSalesqty"] = myDataRow["TQty"];
                    }

                    // Rows with Flag 3 keep their existing Dr and Cr. The others place the amount
                    // on the side chosen by costCalcType, and a negative value moves to the
                    // opposite side with its absolute value.
                    intEDLflag = myDataRow["Flag"] == DBNull.Value ? 0 : int.Parse(myDataRow["flag"].ToString());
                    if (intEDLflag != 3)
                    {
                        if (costCalcType == "S")
                        {
                            decCr = myDataRow["Amount"] == DBNull.Value ? 0 : decimal.Parse(myDataRow["Amount"].ToString());
                            decDr = 0;
                            if (decCr < 0)
                            {
                                Common.Utility.swapIT(ref decCr, ref decDr);
                            }
                        }
                        else if (costCalcType == "P")
                        {
                            decDr = myDataRow["Amount"] == DBNull.Value ? 0 : decimal.Parse(myDataRow["Amount"].ToString());
                            decCr = 0;
                            if (decDr < 0)
                            {
                                Common.Utility.swapIT(ref decDr, ref decCr);
                            }
                        }
                        decDr = Math.Abs(decDr);
                        decCr = Math.Abs(decCr);
                        myDataRow["Dr"] = decDr;
                        myDataRow["Cr"] = decCr;
                    }
                }
            }          
            // Same pruning as the physical variant: masters without an ItRefBaseId are deleted,
            // and the index steps back because Added rows disappear on Delete.
            intSlno = 0;
            DataRow myItrefMastRow;
            for (int myRow = 0; myRow < ds.Tables["ItRefmast"].Rows.Count; myRow++)
            {
                myItrefMastRow = ds.Tables["ItRefMast"].Rows[myRow];

                if (myItrefMastRow.RowState != DataRowState.Deleted )
                {
                    if (myItrefMastRow["ItRefBaseId"].ToString() == string.Empty || myItrefMastRow["ItRefBaseId"] == DBNull.Value)
                    {
                        myItrefMastRow.Delete();
                        myRow = myRow - 1;
                        continue;
                    }
                    else
                    {
                        intSlno = intSlno + 1;
                        myItrefMastRow.BeginEdit();
                        myItrefMastRow["Vctypeid"] = myBillmastRow["Vctypeid"];
                        myItrefMastRow["vcTypeSubId"] = myBillmastRow["vcTypeSubId"];
                        myItrefMastRow["DT"] = myBillmastRow["DT"];
                        myItrefMastRow["TNO"] = myBillmastRow["TNO"];
                        myItrefMastRow["trackNo"] = myBillmastRow["BillNo"];
                        myItrefMastRow.EndEdit();
                    }
                }              
            }
        }
        /// <summary>
        /// Unit cost is Amount divided by EntryQty, rounded to 2 places; for example Amount 100 and
        /// EntryQty 3 give 33.33. An empty Amount counts as 0.
        /// </summary>
        private double calcCost(Common.TradeDS ds, DataRow myBillDetRow)
        {
            double dimCost = 0;
            double decAmount = myBillDetRow["Amount"].ToString() == string.Empty ? 0 : double.Parse(myBillDetRow["Amount"].ToString());
            double decEntryQty = double.Parse(myBillDetRow["EntryQty"].ToString());
            dimCost = decAmount / decEntryQty;
            return (Math.Round(dimCost, 2));
        }
        /// <summary>
        /// The first loop totals Cost over live rows. The second adds totExpenses to the first live
        /// row whose Cost is positive, and the break limits the change to that one row.
        /// </summary>
        private void calcSubCost(Common.TradeDS ds)
        {
            DataRow myBilldetRow;
            double totCost = 0;
            double totExpenses = 0;
            for (int myRow = 0; myRow < ds.Tables["BillDet"].Rows.Count; myRow++)
            {
                myBilldetRow = ds.Tables["BillDet"].Rows[myRow];
                if (myBilldetRow.RowState != DataRowState.Deleted)
                {
                    totCost = totCost + double.Parse(myBilldetRow["Cost"].ToString());
                }
            }
            for (int myRow = 0; myRow < ds.Tables["BillDet"].Rows.Count; myRow++)
            {
                myBilldetRow = ds.Tables["BillDet"].Rows[myRow];
                if (myBilldetRow.RowState != DataRowState.Deleted)
                {
                    if (double.Parse(myBilldetRow["Cost"].ToString()) > 0)
                    {
                        myBilldetRow["Cost"] = (double.Parse(myBilldetRow["Cost"].ToString()) + totExpenses);
                        break;
                    }
                }
            } 
        }
        #endregion   
       
        #region "Validation Functions"
        /// <summary>
        /// Uses &amp; rather than &amp;&amp; so that every check runs and every failure is logged
        /// to errorData, not only the first. It requires bill-type features for the header's type
        /// and subtype, and reads row 0 of that result.
        /// </summary>
        public virtual bool validate(Common.TradeDS ds, Common.ErrorData errorData, EntryEnum entry)
        {
            bool isValid = true;
            DataRow myBillMastRow = ds.Tables["Billmast"].Rows[0];
            DataRow myBillAddRow = ds.Tables["BillAdd"].Rows[0];
            string strBilltype = myBillMastRow["VctypeId"].ToString();
            isValid = isValid & validateBillmast(myBillMastRow, errorData, entry);
            isValid = isValid & validateBillDet(ds.Tables["BillDet"], errorData);
            // The FlagValid column is dropped and re-added on the three tracking tables, so every
            // row starts at 0. Per-line checks set it to 1 on the rows they match, and unmarked
            // rows are pruned after the loop.
            removeFlagValidColumn(ds.Tables["OrdTrackDet"]);
            createFlagValidColumn(ds.Tables["OrdTrackDet"]);
            removeFlagValidColumn(ds.Tables["GoodsTrack"]);
            createFlagValidColumn(ds.Tables["GoodsTrack"]);
            removeFlagValidColumn(ds.Tables["ItRefDet"]);
            createFlagValidColumn(ds.Tables["ItRefDet"]);            
            BillSet billSet = new BillSet();
            DataSet billTypeFeatureDS = billSet.getBillFeaturesByID(ds.Tables["Billmast"].Rows[0]["VctypeId"].ToString(), ds.Tables["Billmast"].Rows[0]["VcTypeSubId"].ToString());
            DataRow billTypeFeatureRow = billTypeFeatureDS.Tables[0].Rows[0];
            ItMast itMast = new ItMast();            
            DataSet itemFetureDS;
            // A null MinPriceId becomes empty, which turns the minimum-rate check off for every
            // line.
            String myMinPriceId = billTypeFeatureRow["MinPriceId"] == DBNull.Value ? string.Empty : billTypeFeatureRow["MinPriceId"].ToString();
            foreach (DataRow myBillDetRow in ds.Tables["Billdet"].Rows)
            {
                if (myBillDetRow.RowState != DataRowState.Deleted && myBillDetRow["R"].ToString() != "5")
                {
                    itemFetureDS = itMast.getItemFeature(myBillDetRow["ItMastId"].ToString());
                    isValid = isValid & validateBatch(myBillDetRow, itemFetureDS, errorData);                    
                    // A minimum-rate failure logs one message for each offending line.
                    if (!validateMinRate(myBillDetRow, myBillMastRow, myBillAddRow, myMinPriceId))
                    {
                        isValid = isValid & (BusinessHelper.logerror(string.Empty, "Some items have found less then minimum rate,Verify", errorData));
                    }
                    // The VAT check runs when the bill type's ValidateVat is "1", except for #53.
                    if (strBilltype != "#53" && billTypeFeatureDS.Tables[0].Rows[0]["ValidateVat"].ToString() == "1")
                    {
                        isValid = (isValid & validateVat(ds.Tables["BillTerm"], myBillDetRow, errorData));
                    }
                    // With bill-to-bill on, lines are matched to ItRefDet by quantity when
                    // delivery tracking is off, or by amount when it is on. Quantity matching
                    // needs the item's feature row 0 for StockCount.
                    if (stockBilltoBill == 1)
                    {
                        if (deliveryNOTEGRNTRACKINGSYSTEM == 0)
                        {
                            if (!validateBillToBill(ds.Tables["ItrefDet"], myBillDetRow, itemFetureDS.Tables[0].Rows[0]["StockCount"].ToString().Trim()))
                            {
                                myBillDetRow["FlagError"] = 1;
                                isValid = isValid & (BusinessHelper.logerror(string.Empty, "BIll to bill adjustment is invalid[Qty is not equal]", errorData));
                            }
                        }
                        else if (deliveryNOTEGRNTRACKINGSYSTEM == 1)
                        {
                            if (!validateBillToBillAmount(ds.Tables["ItRefDet"], myBillDetRow, billTypeFeatureRow))
                            {
                                isValid = isValid & (BusinessHelper.logerror(string.Empty, "Grn adjustment amount is not equal", errorData));
                            }
                        }
                    }
                    // && binds tighter than ||, so #53 always runs validateDcGrn; other types run
                    // it only with delivery tracking on and a type other than #28 or #120.
                    if (deliveryNOTEGRNTRACKINGSYSTEM == 1 && strBilltype != "#28" && strBilltype != "#120" || strBilltype == "#53")
                    {
                        if (!validateDcGrn(ds.Tables["GoodsTrack"], myBillDetRow, myBillMastRow))
                        {
                            isValid = isValid & (BusinessHelper.logerror(string.Empty, "Goods Ajustment not adjusted properly", errorData));
                        }
                    }
                    if (orderPROCESSING == 1 && deliveryNOTEGRNTRACKINGSYSTEM == 0 && strBilltype != "#28" && strBilltype != "#120")
                    {
                        if (!validateSPorder(ds.Tables["OrdTrackDet"], myBillDetRow))
                        {
                            isValid = isValid & (BusinessHelper.logerror(string.Empty, "Order Adjustment not adjusted properly", errorData));
                        }
                    }
                }
            }
            // Unclaimed ItRefDet rows are deleted only if their WorkId is "#T" and their flag is 0
            // or null. setData defaults a null workid to "#T". Rows with any other WorkId survive
            // even when no line claimed them.
            TableHelper.deleteRows(ds.Tables["ItRefDet"], "Flagvalid <> '1' AND (flag=0 OR flag is null) and WorkId = '#T'");
            deleteInvalidRows(ds.Tables["GoodsTrack"]);
            deleteInvalidRows(ds.Tables["OrdTrackDet"]);
            // The helper column is removed before returning, so it never reaches the posted
            // dataset.
            removeFlagValidColumn(ds.Tables["ItRefDet"]);
            removeFlagValidColumn(ds.Tables["GoodsTrack"]);
            removeFlagValidColumn(ds.Tables["OrdTrackDet"]);
            if (deliveryNOTEGRNTRACKINGSYSTEM == 1 && strBilltype != "#28" && strBilltype != "120" )
            {
               isValid = isValid & (valdategoodstrack(ds.Tables["GoodsTrack"], myBillMastRow, errorData));
            }
            // Runs after pruning, so reference masters whose detail rows were all just deleted can
            // themselves be dropped.
            isValid = isValid & (validateItRefMast(ds.Tables["ItRefmast"], ds.Tables["ItRefDet"], ds.Tables["BillDet"], errorData, entry));
            return (isValid);
        }
        private bool validateBillmast(DataRow myBillMastRow, Common.ErrorData errorData, EntryEnum entry)
        {
            bool isValid = true;
            DataAccess.DataBase dataBase = new DataBase();
            // The bill date is parsed after cleaning; an unparsable date makes DateTime.Parse
            // throw.
            DateTime entryDate = DateTime.Parse(Common.Utility.CleanDate(myBillMastRow["Dt"].ToString()).ToString());
            if (myBillMastRow["VcTypeId"].ToString() == string.Empty)
            {
                isValid = isValid & (BusinessHelper.logerror("#CMVCH3", errorData));
            }
            if (myBillMastRow["VcTypeSubId"].ToString() == string.Empty)
            {
                isValid = isValid & (BusinessHelper.logerror("#CMVCH3", errorData));
            }
            int intVcno;
            // With automatic numbering ("1"), Vcno must be numeric and must not be 0.
            if (myBillMastRow["NoEntryType"].ToString() == "1" && int.TryParse(myBillMastRow["Vcno"].ToString(), out intVcno) && intVcno == 0)
            {
                isValid = isValid & (BusinessHelper.logerror("#CMNOCON2", errorData));
            }
            if (myBillMastRow["NoEntryType"].ToString() == "1" && !Common.Utility.isNumber(myBillMastRow["Vcno"].ToString()))
            {
                isValid = isValid & (BusinessHelper.logerror(string.Empty,"Number is invalid",errorData));
            }
            // Except for #28, the bill date must not be earlier than the location's book-begin
            // date and must fall within its financial year. A location that is not found logs an
            // error instead.
            if (myBillMastRow["VcTypeId"].ToString() != "#28")
            {
                Loc loc = new Loc();
                DataSet locDS = loc.getByID(myBillMastRow["LocId"].ToString());
                if (locDS.Tables[0].Rows.Count != 0)
                {
                    String strBookBeginDT = Common.Utility.CleanDate(locDS.Tables[0].Rows[0]["BookBeginDT"].ToString());
                    String strFinStartDT = Common.Utility.CleanDate(locDS.Tables[0].Rows[0]["YearStartDt"].ToString());
                    String strFinEndDT = Common.Utility.CleanDate(locDS.Tables[0].Rows[0]["YearEndDt"].ToString());
                    if (entryDate < DateTime.Parse(strBookBeginDT))
                    {
                        isValid = isValid & (BusinessHelper.logerror("#CMVCHDTBOOKFRM", errorData));
                    }
                    if (entryDate < DateTime.Parse(strFinStartDT) || entryDate > DateTime.Parse(strFinEndDT))
                    {
                        isValid = isValid & (BusinessHelper.logerror("#CMVCHDTFINDPERIOD", errorData));
                    }
                }
                else
                {
                    isValid = isValid & (BusinessHelper.logerror(string.Empty, "Section financial Year Date is not correct", errorData));
                }
            }
           
            if (myBillMastRow["AcmastId"].ToString() == string.Empty)
            {
                isValid = (isValid & (BusinessHelper.logerror("#CMORDERPARTYAC", errorData)));
            }
            if (myBillMastRow["SECID"].ToString() == string.Empty)
            {
                isValid = isValid & (BusinessHelper.logerror("#CMBLANKSECTION", errorData));
            }
            // When an account is chosen without a sub-account, the account's features are read,
            // and HasSubAc "1" makes a sub-account mandatory. The features result must have a row
            // 0.
            if (myBillMastRow["AcmastId"].ToString() != string.Empty && myBillMastRow["AcSubId"].ToString() == string.Empty)
            {
                Account account = new Account();
                DataSet accountFeatureDS = account.getAcFeature(myBillMastRow["AcmastId"].ToString());
                if (accountFeatureDS.Tables[0].Rows[0]["HasSubAc"].ToString() == "1")
                {
                    isValid = (BusinessHelper.logerror("#CMORDERPARTYSUBAC", errorData));
                }
            }
            if (myBillMastRow["NoMastId"].ToString() == string.Empty)
            {
                isValid = (isValid & (BusinessHelper.logerror("#CMBILLMAINVALIDNOIDBLANK", errorData)));
            }
            if (myBillMastRow["LocId"].ToString() == string.Empty || myBillMastRow["SecId"].ToString() == string.Empty)
            {
                isValid = (isValid & (BusinessHelper.logerror("#CMBILLMAINVALIDLOCATION", errorData)));
            }
            // Unless #CMVFUTDT is 1, a bill dated after the database entry date is rejected.
            ConfigMast configMast = new ConfigMast();
            double number = configMast.getConfigNByID("#CMVFUTDT");
            if (number != 1)
            {
                DateTime login = dataBase.GetEntrydt();
                String strloginDate = Common.Utility.CleanDate(login.ToString());
                String strCurrentDate = Common.Utility.CleanDate(entryDate.ToString());
                if (DateTime.Parse(strCurrentDate) > DateTime.Parse(strloginDate))
                {
                    isValid = (isValid & (BusinessHelper.logerror("#FUTDTTRANSACTION", errorData)));
                }
            }
            // Unless #CMVBACKDT is 1, a new bill may not be dated before the database entry date.
            // An edit may not move the date earlier than the date currently saved for that bill.
            number = configMast.getConfigNByID("#CMVBACKDT");
            if (number != 1)
            {
                String strCurrentDate = Common.Utility.CleanDate(entryDate.ToString());
                if (entry == EntryEnum.New)
                {
                    DateTime login = dataBase.GetEntrydt();
                    String strLoginDate = Common.Utility.CleanDate(login.ToString());
                    if (DateTime.Parse(strCurrentDate) < DateTime.Parse(strLoginDate))
                    {
                        isValid = (isValid & (BusinessHelper.logerror(string.Empty,"Back Date Transaction should not be allowed",errorData)));
                    }
                }
                else if (entry == EntryEnum.Edit)
                {
                    String strEnteredDate = Common.Utility.CleanDate(getBillDt(myBillMastRow["BillmastId"].ToString()).ToString());
                    if (DateTime.Parse(strCurrentDate) < DateTime.Parse(strEnteredDate))
                    {
                        isValid = (isValid & (BusinessHelper.logerror(string.Empty, "Back Date Transaction should not be allowed", errorData)));
                    }
                }
            }           
            return (isValid);
        }
        /// <summary>
        /// DataTable.Select returns only current rows, so deleted lines are not checked. Any line
        /// with a null or empty unit logs one error.
        /// </summary>
        private bool validateBillDet(DataTable dtbBillDet, Common.ErrorData errorData)
        {
            bool isValid = true;
            DataRow[] unitIDNullRow = dtbBillDet.Select("unitid is null or unitid =''");
            if (unitIDNullRow.Length > 0)
            {
                isValid = isValid & (BusinessHelper.logerror("#CMUNITBLANK", errorData));
            }
            StockBook stockBook = new StockBook();
            DataSet stockBookDS = stockBook.getByActId("#ALLACFREESTOCK");
            string strCondi;
            // For each stock book linked to #ALLACFREESTOCK, every line in that book with a
            // non-zero Rate gets flagError 1, and one error is logged per book, not per line.
            for (int i = 0; i < stockBookDS.Tables[0].Rows.Count; i++)
            {
                strCondi = "Rate <> 0 AND StockBookId='" + stockBookDS.Tables[0].Rows[i]["StockBookId"].ToString() + "'";
                unitIDNullRow = dtbBillDet.Select(strCondi);
                if (unitIDNullRow != null && unitIDNullRow.Length > 0)
                {
                    foreach (DataRow myRow in unitIDNullRow)
                    {
                        myRow["flagError"] = 1;
                    }
                    isValid = isValid & (BusinessHelper.logerror("#CMINVALIDFREESTOCK", errorData));
                }
            }            
            return (isValid);
        }
        /// <summary>
        /// A line without ItSubId fails only when its item's features exist and HasItSub is "1".
        /// </summary>
        private bool validateBatch(DataRow myBillDetRow,DataSet itemFetureDS,Common.ErrorData errorData)
        {
            bool isValid = true;
            if (myBillDetRow["ItSubId"] == DBNull.Value || myBillDetRow["ItSubId"] == null)
            {
                if (itemFetureDS.Tables[0].Rows.Count != 0)
                {
                    if (itemFetureDS.Tables[0].Rows[0]["HasItSub"].ToString() == "1")
                    {
                        isValid = isValid & (BusinessHelper.logerror("#CMBATCHBLANK", errorData));
                    }
                }
                
            }
            return (isValid);
        }
        /// <summary>
        /// Applies only to header type #3 with a MinPriceId set, and lines in stock book "#FREE"
        /// are exempt. The price-list rate for the item, unit, sub, date and rate basis is the
        /// minimum; a null Rate counts as 0, so it fails whenever that minimum is positive.
        /// </summary>
        private bool validateMinRate(DataRow myBillDetRow, DataRow myBillmastRow, DataRow myBillAddRow, string minPriceID)
        {
            bool isValid = true;
            if (minPriceID != string.Empty && minPriceID != null && minPriceID != string.Empty && myBillmastRow["VctypeId"].ToString() == "#3")
            {
                if (myBillDetRow["StockBookId"] != DBNull.Value && myBillDetRow["StockBookId"].ToString() == "#FREE")
                {
                    return (true);
                }
                Price price = new Price();
                decimal decMinRate = price.getItemRate(myBillDetRow["ItMastId"], myBillAddRow["PricelistId"], myBillDetRow["UnitId"], myBillDetRow["ItSubId"], myBillmastRow["Dt"], myBillDetRow["RatePer"]);
                decimal decRate = myBillDetRow["Rate"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Rate"].ToString());
                if (decRate < decMinRate)
                {
                    isValid = false;
                }
            }
            return (isValid);
        }
        /// <summary>
        /// A line with a non-zero TaxRate needs a BillTerm row of type #ALLMAONITEMVATRATE with the
        /// same Percentage; for example TaxRate 5 needs a term with Percentage = 5. A zero or null
        /// TaxRate passes without a check.
        /// </summary>
        private bool validateVat(DataTable dtbBillTerm, DataRow myBillDetRow, Common.ErrorData errorData)
        {
            bool isValid = true;
            decimal decBillVatRate = myBillDetRow["TaxRate"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["TaxRate"].ToString());
            if (decBillVatRate != 0)
            {
                string strCondi = "TermTypeId='#ALLMAONITEMVATRATE' AND Percentage = " + decBillVatRate;
                DataRow[] billTermVatRateRow = dtbBillTerm.Select(strCondi);
                if (billTermVatRateRow.Length <= 0)
                {
                    isValid = isValid &  (BusinessHelper.logerror("#CMTAXRATEINVALID", errorData));
                }   
            }            
            return (isValid);
        }
        /// <summary>
        /// Counts BillDet rows with the same ItmastId whose flag is 0 or null. More than one logs a
        /// duplicate error that names the item.
        /// </summary>
        private bool validateCountItmastId(DataTable dtbBillDet, DataRow myBillDetRow, Common.ErrorData errorData)
        {
            bool isValid = true;
            string strCondi = "(Flag = 0 or Flag IS NULL)";
            strCondi = strCondi + " AND ItmastId ='" + myBillDetRow["ItmastId"] + "'";
            Object objValue = dtbBillDet.Compute("Count(ItmastId)", strCondi);
            int itmastIdCount = objValue == null ? 0 : int.Parse(objValue.ToString());
            if (itmastIdCount > 1)
            {
                ItMast itMast = new ItMast();
                string strItName = itMast.getItNameByItmastId(myBillDetRow["ItmastId"].ToString());
                isValid = isValid &  (BusinessHelper.logerror(string.Empty, "Item : " + strItName + " Found Duplicate ", errorData));
            }
            return (isValid);
        }
        /// <summary>
        /// Sums ItRefDet quantities for this line's BillDetId and ItmastId, where flag is 0 or
        /// null, and compares absolute values on the dimension chosen by StockCount: empty or "P"
        /// uses Qty, "T" uses TQty and "M" uses MQty. For example line Qty -10 against references 4
        /// and 6 passes. Other StockCount values always pass.
        /// </summary>
        private bool validateBillToBill(DataTable dtbItRefDet, DataRow myBillDetRow, string strStockCount)
        {
            bool isValid = true;
            string strCondi = "BillDetId ='" + myBillDetRow["BillDetId"] + "'";
            strCondi = strCondi + " AND ItmastId='" + myBillDetRow["ItmastId"] + "' and (flag=0 or flag is null)";
            decimal qty = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
            decimal mQty = myBillDetRow["MQty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["MQty"].ToString());
            decimal tQty = myBillDetRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());

            object objTotQty = dtbItRefDet.Compute("Sum(Qty)", strCondi);
            object objTotMqty = dtbItRefDet.Compute("Sum(MQty)", strCondi);
            object objTotTqty = dtbItRefDet.Compute("Sum(TQty)", strCondi);
            decimal decTotQty = objTotQty == System.DBNull.Value ? 0 : decimal.Parse(objTotQty.ToString());
            decimal decTotMqty = objTotMqty == System.DBNull.Value ? 0 : decimal.Parse(objTotMqty.ToString());
            decimal decTotTqty = objTotTqty == System.DBNull.Value ? 0 : decimal.Parse(objTotTqty.ToString());
            if (strStockCount == string.Empty || strStockCount.Trim().ToUpper() == "P")
            {
                if (Math.Abs(qty) != Math.Abs(decTotQty))
                {
                    isValid = false;
                }
            }
            else if (strStockCount.Trim().ToUpper() == "T")
            {
                if (Math.Abs(tQty) != Math.Abs(decTotTqty))
                {
                    isValid = false;
                }
            }
            else if (strStockCount.Trim().ToUpper() == "M")
            {
                if (Math.Abs(mQty) != Math.Abs(decTotMqty))
                {
                    isValid = false;
                }
            }
            // Matching rows are marked FlagValid even when the quantities differ, so validate's
            // pruning keeps them.
            DataRow[] itRefDetRow = dtbItRefDet.Select(strCondi);
            foreach (DataRow myRow in itRefDetRow)
            {
                myRow.BeginEdit();
                myRow["FlagValid"] = 1;
                myRow.EndEdit();
            }
            return (isValid);
        }
        /// <summary>
        /// The line value is Cost, plus Discount when the bill type's IsDiscount is "1"; for
        /// example Cost 90 and Discount 10 give 100, whose absolute value must equal the sum of the
        /// matching ItRefDet Amounts. Rows are marked only when the amounts agree, so on a mismatch
        /// the "#T" rows are pruned.
        /// </summary>
        private bool validateBillToBillAmount(DataTable dtbItRefDet, DataRow myBillDetRow, DataRow billFeatureRow)
        {
            bool isValid = true;
            string strCondi = "BillDetId ='" + myBillDetRow["BillDetId"] + "'";
            strCondi = strCondi + " AND ItmastId='" + myBillDetRow["ItmastId"] + "' and ( flag = 0 or flag is null) ";
            decimal decAmount = myBillDetRow["Cost"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Cost"].ToString());
            if (billFeatureRow["IsDiscount"].ToString() == "1")
            {
                decAmount = decAmount + (myBillDetRow["Discount"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Discount"].ToString()));
            }
            object objTotAmt = dtbItRefDet.Compute("Sum(Amount)", strCondi);
            decimal decTotAmt = objTotAmt == System.DBNull.Value ? 0 : decimal.Parse(objTotAmt.ToString());
            if (Math.Abs(decAmount) != Math.Abs(decTotAmt))
            {
                isValid = false;
            }
            if (isValid)
            {
                DataRow[] itRefDetRow = dtbItRefDet.Select(strCondi);
                foreach (DataRow myRow in itRefDetRow)
                {
                    myRow.BeginEdit();
                    myRow["FlagValid"] = 1;
                    myRow.EndEdit();
                }  
            }
            return (isValid);
        }
        /// <summary>
        /// All three dimensions must match the GoodsTrack sums for this line by absolute value.
        /// Matching rows are marked whether or not they agree.
        /// </summary>
        private bool validateDcGrn(DataTable dtbGoodsTrack, DataRow myBillDetRow, DataRow myBillMastRow)
        {
            bool isValid = true;
            string strCondi = "BillDetId ='" + myBillDetRow["BillDetId"] + "'";
            strCondi = strCondi + " AND ItmastId='" + myBillDetRow["ItmastId"] + "'";
            decimal decQty = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
            decimal decMqty = myBillDetRow["Mqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Mqty"].ToString());
            decimal decTqty = myBillDetRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());
            object objTotQty = dtbGoodsTrack.Compute("Sum(Qty)", strCondi);
            object objTotMqty = dtbGoodsTrack.Compute("Sum(MQty)", strCondi);
            object objTotTqty = dtbGoodsTrack.Compute("Sum(TQty)", strCondi);
            decimal decTotQty = objTotQty == System.DBNull.Value ? 0 : decimal.Parse(objTotQty.ToString());
            decimal decTotMqty = objTotMqty == System.DBNull.Value ? 0 : decimal.Parse(objTotMqty.ToString());
            decimal decTotTqty = objTotTqty == System.DBNull.Value ? 0 : decimal.Parse(objTotTqty.ToString());
            if (Math.Abs(decQty) != Math.Abs(decTotQty))
            {
                isValid = false;
            }
            if (Math.Abs(decMqty) != Math.Abs(decTotMqty))
            {
                isValid = false;
            }
            if (Math.Abs(decTqty) != Math.Abs(decTotTqty))
            {
                isValid = false;
            }
            DataRow[] goodsTrackRow = dtbGoodsTrack.Select(strCondi);
            if (goodsTrackRow.Length > 0)
            {
                foreach (DataRow goodsTrackRow0 in goodsTrackRow)
                {
                    goodsTrackRow0.BeginEdit();
                    goodsTrackRow0["FlagValid"] = 1;
                    goodsTrackRow0.EndEdit();
                }
            }
            return (isValid);
        }
        /// <summary>
        /// All three dimensions must match the OrdTrackDet sums for this line. Rows are marked only
        /// when all agree, so on a mismatch they are pruned with flag 0 or null.
        /// </summary>
        private bool validateSPorder(DataTable dtbOrdTrackDet, DataRow myBillDetRow)
        {
            bool isValid = true;
            string strCondi = "BillDetId ='" + myBillDetRow["BillDetId"] + "'";
            strCondi = strCondi + " AND ItmastId='" + myBillDetRow["ItmastId"] + "'";
            decimal decQty = myBillDetRow["Qty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
            decimal decMqty = myBillDetRow["Mqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Mqty"].ToString());
            decimal decTqty = myBillDetRow["Tqty"] == DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());
            object objTotQty = dtbOrdTrackDet.Compute("Sum(Qty)", strCondi);
            object objTotMqty = dtbOrdTrackDet.Compute("Sum(MQty)", strCondi);
            object objTotTqty = dtbOrdTrackDet.Compute("Sum(TQty)", strCondi);
            decimal decTotQty = objTotQty == System.DBNull.Value ? 0 : decimal.Parse(objTotQty.ToString());
            decimal decTotMqty = objTotMqty == System.DBNull.Value ? 0 : decimal.Parse(objTotMqty.ToString());
            decimal decTotTqty = objTotTqty == System.DBNull.Value ? 0 : decimal.Parse(objTotTqty.ToString());
            if (Math.Abs(decQty) != Math.Abs(decTotQty))
            {
                isValid = false;
            }
            if (Math.Abs(decMqty) != Math.Abs(decTotMqty))
            {
                isValid = false;
            }
            if (Math.Abs(decTqty) != Math.Abs(decTotTqty))
            {
                isValid = false;
            }
            if (isValid)
            {
                DataRow[] ordTranRow = dtbOrdTrackDet.Select(strCondi);
                if (ordTranRow.Length > 0)
                {
                    foreach (DataRow ordTranRow0 in ordTranRow)
                    {
                        ordTranRow0.BeginEdit();
                        ordTranRow0["Flagvalid"] = 1;
                        ordTranRow0.EndEdit();
                    }
                }
            }
            return (isValid);
        }
        /// <summary>
        /// On a new bill, live masters whose R is not "5", that have no ItRefDet left and are in
        /// the Added state, are removed. The index steps back because Delete on an Added row
        /// removes it from the collection. On an edit, no master is removed here.
        /// </summary>
        private bool validateItRefMast(DataTable dtbItRefMast, DataTable dtbItRefDet, DataTable dtbBillDet, Common.ErrorData errorData, EntryEnum entry)
        {
            bool isValid = true;
            DataRow myItRefMastRow;
            if (entry == EntryEnum.New)
            {
                for (int myRow = 0; myRow < dtbItRefMast.Rows.Count; myRow++)
                {
                    myItRefMastRow = dtbItRefMast.Rows[myRow];
                    if (myItRefMastRow.RowState != DataRowState.Deleted && myItRefMastRow["R"].ToString() != "5" )
                    {
                        DataRow[] myItRefDetRow = dtbItRefDet.Select("ItRefMastId='" + myItRefMastRow["ItRefMastId"].ToString() + "'");
                        if (myItRefDetRow.Length <= 0)
                        {
                            if (myItRefMastRow.RowState == DataRowState.Added)
                            {
                                myItRefMastRow.Delete();
                                myRow = myRow - 1;
                            }
                        }
                    }
                }
            }
            StockBook stockBook = new StockBook();
            string strCondi = null;
            // For "#FREE" lines, each referenced master found by primary key must carry the same
            // StockBookId. The first mismatch for a line sets flagError, logs once and stops
            // checking that line.
            foreach (DataRow myBillDetRow in dtbBillDet.Rows)
            {
                if (myBillDetRow.RowState != DataRowState.Deleted && myBillDetRow["StockBookId"] != DBNull.Value && myBillDetRow["StockBookId"].ToString() == "#FREE")
                {
                    strCondi = "BillDetId='" + myBillDetRow["BillDetId"].ToString() + "'";
                    DataRow[] myItRefDetRow = dtbItRefDet.Select(strCondi);
                    foreach (DataRow myRow in myItRefDetRow)
                    {
                        myItRefMastRow = dtbItRefMast.Rows.Find(myRow["ItRefMastId"]);
                        if (myItRefMastRow != null)
                        {
                            if (myItRefMastRow["StockBookId"].ToString().Trim() != myBillDetRow["StockBookId"].ToString().Trim())
                            {
                                myBillDetRow["flagError"] = 1;
                                isValid = isValid & (BusinessHelper.logerror(string.Empty, "StockBook Reference is invalid", errorData));
                                break;
                            }
                        }
                    }//each itRefdetrow
                }
            }
            return (isValid);
        }
        /// <summary>
        /// Each live GoodsTrack row whose R is not "5" must carry the header's AcmastId and
        /// AcSubId; the boxed values are compared with Equals, so two DBNull values count as equal.
        /// Each mismatching row logs one error.
        /// </summary>
        private bool valdategoodstrack(DataTable dtbGoodsTrack, DataRow myBillmastRow, Common.ErrorData errorData)
        {
            bool isValid = true;
            foreach (DataRow myDataRow in dtbGoodsTrack.Rows)
            {
                if (myDataRow.RowState != DataRowState.Deleted && myDataRow["R"].ToString() != "5")
                {
                    if (myDataRow["AcmastId"].Equals(myBillmastRow["AcmastId"]) && myDataRow["AcSubId"].Equals(myBillmastRow["AcSubId"]))
                    {
                        isValid = true;
                    }
                    else
                    {
                        isValid = isValid & (BusinessHelper.logerror(string.Empty, "Party Ref. is Invalid", errorData));
                    }
                }
            }
            return (isValid);
        }
        /// <summary>
        /// Adds an Int32 column with default 0, so every existing row reads 0 until a check marks
        /// it. The Contains check ignores case, so "FlagValid" finds the "Flagvalid" column.
        /// </summary>
        public void createFlagValidColumn(DataTable dtb)
        {
            if (!dtb.Columns.Contains("FlagValid"))
            {
                DataColumn newcol = new DataColumn();
                newcol.DataType = System.Type.GetType("System.Int32");
                newcol.ColumnName = "Flagvalid";
                newcol.DefaultValue = 0;
                dtb.Columns.Add(newcol);
            }
        }
        /// <summary>
        /// The column is removed only when CanRemove allows it; otherwise it stays in place.
        /// </summary>
        public void removeFlagValidColumn(DataTable dtb)
        {
            DataColumnCollection Cols = dtb.Columns;
            if (Cols.Contains("FlagValid") && Cols.CanRemove(Cols["FlagValid"]))
            {
                Cols.Remove("FlagValid");
            }
        }
        /// <summary>
        /// Deletes rows not marked 1 whose flag is 0 or null. Rows with any other flag are kept
        /// whether or not they were marked.
        /// </summary>
        public void deleteInvalidRows(DataTable dtb)
        {
            DataRow[] myDataRowArr;
            myDataRowArr = dtb.Select("Flagvalid <> '1' AND (flag=0 OR flag is null)");
            if (myDataRowArr.Length > 0)
            {
                foreach (DataRow myDataRow in myDataRowArr)
                {
                    myDataRow.Delete();
                }
            }
        }
      
        /// <summary>
        /// Locks through TranDB under the caller's transaction before any check. #123, #124, #53
        /// and #54 return true right after the lock. #28 runs only the stock check, and only when
        /// bill-to-bill is on.
        /// </summary>
        public virtual bool tranValidate(DataSet ds, Common.ErrorData errorData,IDbTransaction tran, DataBase dataBase,EntryEnum entry)
        {
            bool isValid = true;
                DataAccess.TranDB.LockTran(dataBase, tran);
                if
                ((ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#123") || (ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#124") || (ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#53") || (ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#54"))
                {
                    return (isValid);
                }
                if (ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#28")
                {
                    if (stockBilltoBill == 1)
                    {
                        string strLocID = ds.Tables["Billmast"].Rows[0]["LocId"].ToString();
                        isValid = stockTranValidate(ds, errorData, tran, dataBase,entry,strLocID);
                    }
                    return (isValid);
                }               
                decimal decPurchQty = 0;
                decimal decMpurchQty = 0;
                decimal decTpurchQty = 0;
                decimal decSalesQty =0;
                decimal decMsalesQty = 0;
                decimal decTsalesQty = 0;
                decimal decBalQty = 0;
                decimal decBalMqty = 0;
                decimal decBalTqty = 0;
                decimal decPendingQty = 0;
                decimal decPendingMqty = 0;
                decimal decPendingTqty = 0;
                if (deliveryNOTEGRNTRACKINGSYSTEM == 1)
                {
                    string strCondiString;
                    DataRow[] curRow;
                    decimal totSales = 0;
                    decimal totMsales = 0;
                    decimal totTsales = 0;
                    decimal totPurchase = 0;
                    decimal totMpurch = 0;
                    decimal totTpurch = 0;
                    string strCondi;
                    string stockCount = string.Empty;
                    ItMast item = new ItMast();
                    // The server filter selects pending goods-track balances that are non-zero in
                    // any dimension, for the same party, sub-account, location and section.
                    // escapeQuote doubles any quote in those values.
                    strCondiString = "(goodsTrackCurSum.BalQty <> 0 or goodsTrackCurSum.BalMqty <> 0 or goodsTrackCurSum.BalTQty <> 0)";
                    strCondiString = strCondiString + " AND goodsTrackCurSum.AcmastId ='" + escapeQuote(ds.Tables["BillMast"].Rows[0]["AcmastId"].ToString()) + "'";
                    strCondiString = strCondiString + " AND goodsTrackCurSum.AcSubId ='" + escapeQuote(ds.Tables["BillMast"].Rows[0]["AcSubId"].ToString()) + "'";
                    strCondiString = strCondiString + " AND goodsTrackCurSum.LocId ='" + escapeQuote(ds.Tables["Billmast"].Rows[0]["LocId"].ToString()) + "'";
                    strCondiString = strCondiString + " AND goodsTrackCurSum.SecId ='" + escapeQuote(ds.Tables["Billmast"].Rows[0]["SecId"].ToString()) + "'";
                    string strBilltype = ds.Tables["Billmast"].Rows[0]["VcTypeId"].ToString();
                    // Each listed bill type limits the search to one source type code; other types
                    // add no type condition.
                    switch (strBilltype)
                    {
                        case "#3":
                            strCondiString = strCondiString + " AND goodsTrackCurSum.VcTypeId='#12' ";
                            break;
                        case "#4":
                            strCondiString = strCondiString + " AND goodsTrackCurSum.VcTypeId='#11'";
                            break;
                        case "#41":
                            strCondiString = strCondiString + " AND goodsTrackCurSum.VcTypeId='#18'";
                            break;
                        case "#53":
                            strCondiString = strCondiString + " AND goodsTrackCurSum.VcTypeId='#50'";
                            break;
                        case "#42":
                            strCondiString = strCondiString + " AND goodsTrackCurSum.VcTypeId = '#126'";
                            break;
                    }

                    GoodsTrack goodsTrack = new GoodsTrack();
                    DataSet goodsTrackCurDS = goodsTrack.getByCondi(strCondiString);
                    DataTable oldItrefTable=null;
                    // For an edit, the copy with changes rejected holds GoodsTrack as it was
                    // saved. Those saved quantities are already part of the server balance and are
                    // subtracted below.
                    if (entry != EntryEnum.New)
                    {
                        DataSet oldItrefDS = ds.Copy();
                        oldItrefDS.RejectChanges();
                        oldItrefTable = oldItrefDS.Tables["GoodsTrack"];
                    }
                    DataSetHelper dsHelper = new DataSetHelper();
                    // Groups GoodsTrack by ItRefBaseId and ItSubId and sums the fulfil and goods
                    // quantities. Only groups with RefType 2 and R 0 or null are checked.
                    DataTable itrefSummary = dsHelper.SelectGroupByInto("ItrefSummary", ds.Tables["GoodsTrack"], "ItMastId,ItRefMastId,ItRefBaseId,StockCount,sum(FulfillQty) Fqty ,sum(GoodsQty) Gqty,sum(MFulfillQty) Mfqty, sum(MGoodsQty) Mgqty ,sum(tfulfillqty) Tfqty, sum(tgoodsqty) Tgqty,UnitId,ItSubId,RefType,R", "1=1", "ItRefBaseId,ItSubId");
                    DataRow[] itrefSummaryRow = itrefSummary.Select("RefType=2 AND (R = 0 OR R IS NULL)");
                    decPendingQty = 0;
                    decPendingMqty = 0;
                    decPendingTqty = 0;
                    foreach (DataRow itrefSummaryRow0 in itrefSummaryRow)
                    {
                        stockCount = itrefSummaryRow0["StockCount"] == System.DBNull.Value || itrefSummaryRow0["StockCount"] == null ? string.Empty : itrefSummaryRow0["StockCount"].ToString();

                        decimal decFqty = itrefSummaryRow0["Fqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Fqty"].ToString());
                        decimal decMfqty = itrefSummaryRow0["Mfqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Mfqty"].ToString());
                        decimal decTfqty = itrefSummaryRow0["Tfqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Tfqty"].ToString());
                        decimal decGqty = itrefSummaryRow0["Gqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Gqty"].ToString());
                        decimal decMgqty = itrefSummaryRow0["Mgqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Mgqty"].ToString());
                        decimal decTgqty = itrefSummaryRow0["Tgqty"] == System.DBNull.Value ? 0 : decimal.Parse(itrefSummaryRow0["Tgqty"].ToString());                        
                        // setdataToGoodsTrack fills either the fulfil or the goods column, so
                        // pending becomes +Qty or −Qty for the bill.
                        decPendingQty = decFqty - decGqty;
                        decPendingMqty = decMfqty - decMgqty;
                        decPendingTqty = decTfqty - decTgqty;
                        totSales = 0;
                        totMsales = 0;
                        totTsales = 0;
                        if (oldItrefTable != null && oldItrefTable.Rows.Count != 0)
                        {
                            strCondi = "ItRefBaseId ='" + itrefSummaryRow0["ItRefBaseId"].ToString() + "'";
                            curRow = oldItrefTable.Select(strCondi);
                            if (curRow.Length > 0)
                            {
                                totSales = 0;
                                totMsales = 0;
                                totTsales = 0;
                                totPurchase = 0;
                                totMpurch = 0;
                                totTpurch = 0;
                                foreach (DataRow curRow0 in curRow)
                                {
                                    totSales = totSales + (curRow0["Qty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["Qty"].ToString()));
                                    totMsales = totMsales + (curRow0["MQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["MQty"].ToString()));
                                    totTsales = totTsales + (curRow0["Tqty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["Tqty"].ToString()));
                                }
                            }
                        }                        
                        // For example, a new bill fulfilling 8 with no saved rows gives a balance
                        // of 8. An edit that still fulfils the saved 8 gives 0 and is not checked.
                        decBalQty = decPendingQty - totSales;
                        decBalMqty = decPendingMqty - totMsales;
                        decBalTqty = decPendingTqty - totTsales;
                        if (decBalQty > 0 || decBalMqty > 0 || decBalTqty > 0)
                        {
                            strCondi = "ItRefBaseId ='" + itrefSummaryRow0["ItRefBaseId"].ToString() + "'";
                            if (itrefSummaryRow0["ItSubId"] != DBNull.Value && itrefSummaryRow0["ItSubId"] != null && itrefSummaryRow0["ItSubId"].ToString() != null && itrefSummaryRow0["ItSubId"].ToString() != string.Empty && itrefSummaryRow0["ItSubId"].ToString() != null)
                            {
                                strCondi = strCondi + " AND ItSubId ='" + itrefSummaryRow0["ItSubId"].ToString() + "'";
                            }
                            // Sums the server balance for the same base, and for the same ItSubId
                            // when one is set. If no server row matches, the pending value
                            // computed above is used instead.
                            curRow = goodsTrackCurDS.Tables[0].Select(strCondi);
                            if (curRow.Length > 0)
                            {
                                decPendingQty = 0;
                                decPendingMqty = 0;
                                decPendingTqty = 0;
                                foreach (DataRow curRow0 in curRow)
                                {
                                    decPendingQty = decPendingQty + (curRow0["BalQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["BalQty"].ToString()));
                                    decPendingMqty = decPendingMqty + (curRow0["BalMqty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["BalMqty"].ToString()));
                                    decPendingTqty = decPendingTqty + (curRow0["BalTqty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["BalTqty"].ToString()));
                                }
                            }
                            // Compares the dimension chosen by StockCount ("M", "T" or the default
                            // Qty). For example a balance of 8 against 5 available fails, and the
                            // loop stops at the first failure.
                            switch (stockCount)
                            {
                                case "M":
                                    if (decBalMqty > decPendingMqty)
                                    {
                                        isValid = (BusinessHelper.logerror(string.Empty, "Pending MQty & entered MQty is not equal", errorData));
                                    }
                                    break;
                                case "T":
                                    if (decBalTqty > decPendingTqty)
                                    {
                                        isValid = (BusinessHelper.logerror(string.Empty, "Pending TQty & entered TQty is not equal", errorData));
                                    }
                                    break;
                                default:
                                    if (decBalQty > decPendingQty)
                                    {
                                        isValid = (BusinessHelper.logerror(string.Empty, "Pending Qty & entered Qty is not equal", errorData));
                                    }
                                    break;
                            }
                            if (!isValid)
                            {
                                break;
                            }
                        }
                    }//each itrefsummaryRow												
                }
                    // The stock check runs after the delivery check whenever bill-to-bill is on,
                    // except for #17 and #18. Its result becomes the return value.
                    if (stockBilltoBill == 1)
                    {
                        string strLocID = ds.Tables["Billmast"].Rows[0]["LocId"].ToString();
                        if (ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#17" || ds.Tables["BillMast"].Rows[0]["VcTypeId"].ToString() == "#18")
                        {
                            return (isValid);
                        }
                        isValid = (stockTranValidate(ds, errorData, tran, dataBase,entry,strLocID));
                    }                
                return (isValid);
        }        
        /// <summary>
        /// itRefMastIdList is a comma-separated list of quoted ids, as built by validateDel.
        /// </summary>
        public DataSet getEntryRefIdListByItRefmastIdList(string  itRefMastIdList)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return (tradeDB.getEntryRefIdListByItRefmastIdList(itRefMastIdList));
            
        }
        #endregion

        #region "GetData functions"      

        public int getReccountByItRefMastId(string strItRefMastIdList)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getReccountByItRefMastId(strItRefMastIdList));
        }
        #endregion
        /// <summary>
        /// Fails at once when the bill's account reference has more than one detail row. The next
        /// loop builds a quoted id list, such as 'a','b', from the live ItRefMast rows.
        /// </summary>
        public virtual bool validateDel(Common.TradeDS trds, Common.ErrorData errorData)
        {
            bool isValid = true;
            string acRefMastId = trds.Tables["AcRefmast"].Rows[0]["AcRefMastId"].ToString();
            DataSet acRefDetDS;
            if (acRefMastId != string.Empty && acRefMastId != null)
            {
                acRefDetDS = getAcRefDetListByAcRefMastId(acRefMastId);
                if (acRefDetDS.Tables[0].Rows.Count > 1)
                {
                    isValid = false;
                    return (false);
                }
            }
            DataRow myItRefMastRow;
            string strItRefMastIdList = string.Empty;
            for (int myItRefMastRow2 = 0; myItRefMastRow2 < trds.Tables["ItRefMast"].Rows.Count; myItRefMastRow2++)
            {
                myItRefMastRow = trds.Tables["ItRefMast"].Rows[myItRefMastRow2];
                if (myItRefMastRow.RowState != DataRowState.Deleted)
                {
                    if (myItRefMastRow2 == 0)
                    {
                        strItRefMastIdList = "'" + myItRefMastRow["ItRefMastId"].ToString() + "'";
                    }
                    else
                    {
                        strItRefMastIdList = strItRefMastIdList + ",'" + myItRefMastRow["ItRefMastId"].ToString() + "'";
                    }
                }
            }
            // When the database holds references for these masters, their count must equal the
            // ItRefDet row count. Otherwise each live ItRefDet id must appear among them; the
            // first missing id fails.
            if (strItRefMastIdList != string.Empty)
            {
                int itRefDet =(trds != null ? trds.Tables["ItRefDet"].Rows.Count : 0);
                DataSet entryRefDS = getEntryRefIdListByItRefmastIdList(strItRefMastIdList);
                int rowCount = entryRefDS != null ? entryRefDS.Tables[0].Rows.Count : 0;
                if (rowCount != 0)
                {
                    if (itRefDet != rowCount)
                    {
                        isValid = false;
                    }
                    else
                    {
                        DataRow[] entryRefArr;
                        string strCondi;
                        foreach (DataRow myRow in trds.Tables["ItRefDet"].Rows)
                        {
                            if (myRow.RowState != DataRowState.Deleted)
                            {
                                strCondi = "ItRefDetId ='" + myRow["ItRefDetId"] + "'";
                                entryRefArr = entryRefDS.Tables[0].Select(strCondi);
                                if (entryRefArr.Length <= 0)
                                {
                                    isValid = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return (isValid);
        }
        #region "GetData functions"
        /// <summary>
        /// Fills the caller's dataset with the saved bill through TradeDB.
        /// </summary>
        public void fillByID(Common.TradeDS ds, string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            tradeDB.fillByID(ds, billmastID);
        }
        public DataSet getentityproperty(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getentityproperty(billmastID));
        }
        public DataSet getTradeListByCondi(string dCondi)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getTradeListByCondi(dCondi));
        }
        public DataSet getItemnNoValueListByBillmastId(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getItemnNoValueListByBillmastId(billmastID));
        }
        public DataSet getUnitListByBillmastId(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getUnitListByBillmastId(billmastID));
        }
        public DataSet getAcRefDetListByAcRefMastId(string acRefMastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getAcRefDetListByAcRefMastId(acRefMastID));
        }
        public DataSet getBillOrderNoByBillmastID(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getBillOrderNoByBillmastID(billmastID));
        }
        public DataSet getBillGRNDNNoByBillmastID(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getBillGRNDNNoByBillmastID(billmastID));
        }

        public DataSet getBillDetailByID(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getBillDetailByID(billmastID));
        }
        public DataSet getBatchNoListByBillmastId(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getBatchNoListByBillmastId(billmastID));
        }
        public DataSet getAcSubNoListByBillmstId(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getSubNoValuelistByBillmastId(billmastID));
        }
        public DataSet getBillDetListByBillmastID(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getBillDetListByBillmastID(billmastID));
        }
        /// <summary>
        /// Reads the saved bill date with no transaction. validateBillmast uses it to block
        /// back-dating on an edit.
        /// </summary>
        public DateTime getBillDt(string billmastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getVchDt(billmastID, null));
        }
        public string getByBillNo(string billNo)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getByBillNo(billNo));
        }
        public DataSet getByBillMastID(string billMastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return (tradeDB.getBillMastByBillMastID(billMastID));
        }
        /// <summary>
        /// VcTypeSubId and AcmastId are always part of the filter. Head, sub-account and item are
        /// added only when they are non-empty, and every value is quote-escaped.
        /// </summary>
        public DataSet showHistory(string vcsubtype, string acmastID, string acheadID, string acsubID, string itmastID)
        {
            string strCondi = "Billmast.VcTypeSubId ='" + escapeQuote(vcsubtype) + "' AND Billmast.AcmastId ='" + escapeQuote(acmastID) + "'";
            if (acheadID != null && acheadID != string.Empty)
            {
                strCondi = strCondi + " AND Billmast.AcHeadId = '" + escapeQuote(acheadID) + "'";
            }
            if (acsubID != null && acsubID != string.Empty)
            {
                strCondi = strCondi + " AND Billmast.AcSubId ='" + escapeQuote(acsubID) + "'";
            }
            if (itmastID != null && itmastID != string.Empty)
            {
                strCondi = strCondi + " AND Billdet.ItmastId ='" + escapeQuote(itmastID) + "'";
            }
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.showHistory(strCondi));
        }
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted filter literal; for example
        /// it's becomes it''s. Null stays null.
        /// </summary>
        private static string escapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Fills one dataset twice, once for type #3 and once for #4. condi is used exactly as
        /// given.
        /// </summary>
        public DataSet getLastTran(string condi)
        {
            DataSet ds = new DataSet();
            string strCondition = condi + " AND Billmast.VcTypeId = '#3'";
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            tradeDB.fillLastTran(ds,strCondition);
            strCondition = condi + " AND Billmast.VcTypeId = '#4'";
            tradeDB.fillLastTran(ds,strCondition);
            return (ds);
        }
        public string getMid(string billMastID)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return(tradeDB.getMid(billMastID));
        }
        public DataSet getTradeTranList(string fromDate, string toDate, string strLocID, string strSecID, string condiString ,string orderString)
        {
            DataAccess.TradeDB tradeDB = new DataAccess.TradeDB();
            return (tradeDB.getTradeTranList(fromDate, toDate, strLocID, strSecID, condiString, orderString));
        }

        /// <summary>
        /// Blocks a save that would drive stock for any item, rack and base negative. Current
        /// ItRefDet rows with R null or 0 are grouped by ItRefBaseId and RackId, with sales and
        /// purchase totals for each dimension. The rejected-changes copy supplies the saved
        /// quantities on an edit.
        /// </summary>
        public virtual bool stockTranValidate(DataSet ds, Common.ErrorData errorData, IDbTransaction tran, DataBase dataBase, EntryEnum entry, string strLocID)
        {
            bool isValid = true;
            string itName;
            string stockCount;
            string strCondi;
            DataRow[] curRow;
            DataSet myItemDS;
            DataTable pendingTable;
            decimal decSQty, decMSqty, decTSqty, decPQty, decMPqty, decTPqty;
            decimal decOldSalesQty, decOldMsalesQty, decOldTsalesQty;
            decimal decOldPurchQty, decOldMpurchQty, decOldTpurchQty;
            decimal decBalQty, decBalMqty, decBalTqty;
            decimal decPendingQty = 0;
            decimal decPendingMqty = 0;
            decimal decPendingTqty = 0;
            ItRef itRef = new ItRef();
            ItMast item = new ItMast();
            DataTable oldItrefTable = null;
            if (entry != EntryEnum.New)
            {
                DataSet oldItrefDS = ds.Copy();
                oldItrefDS.RejectChanges();
                oldItrefTable = oldItrefDS.Tables["ItrefDet"];
            }
            // The FlagValid column on the saved copy lets each saved row that matches a current
            // group be marked. Unmarked saved rows are lines removed since saving and are checked
            // in the second pass.
            if (oldItrefTable != null)
            {
                createFlagValidColumn(oldItrefTable);
            }
            DataSetHelper dsHelper = new DataSetHelper();
            DataTable itrefSummary = dsHelper.SelectGroupByInto("ItrefSummary", ds.Tables["ItRefDet"], "ItMastId,EntryRefId,ItRefBaseId,StockCount,RackId,sum(SalesQty) SQty,sum(PurchQty) PQty , sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType", "R IS NULL OR R = 0", "ItRefBaseId,RackId");
            foreach (DataRow myRow in itrefSummary.Rows)
            {
                itName = string.Empty;
                stockCount = myRow["StockCount"] == DBNull.Value || myRow["StockCount"] == null ? string.Empty : myRow["StockCount"].ToString().ToUpper();
                myItemDS = item.getByItMastID(myRow["ItmastId"].ToString());
                if (myItemDS != null && myItemDS.Tables[0].Rows.Count != 0)
                {
                    itName = myItemDS.Tables[0].Rows[0]["CitCode"] + "(" + myItemDS.Tables[0].Rows[0]["ItName"] + ")";
                }
                decSQty = myRow["SQty"] == DBNull.Value ? 0 : decimal.Parse(myRow["SQty"].ToString());
                decMSqty = myRow["MSqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["MSqty"].ToString());
                decTSqty = myRow["TSqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["TSqty"].ToString());
                decPQty = myRow["PQty"] == DBNull.Value ? 0 : decimal.Parse(myRow["PQty"].ToString());
                decMPqty = myRow["MPqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["MPqty"].ToString());
                decTPqty = myRow["TPqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["TPqty"].ToString());
                decOldPurchQty = 0;
                decOldMpurchQty = 0;
                decOldTpurchQty = 0;
                decOldSalesQty = 0;
                decOldMsalesQty = 0;
                decOldTsalesQty = 0;
                if (oldItrefTable != null && oldItrefTable.Rows.Count != 0)
                {
                    strCondi = "ItRefBaseId ='" + myRow["ItRefBaseId"].ToString() + "' AND rackid='" + myRow["rackid"].ToString() + "'";
                    curRow = oldItrefTable.Select(strCondi);
                    foreach (DataRow curRow0 in curRow)
                    {
                        curRow0["Flagvalid"] = 1;
                        decOldPurchQty += curRow0["PurchQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["PurchQty"].ToString());
                        decOldMpurchQty += curRow0["MPurchQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["MPurchQty"].ToString());
                        decOldTpurchQty += curRow0["TpurchQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["TpurchQty"].ToString());
                        decOldSalesQty += curRow0["SalesQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["SalesQty"].ToString());
                        decOldMsalesQty += curRow0["MSalesQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["MSalesQty"].ToString());
                        decOldTsalesQty += curRow0["TsalesQty"] == DBNull.Value ? 0 : decimal.Parse(curRow0["TsalesQty"].ToString());
                    }
                }
                // getPendingQty always returns one row, so the pending values are refreshed for
                // every group.
                pendingTable = getPendingQty(myRow["ItmastId"].ToString(), myRow["rackid"].ToString(), strLocID, myRow["ItRefBaseId"].ToString());
                if (pendingTable.Rows.Count > 0)
                {
                    decPendingQty = decimal.Parse(pendingTable.Rows[0]["PendingQty"].ToString());
                    decPendingMqty = decimal.Parse(pendingTable.Rows[0]["PendingMQty"].ToString());
                    decPendingTqty = decimal.Parse(pendingTable.Rows[0]["PendingTQty"].ToString());
                }
                // The balance is the extra outflow this save adds over the saved version. For
                // example saved sales 5 and new sales 8, with no purchases, give 3; if only 2 are
                // pending, the check fails.
                decBalQty = decSQty - decOldSalesQty - decPQty + decOldPurchQty;
                decBalMqty = decMSqty - decOldMsalesQty - decMPqty + decOldMpurchQty;
                decBalTqty = decTSqty - decOldTsalesQty - decTPqty + decOldTpurchQty;
                // For #120 the balances are computed but never compared.
                if (ds.Tables.Contains("Billmast") && ds.Tables["BillMast"].Rows[0]["VcTypeID"].ToString() != "#120")
                {
                    switch (stockCount)
                    {
                        case "M":
                            if (decBalMqty > decPendingMqty)
                            {
                                isValid = BusinessHelper.logerror(string.Empty, "Stock(M) for " + itName + " is moving to negetive is not allowed", errorData);
                            }
                            break;
                        case "T":
                            if (decBalTqty > decPendingTqty)
                            {
                                isValid = BusinessHelper.logerror(string.Empty, "Stock(T) for " + itName + " is moving to negetive is not allowed", errorData);
                            }
                            break;
                        default:
                            if (decBalQty > decPendingQty)
                            {
                                isValid = BusinessHelper.logerror(string.Empty, "Stock for " + itName + " is moving to negetive is not allowed", errorData);
                            }
                            break;
                    }
                }
                // Stops at the first failing group, so one error at most is logged by this pass.
                if (!isValid)
                {
                    break;
                }
            }

            // rows removed from the bill since it was saved
            if (oldItrefTable != null)
            {
                // Groups saved rows never matched above, meaning lines removed from the bill.
                // Removing a purchase takes stock out, so the balance is purchases minus sales;
                // for example a removed purchase of 10 with 6 pending fails.
                DataTable deletedSummary = dsHelper.SelectGroupByInto("OldItrefSummary", oldItrefTable, "ItMastId,EntryRefId,ItRefBaseId,StockCount,RackId,sum(SalesQty) SQty,sum(PurchQty) PQty , sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType", "Flagvalid<>1 AND (R IS NULL OR R = 0)", "ItRefBaseId,RackId");
                foreach (DataRow myRow in deletedSummary.Rows)
                {
                    itName = string.Empty;
                    stockCount = myRow["StockCount"] == DBNull.Value || myRow["StockCount"] == null ? string.Empty : myRow["StockCount"].ToString().ToUpper();
                    myItemDS = item.getByItMastID(myRow["ItmastId"].ToString());
                    if (myItemDS != null && myItemDS.Tables[0].Rows.Count != 0)
                    {
                        // When the group has no StockCount, the item master's StockCount decides
                        // the dimension.
                        if (stockCount.Trim() == string.Empty)
                        {
                            stockCount = myItemDS.Tables[0].Rows[0]["StockCount"] == DBNull.Value ? string.Empty : myItemDS.Tables[0].Rows[0]["StockCount"].ToString().ToUpper();
                        }
                        itName = myItemDS.Tables[0].Rows[0]["CitCode"] + "(" + myItemDS.Tables[0].Rows[0]["ItName"] + ")";
                    }
                    decSQty = myRow["SQty"] == DBNull.Value ? 0 : decimal.Parse(myRow["SQty"].ToString());
                    decMSqty = myRow["MSqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["MSqty"].ToString());
                    decTSqty = myRow["TSqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["TSqty"].ToString());
                    decPQty = myRow["PQty"] == DBNull.Value ? 0 : decimal.Parse(myRow["PQty"].ToString());
                    decMPqty = myRow["MPqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["MPqty"].ToString());
                    decTPqty = myRow["TPqty"] == DBNull.Value ? 0 : decimal.Parse(myRow["TPqty"].ToString());
                    pendingTable = getPendingQty(myRow["ItmastId"].ToString(), myRow["rackid"].ToString(), strLocID, myRow["ItRefBaseId"].ToString());
                    if (pendingTable.Rows.Count > 0)
                    {
                        decPendingQty = decimal.Parse(pendingTable.Rows[0]["PendingQty"].ToString());
                        decPendingMqty = decimal.Parse(pendingTable.Rows[0]["PendingMQty"].ToString());
                        decPendingTqty = decimal.Parse(pendingTable.Rows[0]["PendingTQty"].ToString());
                    }
                    decBalQty = decPQty - decSQty;
                    decBalMqty = decMPqty - decMSqty;
                    decBalTqty = decTPqty - decTSqty;
                    if (ds.Tables.Contains("Billmast") && ds.Tables["BillMast"].Rows[0]["VcTypeID"].ToString() != "#120")
                    {
                        switch (stockCount)
                        {
                            case "M":
                                if (decBalMqty > decPendingMqty)
                                {
                                    isValid = BusinessHelper.logerror(string.Empty, "Stock(M) for " + itName + " is moving to negetive is not allowed", errorData);
                                }
                                break;
                            case "T":
                                if (decBalTqty > decPendingTqty)
                                {
                                    isValid = BusinessHelper.logerror(string.Empty, "Stock(T) for " + itName + " is moving to negetive is not allowed", errorData);
                                }
                                break;
                            default:
                                if (decBalQty > decPendingQty)
                                {
                                    isValid = BusinessHelper.logerror(string.Empty, "Stock for " + itName + " is moving to negetive is not allowed", errorData);
                                }
                                break;
                        }
                    }
                    if (!isValid)
                    {
                        break;
                    }
                }
                // The helper column is dropped from the discarded copy.
                removeFlagValidColumn(oldItrefTable);
            }
            return (isValid);
        }
        /// <summary>
        /// Sums BalQty, BalMqty and BalTqty over the pending ItRef rows for this item and location
        /// that match the base and rack. It always returns exactly one row, holding zeros when
        /// nothing matches.
        /// </summary>
        private DataTable getPendingQty(string strItMastID, string strRackID, string strLocID, string strItRefBaseID)
        {
            DataTable pendingTable = new DataTable("PendingQty");
            pendingTable.Columns.Add("PendingQty", typeof(decimal));
            pendingTable.Columns.Add("PendingMQty", typeof(decimal));
            pendingTable.Columns.Add("PendingTQty", typeof(decimal));
            decimal decPendingQty = 0;
            decimal decPendingMqty = 0;
            decimal decPendingTqty = 0;
            ItRef itRef = new ItRef();
            DataSet pendingDS = itRef.getPendingItRefList(strItMastID, strLocID);
            string strCondi = "ItRefBaseId ='" + strItRefBaseID + "'";
            strCondi = strCondi + " AND RackId = '" + strRackID + "'";
            DataRow[] pendingRow = pendingDS.Tables[0].Select(strCondi);
            foreach (DataRow pendingRow0 in pendingRow)
            {
                decPendingQty += pendingRow0["BalQty"] == DBNull.Value ? 0 : decimal.Parse(pendingRow0["BalQty"].ToString());
                decPendingMqty += pendingRow0["BalMqty"] == DBNull.Value ? 0 : decimal.Parse(pendingRow0["BalMqty"].ToString());
                decPendingTqty += pendingRow0["BalTqty"] == DBNull.Value ? 0 : decimal.Parse(pendingRow0["BalTqty"].ToString());
            }
            DataRow pendingTableRow = pendingTable.NewRow();
            pendingTableRow["PendingQty"] = decPendingQty;
            pendingTableRow["PendingMQty"] = decPendingMqty;
            pendingTableRow["PendingTQty"] = decPendingTqty;
            pendingTable.Rows.Add(pendingTableRow);
            return pendingTable;
        }
        #endregion
    }
}
