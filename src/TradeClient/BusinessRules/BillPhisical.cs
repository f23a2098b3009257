/*
 * Prepares the detail and item-reference rows of a bill whose header VcTypeId is "#120" before the
 * bill is saved, as part of Trade's setData path. SetPhisicalStockDataToBillDet stamps each live
 * BillDet row with header values, converts the entered quantity to base units, zeroes every cost
 * column and moves each signed quantity into either its purchase or its sales column by sign.
 * setdataToItRefMastDetPhisical then reads those columns back from BillDet to choose, for each
 * ItRefDet row, a purchase or sales direction and a debit or credit side for its amount. It
 * finishes by deleting ItRefMast rows that have no ItRefBaseId and stamping header values onto the
 * rest.
 */
using System;
using DataAccess;

namespace BusinessRules
{
    public partial class Trade
    {
        /// <summary>
        /// Called by setdataToBillDet instead of its normal logic when the header type is "#120";
        /// entry and strBilltype are accepted but not read. Rows in the Deleted state are skipped
        /// because reading their current values would throw.
        /// </summary>
        private void SetPhisicalStockDataToBillDet(System.Data.DataSet ds, Common.EntryEnum entry, System.Data.DataRow myBillmastRow, string strBilltype)
        {
            string strUnitID;
            decimal decConvQty;
            decimal decEnteryQty;
            decimal currCost = 0;
            decimal decTotalCost = 0;
            // One Unit instance serves the conversion-factor lookup for every row in the loop.
            Unit unit = new Unit();           
            decimal qty;
            decimal mqty;
            decimal tqty;
            foreach (System.Data.DataRow myBillDetRow in ds.Tables["BillDet"].Rows)
            {
                if (myBillDetRow.RowState != System.Data.DataRowState.Deleted)
                {
                    myBillDetRow.BeginEdit();
                    // Copies the header's type, subtype, date and section so each detail row
                    // carries the same values as Billmast.
                    myBillDetRow["VcTypeId"] = myBillmastRow["VcTypeId"];
                    myBillDetRow["VcTypeSubId"] = myBillmastRow["VcTypeSubId"];
                    myBillDetRow["Dt"] = myBillmastRow["Dt"];
                    myBillDetRow["SecId"] = myBillmastRow["SecId"];                    
                    // A null or empty RatePer defaults to "P", so later readers never see a blank
                    // rate basis.
                    if (myBillDetRow["RatePer"] == System.DBNull.Value || myBillDetRow["RatePer"].ToString() == "" || myBillDetRow["RatePer"].ToString() == string.Empty)
                    {
                        myBillDetRow["RatePer"] = "P";
                    }
                    strUnitID = myBillDetRow["UnitId"].ToString();
                    // BillQty is the entered Qty times the unit's conversion factor; for example
                    // Qty 3 in a unit with factor 12 gives BillQty 36. A null Qty counts as 0, so
                    // BillQty becomes 0.
                    decConvQty = unit.getConvQtyByUnitId(strUnitID);
                    decEnteryQty = myBillDetRow["Qty"] == System.DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
                    myBillDetRow["BillQty"] = decEnteryQty * decConvQty;
                    if (myBillDetRow["Amount"] != System.DBNull.Value)
                    {
                        decimal.Parse(myBillDetRow["Amount"].ToString());
                    }
                    // This bill type posts no cost or direct expense: DirectCr, DirectDr, Dr and
                    // Cr are all forced to 0, so currCost and decTotalCost only ever hold 0 here.
                    myBillDetRow["DirectCr"] = 0;
                    myBillDetRow["DirectDr"] = 0;
                    currCost = 0;
                    decTotalCost = 0;
                    myBillDetRow["Dr"] = decTotalCost;
                    myBillDetRow["Cr"] = currCost;
                    // An empty ItSubId is stored as DBNull rather than an empty string.
                    myBillDetRow["ItSubId"] = myBillDetRow["ItSubId"] == null || myBillDetRow["ItSubId"].ToString() == "" ? System.DBNull.Value : myBillDetRow["ItSubId"];
                    // Monitoring for PurchQty and MpurchQty and TpurchQty
                    qty = myBillDetRow["Qty"] == System.DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Qty"].ToString());
                    mqty = myBillDetRow["MQty"] == System.DBNull.Value ? 0 : decimal.Parse(myBillDetRow["MQty"].ToString());
                    tqty = myBillDetRow["Tqty"] == System.DBNull.Value ? 0 : decimal.Parse(myBillDetRow["Tqty"].ToString());

                    // All six split columns are reset before the sign checks, so each dimension
                    // ends with exactly one of its purchase or sales columns holding the quantity
                    // and the other at zero.
                    myBillDetRow["SalesQty"] = 0;
                    myBillDetRow["MSalesQty"] = 0;
                    myBillDetRow["TsalesQty"] = 0;
                    myBillDetRow["purchQty"] = 0;
                    myBillDetRow["MPurchQty"] = 0;
                    myBillDetRow["TPurchQty"] = 0;
                    // A negative Qty goes to SalesQty as a positive number and Qty itself is
                    // rewritten positive; for example Qty -5 gives SalesQty 5, Qty 5 and purchQty
                    // 0. Zero or a positive Qty goes to purchQty unchanged.
                    if (qty < 0)
                    {
                        myBillDetRow["SalesQty"] = qty * -1;
                        myBillDetRow["Qty"] = qty * -1;
                    }
                    else
                        myBillDetRow["purchQty"] = qty;

                    // MQty follows the same sign rule on its own, independent of the Qty result.
                    if (mqty < 0)
                    {
                        myBillDetRow["MSalesQty"] = mqty * -1;
                        myBillDetRow["MQty"] = mqty * -1;
                    }
                    else
                        myBillDetRow["MPurchQty"] = mqty;

                    // TQty follows the same sign rule; "Tqty" and "TQty" name the same column
                    // because DataRow column lookups ignore case when there is no exact match.
                    if (tqty < 0)
                    {
                        myBillDetRow["TsalesQty"] = tqty * -1;
                        myBillDetRow["TQty"] = tqty * -1;
                    }
                    else
                        myBillDetRow["TPurchQty"] = tqty;
                                       
                    // EndEdit commits all the row's changes together.
                    myBillDetRow.EndEdit();
                }
            }
        }

        /// <summary>
        /// Used by setData in place of setdataToItRefMastDet when the header type is "#120" and
        /// either stockBilltoBill or deliveryNOTEGRNTRACKINGSYSTEM is 1. It has to run after
        /// SetPhisicalStockDataToBillDet, because it reads the PurchQty, MPurchQty and TPurchQty
        /// values that method writes to BillDet.
        /// </summary>
        private void setdataToItRefMastDetPhisical(System.Data.DataSet ds)
        {
            decimal decCr = 0;
            decimal decDr = 0;
            ItRef itRef = new ItRef();
            System.Data.DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0];
            string strBilltype = myBillmastRow["VcTypeId"].ToString();
            string strBillmastId = myBillmastRow["BillmastId"].ToString();
            // costCalcType is reset to "S" for every row, so a row with no matching BillDet, or
            // with Flag other than 0, is handled on the sales side.
            string costCalcType = "S";            
            int intEDLflag;
            int intSlno = 0;            
            System.Data.DataRow[] dr;
            foreach (System.Data.DataRow myDataRow in ds.Tables["ItRefDet"].Rows)
            {
                // Skips deleted rows and rows whose R column holds "5".
                if (myDataRow.RowState != System.Data.DataRowState.Deleted && myDataRow["R"].ToString() != "5")
                {
                    intSlno = intSlno + 1;
                    costCalcType = "S";
                    myDataRow["dt"] = myBillmastRow["dt"];
                    myDataRow["SecId"] = myBillmastRow["SecId"];
                    // A null workid becomes "#T"; validate later deletes "#T" rows that no detail
                    // line marked valid and whose flag is 0 or null.
                    myDataRow["workid"] = myDataRow["workid"] == System.DBNull.Value ? "#T" : myDataRow["workid"];
                    myDataRow["VctypeId"] = myBillmastRow["VctypeId"];
                    myDataRow["VctypeSubId"] = myBillmastRow["VctypeSubId"];                    
                    myDataRow["TNO"] = myBillmastRow["TNO"];
                    // A null RackId becomes "#NA". stockTranValidate groups and looks up pending
                    // stock by this value, so it must not stay null.
                    if (myDataRow["RackId"] == System.DBNull.Value)
                    {
                        myDataRow["RackId"] = "#NA";
                    }                    
                    // A null Flag is set to 0, so the int.Parse that follows always gets a number.
                    if (myDataRow["Flag"] == System.DBNull.Value)
                    {
                        myDataRow["Flag"] = 0;
                    }
                    // Only rows with Flag 0 take their direction and amount from the linked bill
                    // detail; other rows keep what they already hold.
                    if (int.Parse(myDataRow["Flag"].ToString()) == 0)
                    {
                        // Finds the bill detail with the same BilldetID. If none is found, the
                        // row's split quantities and Amount are left as they are.
                        dr = ds.Tables["billdet"].Select("BilldetID = '" + myDataRow["BillDetid"] + "'");
                        if (dr.Length > 0)
                        {
                            if (dr[0]["PurchQty"] == null)
                                dr[0]["PurchQty"] = 0;
                            if (dr[0]["MPurchQty"] == null)
                                dr[0]["MPurchQty"] = 0;
                            if (dr[0]["TPurchQty"] == null)
                                dr[0]["TPurchQty"] = 0;
                            // The direction comes from BillDet's PurchQty. For example, BillDet
                            // Qty -4 became SalesQty 4 and PurchQty 0, so this row gets SalesQty =
                            // Qty and stays on the sales side. A BillDet Qty of 0 gives PurchQty
                            // 0, which is not above 0, so it is also treated as sales.
                            if (decimal.Parse(dr[0]["Purchqty"].ToString()) > 0)
                            {
                                costCalcType = "P";
                                myDataRow["PurchQty"] = myDataRow["Qty"];
                                myDataRow["SalesQty"] = 0;
                            }
                            else
                            {
                                costCalcType = "S";
                                myDataRow["PurchQty"] = 0;
                                myDataRow["SalesQty"] = myDataRow["Qty"];
                            }

                            // MQty and TQty each follow their own BillDet purchase column, so one
                            // reference row can be purchase on Qty and sales on MQty.
                            if (decimal.Parse(dr[0]["MPurchqty"].ToString()) > 0)
                            {
                                myDataRow["MPurchQty"] = myDataRow["mQty"];
                                myDataRow["MSalesQty"] = 0;
                            }
                            else
                            {
                                myDataRow["MPurchQty"] = 0;
                                myDataRow["MSalesQty"] = myDataRow["mQty"];
                            }

                            if (decimal.Parse(dr[0]["TPurchqty"].ToString()) > 0)
                            {
                                myDataRow["TPurchQty"] = myDataRow["TQty"];
                                myDataRow["TSalesQty"] = 0;
                            }
                            else
                            {
                                myDataRow["TPurchQty"] = 0;
                                myDataRow["TSalesQty"] = myDataRow["TQty"];
                            }
                            // The amount is taken from the bill detail so that Dr and Cr below
                            // reflect the bill's value.
                            myDataRow["Amount"] = dr[0]["Amount"];
                        }
                    }
                    // Rows with Flag 3 keep whatever Dr and Cr they already have.
                    intEDLflag = myDataRow["Flag"] == System.DBNull.Value ? 0 : int.Parse(myDataRow["flag"].ToString());
                    if (intEDLflag != 3)
                    {
                        // On the sales side the amount goes to Cr; on the purchase side it goes to
                        // Dr. A negative amount is passed to swapIT together with the zero on the
                        // other side, and Math.Abs then makes whichever side holds it positive, so
                        // both stored values are non-negative.
                        if (costCalcType == "S")
                        {
                            decCr = myDataRow["Amount"] == System.DBNull.Value ? 0 : decimal.Parse(myDataRow["Amount"].ToString());
                            decDr = 0;
                            if (decCr < 0)
                            {
                                Common.Utility.swapIT(ref decCr, ref decDr);
                            }
                        }
                        else if (costCalcType == "P")
                        {
                            decDr = myDataRow["Amount"] == System.DBNull.Value ? 0 : decimal.Parse(myDataRow["Amount"].ToString());
                            decCr = 0;
                            if (decDr < 0)
                            {
                                Common.Utility.swapIT(ref decDr, ref decCr);
                            }
                        }
                        // Both sides are made non-negative before they are stored.
                        decDr = Math.Abs(decDr);
                        decCr = Math.Abs(decCr);
                        myDataRow["Dr"] = decDr;
                        myDataRow["Cr"] = decCr;
                    }
                }
            }
            // The second pass stamps or removes the reference master rows once every detail row is
            // complete.
            intSlno = 0;
            System.Data.DataRow myItrefMastRow;
            for (int myRow = 0; myRow < ds.Tables["ItRefmast"].Rows.Count; myRow++)
            {
                myItrefMastRow = ds.Tables["ItRefMast"].Rows[myRow];

                if (myItrefMastRow.RowState != System.Data.DataRowState.Deleted)
                {
                    // A master with no ItRefBaseId is deleted. Deleting a row in the Added state
                    // removes it from the collection, so the index is stepped back to avoid
                    // skipping the next row. A row that already existed stays in the Deleted state
                    // and is skipped by the RowState check when the loop comes back to it.
                    if (myItrefMastRow["ItRefBaseId"].ToString() == string.Empty || myItrefMastRow["ItRefBaseId"] == System.DBNull.Value)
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
                        // trackNo takes BillNo, which setdataToBillMast builds earlier in setData
                        // when noEntryType is "1".
                        myItrefMastRow["trackNo"] = myBillmastRow["BillNo"];
                        myItrefMastRow.EndEdit();
                    }
                }
            }
        }


    }
}
