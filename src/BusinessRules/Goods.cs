/*
 * Validates and posts goods vouchers held in a GoodsDS dataset, whose GoodsMast table supplies the
 * header from row 0 and whose GoodsDet, GoodsAdd, ItRefMast, ItRefDet, GoodsTrack and GoodsTerm
 * tables hold the lines, reference adjustments and terms. insert and update run the same pipeline:
 * setData copies header values into every child row and recomputes totals, validate checks the
 * result and prunes unmatched adjustment rows, and only then is GoodsCOM.post called with the
 * header's VcTypeId and LocId. delete checks stored references, fills a delete flag and posts with
 * the header's original values, while cancel fills a cancel flag and posts without validation. The
 * remaining public methods pass straight through to GoodsDB.
 */
namespace BusinessRules
{
	using System;
	using System.Data;
	using Common;
	using DataAccess;

	public class Goods 
	{
		#region Variable Declaration
		#endregion
		/// <summary>
		/// Result of the most recent insert or update on this instance; each of those calls
		/// overwrites it, so its value is only meaningful right after one of them returns.
		/// </summary>
		private bool isValidated;

		#region CONSTRUCTORS
		public Goods()
		{
		}
		#endregion

		#region PUBLIC FUNCTIONS
		/// <summary>
		/// setData must run before validate, because validation reads NoMastId, noEntryType and the
		/// copied child values that setData fills in. GoodsMast needs at least one row or Rows[0]
		/// throws, and errors raised by setData or validate (for example an unparsable date) are
		/// not caught here. Validation failures are reported through errorData and a false result.
		/// </summary>
		public bool insert(GoodsDS ds ,ErrorData errorData)
		{
			
			// On Add, setData also fetches noEntryType from the numbering configuration for the
			// voucher date.
			this.setData(ds ,Common.EntryEnum.Add);
			// The returned flag decides below whether GoodsCOM.post runs at all.
			this.isValidated=this.validate( ds, errorData,Common.EntryEnum.Add);
			GoodsCOM goodsCOM=new GoodsCOM();
			System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
			if (this.isValidated)
                this.isValidated=goodsCOM.post(ds ,errorData,Common.EntryEnum.Add,myGoodsMastRow["VcTypeId"].ToString(),myGoodsMastRow["LocId"].ToString());
			
			return this.isValidated;
		}

		/// <summary>
		/// Same pipeline as insert but with Modify, which changes two things downstream: the
		/// back-date check compares against the stored voucher date, and ItRefMast rows without
		/// ItRefDet references are not pruned.
		/// </summary>
		public bool update(GoodsDS ds,ErrorData errorData)
		{
			this.setData(ds ,Common.EntryEnum.Modify);
			this.isValidated=this.validate(ds,errorData,Common.EntryEnum.Modify);
			if (this.isValidated)
			{
				GoodsCOM goodsCOM=new GoodsCOM();
				System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
				if (this.isValidated)
					this.isValidated=goodsCOM.post(ds ,errorData,Common.EntryEnum.Modify,myGoodsMastRow["VcTypeId"].ToString(),myGoodsMastRow["LocId"].ToString());
			}
			return this.isValidated;
		}
		
		/// <summary>
		/// validateDel runs first and reports failure only as a false result, without an errorData
		/// entry. Once it passes, any exception from flagging or posting is caught and also turned
		/// into false.
		/// </summary>
		public bool delete(GoodsDS ds, ErrorData errorData)
		{
			bool isValid=this.validateDel(ds,errorData);
			if (isValid) 
			{
				try
				{
					// BusinessHelper fills the delete flag on GoodsMast keyed by GoodsMastId
					// before the dataset is handed to GoodsCOM.
					BusinessHelper.FillDeleteFlag(ds,"GoodsMast","GoodsMastId");
					GoodsCOM goodsCOM=new GoodsCOM();
					// Values are read with DataRowVersion.Original so the call still works if the
					// header row is in the Deleted state, where reading the current version
					// throws.
					System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
					if (isValid)
						isValid=goodsCOM.post(ds ,errorData,Common.EntryEnum.delete,myGoodsMastRow["VcTypeId", DataRowVersion.Original].ToString(),myGoodsMastRow["LocId", DataRowVersion.Original].ToString());
				}
				catch 
				{
					// The exception is discarded, so a caller sees false with no error entry added
					// by this method.
					isValid= false;
					return isValid;
				}

			}
			return isValid;
		}

		/// <summary>
		/// No validation runs here; the cancel flag is filled on GoodsMast and the dataset is
		/// posted as a Modify. Any exception during flagging or posting yields false.
		/// </summary>
		public bool cancel(GoodsDS ds, ErrorData errorData)
		{
			bool isValid=true;
			try
			{
				BusinessHelper.fillCancelFlag(ds,"GoodsMast");
				GoodsCOM goodsCOM=new GoodsCOM();
				System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
				if (isValid)
					isValid=goodsCOM.post(ds ,errorData,Common.EntryEnum.Modify,myGoodsMastRow["VcTypeId"].ToString(),myGoodsMastRow["LocId"].ToString());
			}
			catch
			{
				isValid=false;
				return isValid;
			}
			return isValid;
		}


		/// <summary>
		/// Writes the dataset through DataBase.postanyway without setData or validation, so the
		/// caller is responsible for the row contents. Any exception is swallowed and reported only
		/// as false.
		/// </summary>
		public bool postAnyWay(GoodsDS ds, Common.EntryEnum entry) 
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
		#endregion
				
      
		#region GET FUNCTIONS
		/// <summary>
		/// Loads the voucher with the given id into the caller's dataset instead of returning a new
		/// one.
		/// </summary>
		public void fillByID(GoodsDS ds ,string goodsMastId)
		{
			GoodsDB goodsDB = new GoodsDB();
			goodsDB.fillByID(ds,goodsMastId);
		}
		#endregion 
		
		#region PRIVATE FUNCTIONS

		#region SetData
		/// <summary>
		/// Order matters: the header is normalised first because the child setters copy its cleaned
		/// Dt and other fields; GoodsAdd totals come from GoodsDet; setDataJournal runs last
		/// because it overwrites GoodsTrack quantity columns that setdatatoGoodsTrack has just set.
		/// Being virtual, a subclass can replace this whole step.
		/// </summary>
		protected virtual void setData(GoodsDS ds,Common.EntryEnum entry)
		{
			System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
			this.setdatatoGoodsMast(myGoodsMastRow,entry);
			this.setdatatoGoodsAdd(ds.Tables["GoodsAdd"],ds.Tables["GoodsDet"]);
			this.setdatatoGoodsDet(ds.Tables["GoodsDet"],myGoodsMastRow);
			this.setdatatoItRefMast(ds.Tables["ItRefMast"],myGoodsMastRow);
			this.setdatatoItRefDet(ds.Tables["ItRefDet"],myGoodsMastRow);
			this.setdatatoGoodsTrack(ds.Tables["GoodsTrack"],myGoodsMastRow,ds.Tables["GoodsDet"]);
			this.setDataJournal(ds);
		}
		/// <summary>
		/// Only for voucher type "#50": every live GoodsTrack row ends with its fulfil quantity
		/// columns at 0 and its goods quantity columns equal to Qty, MQty and Tqty. Deleted rows
		/// are skipped because writing to them throws.
		/// </summary>
		private void setDataJournal(GoodsDS ds)
		{
			System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
			
			if(myGoodsMastRow["VcTypeId"].ToString() == "#50")
			{
				for(int i = 0; i < ds.Tables["GoodsTrack"].Rows.Count; i++)
				{
					System.Data.DataRow myGoodsTrackRow = ds.Tables["GoodsTrack"].Rows[i];
					if(myGoodsTrackRow.RowState != System.Data.DataRowState.Deleted)
					{
						// All six columns are zeroed first, so the three fulfil columns stay 0
						// after the goods columns are overwritten below.
						myGoodsTrackRow["GoodsQty"] = 0;
						myGoodsTrackRow["MGoodsQty"] = 0;
						myGoodsTrackRow["tgoodsqty"] = 0;
						myGoodsTrackRow["FulFillQty"] = 0;
						myGoodsTrackRow["MFulFillQty"] = 0;
						myGoodsTrackRow["tfulfillqty"] = 0;

						myGoodsTrackRow["GoodsQty"] = myGoodsTrackRow["Qty"]; 
						myGoodsTrackRow["MGoodsQty"] = myGoodsTrackRow["MQty"];
						myGoodsTrackRow["tgoodsqty"] =myGoodsTrackRow["Tqty"];
					}
				}
			}
		}
		/// <summary>
		/// Normalises the header row in place: Dt is passed through Utility.CleanDate, NoMastId is
		/// looked up again from VcTypeSubId on every save, and empty account ids become DBNull.
		/// </summary>
		private void setdatatoGoodsMast(System.Data.DataRow myGoodsMastRow,Common.EntryEnum entry)
		{
			Allmast allmast = new Allmast();
			myGoodsMastRow["Dt"] = Utility.CleanDate(myGoodsMastRow["Dt"].ToString());
			myGoodsMastRow["NoMastId"] = allmast.getNOID(myGoodsMastRow["VcTypeSubId"].ToString());
            
			// A DBNull cell also gives an empty string from ToString, so a null stays null and an
			// empty string is turned into DBNull.
			if (myGoodsMastRow["AcHeadId"].ToString() == string.Empty)
			{
				myGoodsMastRow["AcHeadId"]=System.DBNull.Value;
			}
			if (myGoodsMastRow["AcSubId"].ToString() == string.Empty)
			{			
				myGoodsMastRow["AcSubId"]=System.DBNull.Value;
			}

			// noEntryType is only fetched on Add; on Modify the value already stored in the row is
			// kept.
			if(entry == Common.EntryEnum.Add)
			{
				Nomast nomast=new Nomast();
				// DateTime.Parse throws if the cleaned Dt cannot be parsed, and insert does not
				// catch it.
				Common.Model.Number NumberModel=nomast.getNoConfig(myGoodsMastRow["NoMastId"].ToString(),DateTime.Parse(myGoodsMastRow["Dt"].ToString()));
				myGoodsMastRow["noEntryType"]=NumberModel.noEntryType;
			}
			// For entry type "1" the bill number is built from the trimmed parts, e.g. Pfix
			// "INV-", VcNo " 42 " and an empty Sfix give "INV-42".
			if (myGoodsMastRow["noEntryType"].ToString() == "1")
			{
				myGoodsMastRow["BillNo"] = myGoodsMastRow["Pfix"].ToString().Trim() + myGoodsMastRow["VcNo"].ToString().Trim() + myGoodsMastRow["Sfix"].ToString().Trim();
			}
		}
		/// <summary>
		/// Copies location, section, voucher type, subtype and date from the header into every live
		/// detail row, defaults the rack, and mirrors Qty, Mqty and Tqty into either the purchase
		/// or the sales columns depending on the header's voucher type. Types other than the four
		/// listed leave both sets of columns untouched.
		/// </summary>
		private void setdatatoGoodsDet(System.Data.DataTable dtbGoodsDet,System.Data.DataRow myGoodsMastRow)
		{
			string strVcTypeId = myGoodsMastRow["VcTypeId"].ToString();
			Unit unit = new Unit();

			foreach (System.Data.DataRow myGoodsDetRow in dtbGoodsDet.Rows)
			{
				if (myGoodsDetRow.RowState != System.Data.DataRowState.Deleted)
				{
					myGoodsDetRow["LocId"] = myGoodsMastRow["LocId"];		
					myGoodsDetRow["SecId"] = myGoodsMastRow["SecId"];		
					myGoodsDetRow["VcTypeId"] = myGoodsMastRow["VcTypeId"];		
					myGoodsDetRow["VCTypeSubId"] = myGoodsMastRow["VcTypeSubId"];		
					myGoodsDetRow["Dt"] = myGoodsMastRow["Dt"];
					// DBNull.Value is a singleton, so the reference comparison detects an empty
					// cell.
					if ((myGoodsDetRow["RackId"] == System.DBNull.Value) || (myGoodsDetRow["RackId"] == null))
					{
						myGoodsDetRow["RackId"] = "#NA";		
					}
					// "#11", "#126" and "#19" all fill the purchase columns; "#12" fills the sales
					// columns.
					if(strVcTypeId == "#11" || strVcTypeId == "#126")
					{
						myGoodsDetRow["PurchQty"] = myGoodsDetRow["Qty"]; 
						myGoodsDetRow["MPurchQty"] = myGoodsDetRow["Mqty"];
						myGoodsDetRow["TPurchQty"] = myGoodsDetRow["Tqty"];
					}
					else if (strVcTypeId == "#12")
					{
						myGoodsDetRow["SalesQty"] = myGoodsDetRow["Qty"];
						myGoodsDetRow["MSalesQty"] = myGoodsDetRow["Mqty"];
						myGoodsDetRow["TSalesQty"] = myGoodsDetRow["Tqty"];
					}
					else if(strVcTypeId == "#19")
					{
						myGoodsDetRow["PurchQty"] = myGoodsDetRow["Qty"]; 
						myGoodsDetRow["MPurchQty"] = myGoodsDetRow["Mqty"];
						myGoodsDetRow["TPurchQty"] = myGoodsDetRow["Tqty"];
					}
				}
			}
			
		}
		/// <summary>
		/// Copies voucher type, subtype, location, EDT and date from the header into each live
		/// ItRefMast row; deleted rows are skipped because writing to them throws.
		/// </summary>
		private void setdatatoItRefMast(System.Data.DataTable dtbItRefMast,System.Data.DataRow myGoodsMastRow)
		{
			for(int i = 0; i < dtbItRefMast.Rows.Count; i++)
			{
				System.Data.DataRow myItRefMastRow = dtbItRefMast.Rows[i];
				if(myItRefMastRow.RowState != System.Data.DataRowState.Deleted)
				{
					myItRefMastRow["Vctypeid"]=myGoodsMastRow["Vctypeid"];
					myItRefMastRow["vcTypeSubId"]=myGoodsMastRow["vcTypeSubId"];
					myItRefMastRow["LocId"]=myGoodsMastRow["LocId"];
					myItRefMastRow["EDT"]=myGoodsMastRow["EDT"];
					myItRefMastRow["DT"]=myGoodsMastRow["dt"];
				}
			}
		}
		/// <summary>
		/// Same header copy for ItRefDet, plus a fixed workid, a default rack and the same
		/// voucher-type mapping of Qty, MQty and TQty into purchase or sales columns that
		/// setdatatoGoodsDet uses.
		/// </summary>
		private void setdatatoItRefDet(System.Data.DataTable dtbItRefDet,System.Data.DataRow myGoodsMastRow)
		{
			System.Data.DataRow myItRefDetRow;
			string strVcTypeId = myGoodsMastRow["VcTypeId"].ToString();

			for(int i = 0; i < dtbItRefDet.Rows.Count; i++)
			{
				myItRefDetRow = dtbItRefDet.Rows[i];
				if (myItRefDetRow.RowState != System.Data.DataRowState.Deleted)
				{
					myItRefDetRow["dt"] = myGoodsMastRow["Dt"];
					myItRefDetRow["LocId"] = myGoodsMastRow["LocId"];
					myItRefDetRow["SecId"] = myGoodsMastRow["SecId"];
					myItRefDetRow["EDT"] = myGoodsMastRow["EDT"];
					myItRefDetRow["VcTypeId"] = myGoodsMastRow["VctypeId"];
					myItRefDetRow["VcTypeSubId"] = myGoodsMastRow["VcTypeSubId"];
					// Every live reference detail row is stamped with workid "#T", whatever it
					// held before.
					myItRefDetRow["workid"]	= "#T";			
					if(myItRefDetRow["RackId"] == System.DBNull.Value)
					{
						myItRefDetRow["RackId"] = "#NA";
					}

					switch(strVcTypeId) 
					{
						case "#11":
						case "#126":
							myItRefDetRow["PurchQty"] = myItRefDetRow["Qty"]; 
							myItRefDetRow["MPurchQty"] = myItRefDetRow["MQty"];
							myItRefDetRow["TpurchQty"] = myItRefDetRow["TQty"];
							break;
						case "#12":
							myItRefDetRow["SalesQty"] = myItRefDetRow["Qty"];
							myItRefDetRow["MSalesQty"] = myItRefDetRow["MQty"];
							myItRefDetRow["TsalesQty"] = myItRefDetRow["TQty"];
							break;
						case "#19":
							myItRefDetRow["PurchQty"] = myItRefDetRow["Qty"]; 
							myItRefDetRow["MPurchQty"] = myItRefDetRow["MQty"];
							myItRefDetRow["TpurchQty"] = myItRefDetRow["TQty"];
							break;
					}
				}
			}
		}

		/// <summary>
		/// For each live GoodsTrack row: copies header fields, mirrors Qty, MQty and Tqty into the
		/// goods columns and into purchase or sales columns by voucher type, then takes ItSubId
		/// from the detail row it points to.
		/// </summary>
		private void setdatatoGoodsTrack(System.Data.DataTable dtbGoodsTrack,System.Data.DataRow myGoodsMastRow,System.Data.DataTable dtbGoodsDet)
		{
			string strVcTypeId = myGoodsMastRow["VcTypeId"].ToString();

			System.Data.DataRow myGoodsTrackRow,myGoodsDetRow;
			for(int i = 0; i < dtbGoodsTrack.Rows.Count; i++)
			{
				myGoodsTrackRow = dtbGoodsTrack.Rows[i];
				if (myGoodsTrackRow.RowState != System.Data.DataRowState.Deleted)
				{
					myGoodsTrackRow["LocId"] = myGoodsMastRow["locid"];
					myGoodsTrackRow["SecId"] = myGoodsMastRow["SecId"];
					myGoodsTrackRow["VcTypeId"] = myGoodsMastRow["VctypeId"];
					myGoodsTrackRow["VctypeSubId"] = myGoodsMastRow["VctypeSubId"];
					myGoodsTrackRow["EDT"] = myGoodsMastRow["EDT"];
					
					myGoodsTrackRow["GoodsQty"] = myGoodsTrackRow["Qty"];
					myGoodsTrackRow["MGoodsQty"] = myGoodsTrackRow["MQty"];
					myGoodsTrackRow["tgoodsqty"] = myGoodsTrackRow["Tqty"];

					if (myGoodsMastRow["VctypeId"].ToString() == "#11" || myGoodsMastRow["VctypeId"].ToString() == "#19" || myGoodsMastRow["VctypeId"].ToString() == "#126")
					{
						myGoodsTrackRow["PurchQty"] = myGoodsTrackRow["Qty"];
						myGoodsTrackRow["MpurchQty"] = myGoodsTrackRow["MQty"];
						myGoodsTrackRow["TpurchQty"] = myGoodsTrackRow["Tqty"];
					}
					if(myGoodsMastRow["VcTypeId"].ToString()=="#12")
					{
						myGoodsTrackRow["SalesQty"] = myGoodsTrackRow["Qty"];
						myGoodsTrackRow["MsalesQty"] = myGoodsTrackRow["MQty"];
						myGoodsTrackRow["TsalesQty"] = myGoodsTrackRow["Tqty"];
					}
					// Rows.Find needs a primary key on GoodsDet, otherwise it throws
					// MissingPrimaryKeyException. If no detail row matches, ItSubId keeps its
					// current value.
					myGoodsDetRow= dtbGoodsDet.Rows.Find(myGoodsTrackRow["GoodsDetId"]);
					if (myGoodsDetRow != null)
					{
						// An empty ItSubId on the detail row is stored as DBNull on the track row,
						// not as an empty string.
						myGoodsTrackRow["ItSubId"] = (myGoodsDetRow["ItsubId"]==null || myGoodsDetRow["ItsubId"].ToString()==string.Empty)? System.DBNull.Value: myGoodsDetRow["ItSubId"];
					}
				}
			}
		}
		/// <summary>
		/// Writes line count and quantity totals into row 0 of GoodsAdd, which must exist. The
		/// filter "1=1" selects all rows, and an aggregate that finds nothing to sum returns
		/// DBNull, which is stored as 0. Example: detail rows with Qty 2, 3 and 5 give TotQty 10;
		/// Count counts only rows whose ItmastId is not null.
		/// </summary>
		private void setdatatoGoodsAdd(System.Data.DataTable dtbGoodsAdd,System.Data.DataTable dtbGoodsDet)
		{
			object DetItemCount = dtbGoodsDet.Compute("Count(ItmastId)","1=1");
			object DetQty = dtbGoodsDet.Compute("Sum(Qty)","1=1");
			object DetMQty = dtbGoodsDet.Compute("Sum(Mqty)","1=1");
			object DetTQty = dtbGoodsDet.Compute("Sum(Tqty)","1=1");
			
			//updating the Header value
			dtbGoodsAdd.Rows[0]["TotItem"] = DetItemCount == System.DBNull.Value ? 0 : decimal.Parse(DetItemCount.ToString());
			dtbGoodsAdd.Rows[0]["TotQty"] = DetQty == System.DBNull.Value ? 0 : decimal.Parse(DetQty.ToString());
			dtbGoodsAdd.Rows[0]["TotMQty"] = DetMQty == System.DBNull.Value ? 0 : decimal.Parse(DetMQty.ToString());
			dtbGoodsAdd.Rows[0]["TotTQty"] = DetTQty == System.DBNull.Value ? 0 : decimal.Parse(DetTQty.ToString());
		}
		#endregion

		#region Validate
		/// <summary>
		/// An expired edit window ends validation at once with a single error. Otherwise checks are
		/// combined with &amp;=, so every check runs and logs its own error. ItRefDet and
		/// GoodsTrack rows get a temporary FlagValid of 0; the per-detail checks set it to 1 on
		/// rows they match, and rows still at 0 afterwards are deleted before ItRefMast is checked.
		/// </summary>
		private bool validate(GoodsDS ds ,ErrorData errorData, Common.EntryEnum entry) 
		{
			bool isValid = true;
			
			// The cast throws InvalidCastException if the header's edt cell is DBNull.
			if (! BusinessHelper.lockOpened((DateTime)ds.Tables["goodsmast"].Rows[0]["edt"]))
			{
				BusinessHelper.logerror("EDITEXPIRED","allocated Modification Time is over", errorData);
				return false;
			}
			
			System.Data.DataRow myGoodsMastRow = ds.Tables["GoodsMast"].Rows[0];
			string strVctypeId= myGoodsMastRow["VCTypeID"].ToString();
			

			//Checking goodsmast validation

			isValid &= validateGoodsMast(myGoodsMastRow,errorData,entry);

			isValid &= validateGoodsDet(ds.Tables["GoodsDet"],errorData);
			
			this.createFlagValidColumn(ds.Tables["ItRefDet"]);
			this.createFlagValidColumn(ds.Tables["GoodsTrack"]);

			BillSet bs = new BillSet();
			// Bill features are read from row 0 of the first table below, so the voucher type and
			// subtype must have a configured row.
			DataSet BIFds = bs.getBillFeaturesByID(ds.Tables["Goodsmast"].Rows[0]["VctypeId"].ToString(),ds.Tables["Goodsmast"].Rows[0]["VcTypeSubId"].ToString());
			System.Data.DataRow myGoodsDetRow ;
			DataSet itemFetureDS;
			ItMast itm=new ItMast();
            
			for (int i=0;i < ds.Tables["GoodsDet"].Rows.Count;i++)
			{
				myGoodsDetRow= ds.Tables["GoodsDet"].Rows[i];
				if (myGoodsDetRow.RowState != System.Data.DataRowState.Deleted)
				{
					// Item features are fetched per live detail row and used only by
					// validateBatch.
					itemFetureDS = itm.getItemFeature(myGoodsDetRow["ItMastId"].ToString()); 
					// The VAT check is skipped for "#50" and "#55", and for other types runs only
					// when the bill feature ValidateVat is "1".
					if ((strVctypeId != "#50") && (strVctypeId != "#55"))
					{
						if (BIFds.Tables[0].Rows[0]["ValidateVat"].ToString() == "1")
							isValid &= validateVat(ds.Tables["GoodsTerm"],myGoodsDetRow,errorData);
					}

					isValid &= validateBatch(myGoodsDetRow,itemFetureDS,errorData);
					// validateItRefDet flags the matching ItRefDet rows even when it returns
					// false, so those rows survive deleteInvalidRows.
					if (! validateItRefDet(ds.Tables["ItRefDet"],myGoodsDetRow))
					{
						isValid &= BusinessHelper.logerror(string.Empty,"Reference adjustment is invalid ",errorData);
					}
			
						
					// For "#51" no GoodsTrack row is ever flagged, so deleteInvalidRows below
					// deletes every live GoodsTrack row for that type.
					if (myGoodsMastRow["VcTypeId"].ToString() != "#51")
					{
						// GoodsTrack rows are flagged only when all three quantities match, so a
						// mismatch both logs an error and leaves those rows to be deleted.
						if (! validateGoodsTrack(ds.Tables["GoodsTrack"],myGoodsDetRow))
						{
							isValid &= BusinessHelper.logerror(string.Empty,"Goods Track Adjustment is invalid",errorData);
						}
					}

				}
			}
			// This must run before removeFlagValidColumn, which drops the column the deletion
			// reads.
			deleteInvalidRows(ds.Tables["ItRefDet"]);
			deleteInvalidRows(ds.Tables["GoodsTrack"]);

			removeFlagValidColumn(ds.Tables["ItRefDet"]);

			removeFlagValidColumn(ds.Tables["GoodsTrack"]);
			// Runs after pruning, so ItRefMast rows are checked against only the surviving
			// ItRefDet rows.
			isValid &= validateItRefMast(ds.Tables["ItRefMast"],ds.Tables["ItRefDet"],ds.Tables["GoodsDet"],myGoodsMastRow,errorData,entry);
            
			return isValid;
		}
		/// <summary>
		/// Checks the header: voucher type and subtype present, non-zero voucher number under entry
		/// type "1", date inside the location's book and financial-year range, party account and
		/// sub-account, numbering id, location and section, and the future-date and back-date rules
		/// from ConfigMast. Each failure logs its own error code.
		/// </summary>
		private bool validateGoodsMast(System.Data.DataRow myGoodsMastRow,ErrorData errorData,Common.EntryEnum entry)
		{
			DataBase db = new DataBase();
			bool isValid = true;

			DateTime myGoodsMastRowdtDate;

			// The date goes through CleanDate and then back through DateTime.Parse; an unparsable
			// value throws.
			myGoodsMastRowdtDate = DateTime.Parse(Utility.CleanDate(myGoodsMastRow["Dt"].ToString()).ToString());
			if (myGoodsMastRow["VcTypeId"].ToString()==string.Empty) 
			{
				isValid &= BusinessHelper.logerror("#CMVCH3",errorData);
			}
			if (myGoodsMastRow["VcTypeSubId"].ToString()==string.Empty) 
			{
				isValid &= BusinessHelper.logerror("#CMVCH3",errorData);
			}

			// A non-numeric Vcno passes this check; only a numeric value equal to 0 is rejected.
			if (myGoodsMastRow["noEntryType"].ToString() == "1" && Utility.isNumber(myGoodsMastRow["Vcno"].ToString()) && decimal.Parse(myGoodsMastRow["Vcno"].ToString()) == 0)
			{
				isValid &= BusinessHelper.logerror("#CMNOCON2",errorData);
			}

			Loc loc = new Loc();
			DataSet YearStartEnd;
			YearStartEnd = loc.getByID(myGoodsMastRow["locId"].ToString());
			// With no location row, none of the date-range checks run and a single generic error
			// is logged.
			if (YearStartEnd.Tables[0].Rows.Count != 0)
			{
				string BookFrmdt = Utility.CleanDate(YearStartEnd.Tables[0].Rows[0]["BookBeginDT"].ToString());
				string FinYearstartdt = Utility.CleanDate(YearStartEnd.Tables[0].Rows[0]["YearStartDt"].ToString());
				string FinYearEnddt = Utility.CleanDate(YearStartEnd.Tables[0].Rows[0]["YearEndDt"].ToString());

				if (myGoodsMastRowdtDate < DateTime.Parse(BookFrmdt))
				{
					isValid &= BusinessHelper.logerror("#CMVCHDTBOOKFRM",errorData);

				}


				// The range is inclusive: dates equal to the year start or end pass.
				if ((myGoodsMastRowdtDate < DateTime.Parse(FinYearstartdt)) || (myGoodsMastRowdtDate > System.DateTime.Parse(FinYearEnddt)))
				{
					isValid &= BusinessHelper.logerror("#CMVCHDTFINDPERIOD",errorData);
				}

			}
			else
			{
				isValid &= BusinessHelper.logerror(string.Empty,"Section financial Year Date is not correct",errorData);
			}

			if( myGoodsMastRow["AcmastId"].ToString() == string.Empty )
			{
				isValid &= BusinessHelper.logerror("#CMORDERPARTYAC",errorData);
			}

			// A sub-account is required only when the account's feature row has HasSubAc "1"; that
			// feature table must have at least one row.
			if (myGoodsMastRow["AcmastId"].ToString() != string.Empty && myGoodsMastRow["AcSubId"].ToString() == string.Empty)
			{
				Account account = new Account();
				DataSet acfeaturesDS = account.getAcFeature(myGoodsMastRow["AcmastId"].ToString());
				if (acfeaturesDS.Tables[0].Rows[0]["HasSubAc"].ToString() == "1")
				{
					isValid = BusinessHelper.logerror("#CMORDERPARTYSUBAC",errorData);
				} 
			}

			//Checking the numbering configuration
			if (myGoodsMastRow["NoMastId"].ToString()==string.Empty)
			{
				isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDNOIDBLANK",errorData);
			}
					
			if (myGoodsMastRow["LocId"].ToString()==string.Empty || myGoodsMastRow["SecId"].ToString()==string.Empty)
			{
				isValid &= BusinessHelper.logerror("#CMBILLMAINVALIDLOCATION",errorData);
			}

			ConfigMast configMast = new ConfigMast(); 
			string myGoodsMastRowDate;
			string ves= string.Empty;
			double FutDtAllow;
			// A configuration value of exactly 1 allows future dates; any other value enforces the
			// rule against the entry date from DataBase.GetEntrydt.
			FutDtAllow = configMast.getConfigNByID("#CMVFUTDT");
			if (FutDtAllow != 1)
			{
				DateTime dtSysDate;
				dtSysDate = db.GetEntrydt();
				myGoodsMastRowDate = Utility.CleanDate(dtSysDate.ToString());
				ves = Utility.CleanDate(myGoodsMastRowdtDate.ToString());
				if (DateTime.Parse(ves) > DateTime.Parse(myGoodsMastRowDate))
				{
					isValid &= BusinessHelper.logerror("#FUTDTTRANSACTION",errorData);
				}
			}
			
			FutDtAllow = configMast.getConfigNByID("#CMVBACKDT");
			if (FutDtAllow != 1)
			{
				DateTime dtSysDate;
				ves = Utility.CleanDate(myGoodsMastRowdtDate.ToString());
				// Add compares against the current entry date, Modify against the date already
				// stored for this voucher, so a modified voucher cannot move earlier than its
				// saved date. Other entry kinds skip the back-date check.
				if (entry == EntryEnum.Add)
				{
					dtSysDate = db.GetEntrydt();
					myGoodsMastRowDate = Utility.CleanDate(dtSysDate.ToString());
					if (DateTime.Parse(ves) < DateTime.Parse(myGoodsMastRowDate))
					{
						isValid &= BusinessHelper.logerror(string.Empty,"Back Date Transaction should not be allowed",errorData);
					}
				}
				else if (entry == EntryEnum.Modify)
				{
					// getGrnDnDt fetches the stored voucher date by GoodsmastId from GoodsDB.
					myGoodsMastRowDate = Utility.CleanDate(this.getGrnDnDt(myGoodsMastRow["GoodsmastId"].ToString()).ToString());
					if (DateTime.Parse(ves) < DateTime.Parse(myGoodsMastRowDate))
					{
						isValid &= BusinessHelper.logerror(string.Empty,"Back Date Transaction should not be allowed",errorData);
					}
				}
			}

			return isValid;
		}
		/// <summary>
		/// Logs at most one error for blank units and at most one for free stock: any detail row
		/// whose stock book belongs to the "#ALLACFREESTOCK" group and carries a non-zero Rate
		/// fails, and the loop stops at the first such book.
		/// </summary>
		private bool validateGoodsDet(System.Data.DataTable dtbGoodsDet,ErrorData errorData)
		{
			bool isValid  = true;
			
			System.Data.DataRow[] dr = dtbGoodsDet.Select("unitid is null or unitid =''");
			if (dr.Length > 0)
			{
				isValid &= BusinessHelper.logerror("#CMUNITBLANK",errorData);
			}
		
			string condition;
			StockBook sb = new StockBook();
			DataSet dst = sb.getByActId("#ALLACFREESTOCK");
			for (int i=0; i<dst.Tables[0].Rows.Count;i++)  
			{//we have to check weather the Stock is indicated auto out for any of the stock books
				condition = "Rate <> 0 AND StockBookId='" + dst.Tables[0].Rows[i]["StockBookId"].ToString() + "'";
				dr=dtbGoodsDet.Select(condition);
				if (dr != null && dr.Length > 0)
				{
					isValid &= BusinessHelper.logerror("#CMINVALIDFREESTOCK",errorData);
					break;
				}
			}

			return isValid;
		}
		/// <summary>
		/// A detail row without ItSubId fails only when the item's feature row marks HasItSub "1";
		/// the feature table must have at least one row.
		/// </summary>
		private bool validateBatch(System.Data.DataRow myGoodsDetRow,DataSet itemFetureDS,ErrorData errorData)
		{
			bool isValid = true;
            
			if (myGoodsDetRow["ItSubId"] == System.DBNull.Value || myGoodsDetRow["ItSubId"] == null)
			{
				if (itemFetureDS.Tables[0].Rows[0]["HasItSub"].ToString()=="1")
				{
					isValid &= BusinessHelper.logerror("#CMBATCHBLANK",errorData);
				}
			}

			return isValid;
		}
		/// <summary>
		/// Sums ItRefDet quantities for rows with the detail's GoodsDetId and ItmastId whose flag
		/// is 0 or null, and compares the absolute sums with the detail's own quantities. Returns
		/// false without logging; validate logs the error.
		/// </summary>
		private bool validateItRefDet(System.Data.DataTable dtbItRefDet,System.Data.DataRow myGoodsDetRow)
		{
			bool isValid = true;
            
			string condition;
			condition = "GoodsDetId ='" + myGoodsDetRow["GoodsDetId"]+"'";

			condition += " AND ItmastId='" + myGoodsDetRow["ItmastId"] + "' AND (flag=0 OR flag IS null)";
		 
			decimal detQty = myGoodsDetRow["Qty"] == System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["Qty"].ToString());
			decimal detMQty = myGoodsDetRow["MQty"] == System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["MQty"].ToString());
			decimal detTQty = myGoodsDetRow["Tqty"] == System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["Tqty"].ToString());
			object QtyItem = dtbItRefDet.Compute("Sum(Qty)",condition);
			object MQtyItem = dtbItRefDet.Compute("Sum(MQty)",condition);
			object TQtyItem = dtbItRefDet.Compute("Sum(TQty)",condition);
            
			decimal QtyValue = QtyItem == System.DBNull.Value ? 0 : decimal.Parse(QtyItem.ToString());
			decimal MQtyValue = MQtyItem == System.DBNull.Value ? 0 : decimal.Parse(MQtyItem.ToString());
			decimal TQtyValue = TQtyItem == System.DBNull.Value ? 0 : decimal.Parse(TQtyItem.ToString());
            
			// DBNull, null and blank StockCount all reduce to an empty string, which is compared
			// like "P".
			string stockCount =  myGoodsDetRow["StockCount"] == System.DBNull.Value || myGoodsDetRow["StockCount"] == null
								 || myGoodsDetRow["StockCount"].ToString().Trim() == string.Empty ? string.Empty : myGoodsDetRow["StockCount"].ToString().Trim();

			// Only the column chosen by StockCount is compared: blank or "P" uses Qty, "T" uses
			// TQty, "M" uses MQty, and any other value skips the comparison. Signs are ignored, so
			// a detail Qty of -5 against references summing to 5 passes.
			if (stockCount == string.Empty || stockCount.Trim().ToUpper() == "P" )
			{
				if (Math.Abs(detQty) != Math.Abs(QtyValue))
				{
					isValid = false;
				}
			}
			else if (stockCount.Trim().ToUpper() == "T")
			{
				if (Math.Abs(detTQty) != Math.Abs(TQtyValue))
				{
					isValid= false;
				}
			}
			else if (stockCount.Trim().ToUpper() == "M")
			{
				if (Math.Abs(detMQty) != Math.Abs(MQtyValue))
				{
					isValid= false;
				}
			}

			// The matched rows are flagged whether or not the quantities agreed, which keeps them
			// out of deleteInvalidRows.
			DataRow[] detItRefRowsError ;
			detItRefRowsError = detItRefRowsError = dtbItRefDet.Select(condition);
			
			foreach (DataRow ItRefDetRowErr in detItRefRowsError)
			{
				ItRefDetRowErr.BeginEdit();
				ItRefDetRowErr["FlagValid"] = 1;
				ItRefDetRowErr.EndEdit();
				
			}
						
			return isValid;
		}
		/// <summary>
		/// Same matching rule as validateItRefDet, but all three quantities must agree by absolute
		/// value. Example: detail Qty 10, MQty 2, Tqty 0 against track rows Qty 6 and 4, MQty 2,
		/// TQty null gives sums 10, 2 and DBNull treated as 0, so the check passes.
		/// </summary>
		private bool validateGoodsTrack(System.Data.DataTable dtbGoodsTrack,System.Data.DataRow myGoodsDetRow)
		{
			bool isValid = true;

			string condition;

			condition = "GoodsDetId ='" + myGoodsDetRow["GoodsDetId"] + "'";
			condition += " AND ItmastId='" + myGoodsDetRow["ItmastId"] + "' AND (flag=0 OR flag IS null)";

			decimal detQty = myGoodsDetRow["Qty"]==System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["Qty"].ToString());
			decimal detMQty = myGoodsDetRow["MQty"]==System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["MQty"].ToString());
			decimal detTQty = myGoodsDetRow["Tqty"]==System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["Tqty"].ToString());
			object QtyItem = dtbGoodsTrack.Compute("Sum(Qty)",condition);
			object MQtyItem = dtbGoodsTrack.Compute("Sum(MQty)",condition);
			object TQtyItem = dtbGoodsTrack.Compute("Sum(TQty)",condition);
            
			decimal QtyValue = QtyItem==System.DBNull.Value ? 0 : decimal.Parse(QtyItem.ToString());
			decimal MQtyValue = MQtyItem==System.DBNull.Value ? 0 : decimal.Parse(MQtyItem.ToString());
			decimal TQtyValue = TQtyItem==System.DBNull.Value ? 0 : decimal.Parse(TQtyItem.ToString());

            if (Math.Abs(detQty) != Math.Abs(QtyValue))
			{
				isValid= false;
			}
  			if (Math.Abs(detMQty) != Math.Abs(MQtyValue))
			{
				isValid= false;
			}
			if (Math.Abs(detTQty) != Math.Abs(TQtyValue))
			{
				isValid= false;
			}

			// Rows are flagged only on success; on a mismatch they keep FlagValid 0 and are
			// deleted later in validate.
			if (isValid) 
			{
				DataRow[] detGoodsTrackRowsError ;
				detGoodsTrackRowsError = detGoodsTrackRowsError = dtbGoodsTrack.Select(condition);
			
				foreach (DataRow GoodsTrackRowErr in detGoodsTrackRowsError)
				{
					GoodsTrackRowErr.BeginEdit();
					GoodsTrackRowErr["FlagValid"] = 1;
					GoodsTrackRowErr.EndEdit();
				
				}
			}
			return isValid;
		}
		/// <summary>
		/// On Add, drops ItRefMast rows that no ItRefDet row references. For "#19", every live
		/// ItRefMast row must carry the header's party account and sub-account. For "#FREE" detail
		/// lines, each reference must point at an ItRefMast row with the same stock book. Each
		/// check logs at most one error.
		/// </summary>
		private bool validateItRefMast(System.Data.DataTable dtbItRefMast,System.Data.DataTable dtbItRefDet,System.Data.DataTable dtbGoodsDet,System.Data.DataRow myGoodsMastRow,ErrorData errorData,Common.EntryEnum entry)
		{
			bool isValid = true;
			System.Data.DataRow myItRefMastRow;
	        
			//removing the rows in ItRefMast which are not referenced by ItRefDet

			System.Data.DataRow[] drs;
			if (entry == Common.EntryEnum.Add) 
			{
				for (int i = 0; i < dtbItRefMast.Rows.Count; i++)
				{
					myItRefMastRow = dtbItRefMast.Rows[i];
					if (myItRefMastRow.RowState != System.Data.DataRowState.Deleted)
					{
						drs = dtbItRefDet.Select("ItRefMastId='" + myItRefMastRow["ItRefMastId"].ToString() + "'");
						if (drs.Length <= 0)
						{
							// An Added row is removed from the table outright, so i-- revisits the
							// index now holding the next row; a row in another state stays as
							// Deleted and is skipped when revisited.
							myItRefMastRow.Delete();
							i--;
						}
					}
				}
			}

			//checking for the Party A/C and Header Party A/C so all the refernce entryies ar from same person.
			if (myGoodsMastRow["VcTypeId"].ToString() == "#19")
			{
				foreach (System.Data.DataRow myItRefMastRow2 in dtbItRefMast.Rows)
				{					
					if (myItRefMastRow2.RowState != System.Data.DataRowState.Deleted)
					{
						// Equals on the cell values treats two DBNull values as equal, so a header
						// without sub-account matches references without one.
						if (!(myGoodsMastRow["AcmastId"].Equals(myItRefMastRow2["AcmastId"]) && myGoodsMastRow["AcSubId"].Equals(myItRefMastRow2["AcSubId"])))
						{
							isValid &= BusinessHelper.logerror(string.Empty,"Party A/c is invalid",errorData);
							break;
						}

					}
				}
			}

			//Checking for the stockbook Reference.  
		
			StockBook sb = new StockBook();
			string cond;
			System.Data.DataRow myGoodsDetRow,myItRefMastRow1;
			for (int i=0;i<dtbGoodsDet.Rows.Count; i++)
			{
				myGoodsDetRow = dtbGoodsDet.Rows[i];
				if (myGoodsDetRow.RowState != System.Data.DataRowState.Deleted && myGoodsDetRow["StockBookId"] != System.DBNull.Value && myGoodsDetRow["StockBookId"].ToString() == "#FREE") 
				{
					//if it is Free stock then we have to check for the ref referenc should be same stockbook other schemes wont work
					cond = "GoodsDetId='" + myGoodsDetRow["GoodsDetId"].ToString() + "'";
					drs = dtbItRefDet.Select(cond);
					foreach (System.Data.DataRow myItRefDetRow in drs)
					{
						// Rows.Find needs a primary key on ItRefMast, and every referenced
						// ItRefMastId must exist there, or the StockBookId read below throws.
						myItRefMastRow1 = dtbItRefMast.Rows.Find(myItRefDetRow["ItRefMastId"]);
						if (myItRefMastRow1["StockBookId"].ToString().Trim() != myGoodsDetRow["StockBookId"].ToString().Trim())
						{
							isValid &= BusinessHelper.logerror(string.Empty,"StockBook Reference is invalid",errorData);
							break;
						}
					}
				}
			}
			return isValid;
		}
		/// <summary>
		/// A non-zero TaxRate must equal the Percentage of some GoodsTerm row of type
		/// "#ALLMAONITEMVATRATE"; a zero or null rate passes without a lookup.
		/// </summary>
		private bool validateVat(System.Data.DataTable dtbGoodsTerm,System.Data.DataRow myGoodsDetRow ,ErrorData errorData)
		{
			bool isValid = true;
			String condition;
			decimal TaxRate = myGoodsDetRow["TaxRate"] == System.DBNull.Value ? 0 : decimal.Parse(myGoodsDetRow["TaxRate"].ToString());
			
			if (TaxRate != 0)
			{
				condition = "TermTypeId='#ALLMAONITEMVATRATE' AND Percentage = " + TaxRate ;

				DataRow[] drows = dtbGoodsTerm.Select(condition);
				if (drows.Length <= 0)
				{
					isValid &= BusinessHelper.logerror("#CMTAXRATEINVALID",errorData);
				}
			}
			
			return isValid;
		}
		/// <summary>
		/// Adds an Int32 FlagValid column if absent and resets it to 0 on every live row.
		/// DataColumnCollection lookups ignore case, so "Flagvalid" and "FlagValid" name the same
		/// column.
		/// </summary>
		private void createFlagValidColumn(System.Data.DataTable dtb)
		{
			System.Data.DataColumnCollection dc = dtb.Columns;
			if (! dc.Contains("FlagValid"))
			{
				System.Data.DataColumn dcFlagError = new System.Data.DataColumn();
				dcFlagError.DataType = System.Type.GetType("System.Int32");
				dcFlagError.ColumnName = "Flagvalid";

				dtb.Columns.Add(dcFlagError);
			}
			for (int i = 0; i < dtb.Rows.Count; i++)
			{
				if (dtb.Rows[i].RowState != DataRowState.Deleted)
				{
					dtb.Rows[i]["FlagValid"] = 0;
				}
			}
		}
		/// <summary>
		/// The column is dropped only when CanRemove allows it, for example when no expression or
		/// constraint uses it.
		/// </summary>
		private void removeFlagValidColumn(System.Data.DataTable dtb)
		{
			DataColumnCollection dc = dtb.Columns;
			if (dc.Contains("FlagValid"))
			{
				if (dc.CanRemove(dc["FlagValid"]))
				{
					dc.Remove("FlagValid");
				}
			}
		}
		/// <summary>
		/// Deletes every live row whose Flagvalid is not 1. int.Parse throws if the cell is DBNull.
		/// The i-- step works as in validateItRefMast: Added rows leave the collection, other rows
		/// stay as Deleted and are skipped.
		/// </summary>
		private void deleteInvalidRows(System.Data.DataTable dtb)
		{
			for (int i = 0; i < dtb.Rows.Count; i++)
			{
				if (dtb.Rows[i].RowState != System.Data.DataRowState.Deleted)
				{
					if (int.Parse(dtb.Rows[i]["Flagvalid"].ToString()) != 1)
					{
						dtb.Rows[i].Delete();
						i--;
					}
				}
			}
		}
		/// <summary>
		/// Rejects a voucher that would push a referenced stock balance below zero. ItRefDet rows
		/// whose R is null or 0 are summarised per ItRefBaseId; for each group the pending balance,
		/// minus previous purchases plus new purchases, plus previous sales minus new sales, must
		/// not be negative. Example: balance 10, previous sales 4, new sales 12 gives 2 and passes;
		/// new sales 15 gives -1 and fails. Checking stops at the first failure.
		/// </summary>
		private bool validateStock(GoodsDS ds ,ErrorData errorData, Common.EntryEnum entry)
		{
			bool isValid = true;

			decimal DetItemQty = 0; 
			decimal DetItemMQty = 0; 
			decimal DetItemTQty = 0; 
			decimal DetBalQty = 0; 
			decimal DetBalMQty = 0; 
			decimal DetBalTQty = 0; 
			decimal detGoodsTrackQty = 0; 
			decimal detGoodsTrackQtyM = 0; 
			decimal detGoodsTrackQtyT = 0; 
			decimal detGoodsTrackRefQty = 0; 
			decimal detGoodsTrackRefQtyM = 0; 
			decimal detGoodsTrackRefQtyT = 0; 
			decimal BalQty = 0; 
			decimal BalMQty = 0; 
			decimal BalTQty = 0; 

			string condition;
			
			string stockCount = string.Empty; 
			string LocId = ds.Tables["GoodsMast"].Rows[0]["LocId"].ToString();

			System.Data.DataRow[] drs1;
			DataSet dST;
			DataTable dttmpItRef=null;

			ItRef itRef=new ItRef();
			ItMast itMast = new ItMast();

			DataSet itemDS;

			if (entry != EntryEnum.Add)
			{
				// Copy followed by RejectChanges gives the dataset as it was loaded: edits are
				// undone, Added rows vanish and Deleted rows return, so dttmpItRef holds the saved
				// references.
				DataSet tmpds = ds.Copy();

				tmpds.RejectChanges();
				
				dttmpItRef = tmpds.Tables["ItrefDet"];
			}

			Common.DataSetHelper DsHelper = new DataSetHelper();
            
			// The ItrefSummary rows supply ItMastId, ItRefBaseId and the SQty, PQty, MSqty, MPqty,
			// TSqty and TPqty sums read below.
			DataTable tmpItRefsds = DsHelper.SelectGroupByInto("ItrefSummary",ds.Tables["ItRefDet"],"ItMastId,EntryRefId,ItRefBaseId,sum(SalesQty) SQty,sum(PurchQty) PQty , sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType","(R IS NULL OR R = 0 )","ItRefBaseId");

			foreach (System.Data.DataRow myItRefDetRow in tmpItRefsds.Rows)
			{
				itemDS = itMast.getByItMastID(myItRefDetRow["ItmastId"].ToString());
				
				if (itemDS != null && itemDS.Tables[0].Rows.Count != 0) 
				{
					// The item's StockCount picks which quantity set the balance check uses in the
					// switch below.
					stockCount = itemDS.Tables[0].Rows[0]["StockCount"] == System.DBNull.Value ? string.Empty : itemDS.Tables[0].Rows[0]["StockCount"].ToString().ToUpper();
				}
				DetItemQty = myItRefDetRow["SQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["SQty"].ToString());
				DetItemMQty = myItRefDetRow["MSqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["MSqty"].ToString());
				DetItemTQty = myItRefDetRow["TSqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["TSqty"].ToString());

				DetBalQty = myItRefDetRow["PQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["PQty"].ToString());
				DetBalMQty = myItRefDetRow["MPqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["MPqty"].ToString());
				DetBalTQty = myItRefDetRow["TPqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow["TPqty"].ToString());

				if (dttmpItRef != null && dttmpItRef.Rows.Count != 0) 
				{
					condition = "ItRefBaseId ='" + myItRefDetRow["ItRefBaseId"] + "'";
					drs1 = dttmpItRef.Select(condition);
					if (drs1.Length > 0)
					{
						detGoodsTrackQty = 0;
						detGoodsTrackQtyM = 0;
						detGoodsTrackQtyT = 0;
						detGoodsTrackRefQty = 0;
						detGoodsTrackRefQtyM = 0;
						detGoodsTrackRefQtyT = 0;
						foreach ( System.Data.DataRow myItRefDetRow1 in drs1)
						{
							detGoodsTrackQty += myItRefDetRow1["PurchQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["PurchQty"].ToString());
							detGoodsTrackQtyM += myItRefDetRow1["MPurchQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["MPurchQty"].ToString());
							detGoodsTrackQtyT += myItRefDetRow1["TpurchQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["TpurchQty"].ToString());
							detGoodsTrackRefQty += myItRefDetRow1["SalesQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["SalesQty"].ToString());
							detGoodsTrackRefQtyM += myItRefDetRow1["MSalesQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["MSalesQty"].ToString());
							detGoodsTrackRefQtyT += myItRefDetRow1["TsalesQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["TsalesQty"].ToString());
						}
					}
					
				} 

				// The pending balance for the item at the header's location is summed over the
				// rows of the same ItRefBaseId.
				dST = itRef.getPendingItRefList(myItRefDetRow["ItmastId"].ToString(),LocId);
				condition = "ItRefBaseId ='" + myItRefDetRow["ItRefBaseId"] + "'";
				if (dST != null && dST.Tables[0].Rows.Count != 0 )
				{
					drs1 = dST.Tables[0].Select(condition);
					if (drs1.Length > 0)
					{
						BalQty = 0;
						BalMQty = 0;
						BalTQty = 0;
						foreach ( System.Data.DataRow myItRefDetRow1 in drs1)
						{
							BalQty += myItRefDetRow1["BalQty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["BalQty"].ToString());
							BalMQty += myItRefDetRow1["BalMqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["BalMqty"].ToString());
							BalTQty += myItRefDetRow1["BalTqty"]==System.DBNull.Value ? 0 : decimal.Parse(myItRefDetRow1["BalTqty"].ToString());

						}
					}
				}
                
				// "M" compares the M columns, "T" the T columns, and any other value, including
				// blank, the plain quantities.
				switch (stockCount)
				{
					case "M" : 
						if (BalMQty - detGoodsTrackQtyM + DetBalMQty + detGoodsTrackRefQtyM - DetItemMQty < 0)
						{
							isValid  &= BusinessHelper.logerror(string.Empty,"Stock(M) is moving to negetive is not allowed",errorData);
						}
						break;
					case "T" : 
						if (BalTQty - detGoodsTrackQtyT + DetBalTQty + detGoodsTrackRefQtyT - DetItemTQty < 0)
						{
							isValid  &= BusinessHelper.logerror(string.Empty,"Stock(T) is moving to negetive is not allowed",errorData);
						}
						break;
					default :
						if (BalQty - detGoodsTrackQty + DetBalQty + detGoodsTrackRefQty - DetItemQty < 0)
						{
							isValid  &= BusinessHelper.logerror(string.Empty,"Stock is moving to negetive is not allowed",errorData);
						}
						break;
				}
				if (!isValid) break;
			}

			return isValid;
		}

		/// <summary>
		/// With no stored entry references for the voucher's ItRefMast ids, deletion is allowed.
		/// Otherwise the in-memory ItRefDet row count must equal the stored count and every live
		/// row's ItRefDetId must be among the stored rows. A mismatch returns false without
		/// logging.
		/// </summary>
		private bool validateDel(GoodsDS gds,ErrorData errorData)
		{
			string itRefMastIdList=string.Empty;
			System.Data.DataRow dr;   
            
			bool retVal=true;
            
			System.Data.DataTable dtbItRefMast = gds.Tables["ItRefMast"];
			foreach (System.Data.DataRow myDataRow in dtbItRefMast.Rows)
			{
				if (myDataRow.RowState != System.Data.DataRowState.Deleted)
				{
					// Builds a quoted, comma-separated id list, e.g. ids A and B give 'A','B',
					// after the trailing comma is cut below.
					itRefMastIdList += "'" + myDataRow["ItRefMastId"].ToString() + "',";
				}
			}
            
			if (itRefMastIdList.Length > 0 )
			{
				itRefMastIdList = itRefMastIdList.Substring(0,itRefMastIdList.Length-1);
			}
			int detitRefRecCount;
			// Rows.Count includes rows in the Deleted state, so deleted reference rows still count
			// toward the comparison.
			detitRefRecCount = gds !=null ? gds.Tables["ItRefDet"].Rows.Count : 0;
			DataSet detitRefEntryRefidDS;

			detitRefEntryRefidDS = getEntryRefIdListByItRefmastIdList(itRefMastIdList);
			int detitRefEntryRefidDSrecCount;
			detitRefEntryRefidDSrecCount = detitRefEntryRefidDS != null ? detitRefEntryRefidDS.Tables[0].Rows.Count : 0 ;

			if (detitRefEntryRefidDSrecCount != 0)
			{
				if (detitRefRecCount != detitRefEntryRefidDSrecCount)
				{
					retVal = false;
				}
				else
				{//check each rows

					for (int i=0; i < gds.Tables["ItRefDet"].Rows.Count; i++)
					{
						dr = gds.Tables["ItRefDet"].Rows[i];
						if (dr.RowState != System.Data.DataRowState.Deleted)
						{
							string itRefMastId;
							itRefMastId = "ItRefDetId ='" + dr["ItRefDetId"]+"'";

							System.Data.DataRow[] drs = detitRefEntryRefidDS.Tables[0].Select(itRefMastId);
							if (drs.Length <= 0)
							{
								retVal = false;
								break;
							}
						}
					}
				}

			}
			return retVal;
		}

		/// <summary>
		/// Returns true when the number of stored entry references for the given ids differs from
		/// the number of ItRefDet rows in the dataset with those ids. strItRefMastId must already
		/// be a quoted, comma-separated list, because it is placed inside IN(...) both in the
		/// DataTable filter and in the GoodsDB lookup.
		/// </summary>
		public bool isExistInSJAc(GoodsDS gds,string strItRefMastId,ErrorData errorData) 
		{
			string retStr = string.Empty; 
			bool retVal=false;
			DataRow[] dr; 
            string condition;

			DataSet detitRefEntryRefidDS = getEntryRefIdListByItRefmastIdList(strItRefMastId);
			int detitRefEntryRefidDSrecCount = detitRefEntryRefidDS != null ? detitRefEntryRefidDS.Tables[0].Rows.Count : 0 ;
			condition = "ItRefMastId IN("+ strItRefMastId +")";
			dr = gds.Tables["ItRefDet"].Select(condition);
			if (detitRefEntryRefidDSrecCount != dr.Length )
			{
				retVal = true;
			}

			return retVal;			
		}
		#endregion

		#endregion

		#region GET FUNCTIONS
		/// <summary>
		/// The methods from here on each create a new GoodsDB and return its result unchanged; they
		/// keep no state of their own.
		/// </summary>
		public DataSet getItemnNoValueListByGoodsMastId(string GoodsMastId)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getItemnNoValueListByGoodsMastId(GoodsMastId);	
		}

		/// <summary>
		/// The condition string is passed to GoodsDB unchanged.
		/// </summary>
		public DataSet getGoodsListByCondi(string dCondi)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getGoodsListByCondi(dCondi);	
		}
		public int getReccountByItRefMastId(string strItRefMastIdList) 
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getReccountByItRefMastId(strItRefMastIdList);	
		}
		/// <summary>
		/// Used by validateDel and isExistInSJAc with a quoted, comma-separated list of ItRefMast
		/// ids.
		/// </summary>
		public DataSet getEntryRefIdListByItRefmastIdList(string itRefmastIdList)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getEntryRefIdListByItRefmastIdList(itRefmastIdList);
		}

		public DataSet getUnitListByGoodsMastId(string goodsMastID)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getUnitListByGoodsMastId(goodsMastID);
		}

		public DataSet getBatchNoListByGoodsMastId(string goodsMastID)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getBatchNoListByGoodsMastId(goodsMastID);
		}
		
		public DataSet getentityproperty(string goodsMastID)
		{
			GoodsDB goodsDb=new GoodsDB();
			return goodsDb.getentityproperty(goodsMastID);
		}	
		public string getByBillNo(string billNo)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getByBillNo(billNo);
		}

		public string getMid(string goodsMastID)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getMid(goodsMastID);
		}
	
		/// <summary>
		/// Provides the stored voucher date that the back-date rule in validateGoodsMast compares
		/// against on Modify.
		/// </summary>
		public DateTime getGrnDnDt(string goodsmastID)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getGrnDnDt(goodsmastID);
		}

		public DataSet getVchWiseDailyTransaction(string fromDate,string toDate,string strLocation,string strSubLocation,string condiString,string orderString)
		{
			GoodsDB dbGoods=new GoodsDB();
			return dbGoods.getVchWiseDailyTransaction(fromDate,toDate,strLocation,strSubLocation,condiString,orderString);
		}

		public DataSet getGoodsTranList(string fromDate,string toDate,string strLocID,string strSecID,string condiString,string orderString)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getGoodsTranList(fromDate,toDate,strLocID,strSecID,condiString,orderString);
		}
		public DataSet getGoodsDetailByID(string strGoodsMastID)
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getGoodsDetailByID(strGoodsMastID);
		}
		/// <summary>
		/// The condition string goes to GoodsDB unchanged, and the decimal it returns is passed
		/// back as is.
		/// </summary>
		public decimal getDiscountByCondi(string strCondi) 
		{
			GoodsDB goodsdb=new GoodsDB();
			return goodsdb.getDiscountByCondi(strCondi);
		}
						
		#endregion
	}
}
