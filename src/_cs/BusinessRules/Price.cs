/*
 * Applies business rules to price-rate records held in a PriceDS before handing them to PriceDB,
 * and passes rate lookups through to that layer. Saving first runs setData, which deletes
 * incomplete RateDet rows and fills each remaining row's RatePerItem from the item's pipe
 * measures. It then runs validate, and posts to PriceDB only when validation passes. The private
 * getItemRate overload works the other way, dividing a stored per-item rate back into the unit the
 * caller asks for. Most other public methods create a new PriceDB and return its result unchanged.
 */
using System;
using Common;
using System.Data;
using DataAccess;
namespace BusinessRules
{
	/// <summary>
	/// Summary description for Price.
	/// </summary>
	public class Price
	{
		/// <summary>
		/// Holds the outcome of the latest insert or update; both methods overwrite it before
		/// returning it, so it carries nothing from one call to the next.
		/// </summary>
		private bool isValidated;
		#region Constructor
		public Price()
		{
		}
		#endregion constructor

		#region public methods		
		public bool insert(PriceDS ds, ErrorData errorData)
		{
			// setData must run before validate: it deletes rows with no item or rate, and it fills
			// RatePer, RatePerItem and the null markers that PriceDB is sent.
			setData(ds);
			isValidated = validate(ds, errorData);
			if(isValidated)
			{
				PriceDB db = new PriceDB();
				// Posted as a new entry, so the result is PriceDB's answer, or false from
				// validation without any call to the database.
				isValidated = db.post(ds, EntryEnum.New);
			}
			return isValidated;
		}

		public bool update(PriceDS ds, ErrorData errorData)
		{
			setData(ds);
			isValidated = validate(ds, errorData);
			if (isValidated)
			{
				PriceDB db=new PriceDB();
				// Same path as insert, but posted as an edit.
				isValidated = db.post(ds,EntryEnum.Edit);
			}
			return isValidated;
		}	

		private bool validate(PriceDS ds, ErrorData errorData)
		{
			bool success = true;
			DataRow dr;
			ItMast itmast = new ItMast();
			// Rows.Count includes rows marked Deleted, so this fires only when the table holds no
			// rows at all, for example when every row was newly added and then removed by
			// deleteRows.
			if(ds.Tables["Ratedet"].Rows.Count == 0)
			{
				success = BusinessHelper.logerror("#BLANCKENTRY","Blank Entry Not Saved... [Select Item And Rate then save]",errorData);
			
			}
			// For each live row with no ItSubId, the item is looked up; if ItMast reports HasItsub
			// as "1", the error is logged and the loop stops at the first such row.
			for(int intAlpha = 0;intAlpha<ds.Tables["Ratedet"].Rows.Count;intAlpha++)
			{
				dr = ds.Tables["Ratedet"].Rows[intAlpha];
				if(dr.RowState!=DataRowState.Deleted)
				{

					if(dr["itsubid"] == DBNull.Value || dr["itsubid"] == null)
					{
						DataSet dsitem = itmast.getItemFeature(dr["ItMastId"].ToString());
						if(dsitem.Tables[0].Rows[0]["HasItsub"].ToString() == "1")
						{
								success = BusinessHelper.logerror("#CMBATCHBLANK",errorData);
								break;							
						}
					}
				}
			}
			return success;
		}		

		private void setData(PriceDS ds)
		{
			ItMast itmast = new ItMast();
			DataSet dsItem;
			// Removing incomplete rows first means decimal.Parse on the rate below never meets a
			// row whose Rate is DBNull.
			deleteRows(ds.Tables["RateDet"]);
			foreach(DataRow dr in ds.Tables["RateDet"].Rows)
			{
				if(dr.RowState!=DataRowState.Deleted)
				{
					dsItem = itmast.getByItMastID(dr["ItmastId"].ToString());
					if(dsItem.Tables[0].Rows.Count != 0)
					{
						decimal pipemtr = decimal.Parse(dsItem.Tables[0].Rows[0]["pipemtr"].ToString());
						decimal pipeton = decimal.Parse(dsItem.Tables[0].Rows[0]["pipeton"].ToString());
						String Stockcount = dsItem.Tables[0].Rows[0]["Stockcount"].ToString();
						decimal Rate = decimal.Parse(dr["rate"].ToString());
						String RatePer = dr["RatePer"].ToString();
						// A rate quoted in the item's own stock unit, or with no unit, is already
						// per item. For example, RatePer "" with Rate 12 gives RatePerItem 12 and
						// RatePer "P".
						if(RatePer == Stockcount || RatePer == String.Empty)
						{
							dr["RatePerItem"] = Rate*1;
							if(RatePer == String.Empty)
							{
								dr["RatePer"] = "P";
							}
						}
						else
						{

							// Otherwise the rate is scaled by the item's measures. "M" with Rate
							// 50 and pipemtr 6 gives 300. "T" with Rate 40 and pipeton 0.5 gives
							// 20, and a pipeton of 0 counts as 1. "K" adds a factor of 1000, so
							// Rate 2 with pipeton 0.5 gives 1000. An "M" row on an item with
							// pipemtr 0, or any other code, keeps its existing RatePerItem.
							if(RatePer.Trim() == "M" && pipemtr != 0)
								dr["RatePerItem"] = Rate * pipemtr;
							if(RatePer.Trim() == "T")
								dr["RatePerItem"] = Rate * (pipeton == 0 ? 1 : pipeton);
							if(RatePer.Trim() == "K")
								dr["RatePerItem"] = Rate * (pipeton == 0 ? 1 : pipeton) * 1000;
							if(RatePer.Trim() == "P")
								dr["RatePerItem"] = Rate*1;
						}
						
					}
					// These defaults also apply to rows whose item was not found: DBNull for an
					// empty ItSubId, "#NA" for an empty ItSaleunitId, an empty RatePer and a zero
					// RatePerItem where they are still null.
					if(dr["ItSubId"].ToString() == String.Empty)
					{
						dr["ItSubId"] = System.DBNull.Value; 
					}			
					if(dr["ItSaleunitId"].ToString() == String.Empty)
					{
						dr["ItSaleunitId"] = "#NA";
					}	
					if(dr["RatePer"] == System.DBNull.Value)
					{
						dr["RatePer"] = String.Empty;
					}
					if(dr["RatePerItem"] == System.DBNull.Value)
					{
						dr["RatePerItem"] = 0;
					}
				}
			}
		}

		#region delete

		public bool delete(PriceDS ds, ErrorData errorData)
		{
            try
            {
                // Marks the RateMast rows for deletion by RateMastId before posting. Any exception
                // from either step is caught and reported as false; true comes back whenever
                // posting returns without throwing.
                BusinessHelper.FillDeleteFlag(ds, "RateMast", "RateMastId");
                PriceDB priceDB = new PriceDB();
                priceDB.post(ds, EntryEnum.Delete);
                return true;
            }
            catch { return false; }
		}		

        #endregion delete

        public DataSet getPriceList(String pricelistid, String dt)
        {
            PriceDB db = new PriceDB();
            return db.getPriceList(pricelistid, dt);
        }

        public DataSet getPriceEntryList(String Parentid)
        {
            PriceDB db = new PriceDB();
            return db.getPriceEntryList(Parentid);
        }

		/// <summary>
		/// This function will fill in dataset a particular record based on RateMastId supplied
		/// </summary>
		/// <param name="ds">PriceDS dataset</param>
		/// <param name="ratemastId">RateMastId</param>
		public void fillByID(PriceDS ds, string ratemastId)
		{
			PriceDB db=new PriceDB();
			db.fillByID(ds, ratemastId);
		}

        public DataSet getItemnNoValueListByRatemastId(String ratemastID)
        {
            PriceDB db = new PriceDB();
            return db.getItemnNoValueListByRatemastId(ratemastID);
        }
        public DataSet getUnitListByRatemastId(String RatemastID)
        {
            PriceDB db = new PriceDB();
            return db.getUnitListByRatemastId(RatemastID);
        }
        public DataSet getBatchListByRatemastId(String RatemastID)
        {
            PriceDB db = new PriceDB();
            return db.getBatchListByRatemastId(RatemastID);
        }
        public DataSet getCitListByRatemastId(String RatemastID)
        {
            PriceDB db = new PriceDB();
            return db.getCitListByRatemastId(RatemastID);
        }
        public DataSet getentityproperty(String rateMastId)
        {
            PriceDB db = new PriceDB();
            return db.getentityproperty(rateMastId);
        }

        /// <summary>
        /// Fetches the stored rate and item measures, then converts them with the private overload
        /// into the unit named by ratePer.
        /// </summary>
        public Decimal getItemRate(Object itmastId, Object pricelistId, Object itUnitId, Object itBatchId, Object date, Object ratePer)
        {
            Decimal itamount;
            PriceDB db = new PriceDB();
            DataSet ds = db.getItemRate(itmastId, pricelistId, itUnitId, itBatchId, date);
            itamount = getItemRate(ds, ratePer);
            return itamount;
        }

        public DataSet getItemRate(Object itmastId, Object pricelistId, Object itUnitId, Object itBatchId, Object date)
        {
            DataSet ds;
            PriceDB db = new PriceDB();
            ds = db.getItemRate(itmastId, pricelistId, itUnitId, itBatchId, date);
            return ds;
        }        

        /// <summary>
        /// Reads only the first Rate and Item rows, and returns 0 for an empty DataSet or no Rate
        /// rows. A DBNull, empty or "P" ratePer returns the Rate column as stored. "M", "T" and "K"
        /// divide RatePerItem by pipemtr, pipeton or pipeton times 1000, which undoes setData. For
        /// example, RatePerItem 300 with pipemtr 6 and ratePer "M" gives 50. A zero measure or any
        /// other code leaves the result at 0.
        /// </summary>
        private Decimal getItemRate(DataSet ds,Object strRatePer)
        {
            Decimal itamount = 0;
            if (ds.Tables.Count != 0)
            {
                if (ds.Tables["Rate"].Rows.Count != 0)
                {
                    Decimal itmmtr = Decimal.Parse(ds.Tables["Item"].Rows[0]["pipemtr"].ToString());
                    Decimal itton = Decimal.Parse(ds.Tables["Item"].Rows[0]["pipeton"].ToString());

                    Decimal ItDispRat = Decimal.Parse(ds.Tables["Rate"].Rows[0]["Rate"].ToString());
                    Decimal itamtper = Decimal.Parse(ds.Tables["Rate"].Rows[0]["RatePerItem"].ToString());
                    String rateper = ds.Tables["Rate"].Rows[0]["Rateper"].ToString();

                    if(strRatePer == System.DBNull.Value || strRatePer.ToString()=="P" || strRatePer.ToString()==String.Empty)
					{
										itamount = ItDispRat;
					}
                   else if ((strRatePer.ToString() == "M") && itmmtr != 0)
                        {
                            itamount = itamtper / itmmtr;
                        }
                        else if (strRatePer.ToString() == "T" && itton != 0)
                        {
                            itamount = itamtper / itton;
                        }
                        else if (strRatePer.ToString() == "K" && itton != 0)
                        {
                            itamount = itamtper / (itton * 1000);
                        }
                        else if (strRatePer.ToString() == "P")
                        {
                            itamount = itamtper;
                        }
                }
            }
            return itamount;
        }

        public Decimal getItemRate(String itmastId, String pricelistId, String itUnitId, String itBatchId, String date)
        {
            // date must be a string DateTime.Parse accepts, or this throws; the empty ratePer
            // passed on makes the result the Rate column as stored.
            Common.Utility.CleanDate(DateTime.Parse(date).ToString());
            return getItemRate((Object)itmastId, (Object)pricelistId, (Object)itUnitId, (Object)itBatchId, (Object)date, (Object)string.Empty);
        }

        /// <summary>
        /// Gets the discount for an item from the price list
        /// </summary>
        /// <param name="itmastId"></param>
        /// <param name="pricelistId"></param>
        /// <param name="itUnitId"></param>
        /// <param name="itBatchId"></param>
        /// <param name="date"></param>
        /// <param name="ratePer"></param>
        /// <returns></returns>
        public double getItemDiscountRate(Object itmastId, Object pricelistId, Object itUnitId, Object itBatchId, Object date, Object ratePer)
        {
            double discount;
            PriceDB db = new PriceDB();
            discount = db.getItemDiscountRate(itmastId, pricelistId, itUnitId, itBatchId, date, ratePer);
            return discount;
        }
		#endregion
		#region Private Methods
		private void deleteRows(DataTable dt)
		{
			for(int i=0;i<dt.Rows.Count;i++)
			{
				if(dt.Rows[i].RowState != DataRowState.Deleted)
				{
					if(dt.Rows[i]["itmastid"] == null || dt.Rows[i]["ItMastID"] == System.DBNull.Value || dt.Rows[i]["Rate"]==System.DBNull.Value || dt.Rows[i]["Rate"] == null)
					{
						dt.Rows[i].Delete();
						// Steps back so the same index is read again. Deleting a newly added row
						// removes it and shifts the next row into this slot, while a row that
						// stays marked Deleted is skipped on the second visit.
						i--;
					}
				}
			}
		}
        #endregion

        #region DropDown Methods

        /// <summary>
        /// Gets the price list entries matching the given conditions
        /// </summary>
        /// <param name="priceListId"></param>
        /// <param name="toDate"></param>
        /// <param name="itemcondiString"></param>
        /// <param name="locID"></param>
        /// <param name="secID"></param>
        /// <returns></returns>
        public DataSet getPriceListByCondi(string priceListId, string toDate,string itemcondiString,string locID,string secID)
        {
            PriceDB db = new PriceDB();
            return db.getPriceListByCondi(priceListId, toDate, itemcondiString,locID,secID);
        }

        /// <summary>
        /// Gets the price entries of a parent for the given item
        /// </summary>
        /// <param name="Parentid"></param>
        /// <param name="strItMastId"></param>
        /// <returns></returns>
        public DataSet getPriceEntryListByItmastId(String Parentid, string strItMastId)
        {
            // Both ids go to PriceDB as given, with no checks here.
            PriceDB db = new PriceDB();
            return db.getPriceEntryListByItmastId(Parentid, strItMastId);
        }

        #endregion
	}
}
