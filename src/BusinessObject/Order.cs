/*
 * Saves, deletes and loads orders held in an OrderDS. Its OrderMast table has one header row at
 * index 0 and its OrderDet table holds the lines. insert and update first run setData, which
 * normalises the header, derives quantities and rebuilds the OrdtrackMast and OrdtrackDet tracking
 * rows. They then run validate and post to OrderDB only if validation passed. delete goes through
 * validateDel, which compares the tracking detail count OrderDB reports with the dataset's count
 * before rows are flagged and posted. The remaining public methods forward queries to OrderDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using Common;
using SmUtils;
using Models=Common.Model;



namespace BusinessRules
{
    public class Order
    {
        /// <summary>
        /// Holds the result of the last insert or update. Each call on the instance overwrites it.
        /// </summary>
        bool isValidated;

        public Order()
		{
        }

		public bool insert(OrderDS ds, ErrorData errorData)
		{            
			// setData must run before validate, because validate reads noEntryType, NoMastId and
			// BillNo, which setData fills in.
			setData(ds, EntryEnum.Add);
            isValidated = validate(ds, errorData);
			if (isValidated)
			{                
                OrderDB cl = new OrderDB();
                // Validation problems are written to errorData; a false returned by post adds no
                // message here.
                isValidated = cl.post(ds, EntryEnum.Add);                             
			}
			return isValidated;
		}

        public bool update(OrderDS ds, ErrorData errorData)
		{            
			// Same flow as insert, except setData reads no numbering config on Modify, so
			// noEntryType must already be in the header row.
			setData(ds, EntryEnum.Modify);
            isValidated = validate(ds, errorData);
			if (isValidated)
			{                
                OrderDB cl = new OrderDB();
                isValidated = cl.post(ds, EntryEnum.Modify);                          
			}
			return isValidated;
		}

        public bool delete(OrderDS ds, ErrorData errorData)
        {           
            // validateDel never writes to errorData, so a refused delete returns false with no
            // message logged.
            bool isValid = validateDel(ds, errorData);
            if (isValid)
            {
                try
                {
                    // Rows are flagged in ds before posting; if post throws, the catch returns
                    // false but the flags stay set in the dataset.
                    BusinessHelper.FillDeleteFlag(ds, "OrderMast", "OrderMastId");                
                    OrderDB cl = new OrderDB();                    
                    isValid = cl.post(ds, EntryEnum.Delete);
                }
                catch
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Skips setData and every validation and posts through DataBase.postanyway; any exception
        /// is swallowed and reported as false.
        /// </summary>
        public bool postAnyWay(OrderDS ds, EntryEnum entry)
        {
            try
            {
                DataBase dB = new DataBase();
                dB.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void fillByID(OrderDS ds, string orderMastId)
        {           
            OrderDB cl = new OrderDB();
            cl.fillByID(ds, orderMastId);            
        }

        /// <summary>
        /// Prepares the dataset for posting. It cleans the header date, resolves NoMastId from
        /// VcTypeSubId, turns blank account ids into DBNull, builds BillNo for structured
        /// numbering, converts entry quantities and rebuilds the tracking rows.
        /// </summary>
        void setData(OrderDS ds, EntryEnum entry)
        {
            Allmast allmast = new Allmast();
            DataRow newRow1 = ds.Tables["OrderMast"].Rows[0];

            // Dt is rewritten in cleaned form first because DateTime.Parse below and every
            // tracking row read it.
            newRow1["Dt"] = Utility.CleanDate(newRow1["Dt"].ToString());

            newRow1["NoMastId"] = allmast.getNOID(newRow1["VcTypeSubId"].ToString());
            // Blank ids become DBNull, so the column holds a null instead of an empty string.
            if (newRow1["AcHeadId"].ToString() == string.Empty)
                newRow1["AcHeadId"] = DBNull.Value;

            if (newRow1["AcSubId"].ToString() == string.Empty)
                newRow1["AcSubId"] = DBNull.Value;           

            // Only a new order reads the numbering config for its date; on Modify the noEntryType
            // already in the row is kept.
            if (entry == EntryEnum.Add)
            {
                Nomast nomast = new Nomast();
                Common.Model.Number number = nomast.getNoConfig(newRow1["NoMastId"].ToString(), DateTime.Parse(newRow1["Dt"].ToString()));
                newRow1["noEntryType"] = number.noEntryType;
            }

            if (newRow1["noEntryType"].ToString() == "1") //Type structured
            {
                // Example: Pfix "SO/", Vcno " 12" and Sfix "/A" give BillNo "SO/12/A", since each
                // part is trimmed before joining.
                newRow1["BillNo"] = newRow1["Pfix"].ToString().Trim() + newRow1["Vcno"].ToString().Trim() + newRow1["Sfix"].ToString().Trim();                
            }            

            Unit unit = new Unit();
            decimal convQty;
            string unitId;
            for (int i = 0; i < ds.Tables["OrderDet"].Rows.Count; i++)
            {
                DataRow newRow = ds.Tables["OrderDet"].Rows[i];
                if (newRow.RowState != DataRowState.Deleted)
                {
                    newRow["SecId"] = newRow1["SecId"];

                    unitId = newRow["UnitId"].ToString();

                    // Qty is EntryQty scaled by the unit's conversion: EntryQty 5 with a
                    // conversion of 12 gives Qty 60.
                    convQty = unit.getConvQtyByUnitId(unitId);
                    // decimal.Parse throws if EntryQty is blank or not numeric, which ends insert
                    // or update before validate runs.
                    newRow["Qty"] = decimal.Parse(newRow["EntryQty"].ToString()) * convQty;
                    // Qty is copied into SalesQty or PurchQty depending on the header's VcTypeId;
                    // the other column is left as it was.
                    if (newRow1["VcTypeId"].ToString() == "#5") //Sales
                    {
                        newRow["SalesQty"] = newRow["Qty"];
                    }
                    else
                    {
                        newRow["PurchQty"] = newRow["Qty"];
                    }
                }
            }            
            // Both tracking tables go through TableHelper.deleteRows before new rows are built.
            // Each save therefore produces one OrdtrackMast and one OrdtrackDet row per
            // non-deleted detail line.
            TableHelper.deleteRows(ds.Tables["OrdtrackMast"]);
            TableHelper.deleteRows(ds.Tables["OrdtrackDet"]);
            
            for (int i = 0; i < ds.Tables["OrderDet"].Rows.Count; i++)
            {
                DataRow newRow = ds.Tables["OrderDet"].Rows[i];
                if (newRow.RowState != DataRowState.Deleted)
                {
                    DataRow nRow = ds.Tables["OrdtrackMast"].NewRow();
                    // Each tracking row gets its own id from BusinessHelper.NewPrimaryID; the
                    // detail row links back through ordTrackMastId.
                    nRow["OrdtrackMastId"] = BusinessHelper.NewPrimaryID("OrdtrackMast");
                    nRow["OrderMastId"] = newRow1["OrderMastId"];
                    nRow["acmastid"] = newRow1["AcmastId"];
                    nRow["AcSubId"] = newRow1["AcSubId"];
                    nRow["itmastid"] = newRow["ItMastId"];
                    nRow["dt"] = newRow1["Dt"];
                    nRow["PartyBillNo"] = newRow1["PartyBillNo"];
                    nRow["vctypeid"] = newRow1["VcTypeId"];
                    nRow["vctypesubid"] = newRow1["VcTypeSubId"];
                    nRow["UnitId"] = newRow["UnitId"];
                    nRow["ItSubId"] = newRow["ItSubId"];
                    nRow["Uid"] = newRow1["Uid"];
                    nRow["LOCID"] = newRow1["LOCID"];
                    ds.Tables["OrdtrackMast"].Rows.Add(nRow);

                    // DataSet table lookup by name falls back to a case-insensitive match, so
                    // "OrdTrackDet" here and "OrdtrackDet" elsewhere reach the same table.
                    DataRow nRow1 = ds.Tables["OrdTrackDet"].NewRow();
                    nRow1["OrdTrackDetId"] = BusinessHelper.NewPrimaryID("OrdTrackDet");
                    nRow1["ordTrackMastId"] = nRow["OrdtrackMastId"];
                    nRow1["orderMastid"] = newRow1["OrderMastId"];
                    nRow1["orderDetid"] = newRow["OrderDetId"];
                    nRow1["Dt"] = newRow1["Dt"];
                    nRow1["ItMastId"] = newRow["ItMastId"];
                    nRow1["Rate"] = newRow["Rate"];
                    nRow1["EntryQty"] = newRow["EntryQty"];
                    nRow1["Qty"] = newRow["Qty"];
                    nRow1["Amount"] = newRow["Amount"];
                    // OrderQty takes whichever of SalesQty or PurchQty the first loop filled for
                    // this VcTypeId.
                    if (newRow1["VcTypeId"].ToString() == "#5") //Sales
                    {
                        nRow1["OrderQty"] = newRow["SalesQty"];
                    }
                    else
                    {
                        nRow1["OrderQty"] = newRow["PurchQty"];
                    }
                    nRow1["LocId"] = newRow1["LocId"];
                    nRow1["SecId"] = newRow1["SecId"];
                    ds.Tables["OrdtrackDet"].Rows.Add(nRow1);
                }
            }           
        }

		/// <summary>
		/// Checks the prepared header and lines, logging each problem code into errorData and
		/// returning false if any check fails. Most header checks keep going after a failure, so
		/// several codes can be logged in one pass.
		/// </summary>
		bool validate(OrderDS ds,  ErrorData errorData)
		{
			bool isValid = true;          
      
			DataRow newRow1 = ds.Tables["OrderMast"].Rows[0];

            if (newRow1["VcTypeId"].ToString() == string.Empty)
            {
                isValid &= BusinessHelper.logerror("#CMVCH3", errorData);
            }
            
            if (newRow1["VcTypeSubId"].ToString() == string.Empty)
            {
                isValid &= BusinessHelper.logerror("#CMVCH3", errorData);
            }

            // The || short-circuits, so int.Parse runs only on a non-blank Vcno; a Vcno of 0 is
            // refused just like a blank one.
            if (newRow1["noEntryType"].ToString() == "1" && (newRow1["Vcno"].ToString() == string.Empty || int.Parse(newRow1["Vcno"].ToString()) == 0))                
            {
                isValid &= BusinessHelper.logerror("#CMNOCON2", errorData);
            }                  
                                   
            // The date is checked against the book start and financial year bounds read from the
            // branch row that loc.getByID returns for SecId.
            DateTime dt = DateTime.Parse(Utility.CleanDate(newRow1["Dt"].ToString()).ToString());            
            Loc loc = new Loc();
            if (newRow1["SecId"].ToString() != string.Empty)
            {
                DataSet dsBranch = loc.getByID(newRow1["SecId"].ToString());
                string strBookBeginDate = Utility.CleanDate(dsBranch.Tables[0].Rows[0]["BookBeginDT"].ToString());
                string strYearStartDate = Utility.CleanDate(dsBranch.Tables[0].Rows[0]["YearStartDt"].ToString());
                string strYearEndDate = Utility.CleanDate(dsBranch.Tables[0].Rows[0]["YearEndDt"].ToString());
                if (dt < DateTime.Parse(strBookBeginDate))
                {
                    isValid &= BusinessHelper.logerror("#CMVCHDTBOOKFRM", errorData);
                }
                // Both year bounds are inclusive, so a date equal to YearStartDt or YearEndDt
                // passes.
                if (dt < DateTime.Parse(strYearStartDate) || dt > DateTime.Parse(strYearEndDate))
                {
                    isValid &= BusinessHelper.logerror("#CMVCHDTFINDPERIOD", errorData);
                }
            }

            if (newRow1["AcmastId"].ToString() == string.Empty)
            {
                isValid &=  BusinessHelper.logerror("#CMORDERPARTYAC", errorData);
            }
            // A sub account is demanded only when the account's features report HasSubAc as "1".
            if (newRow1["AcmastId"].ToString() != string.Empty && newRow1["AcSubId"].ToString() == string.Empty)
            {
                Account account = new Account();
                DataSet dsAc = account.getAcFeature(newRow1["AcmastId"].ToString());
                if (dsAc.Tables[0].Rows[0]["HasSubAc"].ToString() == "1") isValid = BusinessHelper.logerror("#CMORDERPARTYSUBAC", errorData);
            }
            
            // A total of exactly zero is refused; negative totals pass this check.
            if (double.Parse(newRow1["TotAmount"].ToString()) == 0)
            {
                isValid &= BusinessHelper.logerror("#CMVCH9", errorData);
            }


            if (newRow1["NoMastId"].ToString() == string.Empty)
            {
                isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDNOIDBLANK", errorData);
            }
            if (newRow1["LocId"].ToString() == string.Empty || newRow1["SecId"].ToString() == string.Empty)
            {
                isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDLOCATION", errorData);
            }

            
            // For structured numbering, the built BillNo must not belong to another order. A match
            // on this order's own OrdermastId is allowed, so an update can keep its number.
            if (newRow1["noEntryType"].ToString() == "1")
            {
                string _OrdermastId = getByBillNo(newRow1["BillNo"].ToString());                
                if (_OrdermastId != null && _OrdermastId != string.Empty && _OrdermastId != newRow1["OrdermastId"].ToString())
                {
                    isValid &= BusinessHelper.logerror("#CMVCH5", errorData);
                }              
            }
           
            DataRow newRow;
            ItMast itMast = new ItMast();
            // The line loop stops at the first line missing a unit or a required batch, so at most
            // one line error is logged. ItSubId is required only when the item's HasItSub is "1".
            for (int i = 0; i < ds.Tables["Orderdet"].Rows.Count; i++)
            {
                newRow = ds.Tables["Orderdet"].Rows[i];
                if (newRow.RowState != DataRowState.Deleted)
                {
                    if (newRow["UnitId"] == DBNull.Value || newRow["UnitId"] == null)
                    {
                        isValid = BusinessHelper.logerror("#CMUNITBLANK", errorData);
                        break;
                    }
                    if (newRow["ItSubId"] == DBNull.Value || newRow["ItSubId"] == null)
                    {
                        DataSet dsItem = itMast.getItemFeature(newRow["ItMastId"].ToString());
                        if (dsItem.Tables[0].Rows[0]["HasItSub"].ToString() == "1")
                        {
                            isValid = BusinessHelper.logerror("#CMBATCHBLANK", errorData);
                            break;
                        }
                    }
                }
            }

            return isValid;
		}

        /// <summary>
        /// Builds a comma-separated list of the dataset's OrdtrackMast ids, each quoted; ids 7 and
        /// O'K become '7','O''K'. It then compares the count OrderDB reports for that list with the
        /// OrdtrackDet row count in ds, and any mismatch refuses the delete.
        /// </summary>
        bool validateDel(OrderDS ds, ErrorData errorData)
        {
            string strOrdTrackMastIdList = string.Empty;
            for (int i = 0; i < ds.Tables["OrdtrackMast"].Rows.Count; i++)
            {
                if (i == 0)
                {
                    strOrdTrackMastIdList = quoteLiteral(ds.Tables["OrdtrackMast"].Rows[i]["ordTrackMastId"].ToString());
                }
                else
                {
                    strOrdTrackMastIdList = strOrdTrackMastIdList + "," + quoteLiteral(ds.Tables["OrdtrackMast"].Rows[i]["ordTrackMastId"].ToString());
                }
            }

            int reccount = getReccountByOrderTrackMastId(strOrdTrackMastIdList);
            if (reccount != ds.Tables["OrdtrackDet"].Rows.Count)
            {
                return false;               
            }

            return true;
        }

        private static string quoteLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        public DataSet getItemnNoValueListByOrderMastId(string orderMastId)
        {
            OrderDB cl = new OrderDB();
            return cl.getItemnNoValueListByOrderMastId(orderMastId);
        }

        public DataSet getByCondi(string dCondi)
        {
            // Uses 0 as the default for T.
            return getByCondi(dCondi, 0);
        }

        public DataSet getByCondi(string dCondi, int T)
        {
            OrderDB cl = new OrderDB();
            return cl.getByCondi(dCondi, T);
        }

        /// <summary>
        /// Expects the list already quoted and comma-separated, in the form validateDel builds.
        /// </summary>
        public int getReccountByOrderTrackMastId(string strOrdTrackMastIdList)
        {
            OrderDB cl = new OrderDB();
            return cl.getReccountByOrderTrackMastId(strOrdTrackMastIdList);
        }        

        public DataSet getUnitListByOrderMastId(string orderMastID)
        {
            OrderDB cl = new OrderDB();
            return cl.getUnitListByOrderMastId(orderMastID);
        }

        public DataSet getBatchNoListByOrderMastId(string orderMastID)
        {
            OrderDB dB = new OrderDB();
            return dB.getBatchNoListByOrderMastId(orderMastID);
        }

        public DataSet getentityproperty(string orderMastID)
        {
            OrderDB dB = new OrderDB();
            return dB.getentityproperty(orderMastID);
        }

        /// <summary>
        /// Returns the id string OrderDB finds for billNo; validate treats null and empty as no
        /// match.
        /// </summary>
        public string getByBillNo(string billNo)
        {
            OrderDB cl = new OrderDB();
            return cl.getByBillNo(billNo);
        }

    }

}
