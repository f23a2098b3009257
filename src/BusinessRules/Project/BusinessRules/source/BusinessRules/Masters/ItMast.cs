/*
 * Maintains item master records and reads item data for other modules. insert and update both run
 * setData, which derives the basic unit and conversion quantity, and then validate; only if
 * validation passes do they post the DataSet through ItmastDB. delete marks the delete flag and
 * cancel marks the cancel flag before posting. All the other methods are thin lookups: each
 * creates a fresh ItmastDB and returns its result, sometimes after cleaning the search text.
 */
using System;
using System.Data;

using Common;
using DataAccess;
using System.Collections.Generic;
using Common.Model;

namespace BusinessRules
{
	public class ItMast
	{	
		/// <summary>
		/// Holds the result of the last validate or post call made by insert or update; callers
		/// only see it through the return value.
		/// </summary>
		private bool isValidated;
		/// <summary>
		/// Set to New, Modi or Delete by insert, update and delete. cancel and postAnyWay do not
		/// change it.
		/// </summary>
		public EntryEnum entry;

		public ItMast()
		{
		}
		
		/// <summary>
		/// Works on the first ItMast row of ds. setData has to run before validate, because
		/// validate rejects a blank BasicUnitId and setData is what fills that column.
		/// </summary>
		public bool insert(ItmastDS ds,ErrorData errorData)
		{
			//Set Post Flag based on EntryEnum.					
			entry=EntryEnum.New;
			setData(ds);
			isValidated=validate(ds,errorData);

            if (isValidated==true)
			{
				ItmastDB dbItMast=new ItmastDB();
				// A failed post is logged under the #CMITCODEDULPLICATE key, so every failed post
				// during an insert reports that one message.
				isValidated=dbItMast.post(ds,EntryEnum.New);
				if (isValidated==false)
				{
					BusinessHelper.logerror("#CMITCODEDULPLICATE",errorData);
				}
			}

			return isValidated;
		}
		
		/// <summary>
		/// Follows the same steps as insert but posts with EntryEnum.Modi. A failed post returns
		/// false without logging an error.
		/// </summary>
		public bool update(ItmastDS ds,ErrorData errorData)
		{
			//Set Post Flag based on EntryEnum.					
			entry=EntryEnum.Modi;
			setData(ds);
			isValidated=validate(ds,errorData);

			if(isValidated==true)
			{
				ItmastDB dbItMast=new ItmastDB();
				isValidated=dbItMast.post(ds,EntryEnum.Modi);
			}
			
			return isValidated;
		}

		/// <summary>
		/// Skips setData and validate. Any exception from flagging or posting is caught and turned
		/// into false, so errorData gets no entry.
		/// </summary>
		public bool delete(ItmastDS ds,ErrorData errorData)
		{
			//Set Post Flag based on EntryEnum.					
			entry=EntryEnum.Delete;
			try
			{
				BusinessHelper.FillDeleteFlag(ds,"ItMast","ItmastId"); //Marking Delete Flag
				ItmastDB dbItMast=new ItmastDB();
				return dbItMast.post(ds,EntryEnum.Delete);
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Posts as a modification with EntryEnum.Modi after fillCancelFlag marks the rows, so a
		/// cancelled item is stored as an update, not a delete. Exceptions are not caught here;
		/// they pass to the caller after the finally block disposes the transaction.
		/// </summary>
		public bool cancel(ItmastDS ds,ErrorData errorData)
		{
			bool isOk;
			DataBase dataBase=new DataBase();
			IDbTransaction tran=null;

			try
			{
				BusinessHelper.fillCancelFlag(ds,"ItMast");//Marking Cancel Flag
				
				using (IDbConnection connection = dataBase.GetConnection())  //Preparing Connection
				{

					tran=connection.BeginTransaction(IsolationLevel.ReadCommitted);
					ItmastDB dbItMast=new ItmastDB();
					isOk=dbItMast.post(ds,EntryEnum.Modi);
					if(isOk ==true){tran.Commit();}
					else{tran.Rollback();}
				}
			}
			finally
			{
				if (tran != null) tran.Dispose();
			}
			return isOk;
		}
		/// <summary>
		/// Hands ds and the given entry straight to DataBase.postanyway with no setData or
		/// validation. Any exception becomes false.
		/// </summary>
		public bool postAnyWay(ItmastDS ds,EntryEnum entry)
		{
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(ds, entry);
                return true;
            }
            catch { return false; }

        }

		/// <summary>
		/// Derives BasicUnitId and ConvQty from the row's UnitId. For example, if the unit's type
		/// is "#C1" with ConvUnitId U2 and ConvQty 12, the row gets BasicUnitId U2 and ConvQty 12.
		/// For any other unit type, BasicUnitId copies UnitId and ConvQty is 1. The unit lookup
		/// must return at least one row, or Rows[0] throws.
		/// </summary>
		protected virtual void setData(ItmastDS ds)
		{			
			DataRow dr=ds.Tables["ItMast"].Rows[0];
			Unit unit=new Unit();
			DataSet ds1=unit.getListByUnitId(dr["UnitId"].ToString());
			if(ds1.Tables[0].Rows[0]["UnitTypeId"].ToString()=="#C1")
			{
				dr["BasicUnitId"]=ds1.Tables[0].Rows[0]["ConvUnitId"];
				dr["ConvQty"]=ds1.Tables[0].Rows[0]["ConvQty"];
			}
			else
			{
				dr["BasicUnitId"]=dr["UnitId"];
				dr["ConvQty"]=1;
			}	
		}

		/// <summary>
		/// Every check runs even after an earlier one fails, because each logerror result is ANDed
		/// into isOk with no early return. One call can therefore record several errors.
		/// </summary>
		protected virtual bool validate(ItmastDS ds,ErrorData errorData)
		{
            bool isOk=true;
			string itMastIdbyItName;
			DataRow dr=ds.Tables["Itmast"].Rows[0];

			if(dr["CitCode"].ToString()==string.Empty)
			{
                 isOk&=BusinessHelper.logerror("#CMITEMCITCODEBLANK",errorData);
			}
			if(dr["ItName"].ToString()==string.Empty)
			{
                isOk &= BusinessHelper.logerror("#CMITEMNAMEBLANK", errorData);
			}
			if(dr["ItAliasName"].ToString()==string.Empty)
			{
                isOk &= BusinessHelper.logerror("#CMITPRINTNAMEBLANK", errorData);
			}
			if(dr["ItParentId"].ToString()==string.Empty)
			{
                isOk &= BusinessHelper.logerror("#CMITEMGROUPCODEBLANK", errorData);
			}
			if(dr["BasicUnitId"].ToString()==string.Empty)
			{
                isOk &= BusinessHelper.logerror("#CMITEMBASICUNITBLANK", errorData);
			}
			// Matches the cleaned item name against stored items. A hit is a duplicate only when
			// it belongs to a different ItMastID. For example, re-saving item 7 under its own name
			// gets back 7, equal to its own ID, so no error is logged.
			itMastIdbyItName=this.getItCodeByItName(Common.Utility.CleanString(dr["ItName"].ToString()));
			if(itMastIdbyItName!=null&&itMastIdbyItName!=string.Empty&&itMastIdbyItName!=dr["ItMastID"].ToString())
			{
                isOk &= BusinessHelper.logerror("#CMDUPLICATEITEMNAME", errorData);
			}          
            
			return isOk;
		}

        public DataSet getByName(string name)
        {
            ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getByName(name);
        }
		public DataSet getByCitCode(string citCode)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getByCitCode(citCode);
		}
		public DataSet getByItMastID(string itMastID)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getByItMastID(itMastID);
		}
		public DataSet getRackByItmastID(string itMastID)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getRackByItmastID(itMastID);
		}
		public string getRackName(string itMastID)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getRackName(itMastID);
		}
		public string getItCodeByItName(string itName)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getItCodeByItName(itName);
		}
		public string getItNameByItmastId(string itMastID)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getItNameByItmastId(itMastID);
		}
		public string getItCodeByCitCode(string citCode)
		{
			ItmastDB ItMastDB=new ItmastDB();
			return ItMastDB.getItCodeByCitCode(citCode);
		}
		/// <summary>
		/// Returns 0 when the item has no VAT group. Otherwise the rate comes from ItVatGrpDB for
		/// that group.
		/// </summary>
		public double getTaxRate(string itMastID)
		{
			ItmastDB sqlItMast=new ItmastDB();
			string itVatGrpID=sqlItMast.getItVatGrpID(itMastID);
			if(itVatGrpID.ToString()!=string.Empty)
			{
				ItVatGrpDB dbItVatGrp=new ItVatGrpDB();
				return dbItVatGrp.getTaxRate(itVatGrpID);
			}
			else
			{return 0;}

		}
		public string getTradeHead(string itMastId,string vcType)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getTradeHead(itMastId,vcType);
		}

		#region Item List
		/// <summary>
		/// lists all items when tState is not passed. tState is a flag that determines the state of item list.
		/// 0 - default. all items in all states.
		/// 1 - all items that are in (0)Normal and (1)Refill state.
		/// </summary>		
		/// <returns></returns>
		public DataSet getItemList()
		{
			return getItemList(0);
		}
		public DataSet getItemList(int tState)
		{
			ItmastDB itMast=new ItmastDB();
            return itMast.getItemList(tState);
		}
        #endregion

		public DataSet getItemListWithGroupName()
		{
            ItmastDB itMast = new ItmastDB();
            return itMast.getItemListWithGroupName();
		}
		public DataSet getItemNameList()
		{
			ItmastDB itMast=new ItmastDB();
			return itMast.getItemNameList();
		}

		/// <summary>
		/// adds wild cards to itCodeOrName if it exists or returns ItemList;
		/// </summary>
		/// <param name="itCodeOrName">Item Code or Item Name</param>
		public DataSet getListByCodeOrItName(string itCodeOrName,out string citCodeORitName)
		{
			itCodeOrName=Common.Utility.CleanString(itCodeOrName);
			// A leading underscore is wrapped as "[_]" so that a SQL LIKE pattern matches it
			// literally rather than as a one-character wildcard. For example, "_AB" becomes
			// "[_]AB". A lone "_" is left unchanged, because the length must be greater than 1.
			if ( itCodeOrName != string.Empty && itCodeOrName.Length > 1 && itCodeOrName.Substring(0,1).Equals("_"))
			{
				itCodeOrName = "[_]" + itCodeOrName.Substring(1);
			}
			ItmastDB sql=new ItmastDB();
			return sql.getListByCodeOrItName(itCodeOrName,out citCodeORitName);
		}

		public DataSet getIdItemNameByCodeORItname(string itCodeORName)
		{
			itCodeORName  =Common.Utility.CleanString(itCodeORName);
			ItmastDB sql=new ItmastDB();
			return sql.getIdItemNameByCodeORItname(itCodeORName);
		}
		
        public DataSet getItemListByName(string paraName)
        {
            ItmastDB itMast = new ItmastDB();
            return itMast.getItemListByName(paraName);
        }

        public DataSet getItemListByCode(string paraCode)
        {
            ItmastDB itMast = new ItmastDB();
            return itMast.getItemListByCode(paraCode);
        }

        public void fillByID(ItmastDS ds, string itMastId)
        {

            ItmastDB itMast = new ItmastDB();
            itMast.fillByID(ds, itMastId);
        }

		public DataSet getentityproperty(string itMastID)
		{
			ItmastDB ItMast=new ItmastDB();
			return ItMast.getentityproperty(itMastID);
		}
        public BillItem getItemAcmastId(string itCode, string vcType, string vcSubType)
        {
            ItmastDB itMastDB = new ItmastDB();
            return itMastDB.getItemAcmastId(itCode, vcType, vcSubType);
        }
		public DataSet getItUnitListByItMastId(string itMastID)
		{
            // now each item can be accounted only  through one unit 
            return null;
		}
		
		/// <summary>
		/// Chooses the unit query from the item's HasMultiUnit feature. Only the exact text "0"
		/// selects the single-unit list; any other value selects the multi-unit list. The feature
		/// query must return a row.
		/// </summary>
		public DataSet getUnits(string itMastID)
		{
			DataSet ds=this.getItemFeature(itMastID);
			ItmastDB itMastDB=new ItmastDB();
			DataSet ds1;
			if(ds.Tables[0].Rows[0]["HasMultiUnit"].ToString()=="0")
			{
				ds1=itMastDB.getSingleUnit(itMastID);
			}
			else
			{
				ds1=itMastDB.getMultiUnit(itMastID);
			}
			return ds1;
		}
		public DataSet getSingleUnit(string itmastID)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getSingleUnit(itmastID);
		}
		public DataSet getMultiUnit(string itmastID)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getMultiUnit(itmastID);
		}
		public DataSet getItemGroup()
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getItemGroup();
		}
		public DataSet getItemFeature(string itmastID)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getItemFeature(itmastID);
		}

		public DataSet getByCondi(string strCondi)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getByCondi(strCondi);
		}
		public DataSet getItAllListByCondi(string condi)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getItAllListByCondi(condi);
		}
		public DataSet getAccountingRegister(string condiString,string strgroupCondi)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getAccountingRegister(condiString,strgroupCondi)	;
		}
		public DataSet getInvRegister(string condiString,string strgroupCondi)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getInvRegister(condiString,strgroupCondi)		;
		}
		public DataSet GetAllByCondi(string strCondi)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.GetAllByCondi(strCondi);
		}
        public DataSet getProductList()
        {
            ItmastDB itemDb = new ItmastDB();
            return itemDb.getProductList();
        }

        //needn't return item since many other fields in Item are mandatory
        public Common.Model.Item getItProperties(string itMastID)
        {
            // An empty or null itMastID returns a default Item with no database call.
            Common.Model.Item item = new Common.Model.Item();
            if (!string.IsNullOrEmpty(itMastID))
            {
                ItmastDB itMast = new ItmastDB();
                DataSet ds = itMast.getByItMastID(itMastID);
                DataRow dr = ds.Tables[0].Rows[0];
                item.itMastId = dr["ItmastId"].ToString();
                item.itName = dr["ItName"].ToString();
                item.itAliasName = dr["ItAliasName"].ToString();
                item.itParentId = dr["ItParentId"].ToString();
                item.citCode = dr["CitCode"].ToString();
                item.basicUnitId = dr["basicUnitId"].ToString();
                item.unitId = dr["UnitId"].ToString();
                item.makeMastId = dr["MakeMastId"].ToString();
                item.pipeProductId = dr["pipeProductId"].ToString();
                item.pipegaugeid = dr["pipegaugeid"].ToString();
                item.pipesizeid = dr["pipesizeid"].ToString();
                item.pipeDimId = dr["pipeDimId"].ToString();
                // Only itVatGrpId and RackId are checked for null. The numeric columns below are
                // parsed directly, so a null or non-numeric value in any of them throws
                // FormatException.
                item.itVatGrpId = dr.IsNull("itVatGrpId") ? string.Empty : dr["itVatGrpId"].ToString();
                item.rackid = dr.IsNull("RackId") ? string.Empty : dr["rackid"].ToString();
                item.type = int.Parse(dr["Type"].ToString());
                item.hasMultiUnit = int.Parse(dr["hasMultiUnit"].ToString());
                item.isBatch = int.Parse(dr["IsBatch"].ToString());
                item.convQty = decimal.Parse(dr["convQty"].ToString());
                item.pipemtr = decimal.Parse(dr["pipemtr"].ToString());
                item.pipeton = decimal.Parse(dr["pipeton"].ToString());
                item.pipeKg = decimal.Parse(dr["pipeKg"].ToString());
                item.pipetonpermtr = decimal.Parse(dr["pipetonpermtr"].ToString());
                item.pipekgpermtr = decimal.Parse(dr["pipekgpermtr"].ToString());
            }
            return item;
        }

		public int getIsBatch(string itMastID)
		{
			ItmastDB itemDb=new ItmastDB();
			return itemDb.getIsBatch(itMastID);
		}

        /// <summary>
        /// Cleans the search text like getListByCodeOrItName but does not escape a leading
        /// underscore.
        /// </summary>
        public DataSet getCNListByCodeOrItName(string itCodeOrName, out string citCodeORitName)
        {
            itCodeOrName = Common.Utility.CleanString(itCodeOrName);
            ItmastDB sql = new ItmastDB();
            return sql.getCNItemListByCodeOrItName(itCodeOrName, out citCodeORitName);
        }
        public DataSet getCNIdItemNameByCodeORItname(string itCodeORName)
        {
            itCodeORName = Common.Utility.CleanString(itCodeORName);
            ItmastDB sql = new ItmastDB();
            return sql.getCNIdItemNameByCodeORItname(itCodeORName);
        }

		public DataSet getByConsItemID(string consItemID)
		{
			ItmastDB itMastDB=new ItmastDB();
			return itMastDB.getByConsItemID(consItemID);
		}
	}
}
