/*
 * Applies business rules to a purchase-order clearing voucher held in a PODS dataset with POMast,
 * PoAdd, PODet, PORefTrack, PORefDet and PORefMast tables, then posts it. insert and update first
 * run setData, which copies header fields down to detail and reference rows and recomputes
 * quantities and totals. They then run validate and the overridable tranValidate hook, and only if
 * all pass hand the dataset to POClearDB.post inside the caller's transaction. validate uses a
 * temporary FlagValid column: it marks reference rows that match a detail line, deletes the
 * unmatched ones, then drops the column, so that create/mark/delete/remove order must hold. delete
 * and cancel post delete or cancel flags, and stockTranValidate checks net stock movement per
 * reference base and rack against pending balances; most other public methods forward reads to
 * PODB or POClearDB.
 */
namespace BusinessRules
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using Common;
	using SmUtils;
	public class POClear
	{
		/// <summary>
		/// When this is 1, validate checks each detail line against PORefTrack through validatePO.
		/// The vcType constructor sets it to 1; the parameterless constructor leaves it 0, which
		/// skips that check.
		/// </summary>
		public double POTRACKINGSYSTEM;
		/// <summary>
		/// Read from the #CMSTOCKBILLTOBILL configuration entry. Only when it equals 1 does
		/// validate run validateBillToBill for each detail line.
		/// </summary>
		public double stockBilltoBill;
		public string strVcType;
		//constructor
		public POClear()
		{
		}
		/// <summary>
		/// Use this constructor before calling validate, because it sets the two flags that switch
		/// on the per-line reference checks.
		/// </summary>
		public POClear(string vcType)
		{
			strVcType = vcType; //this is da vc type id
			ConfigMast cmast = new ConfigMast();
			POTRACKINGSYSTEM = 1;
			stockBilltoBill = cmast.getConfigNByID("#CMSTOCKBILLTOBILL");
		}

		//insertion
		public  bool insert(PODS ds, ErrorData errorData, bool isValidated,IDbTransaction tran,DataAccess.DataBase dataBase)
		{
			// When the caller passes isValidated true, setData and validate are skipped, so the
			// caller must already have run them on this dataset. tranValidate and post still run
			// either way.
			bool isValid = isValidated;
			if (!isValidated)
			{
				//seting da datas
				setData(ds,EntryEnum.Insert);			
				//validating baby
				isValid = validate(ds,errorData,EntryEnum.Insert);
			}

			// The base tranValidate always returns true. A subclass can override it to add checks
			// that need the caller's open transaction.
			if (isValid)
				isValid = tranValidate(ds,errorData,tran,dataBase,EntryEnum.Insert);

			

			if (isValid)
			{
				//calling the .post to the dataacess
				DataAccess.POClearDB poDB = new DataAccess.POClearDB();
				// Nothing is committed here; the caller owns tran and decides whether to commit or
				// roll back from this return value.
				isValid = poDB.post(ds,EntryEnum.Insert,tran,dataBase);
			}

			return isValid;
		}


		//updation
		public  bool update(PODS ds, ErrorData errorData, bool isValidated,IDbTransaction tran,DataAccess.DataBase dataBase)
		{
			
			// Follows the same path as insert, but validation and posting use EntryEnum.Update. On
			// update, validatePOMast compares back dates with the stored PO date, and
			// validatePORefMast keeps reference headers that have no detail rows.
			bool isValid = isValidated;
			if (!isValidated)
			{
				//seting da datas
				setData(ds,EntryEnum.Insert);			
				//validating baby
				isValid = validate(ds,errorData,EntryEnum.Update);
			}

			if (isValid)
				isValid = tranValidate(ds,errorData,tran,dataBase,EntryEnum.Update);

			if (isValid)

			{
				//calling the .post to the dataacess
				DataAccess.POClearDB poDB = new DataAccess.POClearDB();
				isValid = poDB.post(ds,EntryEnum.Update,tran,dataBase);
			}

			return isValid;
		}


		//deletion
		public  bool delete(PODS ds, ErrorData errorData, bool isValidated,IDbTransaction tran,DataAccess.DataBase dataBase)
		{
			// delete does not run setData. Only validateDel guards it, and that guard is skipped
			// when the caller passes isValidated true.
			bool isValid = isValidated;

			if (!isValidated)
				isValid = validateDel(ds,errorData);

			if (isValid)
			{
				try
				{

					// Fills the delete flag on the POmast rows, keyed by PomastId, before the
					// dataset is posted with EntryEnum.Delete.
					BusinessHelper.FillDeleteFlag(ds,"POmast","PomastId");
					DataAccess.POClearDB poDB = new DataAccess.POClearDB();
					isValid = poDB.post(ds,EntryEnum.Delete,tran,dataBase); 
				}
				catch
				{
					// Any exception from flag filling or posting is swallowed and reported only as
					// false. No message is added to errorData in that case.
					isValid = false;
				}
			}

			return isValid;
		}

		//cancel 
		public  bool cancel(PODS ds, ErrorData errorData)
		{
			bool isValid;
			IDbTransaction tran = null;
			// Unlike insert and update, cancel does not join a caller's transaction; it opens its
			// own connection from a new DataBase.
			DataAccess.DataBase dataBase = new DataAccess.DataBase();
			
			try
			{
				//seting the cancel column
				BusinessHelper.fillCancelFlag(ds,"POMast");

				using(IDbConnection conn = dataBase.GetConnection())
				{
					// ReadCommitted transaction on a connection that the using block disposes when
					// the block ends.
					tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				
					DataAccess.POClearDB poDB = new DataAccess.POClearDB();

					//calling the .post to the dataacess
					isValid = poDB.post(ds,EntryEnum.Update,tran,dataBase);

					// Commit happens only when post reports success; a false result rolls back the
					// cancel-flag update.
					if (isValid)
					{
						tran.Commit();
					}
					else
					{
						tran.Rollback();
					}
					
				}
			}
			finally
			{
				// The transaction object is disposed in finally, after the connection's using
				// block has already closed.
				tran.Dispose();
			}

			return isValid;
		}

		/// <summary>
		/// Posts the dataset through DataBase.postanyway with no setData or validation step. Any
		/// exception becomes false.
		/// </summary>
		public  bool postAnyWay(PODS ds,EntryEnum entry)
		{
			try
			{
				DataAccess.DataBase dataBase = new DataAccess.DataBase();
				dataBase.postanyway(ds,entry);
				return true;
			}
			catch
			{
				return false;
			}
		
		}

		//setting da datas	
		public virtual void setData(PODS ds,EntryEnum entry)
		{
			//Initializing			
			DataRow myPoMastRow = ds.Tables["POmast"].Rows[0];
			// setData needs at least one row in both POmast and PoAdd. Rows[0] throws
			// IndexOutOfRangeException when either table is empty.
			DataRow myPoAddRow = ds.Tables["PoAdd"].Rows[0];
			string vcTypeId = myPoMastRow["VcTypeId"].ToString();
			//*************

			#region setting data to PoMastTable
			this.setdataToPoMast(myPoMastRow,entry);
		
			#endregion

			#region setting data to PoDet
			// Runs after setdataToPoMast so detail rows copy the header's already cleaned date.
			this.setdataToPODet(ds,entry);		
			#endregion
			
			#region setting data to POAdd
			// Must follow setdataToPODet, because the PoAdd totals sum the Qty values that step
			// has just converted by unit factor.
			this.setdataToPOAdd(myPoAddRow,ds.Tables["PODet"]);
			
			#endregion
			
			#region setting data to PoRefTrack
			// Reference track rows receive dt, SecId and voucher type from the header row prepared
			// above.
			this.setdataToPoRefTrack(ds.Tables["PORefTrack"],myPoMastRow,ds.Tables["PODet"]);
			
			
			#endregion
			
			#region setting data to POrefMast and Det
			// The reference header/detail step runs last. It may delete PORefMast rows that have
			// no PoRefBaseId.
			this.setdataToPORefMastDet(ds);

			#endregion
		}

		#region Seting Data

		/// <summary>
		/// Normalises the header before posting. The date goes through CleanDate, NoMastId is
		/// looked up from VcTypeSubId, and empty account ids become DBNull.
		/// </summary>
		private void setdataToPoMast(DataRow myPoMastRow,EntryEnum entry)
		{
			Allmast objAllmast = new Allmast();
				
			myPoMastRow["dt"] = Common.Utility.CleanDate(myPoMastRow["dt"].ToString());
			myPoMastRow["NoMastId"] = objAllmast.getNOID(myPoMastRow["VcTypeSubId"].ToString());

			// Empty account head and sub ids are stored as DBNull so that the database receives
			// NULL rather than an empty string.
			if (myPoMastRow["AcHeadId"].ToString() == string.Empty)
				myPoMastRow["AcHeadId"] = System.DBNull.Value;

			if (myPoMastRow["AcSubId"].ToString() == string.Empty)
				myPoMastRow["AcSubId"] = System.DBNull.Value;

			// The number configuration is fetched only on insert, and it sets noEntryType. On
			// update the noEntryType already in the row is kept. "Dt" and "dt" name the same
			// column because DataRow column lookup ignores case here.
			if (entry == EntryEnum.Insert)
			{
				Nomast objNomast = new Nomast();
				Common.Model.Number numberModel = objNomast.getNoConfig(myPoMastRow["NoMastId"].ToString(),  DateTime.Parse(myPoMastRow["Dt"].ToString()));
				myPoMastRow["noEntryType"] = numberModel.noEntryType;
			}

			// When noEntryType is "1", BillNo is rebuilt from the trimmed prefix, number and
			// suffix. For example, Pfix "PO/", Vcno "15" and Sfix "/A" give "PO/15/A".
			if (myPoMastRow["noEntryType"].ToString() == "1")
				myPoMastRow["BillNo"] = myPoMastRow["Pfix"].ToString().Trim() + myPoMastRow["Vcno"].ToString().Trim() + myPoMastRow["Sfix"].ToString().Trim();	
			
		}
		private void setdataToBillTerm(DataTable dtbPOTerm, EntryEnum entry)
		{
		}

		/// <summary>
		/// Copies voucher fields from the header onto each live PODet row. It converts entry
		/// quantity to base quantity by unit factor and fills the direct expense and sales quantity
		/// columns.
		/// </summary>
		private void setdataToPODet(DataSet ds,EntryEnum entry)
		{
			DataRow myPoMastRow =  ds.Tables["POMast"].Rows[0];
			string vcTypeId = myPoMastRow["VctypeId"].ToString();
			string poMastId = myPoMastRow["PoMastId"].ToString();
			decimal _dirctExp = 0;
			decimal _dirctExpTot = 0;

			Unit objUnit = new Unit();

			string unitId;
			decimal qty;
			decimal factor;
			decimal expAmt = 0;

			foreach (DataRow dr in ds.Tables["PoDet"].Rows)
			{
				// Deleted rows are skipped, because reading their current values throws
				// DeletedRowInaccessibleException.
				if (dr.RowState != DataRowState.Deleted)
				{
					// BeginEdit/EndEdit group the column changes so that row-changed events and
					// constraint checks fire once per row, not per assignment.
					dr.BeginEdit();
				
					dr["VcTypeId"] = myPoMastRow["VcTypeId"];
					dr["VcTypeSubId"] = myPoMastRow["VcTypeSubId"];
					dr["Dt"] = myPoMastRow["Dt"];
					dr["SecId"] = myPoMastRow["SecId"];
					//set data for da Pindicator column
					if (dr["RatePer"] == System.DBNull.Value || dr["RatePer"].ToString() == "" || dr["RatePer"].ToString() == string.Empty)
					{
						// A missing or empty RatePer defaults to "P".
						dr["RatePer"] = "P";
					}
					//qty calculation 
					unitId = dr["UnitId"].ToString();
					// Qty is EntryQty multiplied by the unit's conversion factor. For example,
					// EntryQty 3 with factor 12 gives Qty 36, and a null EntryQty gives 0.
					factor = objUnit.getConvQtyByUnitId(unitId);
					qty =  dr["EntryQTy"] == System.DBNull.Value ? 0 : Decimal.Parse(dr["EntryQty"].ToString());
					dr["Qty"] = qty * factor;
					//end qty calculation
					//discount calculation is in da transaction
					//directExp calculation

					expAmt = dr["Amount"] == System.DBNull.Value ? 0 : Decimal.Parse(dr["Amount"].ToString());
				
					_dirctExpTot = Common.Utility.roundToNearest(_dirctExp * expAmt,2);
				
					dr["directExp"] = Common.Utility.roundToNearest(_dirctExpTot,2);
				
					// Both columns are reset first. A positive total then goes to DirectCr, and
					// zero or a negative total goes to DirectDr as an absolute value; for example,
					// -4.50 gives DirectDr 4.50 and DirectCr 0.
					dr["DirectCr"] = 0;
					dr["DirectDr"] = 0;
			
					if (_dirctExpTot > 0)
						dr["DirectCr"] = Math.Abs(_dirctExpTot);
					else
						dr["DirectDr"] = Math.Abs(_dirctExpTot);

					// An empty ItSubId is stored as DBNull. validateBatch tests for DBNull when it
					// decides whether a batch is missing.
					dr["ItSubId"] = dr["ItSubId"] == null || dr["ItSubId"].ToString()== string.Empty? System.DBNull.Value:dr["ItSubId"];
					// SalesQty takes the converted Qty, not EntryQty. The M and T sales columns
					// mirror MQty and TQty unchanged.
					dr["SalesQty"] = dr["Qty"];
					dr["MSalesQty"] = dr["MQty"];
					dr["TsalesQty"] = dr["Tqty"];
					dr.EndEdit();
								
				}
			}
			
		}


		/// <summary>
		/// Fills PoAdd totals from PODet by DataTable.Compute. An aggregate over no rows returns
		/// DBNull, which becomes 0 here.
		/// </summary>
		private void setdataToPOAdd(DataRow myPOAddRow,DataTable dtbPoDet)
		{
			// Here All Calculation for the PO is calcualted 
			// aggregate function are used 
		
			object objTotItem = dtbPoDet.Compute("Count(ItmastId)","1=1");
			object objTotQty = dtbPoDet.Compute("Sum(Qty)","1=1");
			object objTotMQty = dtbPoDet.Compute("Sum(Mqty)","1=1");
			object objTotTQty = dtbPoDet.Compute("Sum(Tqty)","1=1");
			object objTotBillQty = dtbPoDet.Compute("Sum(BillQty)","1=1");
			object objTotBillMQty = dtbPoDet.Compute("Sum(BillMQty)","1=1");
			object objTotBillTQty = dtbPoDet.Compute("Sum(BillTQty)","1=1");

			
			// TotItem is the count of non-null ItmastId values in PODet, not a count of distinct
			// items.
			myPOAddRow["TotItem"] = objTotItem == System.DBNull.Value? 0: decimal.Parse(objTotItem.ToString());
			myPOAddRow["TotQty"] = objTotQty == System.DBNull.Value? 0: decimal.Parse(objTotQty.ToString());
			myPOAddRow["TotMQty"] = objTotMQty == System.DBNull.Value? 0: decimal.Parse(objTotMQty.ToString());
			myPOAddRow["TotTQty"] = objTotTQty == System.DBNull.Value? 0: decimal.Parse(objTotTQty.ToString());
		}


		/// <summary>
		/// Stamps each live PORefTrack row with the header's date, section and voucher type. Rows
		/// that reference a PoRefMast also get their fulfilled and sales quantities set equal to
		/// their own quantities.
		/// </summary>
		private void setdataToPoRefTrack(DataTable dtbPORefTrack,DataRow myPoMastRow,DataTable dtbPoDet)
		{
			Unit objUnit = new Unit();
			foreach (DataRow myPoRefTrackRow in dtbPORefTrack.Rows)//details for da poRefTrackTable
			{
				// Rows whose R column is "5" are left untouched here, as they are in the
				// validation loops.
				if (myPoRefTrackRow.RowState != DataRowState.Deleted && myPoRefTrackRow["R"].ToString() != "5")
				{
					myPoRefTrackRow.BeginEdit();				
 					myPoRefTrackRow["dt"] = myPoMastRow["dt"];
					myPoRefTrackRow["SecId"] = myPoMastRow["SecId"];
					myPoRefTrackRow["VcTypeId"] = myPoMastRow["VctypeId"];
					myPoRefTrackRow["VcTypeSubId"] = myPoMastRow["VctypeSubId"];
					// Fulfil and sales quantities are copied only when poRefMastId is set; rows
					// without it keep whatever they already hold.
					if (myPoRefTrackRow["poRefMastId"] != System.DBNull.Value)
					{
						myPoRefTrackRow["FulfillQty"] = 0;
						myPoRefTrackRow["MFulfillQty"] = 0;
						myPoRefTrackRow["TFulfillQty"] = 0;
						myPoRefTrackRow["FulfillQty"] = myPoRefTrackRow["Qty"];
						myPoRefTrackRow["MFulfillQty"] = myPoRefTrackRow["MQty"];
						myPoRefTrackRow["TFulfillQty"] = myPoRefTrackRow["TQty"];

						myPoRefTrackRow["SalesQty"] = myPoRefTrackRow["Qty"];
						myPoRefTrackRow["MsalesQty"] = myPoRefTrackRow["Mqty"];
						myPoRefTrackRow["TsalesQty"] = myPoRefTrackRow["Tqty"];

					}

					myPoRefTrackRow.EndEdit();
				}
			}
			
			
		}

		/// <summary>
		/// Stamps PORefDet rows with header fields and defaults, then prunes and stamps the
		/// PORefMast rows.
		/// </summary>
		private void setdataToPORefMastDet(DataSet ds)
		{
			ItRef objItRef = new ItRef();
			
			DataRow myPoMastRow =  ds.Tables["POMast"].Rows[0];
			string vcTypeId = myPoMastRow["VcTypeId"].ToString();
			string poMastId = myPoMastRow["POMastId"].ToString();

			int k = 0;
			foreach (DataRow dr in ds.Tables["PORefDet"].Rows)//PoRefMastTable  also get assigned......
			{
				if (dr.RowState != DataRowState.Deleted && dr["R"].ToString() != "5")
				{
							k++;
								dr["dt"] = myPoMastRow["dt"];
								dr["SecId"] = myPoMastRow["SecId"];
							// A null workid defaults to "#T". validate later deletes "#T" rows
							// that no detail line matched and whose flag is 0 or null.
							dr["workid"] = dr["workid"] == System.DBNull.Value? "#T":dr["workid"];
							dr["VctypeId"] = myPoMastRow["VctypeId"];
							dr["VctypeSubId"] = myPoMastRow["VctypeSubId"];
							dr["TNO"] = myPoMastRow["TNO"];
							// A null RackId becomes "#NA". stockTranValidate groups by RackId, and
							// getPendingQty filters by it, so every row needs a value.
							if (dr["RackId"] == System.DBNull.Value)
								dr["RackId"] = "#NA";

							dr["SalesQty"] = dr["Qty"];
							dr["MSalesQty"] = dr["MQty"];
							dr["TsalesQty"] = dr["Tqty"];
	
				}		
			}

			#region set VCTypeSubId & No and ReflNo

			k = 0;
			DataRow myPoRefMastRow;
			// The loop uses an index because rows can be deleted inside it. An Added row is
			// removed by Delete and the next row shifts into index i, so i-- revisits that index.
			// A stored row stays in the collection as Deleted and is skipped on the revisit.
			for (int i = 0; i < ds.Tables["PORefmast"].Rows.Count; i++)
			{
				myPoRefMastRow = ds.Tables["PoRefMast"].Rows[i];
				if (myPoRefMastRow.RowState != DataRowState.Deleted)
				{
					// The empty-string test also covers DBNull, because DBNull.ToString() returns
					// an empty string.
					if (myPoRefMastRow["PoRefBaseId"].ToString() == string.Empty || myPoRefMastRow["PoRefBaseId"] == System.DBNull.Value)
					{
						myPoRefMastRow.Delete();
						i--;
					}
					else
					{
						k++;
						
						// The remaining PORefMast headers take the voucher type, date and TNO from
						// POMast.
						myPoRefMastRow.BeginEdit();
                        
                        // settting VC column's column
						myPoRefMastRow["Vctypeid"] = myPoMastRow["Vctypeid"];
						myPoRefMastRow["vcTypeSubId"] = myPoMastRow["vcTypeSubId"];

						myPoRefMastRow["DT"] = myPoMastRow["DT"];
						myPoRefMastRow["TNO"] = myPoMastRow["TNO"];
					
						myPoRefMastRow.EndEdit();
					}
				}	
			}
				
			#endregion

		}	

		#endregion

		/// <summary>
		/// Validation order matters. Header and detail checks run first, then FlagValid is reset on
		/// both reference tables. Each detail line's checks mark the reference rows it matches,
		/// unmatched rows are deleted, the column is dropped, and the reference headers are checked
		/// last.
		/// </summary>
		public virtual bool validate(PODS ds,ErrorData errorData,EntryEnum entry)
		{
			bool isValid = true;

			#region seting basic reference values

			DataRow myPoMastRow = ds.Tables["POMast"].Rows[0];
			DataRow myPORefMastRow = ds.Tables["POADD"].Rows[0];

			DataTable dtbPORefMast = ds.Tables["PORefMast"];
			string vcTypeId = myPoMastRow["VctypeId"].ToString();

			#endregion

			// validatePOMast
		    isValid &= validatePOMast(myPoMastRow,errorData,entry);	

			// validatePODet
			isValid  &= validatePODet(ds.Tables["PODet"],errorData);

			// Drops any FlagValid left from an earlier run and adds a fresh one with default 0, so
			// only rows matched in this run end up marked 1.
			removeFlagValidColumn(ds.Tables["PORefTrack"]);
			createFlagValidColumn(ds.Tables["PORefTrack"]);

			removeFlagValidColumn(ds.Tables["PORefDet"]);
			createFlagValidColumn(ds.Tables["PORefDet"]);

			BillSet objBillSet = new BillSet();
			ItMast objItMast = new ItMast();
			
			DataSet featureDS = objBillSet.getBillFeaturesByID(ds.Tables["POMast"].Rows[0]["VctypeId"].ToString(),ds.Tables["POMast"].Rows[0]["VcTypeSubId"].ToString());
			// getBillFeaturesByID must return at least one row for the header's voucher type and
			// sub type, or Rows[0] throws.
			DataRow drow = featureDS.Tables[0].Rows[0];
			
			string minPriceId; 
			if (drow["MinPriceId"] != DBNull.Value)
				minPriceId = drow["MinPriceId"].ToString();
			else
				minPriceId	= string.Empty;

			DataSet itemFetureDS;
			foreach (DataRow dr in ds.Tables["PODet"].Rows)
			{
				// Only live PODet rows whose R is not "5" are checked against batches and
				// references.
				if (dr.RowState != DataRowState.Deleted && dr["R"].ToString() != "5")
				{
					// validateBillToBill reads StockCount from the first row of this item feature
					// set, so that set must not be empty when stockBilltoBill is 1.
					itemFetureDS = objItMast.getItemFeature(dr["ItMastId"].ToString());

					// validateBatch
					isValid &= validateBatch(dr,itemFetureDS,errorData);

					// validateBilltoBill
					if (stockBilltoBill == 1 && !validateBillToBill(ds.Tables["porefDet"],dr,itemFetureDS.Tables[0].Rows[0]["StockCount"].ToString().Trim()))
						isValid &= BusinessHelper.logerror(string.Empty, "BIll to bill adjustment is invalid[Qty is not equal]", errorData);	
		
					// validatePO also marks matched PORefTrack rows with FlagValid 1;
					// deleteInvalidRows relies on those marks below.
					if (POTRACKINGSYSTEM== 1 && !validatePO(ds.Tables["PORefTrack"],dr,myPoMastRow))
						isValid &= BusinessHelper.logerror(string.Empty, "PO Ajustment not adjusted properly",errorData);	
					
					if (!isValid)
					{
						// flagError marks the detail row for display. The logged message in
						// errorData carries the reason.
						dr["flagError"] = 1;
					}
				}
			}

			// delete from da PORefDet and PoRefTrack
			
			SmUtils.TableHelper.deleteRows(ds.Tables["PORefDet"],"Flagvalid <> '1' AND (flag=0 OR flag is null) and WorkId = '#T'");

			// PORefTrack rows that no detail line matched and whose flag is 0 or null are deleted.
			// The PORefDet deletion above also requires WorkId '#T', so it removes only rows that
			// setData defaulted.
			deleteInvalidRows(ds.Tables["PORefTrack"]);

			// FlagValid is a working column only, and it is removed again before validatePORefMast
			// runs and before the dataset reaches post.
			removeFlagValidColumn(ds.Tables["PORefDet"]);
			removeFlagValidColumn(ds.Tables["PORefTrack"]);

			// validatePORefMast
			isValid &= validatePORefMast(ds.Tables["PORefmast"],ds.Tables["PORefDet"],ds.Tables["PODet"],errorData,entry);
		
			return isValid;
		}

		
		/// <summary>
		/// Checks the header row and ANDs the result of each logerror call into isValid. It also
		/// compares the date with the database entry date or the stored PO date, depending on two
		/// configuration switches.
		/// </summary>
		private bool validatePOMast(DataRow myPoMastRow,ErrorData errorData,EntryEnum entry)
		{
			bool isValid = true;
			DataAccess.DataBase dataBase = new DataAccess.DataBase();
			// The date is normalised through CleanDate and parsed. An unparseable date throws
			// FormatException rather than logging an error.
			DateTime dt = DateTime.Parse(Common.Utility.CleanDate(myPoMastRow["Dt"].ToString()).ToString());
		
			if (myPoMastRow["VcTypeId"].ToString() == string.Empty)
				isValid &= BusinessHelper.logerror("#CMVCH3", errorData);	

			if (myPoMastRow["VcTypeSubId"].ToString() == string.Empty)
				isValid &= BusinessHelper.logerror("#CMVCH3", errorData);	

			// With noEntryType "1", the number must be numeric and non-zero. For example, "0" logs
			// #CMNOCON2, while "A1" logs "Number is invalid".
			if (myPoMastRow["NoEntryType"].ToString() == "1" && Common.Utility.isNumber(myPoMastRow["Vcno"].ToString()) && decimal.Parse(myPoMastRow["Vcno"].ToString()) == 0)
				isValid &= BusinessHelper.logerror("#CMNOCON2",errorData);	

			if (myPoMastRow["NoEntryType"].ToString() == "1" && (!Common.Utility.isNumber(myPoMastRow["Vcno"].ToString())))
				isValid &= BusinessHelper.logerror(string.Empty,"Number is invalid",errorData);
				
			if (myPoMastRow["AcmastId"].ToString()== string.Empty)
				isValid &= BusinessHelper.logerror("#CMORDERPARTYAC",errorData);
				
			if (myPoMastRow["SECID"].ToString() == string.Empty)
				isValid &= BusinessHelper.logerror("#CMBLANKSECTION", errorData);

			// A sub account is required only when the party account's feature row has HasSubAc
			// "1". That feature set must contain at least one row.
			if (myPoMastRow["AcmastId"].ToString() != string.Empty && myPoMastRow["AcSubId"].ToString() == string.Empty)
			{
				Account objAccount = new Account();
				DataSet acFeatureDS = objAccount.getAcFeature(myPoMastRow["AcmastId"].ToString());
				if (acFeatureDS.Tables[0].Rows[0]["HasSubAc"].ToString() == "1")
					isValid = BusinessHelper.logerror("#CMORDERPARTYSUBAC",errorData);
			}

			if (myPoMastRow["NoMastId"].ToString() == string.Empty)
				isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDNOIDBLANK",errorData);

			if (myPoMastRow["LocId"].ToString() == string.Empty || myPoMastRow["SecId"].ToString() == string.Empty )
				isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDLOCATION", errorData);	

			ConfigMast cmast = new ConfigMast();

			// When #CMVFUTDT is not 1, a voucher date later than the database entry date is
			// rejected. Both dates pass through CleanDate before being compared.
			double futureDT = cmast.getConfigNByID("#CMVFUTDT");
			string compdt;
			string entrydt;
			string currentdt;
			if (futureDT != 1)
			{
				DateTime currentEntryDate = dataBase.GetEntrydt();
				compdt = Common.Utility.CleanDate(currentEntryDate.ToString());
				currentdt = Common.Utility.CleanDate(dt.ToString());
				if (DateTime.Parse(currentdt) > DateTime.Parse(compdt))
				{
					isValid &= BusinessHelper.logerror("#FUTDTTRANSACTION", errorData);			
				}
			}

			// When #CMVBACKDT is not 1, an insert may not be dated before the entry date. An
			// update may not move earlier than the PO's stored date; for example, stored on the
			// 10th and changed to the 8th gives an error.
			futureDT = cmast.getConfigNByID("#CMVBACKDT");
			if (futureDT != 1)
			{
				currentdt = Common.Utility.CleanDate(dt.ToString());
				if (entry == EntryEnum.Insert)
				{
					DateTime currentEntryDate = dataBase.GetEntrydt();
					compdt = Common.Utility.CleanDate(currentEntryDate.ToString());	
					if (DateTime.Parse(currentdt) < DateTime.Parse(compdt))
					{
						isValid &= BusinessHelper.logerror(string.Empty, "Back Date Transaction should not be allowed", errorData);							
					}
				} 
				else if (entry == EntryEnum.Update)
				{
					entrydt = Common.Utility.CleanDate(this.getPODt(myPoMastRow["POMastId"].ToString()).ToString());
					if (DateTime.Parse(currentdt) < DateTime.Parse(entrydt))
					{
						isValid &= BusinessHelper.logerror(string.Empty, "Back Date Transaction should not be allowed", errorData);							
					}
				}
			}
			return isValid;

		}


		/// <summary>
		/// Two detail checks: no row may have a blank unit, and rows in a free-stock book must
		/// carry a zero rate.
		/// </summary>
		private bool validatePODet(DataTable dtbPoDet,ErrorData errorData)
		{
			// Validation & setting of da details for PODet
			bool isValid = true;

			DataRow[]  tempDr;

			

            //unit should nort be blank
			tempDr = dtbPoDet.Select("unitid is null or unitid =''");
			
			// DataTable.Select returns current rows only, so deleted detail rows do not trip the
			// blank-unit error.
			if (tempDr.Length > 0)
				isValid &= BusinessHelper.logerror("#CMUNITBLANK", errorData);			
			
			string expr;
			StockBook objStockBook = new StockBook();
			// For each stock book listed under #ALLACFREESTOCK, detail rows in that book with a
			// non-zero Rate are flagged. One error is logged per offending stock book.
			DataSet freeStockDS = objStockBook.getByActId("#ALLACFREESTOCK");

			for (int i = 0; i < freeStockDS.Tables[0].Rows.Count; i++)
			{
				expr = "Rate <> 0 AND StockBookId='" + freeStockDS.Tables[0].Rows[i]["StockBookId"].ToString()+ "'";
				tempDr = dtbPoDet.Select(expr);
				if (tempDr != null && tempDr.Length > 0)
				{
					foreach(DataRow dr in tempDr)
					{
						dr["flagError"] = 1;
					}
					isValid &= BusinessHelper.logerror("#CMINVALIDFREESTOCK", errorData);			
				}
			}

			return isValid;
		}

		#region validating dets


		
		/// <summary>
		/// A batch (ItSubId) is required only when the item's feature row says HasItSub is "1". An
		/// item with no feature rows passes.
		/// </summary>
		private bool validateBatch(DataRow myPODetRow,DataSet itemFetureDS,ErrorData errorData)
		{
			bool isValid = true;
			if (myPODetRow["ItSubId"] == System.DBNull.Value || myPODetRow["ItSubId"] == null)
			{
				if (itemFetureDS.Tables[0].Rows.Count != 0 && itemFetureDS.Tables[0].Rows[0]["HasItSub"].ToString() == "1")
					isValid &= BusinessHelper.logerror("#CMBATCHBLANK", errorData);	
			}
			return isValid;
		}

		
			
		/// <summary>
		/// Compares the detail line's quantity with the sum of its PORefDet rows (same PODetId and
		/// ItmastId, flag 0 or null), in the unit chosen by the item's StockCount. P or empty uses
		/// Qty, T uses Tqty, M uses MQty, and any other value passes.
		/// </summary>
		private bool validateBillToBill(DataTable dtbPORefDet,DataRow myPODetRow,string strStockCount)
		{
			bool isValid = true;
			string strExpr = "PODetId ='" + myPODetRow["PODetId"] + "'";
			strExpr += " AND ItmastId='" + myPODetRow["ItmastId"] + "' and (flag=0 or flag is null)";


			decimal qty = myPODetRow["Qty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["Qty"].ToString());
			decimal MQty = myPODetRow["MQty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["MQty"].ToString());
			decimal Tqty = myPODetRow["Tqty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["Tqty"].ToString());
							
			object objQty = dtbPORefDet.Compute("Sum(Qty)",strExpr);
			object objMQty = dtbPORefDet.Compute("Sum(MQty)",strExpr);
			object objTQty = dtbPORefDet.Compute("Sum(TQty)",strExpr);
			decimal rQty = objQty == System.DBNull.Value? 0: decimal.Parse(objQty.ToString());
			decimal rMQty = objMQty == System.DBNull.Value? 0: decimal.Parse(objMQty.ToString());
			decimal rTQty = objTQty == System.DBNull.Value? 0: decimal.Parse(objTQty.ToString());
			
			// check da stockCount and wise branch
			if (strStockCount == string.Empty || strStockCount.Trim().ToUpper() == "P" )
			{
				// Only magnitudes are compared. For example, a detail Qty of -10 against a
				// reference sum of 10 passes.
				if (Math.Abs(qty) != Math.Abs(rQty))
					isValid = false;
			}
			else if (strStockCount.Trim().ToUpper() == "T")
			{
				if (Math.Abs(Tqty) != Math.Abs(rTQty))
					isValid = false;
			}
			else if (strStockCount.Trim().ToUpper() == "M")
			{
				if (Math.Abs(MQty) != Math.Abs(rMQty))
					isValid = false;
			}

			// Set the Isvalid column to true  to enable Deletion of other rows.

			DataRow[] dr = dr = dtbPORefDet.Select(strExpr);
			
			// Matched rows are marked FlagValid 1 even when the quantities differ, so validate
			// keeps them and reports the mismatch instead of deleting them.
			foreach (DataRow i in dr)
			{
				i.BeginEdit();
				i["FlagValid"] = 1;
				i.EndEdit();
			}
			
			return isValid;
		}

		/// <summary>
		/// Like validateBillToBill, but against PORefTrack, with no flag filter and no StockCount
		/// choice. All three quantities must match in magnitude.
		/// </summary>
		private bool validatePO(DataTable dtbPORefTrack,DataRow myPODetRow,DataRow myPoMastRow)
		{
			bool isValid = true;
			string strExpr = "PODetId ='" + myPODetRow["PODetId"] + "'";
			strExpr += " AND ItmastId='" + myPODetRow["ItmastId"] + "'";

			decimal qty = myPODetRow["Qty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["Qty"].ToString());
			decimal MQty = myPODetRow["Mqty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["Mqty"].ToString());
			decimal Tqty = myPODetRow["Tqty"] == System.DBNull.Value? 0: decimal.Parse(myPODetRow["Tqty"].ToString());
							
			object objQty = dtbPORefTrack.Compute("Sum(Qty)",strExpr);
			object objMQty = dtbPORefTrack.Compute("Sum(MQty)",strExpr);
			object objTQty = dtbPORefTrack.Compute("Sum(TQty)",strExpr);
			decimal rQty = objQty == System.DBNull.Value? 0: decimal.Parse(objQty.ToString());
			decimal rMQty = objMQty == System.DBNull.Value? 0: decimal.Parse(objMQty.ToString());
			decimal rTQty = objTQty == System.DBNull.Value? 0: decimal.Parse(objTQty.ToString());
			
			if (Math.Abs(qty) != Math.Abs(rQty))
				isValid = false;
			if (Math.Abs(MQty) != Math.Abs(rMQty))
				isValid = false;
			if (Math.Abs(Tqty) != Math.Abs(rTQty))
				isValid = false;

			// Set the Isvalid column to true  to enable Deletion of other rows.

			DataRow[] dr = dtbPORefTrack.Select(strExpr);
			// Every matched track row is marked FlagValid 1 so that deleteInvalidRows in validate
			// keeps it.
			if (dr.Length > 0)
			{
				foreach (DataRow i in dr)
				{
					i.BeginEdit();
					i["FlagValid"] = 1;
					i.EndEdit();
				}
			}
			
			return isValid;
		}

		#endregion
		#region validating PORef

		/// <summary>
		/// On insert, Added reference headers with no PORefDet rows are dropped. Then, for every
		/// #FREE detail line, each reference header it points to must have the same StockBookId.
		/// </summary>
		private bool validatePORefMast(DataTable dtbPORefMast,DataTable dtbPORefDet, DataTable dtbPoDet,ErrorData errorData,EntryEnum entry)
		{
			// removed the refmast without any details.....
			bool isValid = true;
			if (entry == EntryEnum.Insert)
			{
				DataRow dr;
				DataRow[] tempDr;
				for (int i = 0; i < dtbPORefMast.Rows.Count; i++)
				{
					dr = dtbPORefMast.Rows[i];
					if (dr.RowState != DataRowState.Deleted && dr["R"].ToString() != "5")
					{
						tempDr = dtbPORefDet.Select("PoRefMastId='" + dr["PoRefMastId"].ToString() + "'");
						// Only Added rows are removed. Deleting an Added row takes it out of the
						// collection, so i-- revisits the row that shifted into index i.
						if (tempDr.Length <= 0 && dr.RowState ==  DataRowState.Added)
						{
							dr.Delete();
							i--;
						}
					}
				}
			}

			StockBook objStockBook = new StockBook();
			string strExpr;
			DataRow[] tempDr2;
			DataRow drRefMast;
			foreach (DataRow dr in dtbPoDet.Rows)
			{
				if (dr.RowState != DataRowState.Deleted && dr["StockBookId"] != System.DBNull.Value && dr["StockBookId"].ToString() =="#FREE" )
				{
					strExpr = "PODetId='"+ dr["PODetId"].ToString()+"'";
					tempDr2 = dtbPORefDet.Select(strExpr);
					foreach(DataRow drRefDet in tempDr2)
					{
						// Rows.Find needs a primary key on PORefMast; without one it throws
						// MissingPrimaryKeyException. A reference whose header is not found is
						// skipped.
						drRefMast = dtbPORefMast.Rows.Find(drRefDet["PoRefMastId"]);
						if (drRefMast!= null && drRefMast["StockBookId"].ToString().Trim() != dr["StockBookId"].ToString().Trim())
						{
							dr["flagError"] = 1;
							isValid &= BusinessHelper.logerror(string.Empty, "StockBook Reference is invalid", errorData);		
							// Stops after the first mismatching reference, so each detail line
							// logs at most one StockBook error.
							break;
						}
					}
				}
			}

			return isValid;
		}
				
		/// <summary>
		/// Requires every live PORefTrack row whose R is not "5" to carry the same AcmastId and
		/// AcSubId as the header. Equals on the boxed values treats two DBNull values as equal.
		/// </summary>
		private bool validatePOTrack(DataTable dtbPORefTrack,DataRow myPoMastRow,ErrorData errorData)
		{
			bool isValid = true;

			// validating the party reference
			foreach (DataRow myPoRefTrackRow in dtbPORefTrack.Rows)//details for da poRefTrackTable
			{
				if (myPoRefTrackRow.RowState != DataRowState.Deleted && myPoRefTrackRow["R"].ToString() != "5")
				{
					if (myPoRefTrackRow["AcmastId"].Equals(myPoMastRow["AcmastId"]) && myPoRefTrackRow["AcSubId"].Equals(myPoMastRow["AcSubId"]))
						isValid = true;
					else
						isValid &= BusinessHelper.logerror(string.Empty, "Party Ref. is Invalid", errorData);	
				}
			}
			return isValid;
		}


		#endregion
		

		#region general utility methods 

		/// <summary>
		/// The column is Int32 with default 0. Contains ignores case, so "Flagvalid" and
		/// "FlagValid" refer to one column.
		/// </summary>
		public void createFlagValidColumn(DataTable dtb)
		{
			// Adding valid column to the tables
			if (!dtb.Columns.Contains("FlagValid"))
			{
				DataColumn dc = new DataColumn();
				dc.DataType = System.Type.GetType("System.Int32");
				dc.ColumnName = "Flagvalid";
				dc.DefaultValue = 0;
				dtb.Columns.Add(dc);
			}
		}

		/// <summary>
		/// CanRemove is false when an expression column or constraint depends on the column, and
		/// then it is left in place.
		/// </summary>
		public void removeFlagValidColumn(DataTable dtb)
		{
			DataColumnCollection dbc = dtb.Columns;
			if (dbc.Contains("FlagValid"))
			{
				if (dbc.CanRemove(dbc["FlagValid"]))
					dbc.Remove("FlagValid");
			}
		}

		/// <summary>
		/// Deletes rows not marked FlagValid 1 whose flag is 0 or null. Added rows disappear from
		/// the table, while stored rows stay as Deleted until posted.
		/// </summary>
		public void deleteInvalidRows(DataTable dtb)
		{
			// Deleting the invalid rows with the help of the valid column
			DataRow[] dr = dtb.Select("Flagvalid <> '1' AND (flag=0 OR flag is null)");
			if (dr.Length > 0)
			{
				foreach (DataRow i in dr)
				{
					i.Delete();	
				} 
			}
		}

	

		#endregion

		/// <summary>
		/// Extension point called by insert and update after validate. The base version accepts
		/// everything.
		/// </summary>
		public virtual bool tranValidate(DataSet ds,ErrorData errorData,IDbTransaction tran,DataAccess.DataBase dataBase,EntryEnum entry)
		{
			return true;
		}


		//to get PoDetIdList that referenced to da given PoRefMastIdList

		public DataSet getEntryRefIdListByPORefmastIdList(string PoRefMastIdList)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getEntryRefIdListByPORefmastIdList(PoRefMastIdList); 
		}

		//to know whether da referenced entries  deleted

		public virtual bool validateDel(PODS poDS,ErrorData errorData)
		{
			// Builds a quoted, comma-separated PoRefMastId list such as 'A','B' and asks PODB for
			// the entries that reference those headers. If any exist, the local PORefDet row count
			// must equal theirs and every live local PORefDet id must appear among them.
			bool isValid = true;

			string PoRefMastIdList = string.Empty; //looping for on all da entry in PoRefMast in da poDs to  formulate the poRefMastIdList
			
			for (int i = 0; i < poDS.Tables["PoRefMast"].Rows.Count; i++)
			{
				DataRow poRefMastRow = poDS.Tables["PoRefMast"].Rows[i];
				if (poRefMastRow.RowState != DataRowState.Deleted)
				{
					if (i == 0)
						PoRefMastIdList = "'" + poRefMastRow["PoRefMastId"].ToString() + "'"; 
					else
						PoRefMastIdList = PoRefMastIdList + ",'" + poRefMastRow["PoRefMastId"].ToString() + "'";
				}
			}

			if (PoRefMastIdList != string.Empty)
			{
				// Rows.Count includes rows in the Deleted state, so those rows count toward the
				// comparison as well.
				int refDetNo = (poDS != null? poDS.Tables["PORefDet"].Rows.Count:0); 
				//counting the No of rows in PORefDet in da poDS
				
				DataSet entryRefIdListDS = this.getEntryRefIdListByPORefmastIdList(PoRefMastIdList);
				int entryRefIdNo = (entryRefIdListDS != null?entryRefIdListDS.Tables[0].Rows.Count:0);
				
				// When no stored entry references these headers, deletion passes without further
				// checks.
				if (entryRefIdNo != 0)
				{
					if (refDetNo != entryRefIdNo)
						isValid = false;
					
					else
					{
						foreach (DataRow poRefRow in poDS.Tables["PORefDet"].Rows)
						{ 
							//looping for all da entry in PoRef
							if (poRefRow.RowState != DataRowState.Deleted)
							{
								string strExpr = "PORefDetId ='" + poRefRow["PORefDetId"] + "'";
								DataRow[] dr = entryRefIdListDS.Tables[0].Select(strExpr);
								
								if (dr.Length <= 0) //to cheeck entry in PoDs is not is in PoviouseDet 
								{
									isValid = false;
									break;
								}
							}
						}
					}
				}	
			}
			
			return isValid;
		}


		/// <summary>
		/// Loads the PO identified by POMastID into ds. This and the getters below each create a
		/// PODB and return its result unchanged.
		/// </summary>
		public void fillByID(PODS ds, string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			poDB.fillByID(ds,POMastID);
		}


		public DataSet getentityproperty(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getentityproperty(POMastID);
		}


		public DataSet getPOListByCondi(string dCondi)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getPOListByCondi(dCondi);
		}

		public DataSet getItemnNoValueListByPOMastId(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getItemnNoValueListByPOMastId(POMastID);
		}


		public DataSet getUnitListByPOMastId(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getUnitListByPOMastId(POMastID);
		}

		public DataSet getPODetailByID(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getPODetailByID(POMastID);
		}


		public DataSet getBatchNoListByPOMastId(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getBatchNoListByPOMastId(POMastID);
		}


		/// <summary>
		/// validatePOMast uses this stored date on update to reject moving the voucher to an
		/// earlier date.
		/// </summary>
		public System.DateTime getPODt(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getPODt(POMastID);
		}

		public string getByBillNo(string billNo)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getByBillNo(billNo);
		}

		public string getMid(string POMastID)
		{
			DataAccess.PODB poDB = new DataAccess.PODB();
			return poDB.getMid(POMastID);
		}

		/// <summary>
		/// Checks that posting would not take stock below pending balances. It groups current
		/// PORefDet rows by PoRefBaseId and RackId and subtracts what the stored version of the
		/// same group already posted. It then checks old groups that disappeared entirely, and
		/// stops at the first failing group.
		/// </summary>
		public virtual bool stockTranValidate(DataSet ds,ErrorData errorData,IDbTransaction tran,DataAccess.DataBase dataBase,EntryEnum entry,string strLocID)
		{
			bool isValid = true;
			string strExpr = string.Empty;
			decimal pSalesQty = 0;
			decimal pSalesMQty = 0;
			decimal pSalesTQty = 0;
			decimal pPurchQty = 0;
			decimal pPurchMQty = 0;
			decimal pPurchTQty = 0;

			decimal salesQty = 0;
			decimal salesMQty = 0;
			decimal salesTQty = 0;
			decimal purchQty = 0;
			decimal purchMQty = 0;
			decimal purchTQty = 0;

			decimal pendingQty = 0;
			decimal pendingMQty = 0;
			decimal pendingTQty = 0;

			decimal tranQty = 0;
			decimal tranMQty = 0;
			decimal tranTQty = 0;

			string StockCount = string.Empty;

			ItRef objItRef = new ItRef();

			ItMast objItMast = new ItMast();
			DataSet itemFeatureDS;
			string strBillNo;
			DataTable dtbItRefOld = null;
			DataRow[] dtb;
			// For updates, a copy with RejectChanges gives PORefDet as last loaded: Added rows are
			// gone, deleted rows are restored and edits are reverted.
			if (entry != EntryEnum.Insert)
			{
				 
				DataSet oldDS = ds.Copy();
				oldDS.RejectChanges();
				dtbItRefOld = oldDS.Tables["PorefDet"];
			}
			// FlagValid on the old table records which old rows were matched to a current group.
			// The second pass then handles only the unmatched ones.
			if (dtbItRefOld != null)
				createFlagValidColumn(dtbItRefOld);

			DataSetHelper dsHelper = new DataSetHelper();

			// Only rows with R null or 0 are grouped, and sales and purchase quantities in all
			// three units are summed per base and rack.
			DataTable dtbItmastPORef = dsHelper.SelectGroupByInto("ItrefSummary",ds.Tables["PORefDet"],"ItMastId,EntryRefId,PoRefBaseId,StockCount,RackId,sum(SalesQty) SQty,sum(PurchQty) PQty , sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType","R IS NULL OR R = 0","PoRefBaseId,RackId");
			foreach (System.Data.DataRow dr in dtbItmastPORef.Rows)
			{
				strBillNo = string.Empty;


				// StockCount is upper-cased, and null becomes empty, which falls to the default
				// Qty branch of the switch below.
				StockCount = dr["StockCount"] == System.DBNull.Value || dr["StockCount"] == null ? string.Empty : dr["StockCount"].ToString().ToUpper();
				itemFeatureDS = objItMast.getByItMastID(dr["ItmastId"].ToString());
				if (itemFeatureDS != null && itemFeatureDS.Tables[0].Rows.Count != 0)
				{
					// strBillNo holds the item label "code(name)" used in the error text.
					strBillNo = string.Empty + itemFeatureDS.Tables[0].Rows[0]["CitCode"] + "(" + itemFeatureDS.Tables[0].Rows[0]["ItName"] + ")"; 
				}

				pSalesQty =	dr["SQty"] == System.DBNull.Value? 0: decimal.Parse(dr["SQty"].ToString());
				pSalesMQty =	dr["MSqty"] == System.DBNull.Value? 0: decimal.Parse(dr["MSqty"].ToString());
				pSalesTQty =	dr["TSqty"] == System.DBNull.Value? 0: decimal.Parse(dr["TSqty"].ToString());

				pPurchQty =	dr["PQty"] == System.DBNull.Value? 0: decimal.Parse(dr["PQty"].ToString());
				pPurchMQty =	dr["MPqty"] == System.DBNull.Value? 0: decimal.Parse(dr["MPqty"].ToString());
				pPurchTQty =	dr["TPqty"] == System.DBNull.Value? 0: decimal.Parse(dr["TPqty"].ToString());
				
				purchQty = 0;
				purchMQty = 0;
				purchTQty = 0;
				salesQty = 0;
				salesMQty = 0;
				salesTQty = 0;
					
				// Old rows for the same base and rack are marked and summed, so only the change
				// since the last save counts against the pending balance.
				if (dtbItRefOld != null && dtbItRefOld.Rows.Count > 0)
				{
					strExpr = "PoRefBaseId ='" + dr["PoRefBaseId"].ToString()+"' AND rackid='"+dr["rackid"].ToString()+"'";
					dtb = dtbItRefOld.Select(strExpr);
					if (dtb.Length > 0)
					{
						foreach (DataRow dr1 in dtb)
						{
							dr1["Flagvalid"] = 1;
							purchQty +=	dr1["PurchQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["PurchQty"].ToString());
							purchMQty +=	dr1["MPurchQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["MPurchQty"].ToString());
							purchTQty +=	dr1["TpurchQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["TpurchQty"].ToString());
							salesQty +=	dr1["SalesQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["SalesQty"].ToString());
							salesMQty +=	dr1["MSalesQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["MSalesQty"].ToString());
							salesTQty +=	dr1["TsalesQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["TsalesQty"].ToString());
						}
					}	
				}
				// getPendingQty always returns exactly one row, holding zeros when no pending
				// reference matches.
				DataTable dtbPendingQty= getPendingQty(dr["ItmastId"].ToString(),dr["rackid"].ToString(),strLocID, dr["PoRefBaseId"].ToString());
				if( dtbPendingQty.Rows.Count > 0)
				{
					pendingQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingQty"].ToString());
					pendingMQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingMQty"].ToString());
					pendingTQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingTQty"].ToString());
				}

				 
				// Net movement is new sales minus old sales minus new purchases plus old
				// purchases. For example, new sales 8, old sales 5 and no purchases give 3, which
				// must not exceed the pending balance.
				tranQty = pSalesQty - salesQty - pPurchQty + purchQty;
				tranMQty = pSalesMQty - salesMQty - pPurchMQty + purchMQty;
				tranTQty = pSalesTQty - salesTQty - pPurchTQty + purchTQty;
					// The unit is chosen by StockCount: "M" checks MQty, "T" checks TQty, and
					// anything else checks Qty.
					switch(StockCount)
					{
						case "M":
							if (tranMQty > pendingMQty)
							{
								isValid = BusinessHelper.logerror(string.Empty, "Stock(M) for " + strBillNo + " is moving to negetive is not allowed" , errorData);
							}
							break;
						case "T":
							if (tranTQty > pendingTQty)
							{
								isValid = BusinessHelper.logerror(string.Empty, "Stock(T) for " + strBillNo + " is moving to negetive is not allowed" , errorData);
							}
							break;
						default:
							if (tranQty > pendingQty)
							{
								isValid = BusinessHelper.logerror(string.Empty, "Stock for " + strBillNo + " is moving to negetive is not allowed" , errorData);
							}
							break;
					}
				// The first failing group ends the loop, so at most one stock error is logged from
				// this pass.
				if (! isValid)
					break;
			}
				// Old groups with no current counterpart (Flagvalid not 1) are treated as removed,
				// so their net movement is old purchases minus old sales.
				if (dtbItRefOld != null)
				{
					DataTable dtbItmastItRef = dsHelper.SelectGroupByInto("OldPorefSummary",dtbItRefOld,"ItMastId,EntryRefId,PoRefBaseId,StockCount,RackId,sum(SalesQty) SQty,sum(PurchQty) PQty , sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType","Flagvalid<>1 AND (R IS NULL OR R = 0)","PoRefBaseId,RackId");
					foreach (System.Data.DataRow dr in dtbItmastItRef.Rows)
					{
						strBillNo = string.Empty;
						StockCount = dr["StockCount"] == System.DBNull.Value || dr["StockCount"] == null ? string.Empty : dr["StockCount"].ToString().ToUpper();
						itemFeatureDS = objItMast.getByItMastID(dr["ItmastId"].ToString());
						if (itemFeatureDS != null && itemFeatureDS.Tables[0].Rows.Count != 0)
						{
							// A group with no StockCount falls back to the item's own StockCount
							// before the unit is chosen.
							if (StockCount.Trim() == string.Empty)
								StockCount = itemFeatureDS.Tables[0].Rows[0]["StockCount"] == System.DBNull.Value ? string.Empty : itemFeatureDS.Tables[0].Rows[0]["StockCount"].ToString().ToUpper();
							strBillNo = string.Empty + itemFeatureDS.Tables[0].Rows[0]["CitCode"] + "(" + itemFeatureDS.Tables[0].Rows[0]["ItName"] + ")"; 
						}
						salesQty =	dr["SQty"] == System.DBNull.Value? 0: decimal.Parse(dr["SQty"].ToString());
						salesMQty =	dr["MSqty"] == System.DBNull.Value? 0: decimal.Parse(dr["MSqty"].ToString());
						salesTQty =	dr["TSqty"] == System.DBNull.Value? 0: decimal.Parse(dr["TSqty"].ToString());

						purchQty =	dr["PQty"] == System.DBNull.Value? 0: decimal.Parse(dr["PQty"].ToString());
						purchMQty =	dr["MPqty"] == System.DBNull.Value? 0: decimal.Parse(dr["MPqty"].ToString());
						purchTQty =	dr["TPqty"] == System.DBNull.Value? 0: decimal.Parse(dr["TPqty"].ToString());
						DataTable dtbPendingQty= getPendingQty(dr["ItmastId"].ToString(),dr["rackid"].ToString(),strLocID, dr["PoRefBaseId"].ToString());
						if( dtbPendingQty.Rows.Count > 0)
						{
							pendingQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingQty"].ToString());
							pendingMQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingMQty"].ToString());
							pendingTQty = decimal.Parse(dtbPendingQty.Rows[0]["PendingTQty"].ToString());
						}
					
						tranQty = 0 - salesQty - 0 + purchQty;
						tranMQty = 0 - salesMQty - 0 + purchMQty;
						tranTQty = 0 - salesTQty - 0 + purchTQty;


						switch(StockCount)
						{
							case "M":
								if (tranMQty > pendingMQty)
								{
									isValid = BusinessHelper.logerror(string.Empty, "Stock(M) for " + strBillNo + " is moving to negetive is not allowed" , errorData);
								}
								break;
							case "T":
								if (tranTQty > pendingTQty)
								{
									isValid = BusinessHelper.logerror(string.Empty, "Stock(T) for " + strBillNo + " is moving to negetive is not allowed" , errorData);
								}
								break;
							default:
								if (tranQty > pendingQty)
								{

									isValid = BusinessHelper.logerror(string.Empty, "Stock for " + strBillNo + " is moving to negetive is not allowed" , errorData);
								}
								break;
						}


						if (! isValid)
							break;
					}
					// The marking column is dropped from the copy once both passes are done.
					this.removeFlagValidColumn(dtbItRefOld);
				}
				return isValid;
			}

			/// <summary>
			/// Sums BalQty, BalMqty and BalTqty over the pending ItRef rows for the item and
			/// location that match the base id and rack. It returns them as a single-row table,
			/// with zeros when nothing matches.
			/// </summary>
			private  DataTable getPendingQty(string strItMastID, string strRackID,string strLocID, string strPoRefBaseID)
			{
				DataTable dtb = new DataTable("PendingQty");
				dtb.Columns.Add("PendingQty",typeof(decimal));
				dtb.Columns.Add("PendingMQty",typeof(decimal));
				dtb.Columns.Add("PendingTQty",typeof(decimal));

				decimal balQty = 0;
				decimal balMQty = 0;;
				decimal balTQty = 0;
				ItRef objItRef = new ItRef();
				DataSet ds = objItRef.getPendingItRefList(strItMastID,strLocID);
				string strExpr = "ItRefBaseId ='" + strPoRefBaseID + "'"; 
				strExpr += " AND RackId = '" + strRackID + "'"; 
				DataRow[] dr = ds.Tables[0].Select(strExpr);
				if (dr.Length > 0)
				{
					balQty = 0;
					balMQty = 0;
					balTQty = 0;
					foreach (DataRow dr1 in dr)
					{
						balQty = balQty + (dr1["BalQty"] == System.DBNull.Value? 0: decimal.Parse(dr1["BalQty"].ToString()));
						balMQty = balMQty + (dr1["BalMqty"] == System.DBNull.Value? 0: decimal.Parse(dr1["BalMqty"].ToString()));
						balTQty = balTQty + (dr1["BalTqty"] == System.DBNull.Value? 0: decimal.Parse(dr1["BalTqty"].ToString()));
					}

				}
				DataRow drw = dtb.NewRow();
				drw["PendingQty"] = balQty;
				drw["PendingMQty"] = balMQty;
				drw["PendingTQty"] = balTQty;
				dtb.Rows.Add(drw);
				return dtb;
			}

		
						/// <summary>
						/// Forwards to POClearDB. This and getAcSubNoListByPOMastId below return
						/// its result unchanged.
						/// </summary>
						public DataSet getPOOrderNoByPOMastId(string POMastId)
						{
							DataAccess.POClearDB objPoClearDB =	new DataAccess.POClearDB();
							return objPoClearDB.getPOOrderNoByPOMastId(POMastId);
						}
		
						public DataSet getAcSubNoListByPOMastId(string POMastId)
						{	
							DataAccess.POClearDB objPoClearDB =	new DataAccess.POClearDB();
							return objPoClearDB.getAcSubNoListByPOMastId(POMastId);
						}


						/// <summary>
						/// Fetches pending orders for the party under "#6", with a null account or
						/// sub id sent as an empty string. On edit, orders from oldPendingDs that
						/// are missing by OrderMastId are added back with only OrderMastId and
						/// BillNo. oldPendingDs must then be non-null and contain a table.
						/// </summary>
						public DataSet setPOrderCombo(object objAcmastId, object objAcSubId,EntryEnum entry,string strEntityId,System.Data.DataSet oldPendingDs)
						{
				
							string strAcmastId = objAcmastId == null? string.Empty : objAcmastId.ToString();
							string strAcSubId = objAcSubId == null? string.Empty : objAcSubId.ToString();
							DataAccess.POClearDB objPoClearDB = new DataAccess.POClearDB();		
							System.Data.DataSet dsPending = new System.Data.DataSet();
							// getting the list of PO which are pending
							dsPending = objPoClearDB.getOrdNoPendingList("#6",strAcmastId,strAcSubId);
							
							// if update the add the values from the OldPendindsum to the cursorsour only when the pendinsour is not contained in the cursorsour
							if (entry != EntryEnum.Insert)
							{
								POClear objCPclear  = new POClear(strEntityId);
								
								DataSet dsOld = oldPendingDs;
								DataRow[] dr;
								if (dsOld.Tables[0].Rows.Count != 0)
								{
									DataRow drRow;
									for (int i = 0; i < dsOld.Tables[0].Rows.Count; i++)
									{
										drRow = dsOld.Tables[0].Rows[i];
										dr = dsPending.Tables[0].Select("OrderMastId='" + drRow["OrderMastId"] + "'");
										// An order is added only when no pending row already has
										// its OrderMastId, so no order appears twice.
										if (dr.Length == 0)
										{
											DataRow drowNew  = dsPending.Tables[0].NewRow();
											drowNew["OrderMastId"] = drRow["OrderMastId"];
											drowNew["BillNo"] = drRow["BillNo"];
											dsPending.Tables[0].Rows.Add(drowNew);
										}
									}
								}
							}
		
							return dsPending;
						}

						/// <summary>
						/// Passes the filters straight to POClearDB.getPOPendingList and returns
						/// its result unchanged.
						/// </summary>
						public DataSet getPOPendingList(string vcTypeId,string poMastIDlist,string acmastID, string acSubID,string itMastID)
						{
							DataAccess.POClearDB objPoClearDB = new DataAccess.POClearDB();		
							return objPoClearDB.getPOPendingList(vcTypeId,poMastIDlist,acmastID,acSubID,itMastID);
						}

	}
}
