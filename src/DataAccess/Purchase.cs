/*
 * Prepares purchase bills held in a TradeDS and posts them through PurchaseDB inside a transaction
 * the caller supplies. insert and update first run setData, which fills the header's numbering
 * fields and bill number and stamps every live detail row with header values and a cost that
 * shares the bill's round-off. Validation runs only when the caller says it has not been done, and
 * posting happens only while the flag stays true. delete runs BusinessHelper.FillDeleteFlag and
 * posts with the Delete entry, while postAnyWay posts through a new DataBase with no preparation.
 */
using System;
using System.Data;
namespace BusinessRules
{
    public class Purchase
    {
        public Purchase()
        { 
        }

        /// <summary>
        /// Returns false when validation or posting fails. setData has already changed the dataset
        /// by then, even if the insert is refused.
        /// </summary>
        public bool insert(Common.TradeDS ds, Common.ErrorData errorData
                            , bool isValidated, IDbTransaction tran, DataAccess.DataBase dataBase)
        {
            bool flag = true;
            this.setData(ds, Common.EntryEnum.Insert);
            // Callers that validated earlier pass isValidated true to skip a second pass;
            // errorData is only handed on to validate.
            if (isValidated == false)
                flag = validate(ds, errorData);
            if (flag)
            {
                Voucher myVc = new Voucher();                
            }
            if (flag)
            {
                DataAccess.PurchaseDB mygd = new DataAccess.PurchaseDB();                
                // Posting uses the caller's transaction and DataBase, so commit or rollback stays
                // with the caller.
                flag = mygd.post(ds, Common.EntryEnum.Insert
                                , tran, dataBase);                
            }
            return flag;
        }
        public bool update(Common.TradeDS ds, Common.ErrorData errorData, bool isValidated, IDbTransaction tran, DataAccess.DataBase dataBase)
        {
            bool flag = true;
            // On update, setData skips the numbering lookup and reuses the noentryType already on
            // the header row.
            this.setData(ds, Common.EntryEnum.Update);
            if (isValidated == false)
                flag = validate(ds, errorData);
            if (flag)
            {
                Voucher myVc = new Voucher();                
            }
            if (flag)
            {
                DataAccess.PurchaseDB mygd = new DataAccess.PurchaseDB();
                flag = mygd.post(ds, Common.EntryEnum.Update, tran, dataBase);                
            }
            return flag;
        }

        public bool delete(Common.TradeDS ds, Common.ErrorData errorData, bool isValidated, IDbTransaction tran, DataAccess.DataBase dataBase)
        {
            try
            {
                // Runs BusinessHelper.FillDeleteFlag on Billmast with its BillmastId key before
                // posting. setData is not run, so costs and numbers are posted as loaded.
                BusinessHelper.FillDeleteFlag(ds, "Billmast", "BillmastId");
                DataAccess.PurchaseDB mygd = new DataAccess.PurchaseDB();
                return mygd.post(ds, Common.EntryEnum.Delete, tran, dataBase);
            }
            catch
            {
                // Any exception from flagging or posting is swallowed and reported as false, so
                // the caller must check the result before committing.
                return false;
            }
        }
        //---------For Editing unPosted-----------
        public bool postAnyWay(Common.TradeDS ds, Common.EntryEnum entry)
        {
            try
            {
                // Uses a new DataBase instead of a caller transaction, and skips setData and
                // validation entirely.
                DataAccess.DataBase myDB = new DataAccess.DataBase();
                myDB.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }
        //------------------------------------------        
        private void setData(Common.TradeDS ds, Common.EntryEnum 
            entry)
        {            
            Allmast _allmast = new Allmast();
            // Only the first Billmast row is used as the header, so the table must hold at least
            // one row.
            DataRow myBillmastRow = ds.Tables["Billmast"].Rows[0]; 
            myBillmastRow["NoMastId"] = _allmast.getNOID(myBillmastRow["VcTypeSubId"].ToString());
            if(entry == Common.EntryEnum.Insert)
            {
                Nomast myNomast = new Nomast();
                // Dt must parse as a date. The number config for that series and date supplies
                // noentryType, which decides below whether BillNo is rebuilt.
                Common.Model.Number number = myNomast.getNoConfig(myBillmastRow["NoMastId"].ToString(), DateTime.Parse(myBillmastRow["Dt"].ToString()));
                myBillmastRow["noentryType"] = number.noEntryType;  
            }
            // When noentryType is "1", BillNo is rebuilt from the trimmed prefix, number and
            // suffix: for example, "PB/" + "42" + "/A" gives "PB/42/A". Otherwise the BillNo
            // already on the row is kept.
            if(myBillmastRow["noentryType"].ToString() == "1")
            {
                myBillmastRow["BillNo"] = myBillmastRow["Pfix"].ToString().Trim() + myBillmastRow["Vcno"].ToString().Trim() + myBillmastRow["Sfix"].ToString().Trim();
            }
            DataRow myBillDetRow;
            for (int i = 0; i < ds.Tables["BillDet"].Rows.Count; i++)
            {
                myBillDetRow = ds.Tables["BillDet"].Rows[i];
                // Deleted rows are skipped because reading the current values of a deleted DataRow
                // throws.
                if (myBillDetRow.RowState != DataRowState.Deleted)
                {
                    myBillDetRow["PurchQty"] = myBillDetRow["Qty"];
                    myBillDetRow["Scr"] = myBillDetRow["SmanAmt"];                    
                    myBillDetRow["Dt"] = myBillmastRow["Dt"];
                    myBillDetRow["SecId"] = myBillmastRow["SecId"];
                    // Cost is set only after Dt and SecId are copied, and before calcSubCost,
                    // which reads every Cost written here.
                    myBillDetRow["Cost"] = calcCost(ds, myBillDetRow);
                }
            }
            calcSubCost(ds);          
        }
               

        private double calcCost(Common.TradeDS ds, DataRow myBillDetRow)
        {            
            DataRow myBillmast = ds.Tables["Billmast"].Rows[0];
            DataRow myAddRow = ds.Tables["BillAdd"].Rows[0];            
            double cost = 0.00;
            // An empty Amount and a DBNull Roundoff both count as zero. Totamt has no fallback and
            // must parse as a number.
            double amount = (myBillDetRow["Amount"].ToString() == string.Empty) ? 0 : double.Parse(myBillDetRow["Amount"].ToString());
            double roundOff = (myAddRow["Roundoff"] == System.DBNull.Value) ? 0 : double.Parse(myAddRow["Roundoff"].ToString());            
            double totamt = double.Parse(myAddRow["Totamt"].ToString());            
            // When all three values are zero, cost is set to 0 instead of evaluating 0 divided by
            // 0.
            if (amount == 0 && roundOff == 0 && totamt == 0)
            {
                cost = 0;
            }
            else
            {
                // Shares the bill round-off in proportion to the line amount. For example, Amount
                // 200, Roundoff 0.40 and Totamt 1000 give 200 + 80/1000 = 200.08.
                cost = System.Math.Round(amount + ((amount * roundOff) / totamt), 2);
            }
            return cost;
        }  
        
        private void calcSubCost(Common.TradeDS ds)
        {
            DataRow myBillDetRow;                                 
            double totalCost = 0.00;
            double broughtForward = 0.00;
            for (int i = 0; i < ds.Tables["BillDet"].Rows.Count; i++)
            {
                myBillDetRow = ds.Tables["BillDet"].Rows[i];
                if (myBillDetRow.RowState != DataRowState.Deleted)
                {
                    totalCost += double.Parse(myBillDetRow["Cost"].ToString());
                }
            }
            // Second pass adds broughtForward to the first live row whose Cost is positive, then
            // stops, so at most one row changes.
            for (int i = 0; i < ds.Tables["BillDet"].Rows.Count; i++)
            {
                myBillDetRow = ds.Tables["BillDet"].Rows[i];
                if (myBillDetRow.RowState != DataRowState.Deleted)
                {
                    if (double.Parse(myBillDetRow["Cost"].ToString()) > 0)
                    {
                        myBillDetRow["Cost"] = double.Parse(myBillDetRow["Cost"].ToString()) + broughtForward;
                        break;
                    }
                }
            }
        }

        public bool validate(Common.TradeDS ds, Common.ErrorData errorData)
        {
            return true;
        }

        public void fillByID(Common.TradeDS ds, string billmastID)
        {
            DataAccess.PurchaseDB mygd = new DataAccess.PurchaseDB();
            // Fills the caller's dataset with the bill for billmastID rather than returning a new
            // one.
            mygd.fillByID(ds, billmastID);            
        }

        public DataSet getByCondi(string dCondi)
        {
            // The one-argument overload passes 0 as tState.
            return this.getByCondi(dCondi, 0);
        }

        public DataSet getByCondi(string dCondi, int tState)
        {
            DataAccess.PurchaseDB mygd = new DataAccess.PurchaseDB();
            return mygd.getByCondi(dCondi, tState);
        }

    }
}
