/*
 * Looks up tax rates for an account and uses them to write tax rows into a transaction DataTable,
 * or to return tax amounts, or to copy GST totals onto voucher rows. getAcSTaxData is the single
 * rate source: it uses a tax group lookup when the account has no tax type, and the GST data from
 * InvBLHelper otherwise. autoFillServiceTax groups the caller's rows by account, asks
 * getAcSTaxData for each account, then finds or adds a tax row for each rate and sets it to base ×
 * rate / 100, rounded. getServiceTax computes the same amounts without touching any table.
 * setVoucherGSTDataFromDetTable sums the #CG, #SG and #IG detail rows through getSummeryDetTable
 * and writes each rate and total onto the matching row of the dataset's "Voucher" table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Schema;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Has no fields; each method builds the helper objects it needs, so an instance keeps no state
    /// between calls.
    /// </summary>
    public class ServiceTax
    {
        /// <summary>
        /// Returns null when the account has neither a tax type nor a tax group, so callers test
        /// for null and for an empty first table before they read rows.
        /// </summary>
        public DataSet getAcSTaxData(String acmastID, String wefdt, String locID, String tradetypeid, String statecode)
        {
            DataSet myDataSet = null;

            Account myAc = new Account();
            // A non-empty tax type selects the GST branch; a null or empty one falls back to the
            // tax group lookup.
            String itVatgrpors_taxtype = myAc.getTaxActID(acmastID);
            if (itVatgrpors_taxtype == null || itVatgrpors_taxtype == String.Empty)
            {
                DataAccess.ServiceTaxDB MyGrpDB = new ServiceTaxDB();
                String itVatGrpID = MyGrpDB.getItVatGrpID(acmastID);
                if (!String.IsNullOrEmpty(itVatGrpID))
                {
                    // Only the group branch normalises the date; the GST branch passes wefdt on as
                    // given.
                    wefdt = Common.Utility.CleanDate(wefdt);
                    myDataSet = MyGrpDB.getSTaxProperties(itVatGrpID, wefdt, locID);
                }
            }
            else
            {
                if (String.IsNullOrEmpty(statecode))
                {
                    // A null or empty state code is replaced by the fixed code "29" before the GST
                    // lookup, so that lookup always gets a state.
                    statecode = "29";
                }

                InvBLHelper invBLHelper = new InvBLHelper();
                myDataSet = invBLHelper.getGSTData(itVatgrpors_taxtype, tradetypeid, wefdt, statecode);
            }


            return myDataSet;
        }
        public DataSet getGSTOutPutAcmastIdList()
        {
            DataAccess.ServiceTaxDB MyGrpDB = new ServiceTaxDB();
            return MyGrpDB.getGSTOutPutAcmastIdList();
        }
        /// <summary>
        /// Reads config entry #CM815 and casts it to decimal; callers pass this value on as the
        /// roundTaxType argument of autoFillServiceTax.
        /// </summary>
        public decimal getRoundOffType()
        {
            ConfigMast myConf = new ConfigMast();
            return (decimal)myConf.getConfigNByID("#CM815");
        }
        /// <summary>
        /// Defaults drcrtype to 0, which selects the CR column and the output tax account.
        /// </summary>
        public void autoFillServiceTax(DataTable trTable, String vomastID, String dt, String locID, String myElementID, String tradeTypeId,
                                        String statecode, decimal roundTaxType)
        {
            autoFillServiceTax(trTable, vomastID, dt, locID, myElementID, tradeTypeId, statecode, roundTaxType, 0);
        }
        /// <summary>
        /// Defaults isManulaFed to false, so LOAN, DEPOSIT and SHARE tax rows are left with
        /// IsManualFed 0.
        /// </summary>
        public void autoFillServiceTax(DataTable trTable, String vomastID, String dt, String locID, String myElementID, String tradeTypeId,
                                        String statecode, decimal roundTaxType, int drcrtype)
        {
            autoFillServiceTax(trTable, vomastID, dt, locID, myElementID, tradeTypeId, statecode, roundTaxType, drcrtype, false);
        }
        /// <summary>
        /// Rewrites trTable in place: existing tax rows are updated, missing ones are appended, and
        /// the source rows keep their values except in the VOUCHER branch, which also writes
        /// CGST/SGST onto the source account's row.
        /// </summary>
        public void autoFillServiceTax(DataTable trTable, String vomastID, String dt, String locID, String myElementID, String tradeTypeId,
                                        String statecode, decimal roundTaxType, int drcrtype, bool isManulaFed)
        {
            // When service tax is disabled, trTable is left untouched.
            if (!Common.Settings.generalSetting.isServiceTaxEnabled)
            {
                return;
            }
            // Base filter: rows of this voucher with a positive Amount. VOUCHER and BILLTERM
            // replace it completely rather than extending it.
            String myfilter = "VomastId ='" + vomastID + "' AND Amount >0";
            String myGroupByCol = "AcmastId,AcHeadId,AcSubId,Billmastid";

            // drcrtype 1 selects the DR column and INPUTTAXACMASTID. Any other value, 0 included,
            // selects CR and OUTPUTTAXACMASTID.
            String mydrcrType = drcrtype == 1 ? "DR" : "CR";
            String taxActCol = drcrtype == 1 ? "INPUTTAXACMASTID" : "OUTPUTTAXACMASTID";
            // Each case limits which element rows count as taxable and adds the summed amount that
            // the loop reads as "Amount". An unlisted element ID leaves both the filter and the
            // grouping columns unchanged.
            switch (myElementID)
            {
                case "LOAN":
                    myfilter = myfilter + " AND ElementID IN('#OTHER-CH','#INT-PENAL')";
                    myGroupByCol = myGroupByCol + ",SUM(AMOUNT) AMOUNT";
                    break;
                case "SHARE":
                    // Excludes principal and the tax elements themselves, so tax is not charged on
                    // earlier tax rows.
                    myfilter = myfilter + " AND ElementID NOT IN('#PRINCIPLE','#STAX','#SG','#IG','#CG')";
                    myGroupByCol = myGroupByCol + ",SUM(AMOUNT) AMOUNT";
                    break;
                case "DEPOSIT":
                    myfilter = myfilter + " AND ElementID IN('#OTHER-CH','#COMISN')";
                    // DEPOSIT also sums CR, which the DEPOSIT case below reads to decide which
                    // side the tax goes on.
                    myGroupByCol = myGroupByCol + ",SUM(AMOUNT) AMOUNT,SUM(CR) CR";
                    break;
                case "RENT":
                    myfilter = myfilter + " AND Elementid ='#PRINCIPLE'";
                    myGroupByCol = myGroupByCol + ",SUM(AMOUNT) AMOUNT";
                    break;
                case "VOUCHER":
                    myGroupByCol = myGroupByCol + ",SUM(" + mydrcrType + ") AMOUNT";
                    // Only rows with no VATCLASSID and a positive DR or CR (per drcrtype) are
                    // taxable, which leaves out the tax lines this method writes.
                    myfilter = "VomastId ='" + vomastID + "' AND VATCLASSID IS NULL AND " + mydrcrType + "> 0";
                    break;
                case "BILLTERM":
                    // This filter does not mention vomastID, so every positive non-tax term row in
                    // trTable is grouped.
                    myfilter = "TermTypeID NOT IN('#STAX','#CG','#IG','#SG') AND AMOUNT > 0";
                    myGroupByCol = myGroupByCol + ",SUM(AMOUNT) AMOUNT";
                    break;
                default:

                    break;
            }

            Common.DataSetHelper MyDH = new DataSetHelper();
            // The R null-or-zero condition is added to every filter. Qualifying rows are grouped
            // into a new VoSummary table with one row per AcmastId, carrying the listed columns
            // and sums.
            DataTable ststaxtbl = MyDH.SelectGroupByInto("VoSummary", trTable, myGroupByCol, myfilter + " AND (R IS NULL OR R=0)", "AcmastId");

            foreach (DataRow stxrow in ststaxtbl.Rows)
            {
                // Deleted rows cannot be read, so they are skipped.
                if (stxrow.RowState == DataRowState.Deleted) continue;

                // Each grouped account gets its own rate lookup, so accounts with different tax
                // setups get different tax rows.
                DataSet stData = getAcSTaxData(stxrow["AcmastId"].ToString(), dt, locID, tradeTypeId, statecode);

                // An account with no rate data gets no tax row. Any tax row it already had is left
                // as it is.
                if (stData != null && stData.Tables[0].Rows.Count != 0)
                {
                    // myAmount is the group total, e.g. two charge rows of 600 and 400 give 1000.
                    decimal myAmount = decimal.Parse(stxrow["Amount"].ToString());
                    // If any rate row has VatParentId '#S', only the first rate row is used
                    // (single tax). Otherwise each rate row is applied separately in the loop
                    // further down.
                    if (stData.Tables[0].Columns.Contains("VatParentId") && stData.Tables[0].Select("VatParentId='#S'").Length > 0)
                    {
                        DataRow REXrow = stData.Tables[0].Rows[0];
                        // A first rate row with no output account or a zero rate produces no tax
                        // row for this account.
                        if (REXrow.IsNull("outputTaxAcmastid") || decimal.Parse(REXrow["TaxRate"].ToString()) == 0) continue;

                        // Looks for an existing tax row for this voucher and source account, so
                        // that repeated calls update that row instead of adding a duplicate.
                        String myfilterX = "VomastId ='" + vomastID + "'";
                        if (myElementID == "VOUCHER")
                        {
                            myfilterX += " AND AcmastId ='" + REXrow["outputTaxAcmastid"] + "' AND MandiMastid ='" + stxrow["AcmastId"] + "'";
                        }
                        else
                        {
                            myfilterX += " and Elementid ='#STAX' AND TAcmastId ='" + stxrow["AcmastId"] + "'";
                        }
                        // Only the first match is updated; any further matches keep their old
                        // values.
                        DataRow[] strows = trTable.Select(myfilterX);
                        DataRow strow;
                        if (strows.Length > 0)
                        {
                            strow = strows[0];
                        }
                        else
                        {
                            strow = trTable.NewRow();
                            // The key column is named from the table, e.g. table VoLoanDet needs a
                            // VoLoanDetId column, and its value comes from
                            // BusinessHelper.NewPrimaryID for that table name.
                            strow[trTable.TableName + "Id"] = BusinessHelper.NewPrimaryID(trTable.TableName);
                            trTable.Rows.Add(strow);
                        }

                        strow["BillMastId"] = stxrow["BillMastId"];
                        strow["VoMastId"] = vomastID;

                        strow["AcMastID"] = REXrow["outputTaxAcmastid"];
                        strow["AcHeadID"] = stxrow["AcHeadId"];
                        strow["AcSubID"] = stxrow["AcSubId"];
                        strow["Pt"] = 1;

                        if (myElementID == "VOUCHER")
                        {
                            // Example: base 1000 at rate 18 gives 180 before rounding by
                            // roundTaxType.
                            decimal sttamt = myAmount * decimal.Parse(REXrow["TaxRate"].ToString()) / 100;
                            // This single-tax voucher branch always writes Cr, whatever drcrtype
                            // is.
                            strow["Cr"] = Common.Utility.roundByRoundOffType(sttamt, roundTaxType);
                            strow["VatClassId"] = REXrow["ItVatGrpDetId"];
                            strow["MandimastId"] = stxrow["AcmastId"];
                        }
                        else
                        {
                            decimal sttamt = myAmount * decimal.Parse(REXrow["TaxRate"].ToString()) / 100;
                            strow["TotDmd"] = Common.Utility.roundByRoundOffType(sttamt, roundTaxType);
                            strow["Amount"] = strow["TotDmd"];
                            strow["ElementID"] = "#STAX";

                            strow["TAcmastId"] = stxrow["AcmastId"];
                            strow["TaxRefId"] = REXrow["ItVatGrpDetId"];
                            strow["TaxRate"] = REXrow["TaxRate"];
                            // RENT rows keep whatever IsManualFed and ElementOrd they already had.
                            if (myElementID != "RENT")
                            {
                                strow["IsManualFed"] = 0;
                                strow["ElementOrd"] = -1;
                            }
                            
                        }

                        // For ledger-style elements the tax amount is also posted to Cr, and LOAN,
                        // DEPOSIT and SHARE get their demand or till date set to dt.
                        switch (myElementID)
                        {
                            case "LOAN":
                                strow["DmdDt"] = dt;
                                strow["DmdCur"] = 0;
                                strow["Cr"] = strow["Amount"];
                                break;
                            case "DEPOSIT":
                                strow["DmdDt"] = dt;
                                strow["DmdCur"] = 0;
                                strow["Cr"] = strow["Amount"];
                                break;
                            case "SHARE":
                                strow["TillDt"] = dt;
                                strow["Cr"] = strow["Amount"];
                                break;
                            case "RENT":
                                strow["Cr"] = strow["Amount"];
                                break;
                            default:
                                break;
                        }
                    }
                    else
                        foreach (DataRow myRow in stData.Tables[0].Rows)
                        {
                            // One tax row per rate row; e.g. a GST account with #CG 9 and #SG 9
                            // gets two rows.
                            String myfilterX = "VomastId ='" + vomastID + "'";
                            if (myElementID == "VOUCHER")
                            {
                                // taxActCol makes the key use the input or output tax account,
                                // matching the drcrtype side.
                                myfilterX += " AND AcmastId ='" + myRow[taxActCol] + "' AND MandiMastid ='" + stxrow["AcmastId"] + "'";
                            }
                            else if (myElementID == "BILLTERM")
                            {
                                // BILLTERM tax rows are found by tax account and source account
                                // alone, without a voucher id.
                                myfilterX = "AcmastId ='" + myRow[taxActCol] + "' AND MandiMastid ='" + stxrow["AcmastId"] + "'";
                            }
                            else
                            {
                                myfilterX += " and Elementid ='" + myRow["VatClassHeadId"] + "' AND TAcmastId ='" + stxrow["AcmastId"] + "'";
                            }
                            DataRow[] strows = trTable.Select(myfilterX);
                            DataRow strow;
                            if (strows.Length > 0)
                            {
                                strow = strows[0];
                            }
                            else
                            {
                                strow = trTable.NewRow();
                                strow[trTable.TableName + "Id"] = BusinessHelper.NewPrimaryID(trTable.TableName);
                                trTable.Rows.Add(strow);
                            }

                            strow["BillMastId"] = stxrow["BillMastId"];
                            
                            strow["AcMastID"] = myRow[taxActCol];
                            strow["AcHeadID"] = stxrow["AcHeadId"];
                            strow["AcSubID"] = stxrow["AcSubId"];
                            // BILLTERM rows get no VoMastId or Pt. RENT rows get VoMastId but not
                            // Pt.
                            if (myElementID != "BILLTERM")
                            {
                                strow["VoMastId"] = vomastID;
                                if (myElementID != "RENT") { strow["Pt"] = 1; }
                            }

                            // Example: base 1000 at 9 gives 90 per rate row, so #CG and #SG
                            // together add 180.
                            decimal sttamt = myAmount * decimal.Parse(myRow["TaxRate"].ToString()) / 100;

                            if (myElementID == "VOUCHER")
                            {
                                // The amount goes to DR or CR according to drcrtype.
                                strow[mydrcrType] = Common.Utility.roundByRoundOffType(sttamt, roundTaxType);
                                strow["MandimastId"] = stxrow["AcmastId"];
                                strow["VatClassId"] = myRow["VatClassHeadId"];

                                // Finds the source account's own row in this voucher, so the rate
                                // and tax amount can be copied onto it in the switch below.
                                DataRow[] dtrow = trTable.Select("AcmastId = '" + stxrow["AcmastId"] + "' AND VomastId ='" + vomastID + "'", null);

                                // #CG and #IG both fill the CGST columns; #SG fills SGST. Other
                                // heads copy nothing.
                                switch (myRow["VatclassHeadId"].ToString())
                                {
                                    case("#CG"):
                                    case("#IG"):
                                        dtrow[0]["CGST"] = myRow["TAXRATE"];
                                        dtrow[0]["CGSTAMT"] = strow[mydrcrType];
                                        break;
                                    case("#SG"):
                                    dtrow[0]["SGST"] = myRow["TAXRATE"];
                                    dtrow[0]["SGSTAMT"] = strow[mydrcrType];
                                        break;
                                }
                            }
                            else if (myElementID == "BILLTERM")
                            {
                                // Term rows hold the rounded tax in Amount, are marked Protect 1
                                // and AdjOrder 100, and keep the rate in percentage.
                                strow["Amount"] = Common.Utility.roundByRoundOffType(sttamt, roundTaxType);
                                strow["TermTypeId"] = myRow["VatClassHeadId"];
                                strow["Protect"] = 1;
                                strow["VatClassId"] = myRow["VatClassHeadId"];
                                strow["AdjOrder"] = 100;
                                strow["percentage"] = myRow["TaxRate"];
                                strow["MandimastId"] = stxrow["AcmastId"];
                            }
                            else
                            {
                                strow["TotDmd"] = Common.Utility.roundByRoundOffType(sttamt, roundTaxType);
                                strow["Amount"] = strow["TotDmd"];
                                // The element ID becomes the rate's class head (e.g. #CG). The
                                // next lookup for this account then finds this row through it.
                                strow["ElementID"] = myRow["VatclassHeadId"].ToString();

                                strow["TAcmastId"] = stxrow["AcmastId"];
                                strow["TaxRefId"] = myRow["ItVatGrpDetId"];
                                strow["TaxRate"] = myRow["TaxRate"];

                                if (myElementID != "RENT")
                                {
                                    // Sets the order: -1 for #CG, -2 for #IG, -3 for #SG. Any
                                    // other head keeps its existing ElementOrd.
                                    switch (myRow["VatclassHeadId"].ToString())
                                    {
                                        case("#CG"):
                                        strow["ElementOrd"] = -1;
                                            break;
                                        case("#IG"):                                        
                                        strow["ElementOrd"] = -2;
                                            break;
                                        case("#SG"):                                        
                                        strow["ElementOrd"] = -3;
                                            break;
                                    }
                                    strow["IsManualFed"] = 0;
                                }
                            }

                            // Posts the amount to the drcrtype column and sets the dates. For
                            // LOAN, DEPOSIT and SHARE, isManulaFed then overrides the IsManualFed
                            // 0 written above.
                            switch (myElementID)
                            {
                                case "LOAN":
                                    strow["DmdDt"] = dt;
                                    strow["DmdCur"] = 0;
                                    strow[mydrcrType] = strow["Amount"];
                                    if (isManulaFed) { strow["IsManualFed"] = 1; }
                                    break;
                                case "DEPOSIT":
                                        strow["DmdDt"] = dt;
                                        strow["DmdCur"] = 0;
                                        // If the deposit group summed any credit, the tax goes to
                                        // cr against the output tax account, even when drcrtype
                                        // chose the input account. Otherwise it follows drcrtype.
                                        if (decimal.Parse(stxrow["Cr"].ToString()) > 0)
                                        {
                                            strow["cr"] = strow["Amount"];
                                            strow["AcMastID"] = myRow["OUTPUTTAXACMASTID"];
                                        }
                                        else
                                        {
                                            strow[mydrcrType] = strow["Amount"];
                                        }

                                        if (isManulaFed) { strow["IsManualFed"] = 1; }


                                    break;
                                case "SHARE":
                                    strow["TillDt"] = dt;
                                    strow[mydrcrType] = strow["Amount"];
                                    if (isManulaFed) { strow["IsManualFed"] = 1; }
                                    break;
                                case "RENT":
                                    strow[mydrcrType] = strow["Amount"];
                                    // Only RENT rows get the Dt column set.
                                    strow["Dt"] = dt;
                                    break;
                                default:
                                    break;
                            }

                        }

                }

            }

        }

        /// <summary>
        /// Works on each qualifying row rather than on grouped totals. Unlike autoFillServiceTax it
        /// does not check the service tax setting, always posts to Cr, rounds with roundToNearest
        /// to 0 places, clears the tax link on rows that have no rate, and writes the rate back
        /// onto the source row.
        /// </summary>
        public void autoFillServiceTaxold(DataTable trTable, String vomastID, String dt, String locID, String myElementID, String tradeTypeId, String statecode)
        {
            // Only non-manual rows with a positive TotDmd of this voucher qualify, unless VOUCHER
            // replaces the filter below.
            String myfilter = "VomastId ='" + vomastID + "' AND IsManualFed = 0 AND TotDmd >0";

            // The amount tested for a positive value is TotDmd, or Cr for VOUCHER.
            String myamountField = "TotDmd";
            switch (myElementID)
            {
                case "LOAN":
                    myfilter = myfilter + " AND ElementID ='#OTHER-CH'";
                    break;
                case "SHARE":
                    // When tradeTypeId is "#NA", #STAX rows are excluded. Otherwise the GST heads
                    // #SG, #IG and #CG are excluded.
                    if (tradeTypeId == "#NA")
                    {
                        myfilter = myfilter + " AND ElementID NOT IN('#PRINCIPLE','#STAX')";
                    }
                    else
                    {
                        myfilter = myfilter + " AND ElementID NOT IN('#PRINCIPLE','#SG','#IG','#CG')";
                    }
                    break;
                case "DEPOSIT":
                    myfilter = myfilter + " AND ElementID ='#OTHER-CH'";
                    break;
                case "VOUCHER":
                    myamountField = "Cr";
                    myfilter = "VomastId ='" + vomastID + "' AND VATCLASSID IS NULL AND Cr > 0";
                    break;
                default:
                    break;
            }

            // Select returns a fixed array, so tax rows added inside the loop are not visited
            // again.
            DataRow[] upperRows = trTable.Select(myfilter);

            if (upperRows.Length > 0)
            {
                DataSet stData = null;
                Decimal myAmount;
                DataRow strow;
                DataRow REXrow = null;

                foreach (DataRow stxrow in upperRows)
                {
                    
                    if (stxrow.RowState == DataRowState.Deleted) continue;
                    myAmount = decimal.Parse(stxrow[myamountField].ToString());
                    // Rows with a zero or negative amount are skipped.
                    if (myAmount <= 0) continue;

                    stData = getAcSTaxData(stxrow["AcmastId"].ToString(), dt, locID, tradeTypeId, statecode);

                    // Without rate data the source row's link to a tax account is cleared:
                    // MandiMastId for vouchers, TAcmastId otherwise.
                    if (stData == null || stData.Tables[0].Rows.Count == 0)
                    {
                        if (myElementID == "VOUCHER")
                        {
                            stxrow["MandiMastId"] = DBNull.Value;
                        }
                        else
                        {
                            stxrow["TAcmastId"] = DBNull.Value;
                        }
                    }
                    else
                    {

                        // Single tax ('#S') uses only the first rate row and, unlike the per-rate
                        // branch, does not test the output account or the rate first.
                        if (stData.Tables[0].Columns.Contains("VatParentId") && stData.Tables[0].Select("VatParentId='#S'").Length > 0)
                        {
                            REXrow = stData.Tables[0].Rows[0];

                            String myfilterX = "VomastId ='" + vomastID + "'";
                            if (myElementID == "VOUCHER")
                            {
                                myfilterX += " AND AcmastId ='" + REXrow["outputTaxAcmastid"] + "' AND MandiMastid ='" + stxrow["AcmastId"] + "'";
                            }
                            else
                            {
                                // Matching only IsManualFed = 0 means manually entered tax rows
                                // are never overwritten; a new row is added beside them.
                                myfilterX += " and IsManualFed = 0 AND Elementid ='#STAX' AND TAcmastId ='" + stxrow["AcmastId"] + "'";
                            }
                            DataRow[] strows = trTable.Select(myfilterX);

                            if (strows.Length > 0)
                            {
                                strow = strows[0];
                            }
                            else
                            {
                                strow = trTable.NewRow();
                                strow[trTable.TableName + "Id"] = BusinessHelper.NewPrimaryID(trTable.TableName);
                                trTable.Rows.Add(strow);
                            }

                            strow["BillMastId"] = stxrow["BillMastId"];
                            strow["VoMastId"] = vomastID;

                            strow["AcMastID"] = REXrow["outputTaxAcmastid"];
                            strow["AcHeadID"] = stxrow["AcHeadId"];
                            strow["AcSubID"] = stxrow["AcSubId"];
                            strow["Pt"] = 1;

                            if (myElementID == "VOUCHER")
                            {
                                // Voucher tax comes from the row's own Cr, e.g. Cr 1000 at 18
                                // gives 180.
                                decimal tamt = decimal.Parse(stxrow["Cr"].ToString()) * decimal.Parse(REXrow["TaxRate"].ToString()) / 100;
                                strow["Cr"] = Common.Utility.roundToNearest(tamt, 0);
                                strow["MandimastId"] = stxrow["AcmastId"];
                                strow["VatClassId"] = REXrow["ItVatGrpDetId"];
                            }
                            else
                            {
                                // Non-voucher tax is based on Amount, although the row was
                                // selected on TotDmd.
                                decimal sttamt = decimal.Parse(stxrow["Amount"].ToString()) * decimal.Parse(REXrow["TaxRate"].ToString()) / 100;
                                strow["TotDmd"] = Common.Utility.roundToNearest(sttamt, 0);
                                strow["Amount"] = strow["TotDmd"];
                                strow["ElementID"] = "#STAX";
                                strow["IsManualFed"] = 0;
                                strow["ElementOrd"] = -1;

                                strow["TAcmastId"] = stxrow["AcmastId"];
                                strow["TaxRefId"] = REXrow["ItVatGrpDetId"];
                                strow["TaxRate"] = REXrow["TaxRate"];
                            }

                            switch (myElementID)
                            {
                                case "LOAN":
                                    strow["DmdDt"] = dt;
                                    strow["DmdCur"] = 0;
                                    strow["Cr"] = strow["Amount"];
                                    // The applied rate is also written back onto the source row.
                                    stxrow["TaxRate"] = REXrow["TaxRate"];
                                    break;
                                case "DEPOSIT":
                                    strow["DmdDt"] = dt;
                                    strow["DmdCur"] = 0;
                                    strow["Cr"] = strow["Amount"];
                                    stxrow["TaxRate"] = REXrow["TaxRate"];
                                    break;
                                case "SHARE":
                                    strow["TillDt"] = dt;
                                    strow["Cr"] = strow["Amount"];
                                    stxrow["TaxRate"] = REXrow["TaxRate"];
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            foreach (DataRow myRow in stData.Tables[0].Rows)
                            {

                                // A rate row with no output account or a zero rate clears the
                                // source row's link and is skipped. Later rate rows for the same
                                // source row are still processed.
                                if (myRow.IsNull("outputTaxAcmastid") || decimal.Parse(myRow["TaxRate"].ToString()) == 0)
                                {
                                    if (myElementID == "VOUCHER")
                                    {
                                        stxrow["MandiMastId"] = DBNull.Value;
                                    }
                                    else
                                    {
                                        stxrow["TAcmastId"] = DBNull.Value;
                                    }
                                    continue;
                                }
                                String myEleMentId = myRow["VatClassHeadId"].ToString();

                                String myfilterX = "VomastId ='" + vomastID + "'";
                                if (myElementID == "VOUCHER")
                                {
                                    myfilterX += " AND AcmastId ='" + myRow["outputTaxAcmastid"] + "' AND MandiMastid ='" + stxrow["AcmastId"] + "'";
                                }
                                else
                                {
                                    // The key includes the rate's class head, so #CG and #SG each
                                    // keep a separate tax row.
                                    myfilterX += " and IsManualFed = 0 AND Elementid ='" + myEleMentId + "' AND TAcmastId ='" + stxrow["AcmastId"] + "'";
                                }
                                DataRow[] strows = trTable.Select(myfilterX);

                                if (strows.Length > 0)
                                {
                                    strow = strows[0];
                                }
                                else
                                {
                                    strow = trTable.NewRow();
                                    strow[trTable.TableName + "Id"] = BusinessHelper.NewPrimaryID(trTable.TableName);
                                    trTable.Rows.Add(strow);
                                }

                                strow["BillMastId"] = stxrow["BillMastId"];
                                strow["VoMastId"] = vomastID;

                                strow["AcMastID"] = myRow["outputTaxAcmastid"];
                                strow["AcHeadID"] = stxrow["AcHeadId"];
                                strow["AcSubID"] = stxrow["AcSubId"];
                                strow["Pt"] = 1;

                                if (myElementID == "VOUCHER")
                                {
                                    // Example: Cr 1000 at 9 gives 90, rounded to 0 places.
                                    decimal rtamt = decimal.Parse(stxrow["Cr"].ToString()) * decimal.Parse(myRow["TaxRate"].ToString()) / 100;
                                    strow["Cr"] = Common.Utility.roundToNearest(rtamt, 0);
                                    strow["MandimastId"] = stxrow["AcmastId"];
                                    strow["VatClassId"] = myRow["VatClassHeadId"];
                                }
                                else
                                {
                                    decimal sttamtx = decimal.Parse(stxrow["Amount"].ToString()) * decimal.Parse(myRow["TaxRate"].ToString()) / 100;
                                    strow["TotDmd"] = Common.Utility.roundToNearest(sttamtx, 0);
                                    strow["Amount"] = strow["TotDmd"];
                                    strow["ElementID"] = myEleMentId;
                                    strow["IsManualFed"] = 0;

                                    // Same ordering as autoFillServiceTax: #CG -1, #IG -2, #SG -3.
                                    switch (myRow["VatclassHeadId"].ToString())
                                    {
                                        case("#CG"):
                                        strow["ElementOrd"] = -1;
                                            break;
                                        case("#IG"):                                        
                                        strow["ElementOrd"] = -2;
                                            break;
                                        case("#SG"):                                        
                                        strow["ElementOrd"] = -3;
                                            break;
                                    }

                                    strow["TAcmastId"] = stxrow["AcmastId"];
                                    // Here TaxRefId gets the class head ID, whereas
                                    // autoFillServiceTax stores ItVatGrpDetId.
                                    strow["TaxRefId"] = myRow["VatClassHeadId"];
                                    strow["TaxRate"] = myRow["TaxRate"];
                                }

                                switch (myElementID)
                                {
                                    case "LOAN":
                                        strow["DmdDt"] = dt;
                                        strow["DmdCur"] = 0;
                                        strow["Cr"] = strow["Amount"];
                                        // With several rate rows, the source row keeps the TaxRate
                                        // of the last one processed.
                                        stxrow["TaxRate"] = myRow["TaxRate"];
                                        break;
                                    case "DEPOSIT":
                                        strow["DmdDt"] = dt;
                                        strow["DmdCur"] = 0;
                                        strow["Cr"] = strow["Amount"];
                                        stxrow["TaxRate"] = myRow["TaxRate"];
                                        break;
                                    case "SHARE":
                                        strow["TillDt"] = dt;
                                        strow["Cr"] = strow["Amount"];
                                        stxrow["TaxRate"] = myRow["TaxRate"];
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Starts the total at 0 and returns the sum of all rate amounts, e.g. amount 1000 with
        /// rates 9 and 9 gives 90 + 90 = 180.
        /// </summary>
        public decimal getServiceTax(String acmastid, String dt, String locID, decimal amount, String tradetypeid, String statecode)
        {
            decimal totTaxAmount = 0;
            getServiceTax(acmastid, dt, locID, amount, tradetypeid, statecode, ref totTaxAmount);
            return totTaxAmount;

        }
        /// <summary>
        /// Adds to totTaxAmount instead of resetting it, so callers must start it at 0. The rate
        /// DataSet is returned even when service tax is disabled, but then it gets no TAXAMOUNT
        /// column and the total stays unchanged.
        /// </summary>
        public DataSet getServiceTax(String acmastid, String dt, String locID, decimal amount, String tradetypeid, String statecode, ref decimal totTaxAmount)
        {
            DataSet stxDs = getAcSTaxData(acmastid, dt, locID, tradetypeid, statecode);

            if (Common.Settings.generalSetting.isServiceTaxEnabled && stxDs != null && stxDs.Tables[0].Rows.Count > 0)
            {
                // TAXAMOUNT is added to the rate table so that each rate row carries its own
                // computed amount.
                BusinessHelper.createColumn(stxDs, "TAXAMOUNT", "DECIMAL");

                foreach (DataRow rxd in stxDs.Tables[0].Rows)
                {
                    // A row is skipped only when it has no output account and a rate of zero or
                    // less. A row with a rate but no account is still counted.
                    if (rxd.IsNull("outputTaxAcmastid") && decimal.Parse(rxd["TaxRate"].ToString()) <= 0)
                    {
                        continue;
                    }
                    decimal myAmount = amount * decimal.Parse(rxd["TaxRate"].ToString()) / 100;
                    // Rounded to 0 places, e.g. 1000 × 18 / 100 = 180; roundTaxType is not used
                    // here.
                    myAmount = Common.Utility.roundToNearest(myAmount, 0);

                    rxd["TAXAMOUNT"] = myAmount;
                    totTaxAmount = totTaxAmount + myAmount;
                }

            }

            return stxDs;

        }

        /// <summary>
        /// Expects a "Voucher" table in the dataset. Each loan, share, deposit, rent or bill-term
        /// table is summed by getSummeryDetTable, and the GST rates and amounts are copied onto the
        /// matching voucher rows.
        /// </summary>
        public void setVoucherGSTDataFromDetTable(DataSet vouchermidds)
        {
            DataTable myGSTTbl;
            DataRow[] myRows = null;
            string tacmastid = null;
            string vomastid = null;
            decimal crdrforFlag;

            foreach (DataTable ldttbl in vouchermidds.Tables)
            {
                // Table names are compared in upper case; any other table gets an empty table and
                // is skipped below.
                switch (ldttbl.TableName.ToUpper())
                {
                    case "VOLOANDET":
                    case "VOSHAREDET":
                    case "VODEPODET":
                    case "VORENTDET":
                        myGSTTbl = getSummeryDetTable(ldttbl); break;
                    case "BILLTERM":
                        myGSTTbl = getSummeryDetTable(ldttbl); break;
                    default:
                        myGSTTbl = new DataTable(); break;

                }

                if (ldttbl.TableName.ToUpper() != "BILLTERM" && myGSTTbl.Rows.Count > 0)
                {
                    // The remembered account and voucher are reset for each table, so one table's
                    // lookup is never reused for another.
                    tacmastid = null;
                    vomastid = null;
                   
                    foreach (DataRow trw in myGSTTbl.Rows)
                    {

                        // The voucher rows are looked up again only when the account or the
                        // voucher changes. Consecutive summary rows for the same pair reuse
                        // myRows.
                        if (!trw["TAcmastId"].Equals(tacmastid) || !trw["VomastId"].Equals(vomastid))
                            myRows = vouchermidds.Tables["Voucher"].Select("AcmastId ='" + trw["Tacmastid"] + "' AND VomastId ='" + trw["VomastId"] + "'", null);
                        
                        if (myRows.Length > 0)
                        {
                            // A positive dr on the voucher row selects the summed GSTDR; otherwise
                            // GSTCR is used, e.g. dr 500 gives GSTDR.
                            crdrforFlag = decimal.Parse(myRows[0]["dr"].ToString());
                            switch (trw["ElementId"].ToString())
                            {

                                case "#CG":

                                case "#IG":
                                    // #CG and #IG share the CGST columns, so an account with both
                                    // keeps whichever came last.
                                    myRows[0]["CGST"] = trw["TaxRate"];
                                    if (crdrforFlag > 0)
                                    {
                                        myRows[0]["CGSTAMT"] = trw.IsNull("GSTDR") ? 0 : decimal.Parse(trw["GSTDR"].ToString());
                                    }
                                    else
                                    {
                                        myRows[0]["CGSTAMT"] = trw.IsNull("GSTCR") ? 0 : decimal.Parse(trw["GSTCR"].ToString());
                                    }
                                    break;
                                case "#SG":
                                    myRows[0]["SGST"] = trw["TaxRate"];
                                    if (crdrforFlag > 0)
                                    {
                                        myRows[0]["SGSTAMT"] = trw.IsNull("GSTDR") ? 0 : decimal.Parse(trw["GSTDR"].ToString());
                                    }
                                    else
                                    {
                                        myRows[0]["SGSTAMT"] = trw.IsNull("GSTCR") ? 0 : decimal.Parse(trw["GSTCR"].ToString());
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        tacmastid = trw["TacmastId"].ToString();
                        vomastid = trw["VomastId"].ToString();
                    }
                }
                else if (ldttbl.TableName.ToUpper() == "BILLTERM" && myGSTTbl.Rows.Count > 0)
                {
                    foreach (DataRow trw in myGSTTbl.Rows)
                    {
                        // Bill-term tax is matched on MandimastId alone, with no voucher filter.
                        myRows = vouchermidds.Tables["Voucher"].Select("AcmastId ='" + trw["MandimastId"] + "'", null);

                        if (myRows.Length > 0)
                        {
                            switch (trw["TermTypeId"].ToString())
                            {

                                case "#CG":

                                case "#IG":
                                    // Copies the term's percentage and summed GST amount onto the
                                    // first matching voucher row.
                                    myRows[0]["CGST"] = trw["percentage"];
                                    myRows[0]["CGSTAMT"] = trw["GST"];

                                    break;
                                case "#SG":
                                    myRows[0]["SGST"] = trw["percentage"];
                                    myRows[0]["SGSTAMT"] = trw["GST"];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Sums the #CG, #SG and #IG rows whose R is null or zero. Bill terms are summed into GST
        /// per MandimastId, TermTypeId and percentage. Other tables get separate GSTCR and GSTDR
        /// sums per TAcmastId, VoMastId, ElementID and TaxRate; e.g. two #CG rows of CR 45 give
        /// GSTCR 90.
        /// </summary>
        private DataTable getSummeryDetTable(DataTable detdtbl)
        {
            DataSetHelper MyDset = new DataSetHelper();

            if (detdtbl.TableName.ToUpper() == "BILLTERM")
            {
                return MyDset.SelectGroupByInto("VoSummary", detdtbl, "SUM(AMOUNT) GST,TermTypeId,MandimastId,percentage", "TermTypeId IN ('#CG','#SG','#IG') AND (R IS NULL OR R=0)", "MandimastId,TermTypeId,percentage");
            }
            else
            {
                return MyDset.SelectGroupByInto("VoSummary", detdtbl, "SUM(CR) GSTCR,SUM(DR) GSTDR, ElementId,TacmastId,VomastId,TaxRate", "ElementId IN ('#CG','#SG','#IG') AND (R IS NULL OR R=0)", "TAcmastId,VoMastId,ElementID,TaxRate");
            }
        }
    }
}
