/*
 * Builds final-account reports as DataSets whose income and expense tables hold account rows
 * arranged as a parent/child tree. The reports are a trading account, a profit and loss account, a
 * balance sheet, a trial balance and the getRandD reports. The income/expense reports start from a
 * fresh FinalAcDB template and place accounts on a side through fillFinalAcDS or
 * fillFinalAcRandDDS, which may split a row into sub-rows through insertExtra; they then add
 * stock, provision and carry-forward rows, and cleanUpfinalAcDS rolls detail amounts up into group
 * rows and deletes empty ones. The statements chain: BalanceSheet calls NP, which runs
 * ProfitandLossAc, which calls GP, which runs TradingAc, and each figure comes back through the
 * ExtendedProperties keys GROSSPROFIT, NETPROFIT and BALSHEETPROFIT. Comparison variants build two
 * periods and merge the earlier one into a PrevAmount column, and ProfitToNextYear posts each
 * year's result to the ywise table inside a transaction.
 */
using System;
using System.Data;

using DataAccess;
using SmUtils;
using Common;

namespace BusinessRules
{
    /// <summary>
    /// Declares no fields: every method creates its own FinalAcDB, ConfigMast, Account or helper
    /// objects, so the only state the methods share is the report DataSet passed from one private
    /// helper to the next.
    /// </summary>
    public class FinalAc
    {
        /// <summary>
        /// ProfitToNextYear parses this result with int.Parse as a year number and treats an empty
        /// string as the current calendar year.
        /// </summary>
        public string getTopFinYr()
        {
            FinalAcDB finalAcDB = new FinalAcDB();
            return finalAcDB.getTopFinYr();
        }

        /// <summary>
        /// Builds the whole trading account only to read the GROSSPROFIT extended property that
        /// TradingAc stores; the rows it built are dropped. The decimal is turned into text and
        /// parsed back.
        /// </summary>
        public decimal GP(string fromDate,
                           string toDate,
                           string strLocID, 
                           string strSecID,
                           string calcMethod, string pricelistID,int provType,bool isTradingAc)
        {
            System.Data.DataSet tradingAcDs = this.TradingAc(fromDate, toDate, strLocID, strSecID, calcMethod, pricelistID,provType,isTradingAc);
            return decimal.Parse(tradingAcDs.ExtendedProperties["GROSSPROFIT"].ToString()); 
        }

        /// <summary>
        /// Reads the stock valuation method from config key #CM301 and passes an empty price list
        /// and isTradingAc=false. TradingAc still applies provisions when provType is 1, because it
        /// tests isTradingAc || provType == 1.
        /// </summary>
        public decimal GP(string fromDate,
                           string toDate,
                           string strLocID, 
                           string strSecID,int provType)
        {
            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");

            return GP(fromDate, toDate, strLocID, strSecID, calcMethod, string.Empty,provType,false);
        }

        /// <summary>
        /// Runs the full profit and loss account, with isTradingAc false, and returns the NETPROFIT
        /// property it stored. Each call also runs TradingAc underneath through GP, so one NP call
        /// builds two reports.
        /// </summary>
        public decimal NP(string fromDate,
                           string toDate,
                           string strLocID, 
                           string strSecID, int provtype, string calcMethod, string pricelistID)
        {
          System.Data.DataSet profitDs =  this.ProfitandLossAc(fromDate, toDate, strLocID, strSecID, provtype, calcMethod, pricelistID,false);
          return decimal.Parse(profitDs.ExtendedProperties["NETPROFIT"].ToString()); 
        }

        /// <summary>
        /// Same config lookup as the short GP overload. It is the entry point BalanceSheet,
        /// opNetProfit and getBalanceSheetProfitOrLoss use for the period's net result.
        /// </summary>
        public decimal NP(string fromDate,
                          string toDate,
                          string strLocID, 
                          string strSecID,int provType)
        {
            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");

            return NP(fromDate, toDate, strLocID, strSecID, provType, calcMethod, string.Empty);
        }

        /// <summary>
        /// Builds a complete balance sheet with provType 0 just to read BALSHEETPROFIT.
        /// ProfitToNextYear calls this once per location, section and year, and each call in turn
        /// runs opening profit, profit and loss and trading computations.
        /// </summary>
        public decimal BalanceSheetProfit(string fromDate, string toDate, string strLocID, string strSecID)
        {
            System.Data.DataSet balancesheetDS = this.BalanceSheet(fromDate, toDate, strLocID, strSecID,0);
            return decimal.Parse(balancesheetDS.ExtendedProperties["BALSHEETPROFIT"].ToString());
        }

        /// <summary>
        /// Both periods use the same location, section and provType. The previous-period DataSet
        /// only feeds fillPrevAmount; the current one comes back with a PrevAmount column beside
        /// amount.
        /// </summary>
        public System.Data.DataSet BalanceSheetCompare(string fromDate, string toDate, string strLocID ,string strSecID, string prevFromDate, string prevToDate,int provType=0)
        {
            DataSet curFinalAcDS = this.BalanceSheet(fromDate, toDate, strLocID, strSecID, provType);
            DataSet prevFinalAcDS = this.BalanceSheet(prevFromDate, prevToDate, strLocID, strSecID,provType);
            this.fillPrevAmount(curFinalAcDS, prevFinalAcDS);
            return curFinalAcDS;
        }

        /// <summary>
        /// Merges previous-period figures into the current report. Non-group rows from the previous
        /// income and expense tables are added into PrevAmount of the matching account on the same
        /// side, or negated into the other side if the account has moved. Accounts absent now are
        /// added with amount 0, together with up to two levels of missing parents. The prevAmount
        /// values are then rolled up into the group rows.
        /// </summary>
        private void fillPrevAmount(DataSet curFinalAcDS, DataSet prevFinalAcDS)
        {
            // The new column defaults to 0 in every table, so the additions below can parse it for
            // rows that have not been touched yet.
            foreach (DataTable dt in curFinalAcDS.Tables)
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.Decimal");
                dc.DefaultValue = 0;
                dc.ColumnName = "PrevAmount";
                dt.Columns.Add(dc);
            }
            // Pass 1 reads previous INCOME rows with expense as the fallback side, and pass 2 does
            // the reverse. Table lookups by name are case-insensitive here, so "INCOME" and
            // "income" reach the same table.
            for (int i = 1; i <= 2; i++)
            {
                string parenTable, parenTableOther;
                if (i == 1)
                {
                    parenTable = "INCOME";
                    parenTableOther = "expense";
                }
                else
                {
                    parenTable = "expense";
                    parenTableOther = "INCOME";
                }

                // Group rows (type 1) are left out, because fillTypeOneVal rebuilds their totals
                // at the end and copying them would count amounts twice. Select also leaves out
                // rows that the earlier report's cleanup deleted.
                foreach (DataRow curRow in prevFinalAcDS.Tables[parenTable].Select("type<>1"))
                {
                    // Rows.Find looks the account id up through the current table's primary key;
                    // DataRowCollection.Find throws if the table has no key.
                    DataRow curRow1 = curFinalAcDS.Tables[parenTable].Rows.Find(curRow["acmastid"].ToString());
                    if (curRow1 != null)
                    {
                        curRow1.BeginEdit();
                        // Adds rather than assigns, so several previous rows with the same
                        // acmastid accumulate into one PrevAmount.
                        curRow1["prevAmount"] = decimal.Parse(curRow1["prevAmount"].ToString()) + decimal.Parse(curRow["amount"].ToString());
                        curRow1.EndEdit();
                    }
                    else
                    {
                        // The account is not on the same side now, so the other table is tried
                        // next.
                        DataRow curRow2 = curFinalAcDS.Tables[parenTableOther].Rows.Find(curRow["acmastid"].ToString());
                        if (curRow2 != null)
                        {
                            curRow2.BeginEdit();
                            // Negated because the account changed side. Example: previous income
                            // 500, now in expense, gives PrevAmount -500 on the expense row.
                            curRow2["prevAmount"] = decimal.Parse(curRow2["prevAmount"].ToString()) + decimal.Parse(curRow["amount"].ToString())*-1;
                            curRow2.EndEdit();
                        }
                        else
                        {
                            // The account exists only in the previous period. It is added with
                            // current amount 0, so current totals stay unchanged, and PrevAmount
                            // carries the old amount.
                            DataRow newRow = curFinalAcDS.Tables[parenTable].NewRow();
                            TableHelper.CopyData(curRow, newRow);
                            newRow["prevAmount"] = newRow["amount"];
                            newRow["amount"] = 0;
                            curFinalAcDS.Tables[parenTable].Rows.Add(newRow);
                            // If the new row's parent is not in the current table, it is copied
                            // from the previous table with Amount 0, so the tree stays connected
                            // for the roll-up and for display. Empty or null parent ids are not
                            // followed.
                            object parentid = newRow["acparentid"];
                            if (!curFinalAcDS.Tables[parenTable].Rows.Contains(parentid) && parentid!=null && parentid.ToString()!=string.Empty)
                            {
                                DataRow  prevRowParent = prevFinalAcDS.Tables[parenTable].Rows.Find(parentid);
                                DataRow newRowParent = curFinalAcDS.Tables[parenTable].NewRow();
                                TableHelper.CopyData(prevRowParent, newRowParent);
                                newRowParent["Amount"] = 0;

                                // Read before the row is added, so the grandparent test below uses
                                // the copied parent's own parent id.
                                object parentidParent = newRowParent["acparentid"];
                                curFinalAcDS.Tables[parenTable].Rows.Add(newRowParent);

                                // Second and last level of copying. The copied grandparent gets a
                                // null acparentid, so the roll-up in fillTypeOneVal stops there;
                                // ancestors above it are not copied.
                                if (!curFinalAcDS.Tables[parenTable].Rows.Contains(parentidParent) && parentidParent != null&& parentidParent.ToString() != string.Empty)
                                {
                                    DataRow prevRowParentParent = prevFinalAcDS.Tables[parenTable].Rows.Find(parentidParent);
                                    DataRow newRowParentParent = curFinalAcDS.Tables[parenTable].NewRow();
                                    TableHelper.CopyData(prevRowParentParent, newRowParentParent);
                                    newRowParentParent["Amount"] = 0;
                                    newRowParentParent["acparentid"] = null;
                                    curFinalAcDS.Tables[parenTable].Rows.Add(newRowParentParent);
                                }

                                
                                
                            }
                        }
                    }
                }

            }
            // Rolls every non-group row with a nonzero prevAmount up through its ancestors. This
            // also raises TotAchead again, and no rows are removed afterwards.
            this.fillTypeOneVal(curFinalAcDS, "prevAmount");
        }

        private void recursivefillParent()
        {

        }
        /// <summary>
        /// Builds one balance sheet (provType 0) and stamps its rows with location and section id
        /// and name. With a null tofillDS it returns that DataSet itself; otherwise it appends the
        /// rows to tofillDS. A caller can loop over locations, passing the result of one call into
        /// the next, to gather one combined sheet.
        /// </summary>
        public System.Data.DataSet BalanceSheetFill(System.Data.DataSet tofillDS, string fromDate, string toDate, string strLocID,string strLocName, string strSecID, string strSecName) 
        {
            System.Data.DataSet balDs = this.BalanceSheet(fromDate, toDate, strLocID, strSecID,0);
            // DataColumnCollection.Contains is case-insensitive, so "LocId" here matches the
            // "LocID" column added below. Rows already in the table take DefaultValue when the
            // column is added, which labels every row without a loop.
            if (!balDs.Tables["income"].Columns.Contains("LocId"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strLocID;
                dc.ColumnName = "LocID";
                balDs.Tables["income"].Columns.Add(dc);
            }
             if (!balDs.Tables["income"].Columns.Contains("LocName"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strLocName;
                dc.ColumnName = "LocName";
                balDs.Tables["income"].Columns.Add(dc);
            }
            if (!balDs.Tables["income"].Columns.Contains("SecId"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strSecID;
                dc.ColumnName = "SecID";
                balDs.Tables["income"].Columns.Add(dc);
            }
            if (!balDs.Tables["income"].Columns.Contains("SecName"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strSecName;
                dc.ColumnName = "SecName";
                balDs.Tables["income"].Columns.Add(dc);
            }

            // Grp has no default and stays null for the caller to fill.
            if (!balDs.Tables["income"].Columns.Contains("Grp"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.ColumnName = "Grp";
                balDs.Tables["income"].Columns.Add(dc);
            }

                        
            // Same five columns for the expense table, with the same defaults.
            if (!balDs.Tables["expense"].Columns.Contains("LocId"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strLocID;
                dc.ColumnName = "LocID";
                balDs.Tables["expense"].Columns.Add(dc);
            }
            if (!balDs.Tables["expense"].Columns.Contains("LocName"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strLocName;
                dc.ColumnName = "LocName";
                balDs.Tables["expense"].Columns.Add(dc);
            }
            if (!balDs.Tables["expense"].Columns.Contains("SecId"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strSecID;
                dc.ColumnName = "SecID";
                balDs.Tables["expense"].Columns.Add(dc);
            }
            if (!balDs.Tables["expense"].Columns.Contains("SecName"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.DefaultValue = strSecName;
                dc.ColumnName = "SecName";
                balDs.Tables["expense"].Columns.Add(dc);
            }

            if (!balDs.Tables["expense"].Columns.Contains("Grp"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.ColumnName = "Grp";
                balDs.Tables["expense"].Columns.Add(dc);
            }
            // Turned off because this DataSet becomes the accumulator when tofillDS is null. Later
            // calls append rows for other locations with the same acmastid, which would otherwise
            // break the primary key.
            balDs.EnforceConstraints = false;
            
            if (tofillDS == null)
            {
                tofillDS = balDs;
            }
            else
            {
                // Skips rows the cleanup deleted: a row in Deleted state cannot be read, and
                // CopyData would fail on it.
                foreach (DataRow dr in balDs.Tables["Income"].Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        DataRow newRow = tofillDS.Tables["income"].NewRow();
                        TableHelper.CopyData(dr, newRow);
                        tofillDS.Tables["Income"].Rows.Add(newRow);
                    }
                }

                foreach (DataRow dr in balDs.Tables["expense"].Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        DataRow newRow = tofillDS.Tables["expense"].NewRow();
                        TableHelper.CopyData(dr, newRow);
                        tofillDS.Tables["expense"].Rows.Add(newRow);
                    }
                }
            }

            return tofillDS;
        }

        /// <summary>
        /// Keeps zero-balance groups (excludeZeroGroups false).
        /// </summary>
        public System.Data.DataSet BalanceSheet(string fromDate,
                          string toDate,
                          string strLocID,
                          string strSecID,int provType)
        {
            return this.BalanceSheet(fromDate, toDate, strLocID, strSecID, provType, false);
        }

        /// <summary>
        /// Balance sheet as of toDate. It fills balance-sheet accounts from closing balances, adds
        /// closing stock and optional provisions, then adds a profit or loss group built from
        /// opening profit, current net profit and manual postings to #ACMASPANDLAC. It stores the
        /// total as BALSHEETPROFIT and cleans up.
        /// </summary>
        public System.Data.DataSet BalanceSheet(string fromDate,
                          string toDate,
                          string strLocID,
                          string strSecID, int provType,bool excludeZeroGroups)
        {
            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");
            string pricelistID = string.Empty;
            // Only the #PL valuation needs a price list id; every other method gets an empty
            // string.
            if (calcMethod == "#PL")
            {
                pricelistID = configMast.getConfigSubCValue("#CFSB_2_2_011");
            }

            System.Data.DataSet finalAcDS = getFinalAcDS();
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            // Closing balances up to toDate for balsheet=1 accounts, leaving out #ACMASPANDLAC,
            // whose figure is rebuilt below from the profit components. fromDate plays no part in
            // this query.
            System.Data.DataSet tbOb = finalAcDB.acBalance("account.balsheet=1 and account.acmastid<> '#ACMASPANDLAC' ", toDate, strLocID, strSecID);
            // Groups the nonzero balances by REFACMASTID and deletes every row of a group whose
            // total is 0. Example: two accounts in one group at +300 and -300 give TOTBAL 0, and
            // both rows go. A group whose balances are all zero has no row in groupSumTb, so it
            // stays.
            if (excludeZeroGroups)
            {
                DataSetHelper dataSetHelper = new DataSetHelper();
                
                DataTable groupSumTb = dataSetHelper.SelectGroupByInto("dsSum", tbOb.Tables[0], "SUM(BALANCE) TOTBAL,REFACMASTID", "BALANCE<>0", "REFACMASTID");
                DataRow[] dr2Dels = groupSumTb.Select("TOTBAL=0");
                if (dr2Dels.Length > 0)
                {
                    foreach (DataRow curDr2Del in dr2Dels)
                    {
                        DataRow[] dr1Dels = tbOb.Tables[0].Select("RefAcmastId ='" + curDr2Del["RefAcmastId"] + "'");
                        if (dr1Dels.Length > 0)
                        {
                            TableHelper.deleteRows(dr1Dels);
                        }
                    }
                    // Commits the deletions so the rows leave the table; fillFinalAcDS reads every
                    // row, and deleted rows cannot be read.
                    tbOb.AcceptChanges();
                }

            }

            this.fillFinalAcDS(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID);
            // Closing stock is valued at toDate and placed in the expense table under #CLSTOCKGRP.
            this.fillstock("CL", finalAcDS.Tables["expense"],toDate, strLocID, strSecID, calcMethod,pricelistID);
            {
                // The last argument is false here, unlike the profit and loss call.
                // fillBalSheetProvison acts only for provType 1, so provType 0 fetches the
                // provisions but leaves the amounts unchanged.
                tbOb = finalAcDB.GetProvisionEntry(fromDate, toDate, strLocID, strSecID, provType,false);
                fillBalSheetProvison(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID, provType);
            }
            {

                // Profit = opening profit at fromDate + net profit for fromDate..toDate + manual
                // postings to #ACMASPANDLAC. Example: 1000 + (-1500) + 200 = -300, which takes the
                // loss branch.
                decimal opNP = this.opNetProfit(fromDate, strLocID, strSecID);
                decimal curNP = this.NP(fromDate, toDate, strLocID, strSecID, provType);
                System.Data.DataSet mannualEntryLessAdd = finalAcDB.turnOver("account.acmastid='#ACMASPANDLAC'", fromDate, toDate, strLocID, strSecID);
                decimal mannualE = decimal.Parse(mannualEntryLessAdd.Tables[0].Compute("sum(balance)", "1=1").ToString());

                decimal profit = opNP + curNP + mannualE;

                // Stored before the rows are added; BalanceSheetProfit and ProfitToNextYear read
                // this value.
                finalAcDS.ExtendedProperties.Add("BALSHEETPROFIT", profit);
                // A negative total goes to the expense table as NET LOSS, and zero or positive
                // goes to income as NET PROFIT. Each has three type-2 children (opening, current,
                // transferred) under a type-1 group with printOrder 1001 and pName ZZZZ, so the
                // group sorts last. The group amount comes from the roll-up in cleanUpfinalAcDS.
                if (profit < 0)
                {
                    DataRow newRow = finalAcDS.Tables["expense"].NewRow();
                    newRow["acmastid"] = "#NETLOSSBSHEETGRP";
                    newRow["account"] = "NET LOSS";
                    newRow["accountk"] = "¯Á¨sÀ ªÀÄvÀÄÛ £ÀµÀÖzÀ ¯ÉPÀÌ";
                    newRow["type"] = 1;
                    newRow["printOrder"] = 1001;
                    newRow["pName"] = "ZZZZ";
                    finalAcDS.Tables["expense"].Rows.Add(newRow);

                    DataRow newRow1 = finalAcDS.Tables["expense"].NewRow();
                    newRow1["acmastid"] = "#NETLOSSOP";
                    newRow1["account"] = "  Opening Balance";
                    newRow1["accountk"] = "  DgÀA¨sÀzÀ ²®ÄÌ";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 1;
                    newRow1["pName"] = "ZZZZ0001";
                    newRow1["acparentid"] = "#NETLOSSBSHEETGRP";
                    // The loss children store the negated components, so they add up to the
                    // absolute loss. Example: opNP 1000, curNP -1500, mannualE 200 give -1000,
                    // 1500 and -200, which total 300.
                    newRow1["amount"] = opNP * -1;
                    finalAcDS.Tables["expense"].Rows.Add(newRow1);

                    newRow1 = finalAcDS.Tables["expense"].NewRow();
                    newRow1["acmastid"] = "#NETLOSSCURRENT";
                    newRow1["account"] = "   Current Period";
                    newRow1["accountk"] = "  ¥Àæ¸ÀPÀÛ ªÀµÀðzÀ°è";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 2;
                    newRow1["pName"] = "ZZZZ0002";
                    newRow1["acparentid"] = "#NETLOSSBSHEETGRP";
                    newRow1["amount"] = curNP * -1;
                    finalAcDS.Tables["expense"].Rows.Add(newRow1);

                    newRow1 = finalAcDS.Tables["expense"].NewRow();
                    newRow1["acmastid"] = "#NETLOSSTRANSFERED";
                    newRow1["account"] = "   Transfered";
                    newRow1["accountk"] = "  ªÀUÁð¬Ä¹zÀÄÝ";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 3;
                    newRow1["pName"] = "ZZZZ0003";
                    newRow1["acparentid"] = "#NETLOSSBSHEETGRP";
                    newRow1["amount"] = mannualE * -1;
                    finalAcDS.Tables["expense"].Rows.Add(newRow1);
                }
                else
                {
                    DataRow newRow = finalAcDS.Tables["income"].NewRow();
                    newRow["acmastid"] = "#NETPROFITBSHEETGRP";
                    newRow["account"] = "NET PROFIT";
                    newRow["accountk"] = "¯Á¨sÀ ªÀÄvÀÄÛ £ÀµÀÖzÀ ¯ÉPÀÌ";
                    newRow["type"] = 1;
                    newRow["printOrder"] = 1001;
                    newRow["pName"] = "ZZZZ";
                    finalAcDS.Tables["INCOME"].Rows.Add(newRow);

                    DataRow newRow1 = finalAcDS.Tables["INCOME"].NewRow();
                    newRow1["acmastid"] = "#NETPROFITOP";
                    newRow1["account"] = "  Opening Balance";
                    newRow1["accountk"] = "  DgÀA¨sÀzÀ ²®ÄÌ";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 1;
                    newRow1["pName"] = "ZZZZ0001";
                    newRow1["acparentid"] = "#NETPROFITBSHEETGRP";
                    // The profit children keep the components' signs, so they add up to the
                    // positive total; a child that is exactly 0 can be removed by removeBlankRows.
                    newRow1["amount"] = opNP;
                    finalAcDS.Tables["INCOME"].Rows.Add(newRow1);

                    newRow1 = finalAcDS.Tables["INCOME"].NewRow();
                    newRow1["acmastid"] = "#NETPROFITCURRENT";
                    newRow1["account"] = "   Current Period";
                    newRow1["accountk"] = "  ¥Àæ¸ÀPÀÛ ªÀµÀðzÀ°è";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 2;
                    newRow1["pName"] = "ZZZZ0002";
                    newRow1["acparentid"] = "#NETPROFITBSHEETGRP";
                    newRow1["amount"] = curNP;
                    finalAcDS.Tables["INCOME"].Rows.Add(newRow1);

                    newRow1 = finalAcDS.Tables["INCOME"].NewRow();
                    newRow1["acmastid"] = "#NETPROFITTRANSFERED";
                    newRow1["account"] = "   Transfered";
                    newRow1["accountk"] = "  ªÀUÁð¬Ä¹zÀÄÝ";
                    newRow1["type"] = 2;
                    newRow1["printOrder"] = 3;
                    newRow1["pName"] = "ZZZZ0003";
                    newRow1["acparentid"] = "#NETPROFITBSHEETGRP";
                    newRow1["amount"] = mannualE;
                    finalAcDS.Tables["INCOME"].Rows.Add(newRow1);


                }
                // Must run after every row is added, so the new group rows receive their totals
                // and the empty detail rows are deleted.
                this.cleanUpfinalAcDS(finalAcDS);
                return finalAcDS;

            }

        }

        public decimal getBalanceSheetProfitOrLoss(string fromDate,
                                                    string toDate,
                                                    string locID, 
                                                    string secID)
        {
            return this.getBalanceSheetProfitOrLoss(fromDate, toDate, locID, secID, false);
        }

        /// <summary>
        /// Same profit formula as BalanceSheet without building any rows. With excludeCurPL true
        /// the current-period net profit stays 0, leaving opening profit plus manual postings.
        /// Example: opNP 800, NP 200, manual -50 give 950, or 750 when excluded.
        /// </summary>
        public decimal getBalanceSheetProfitOrLoss(string fromDate,
                                                    string toDate,
                                                    string locID, 
                                                    string secID ,bool excludeCurPL)
        {
            decimal opNP = this.opNetProfit(fromDate, locID, secID);
            decimal curNP=0;
            if (!excludeCurPL)
            {
                curNP = this.NP(fromDate, toDate, locID, secID, 0);
            }

            FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet mannualEntryLessAdd = finalAcDB.turnOver("account.acmastid='#ACMASPANDLAC'", fromDate, toDate, locID, secID);
            decimal mannualE = decimal.Parse(mannualEntryLessAdd.Tables[0].Compute("sum(balance)", "1=1").ToString());
            
            decimal profit = opNP + curNP+mannualE;
            return profit;
        }

        public string getYearStartDt(string asonDate)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            return finalAcDB.getYearstartDt(asonDate);
        }

        /// <summary>
        /// Uses the active company id and the year start and end dates from the global Settings for
        /// locations that have no year of their own.
        /// </summary>
        public bool ProfitToNextYear(System.Data.DataSet locationDS)
        {
            return this.ProfitToNextYear(locationDS, Settings.companyInfo.ActivePHID, Settings.locationInfo.yearStartDt, Settings.locationInfo.yearEndDt);
        }

        
        /// <summary>
        /// For each location row it works out the first financial year and steps forward one year
        /// at a time while that year ends before the top financial year. For each year and section
        /// it computes the balance sheet profit and posts one ywise row against #ACMASPANDLAC. The
        /// method returns true at the end and has no path that returns false.
        /// </summary>
        public bool ProfitToNextYear(System.Data.DataSet locationDS,
                                      string strActivePhid,
                                      string strlocInfoYearStartDt,
                                      string strLocInfoYearEndDt)
        {

            string topFinYr = this.getTopFinYr();
            // With no top year recorded, the current calendar year is used, so years are posted up
            // to the one ending before it.
            if (topFinYr == string.Empty)
            {
                topFinYr = DateTime.Now.Year.ToString();
            }
            int topYearOfTopFinYr = int.Parse(topFinYr);

            FinalAcDB finalAcDB = new FinalAcDB();
            Loc loc = new Loc();
            string strAcMastIDPandL = "#ACMASPANDLAC";

            DataAccess.DataBase db = new DataAccess.DataBase();
            DateTime dtEntry = db.GetEntrydt();

            // Every location is posted for every section from getSections, not only for the
            // sections linked to that location.
            DataSet secDS = loc.getSections();
            foreach (DataRow drLocDS in locationDS.Tables[0].Rows)
            {
                string strCurLocID = drLocDS["locsecid"].ToString();
                int curEnddtMonth;
                DateTime curlocStartDate, curlocEndDate;
                // When cuEdt is blank, the period comes from the year dates passed in. Otherwise
                // cuEdt holds an end year Y, and the period runs from (Y-1)/04/01 to Y/03/31.
                object curEndDtAsOb = drLocDS["cuEdt"];
                if (curEndDtAsOb == null || curEndDtAsOb == DBNull.Value || curEndDtAsOb.ToString() == string.Empty)
                {
                    curlocStartDate = DateTime.Parse(strlocInfoYearStartDt);
                    curlocEndDate = DateTime.Parse(strLocInfoYearEndDt);
                }
                else
                {

                    curEnddtMonth = int.Parse(curEndDtAsOb.ToString());

                    curlocStartDate = DateTime.Parse((curEnddtMonth - 1) + "/04/01");
                    curlocEndDate = DateTime.Parse(curEnddtMonth + "/03/31");
                }

                int yearCounter = curlocEndDate.Year;
                // Both dates move forward one year per pass. Example: end year Y and top year T
                // give T-Y passes with end years Y to T-1, and none when Y >= T.
                while (curlocEndDate.Year < topYearOfTopFinYr)
                {
                    string fromDate = Utility.CleanDate(curlocStartDate.ToString());
                    string toDate = Utility.CleanDate(curlocEndDate.ToString());

                    // A fresh empty ywise DataSet for each year; it gets one row per section.
                    DataSet ywiseDS = finalAcDB.getYwiseEmptyDS();
                    decimal d, c;
                    foreach (DataRow drSec in secDS.Tables[0].Rows)
                    {
                        string strCurSecID = drSec["LocSecId"].ToString();

                        decimal curYrProfit = this.BalanceSheetProfit(fromDate, toDate, strCurLocID, strCurSecID);

                        // A loss goes to Dr and a profit to Cr, as absolute values. Example: -250
                        // gives Dr 250, Cr 0; exactly 0 gives Dr 0, Cr 0.
                        if (curYrProfit < 0)
                        {
                            d = Math.Abs(curYrProfit);
                            c = 0;
                        }
                        else
                        {
                            d = 0;
                            c = Math.Abs(curYrProfit);
                        }


                        DataRow dtr = ywiseDS.Tables["ywise"].NewRow();
                        // One new key serves as both ywiseID and BId for the row.
                        string strNewywiseID = BusinessHelper.NewPrimaryID("ywise");
                        dtr["ywiseID"] = strNewywiseID;
                        dtr["AcMastId"] = strAcMastIDPandL;
                        dtr["Dt"] = toDate;
                        dtr["Dr"] = d;
                        dtr["Cr"] = c;
                        dtr["LocId"] = strCurLocID;
                        dtr["SecId"] = strCurSecID;
                        dtr["BId"] = strNewywiseID;
                        dtr["R"] = 0;
                        dtr["T"] = 0;
                        dtr["SlNo"] = 0;
                        // CDt holds the cleaned date text of the entry date; EDt holds the
                        // DateTime itself.
                        dtr["CDt"] = Utility.CleanDate(dtEntry.ToString());
                        dtr["EDt"] = dtEntry;
                        dtr["PhId"] = strActivePhid;
                        ywiseDS.Tables["ywise"].Rows.Add(dtr);
                    }


                    IDbConnection connection = null;
                    connection = db.GetConnection();
                    // Each year gets its own transaction: the old ywise rows for that date and
                    // location are deleted and the new set is posted, then both are committed
                    // together, so running it again replaces a year's entries instead of doubling
                    // them.
                    IDbTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // Only the date and location are passed, not the section, so the rows for all
                    // sections are replaced by the set posted next.
                    finalAcDB.DeleteYwisebyLocid(toDate, strCurLocID, transaction);
                    finalAcDB.post(ywiseDS, EntryEnum.New, transaction);
                    transaction.Commit();

                    curlocStartDate = curlocStartDate.AddYears(1);
                    curlocEndDate = curlocEndDate.AddYears(1);
                    yearCounter++;
                }
            }
            return true;
        }


        /// <summary>
        /// Looks up the book-begin date for the location through FinalAcDB before delegating.
        /// </summary>
        public decimal opNetProfit(string asonDate, string strLocID, string strSecID)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            string strBookBeginDt = finalAcDB.getHoBookBeginDt(strLocID);
            return opNetProfit(asonDate, strLocID, strSecID, strBookBeginDt);
        }
        /// <summary>
        /// Opening profit as of asonDate = the stored value at the start of the financial year +
        /// net profit from the year start to the day before asonDate + manual postings to
        /// #ACMASPANDLAC over the same days. Example: 5000 + 1200 + (-300) = 5900. When asonDate is
        /// the year start itself, the range ends before it begins.
        /// </summary>
        public decimal opNetProfit(string asonDate, string strLocID, string strSecID,string strBookBeginDt)
        {
            string yStartDt = this.getYearStartDt(asonDate);
            
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            
            decimal returnValue = finalAcDB.opNetProfitAtYearStart(yStartDt, strLocID, strSecID,strBookBeginDt);

            // Uses provType 0 for the part of the year already elapsed.
            returnValue += this.NP(yStartDt, 
                                    Utility.CleanDate(DateTime.Parse(asonDate).AddDays(-1).ToString()), 
                                    strLocID, 
                                    strSecID, 0);
            
            System.Data.DataSet mannualEntryLessAdd = finalAcDB.turnOver("account.acmastid='#ACMASPANDLAC'",
                                                                            yStartDt,
                                                                            Utility.CleanDate(DateTime.Parse(asonDate).AddDays(-1).ToString()),
                                                                            strLocID, strSecID);
            returnValue += decimal.Parse(mannualEntryLessAdd.Tables[0].Compute("sum(balance)", "1=1").ToString());
            return returnValue;
        }

        public decimal opNetProfitAtYearStart(string yStartDt, string locID, string secID)
        {
            // Falls back to the book-begin date in the global location settings.
            return this.opNetProfitAtYearStart(yStartDt, locID, secID, Settings.locationInfo.bookBeginDT);
        }

        public decimal opNetProfitAtYearStart(string yStartDt, string locID,string secID,string strBookBeginDt)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            return finalAcDB.opNetProfitAtYearStart(yStartDt, locID, secID,strBookBeginDt);
        }
 
        
        /// <summary>
        /// Both periods use provType 1, which adds provisions, and isTradingAc false; the previous
        /// amounts land in PrevAmount.
        /// </summary>
        public System.Data.DataSet ProfitandLossAcCompare(string fromDate, string toDate, string strLocID, string strSecID, string prevFromDate, string prevToDate) 
        {
            DataSet curFinalAcDS = this.ProfitandLossAc(fromDate, toDate, strLocID, strSecID,1,false);
            DataSet prevFinalAcDS = this.ProfitandLossAc(prevFromDate, prevToDate, strLocID, strSecID,1,false);
            this.fillPrevAmount(curFinalAcDS, prevFinalAcDS);
            return curFinalAcDS;
        }

        /// <summary>
        /// Reads the valuation method from #CM301 and passes an empty price list.
        /// </summary>
        public System.Data.DataSet ProfitandLossAc(string fromDate,
                                                    string toDate,
                                                   string strLocID,
                                                   string strSecID,
                                                   int provType, bool isTradingAc)
        {
            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");

            return this.ProfitandLossAc(fromDate, toDate, strLocID, strSecID, provType, calcMethod, string.Empty,isTradingAc);
        }


        /// <summary>
        /// Profit and loss account. It carries the trading result in as the first row, fills the
        /// profit and loss accounts (BalSheet=3), applies provisions unless provType is 2, then
        /// balances the two sides with a net profit or net loss row and stores NETPROFIT before
        /// cleaning up.
        /// </summary>
        public System.Data.DataSet ProfitandLossAc(string fromDate,
                           string toDate,
                           string strLocID,
                           string strSecID, 
                           int provType, string calcMethod, string pricelistID,bool isTradingAc)
        {
            // Both dates are cleaned once here, and the cleaned strings go to GP, turnOver and
            // GetProvisionEntry.
            fromDate = Utility.CleanDate(fromDate);
            toDate = Utility.CleanDate(toDate);


            System.Data.DataSet finalAcDS = getFinalAcDS();
            decimal gp = new decimal(0);


            // Runs a full TradingAc for the same period, with the same valuation method and
            // provType.
            gp= this.GP(fromDate, toDate, strLocID, strSecID, calcMethod, pricelistID,provType,isTradingAc);

            
            // A negative gross result is shown in expense as an absolute amount, and zero or
            // positive in income. printOrder -100 and pName "----" place these rows at the top of
            // their side.
            if (gp < 0)
            {
                DataRow newRow = finalAcDS.Tables["expense"].NewRow();
                newRow["acmastid"] = "#GROSSLOSSBFGRP";
                newRow["account"] = "GROSS LOSS";
                newRow["accountk"] = "ªÁå¥ÁgÀ ªÀåªÀºÁgÀ ¯ÉPÀÌ¢AzÀ ªÀUÁðªÀuÉ ªÀiÁqÀ¯ÁzÀ MlÄÖ £ÀµÀÖ";
                newRow["type"] = 1;
                newRow["printOrder"] = -100;
                newRow["Pname"] = "----";
                finalAcDS.Tables["expense"].Rows.Add(newRow);

                newRow = finalAcDS.Tables["expense"].NewRow();
                newRow["acmastid"] = "#GROSSLOSSBF";
                newRow["account"] = "G R O S S  L O S S  b/f";
                newRow["accountk"] = "ªÁå¥ÁgÀ ªÀåªÀºÁgÀ ¯ÉPÀÌ¢AzÀ ªÀUÁðªÀuÉ ªÀiÁqÀ¯ÁzÀ MlÄÖ £ÀµÀÖ";
                newRow["type"] = 2;
                newRow["printOrder"] = 1;
                newRow["acparentid"] = "#GROSSLOSSBFGRP";
                newRow["amount"] = Math.Abs(gp);
                finalAcDS.Tables["expense"].Rows.Add(newRow);
            }
            else
            {
                DataRow newRow = finalAcDS.Tables["INCOME"].NewRow();
                newRow["acmastid"] = "#GROSSPROFITBFGRP";
                newRow["account"] = "GROSS PROFIT ";
                newRow["accountk"] = "ªÁå¥ÁgÀ ªÀåªÀºÁgÀ ¯ÉPÀÌ¢AzÀ ªÀUÁðªÀuÉ ªÀiÁqÀ¯ÁzÀ MlÄÖ ¯Á¨sÀ";
                newRow["type"] = 1;
                newRow["printOrder"] = -100;
                newRow["Pname"] = "----";
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);

                newRow = finalAcDS.Tables["INCOME"].NewRow();
                newRow["acmastid"] = "#GROSSPROFITBF";
                newRow["account"] = "G R O S S  P R O F I T b/f";
                newRow["accountk"] = "ªÁå¥ÁgÀ ªÀåªÀºÁgÀ ¯ÉPÀÌ¢AzÀ ªÀUÁðªÀuÉ ªÀiÁqÀ¯ÁzÀ MlÄÖ ¯Á¨sÀ";
                newRow["acparentid"] = "#GROSSPROFITBFGRP";
                newRow["type"] = 2;
                newRow["printOrder"] = 1;
                newRow["AMOUNT"] = gp;
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
            }

            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            // Turnover of the profit and loss accounts; the provision filters below select the
            // same accounts with BalSheet=3.
            System.Data.DataSet tbOb = finalAcDB.turnOver(3, fromDate, toDate, strLocID, strSecID);
            this.fillFinalAcDS(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID);
                       
            // provType 2 skips provisions. For 0 or 1, fillPandLProvison decides how the fetched
            // entries change the amounts.
            if (provType!=2)
            {
                {
                    tbOb = finalAcDB.GetProvisionEntry(fromDate, toDate, strLocID, strSecID, provType,true);
                    fillPandLProvison(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID, provType);
                }
                
            }


            // Summed before cleanup, while the group rows hold no rolled-up totals; after the
            // roll-up every amount would be counted again in its ancestors. An empty sum returns
            // DBNull, which is read as 0.
            object expensesAmtOB = finalAcDS.Tables["expense"].Compute("Sum(Amount)", "1=1");

            decimal expensesAmt = expensesAmtOB == DBNull.Value ? 0 : decimal.Parse(expensesAmtOB.ToString());


            object incomeAmtOB = finalAcDS.Tables["income"].Compute("Sum(amount)", "1=1");

            decimal incomesAmt = incomeAmtOB == DBNull.Value ? 0 : decimal.Parse(incomeAmtOB.ToString());

            // Example: income 12000, including gross profit 5000, and expenses 9000 give 3000. A
            // 3000 net profit row is added to expense, and both sides then total 12000.
            decimal profit = incomesAmt - expensesAmt;

            finalAcDS.ExtendedProperties.Add("NETPROFIT", profit);
            // Only a positive result goes to the expense side; zero or negative goes to income as
            // an absolute NET LOSS.
            if (profit > 0)
            {

                AccountGroup group = new AccountGroup();
                object grpName = group.getAcGroupNameByID("#NETPROFITGRP");
                object grpNameK = group.getAcGroupNameKByID("#NETPROFITGRP");

                // Reuses a #NETPROFITGRP row that is already in the table, because adding a second
                // row with the same acmastid would break the table's key.
                DataRow[] rows = finalAcDS.Tables["expense"].Select("Acmastid ='#NETPROFITGRP'");
                if (rows.Length > 0)
                {
                    rows[0]["account"] = grpName;
                    rows[0]["accountk"] = grpNameK;
                    rows[0]["type"] = 1;
                    rows[0]["printOrder"] = 1001;
                    rows[0]["pName"] = "ZZZZ";
                }
                else
                {

                    DataRow newRow = finalAcDS.Tables["expense"].NewRow();
                    newRow["acmastid"] = "#NETPROFITGRP";
                    newRow["account"] = grpName;
                    newRow["accountk"] = grpNameK;
                    newRow["type"] = 1;
                    newRow["printOrder"] = 1001;
                    newRow["pName"] = "ZZZZ";
                    finalAcDS.Tables["expense"].Rows.Add(newRow);
                }

                Account acc = new Account();
                // Takes the display names from the account master when #NETPROFIT exists there,
                // and falls back to the literal names otherwise.
                DataSet netProfitDS = acc.getAccountDetailByID("#NETPROFIT");
                object netProfit = "NET PROFIT";
                object netProfitK = "ªÀµÀðzÀ ¯Á¨sÀ";
                if (netProfitDS.Tables[0].Rows.Count > 0)
                {
                    netProfit = netProfitDS.Tables[0].Rows[0]["Account"];
                    netProfitK = netProfitDS.Tables[0].Rows[0]["AccountK"];
                }

                DataRow[] rows1 = finalAcDS.Tables["expense"].Select("Acmastid ='#NETPROFIT'");
                if (rows1.Length > 0)
                {
                    rows1[0]["account"] = netProfit;
                    rows1[0]["accountk"] = netProfitK;
                    rows1[0]["type"] = 2;
                    rows1[0]["printOrder"] = 1;
                    rows1[0]["acparentid"] = "#NETPROFITGRP";
                    rows1[0]["amount"] = profit;
                }
                else
                {
                    DataRow newRow = finalAcDS.Tables["expense"].NewRow();
                    newRow["acmastid"] = "#NETPROFIT";
                    newRow["account"] = netProfit;
                    newRow["accountk"] = netProfitK;
                    newRow["type"] = 2;
                    newRow["printOrder"] = 1;
                    newRow["acparentid"] = "#NETPROFITGRP";
                    newRow["amount"] = profit;
                    finalAcDS.Tables["expense"].Rows.Add(newRow);
                }
            }
            else
            {
                // The row is built from the "income" table and added to "INCOME"; table lookup
                // ignores case, so both are the same table.
                DataRow newRow = finalAcDS.Tables["income"].NewRow();
                newRow["acmastid"] = "#NETLOSSGRP";
                newRow["account"] = "NET LOSS";
                newRow["accountk"] = "ªÀµÀðzÀ £ÀµÀÖ";
                newRow["type"] = 1;
                newRow["printOrder"] = 1001;
                newRow["pName"] = "ZZZZ";
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);


                newRow = finalAcDS.Tables["INCOME"].NewRow();
                newRow["acmastid"] = "#NETLOSS";
                newRow["account"] = "NET LOSS";
                newRow["accountk"] = "ªÀµÀðzÀ £ÀµÀÖ";
                newRow["type"] = 2;
                newRow["printOrder"] = 1;
                newRow["acparentid"] = "#NETLOSSGRP";
                newRow["amount"] = Math.Abs(profit);
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);


            }


            this.cleanUpfinalAcDS(finalAcDS);

            return finalAcDS;
        }

        /// <summary>
        /// Does nothing for a null or empty provision set. Of the provTypes, only 1 changes the
        /// balance sheet, through addBalSheetProvision; 0 and any other value leave it as is.
        /// </summary>
        private void fillBalSheetProvison(System.Data.DataSet finalAcDS, System.Data.DataSet provDS, string fromDate, string toDate, string strLocID, string strSecID, int provType)
        {
            if (provDS != null && provDS.Tables.Count > 0 && provDS.Tables[0].Rows.Count > 0)
            {
                if (provType == 0)
                {
                }
                else if (provType == 1)
                {
                    this.addBalSheetProvision(finalAcDS, provDS);
                }
            }
        }


        /// <summary>
        /// provType 0 first takes out the EffectCode N entries, then takes the provisions back out
        /// of the accounts and re-adds them as separate lines. provType 1 only adds the lines. Any
        /// other value changes nothing.
        /// </summary>
        private void fillPandLProvison(System.Data.DataSet finalAcDS, System.Data.DataSet provDS, string fromDate, string toDate, string strLocID, string strSecID, int provType)
        {
            if (provDS != null && provDS.Tables.Count > 0 && provDS.Tables[0].Rows.Count > 0)
            {
                if (provType == 0)
                {
                    // The two calls below skip provision rows whose RowState is Deleted, so the
                    // rows removed here play no further part.
                    DataRow[] dr2Dels = provDS.Tables[0].Select("EffectCode ='N'");
                    if (dr2Dels.Length > 0)
                    {
                        TableHelper.deleteRows(dr2Dels);
                    }

                    lessPandLProvision(finalAcDS, provDS);
                    addPLTradingProvision(finalAcDS, provDS, "3");
                }
                else if (provType == 1)
                {
                    addPLTradingProvision(finalAcDS, provDS, "3");
                }
            }
        }


        /// <summary>
        /// Same shape as fillPandLProvison for trading accounts (BalSheet=2), except that no
        /// EffectCode N rows are removed first.
        /// </summary>
        private void fillTradingProvison(System.Data.DataSet finalAcDS, System.Data.DataSet provDS, string fromDate, string toDate, string strLocID, string strSecID, int provType)
        {
            if (provDS != null && provDS.Tables.Count > 0 && provDS.Tables[0].Rows.Count > 0)
            {
                if (provType == 0)
                {
                    lessTradingProvision(finalAcDS, provDS);
                    addPLTradingProvision(finalAcDS, provDS, "2");
                }
                else if (provType == 1)
                {
                    addPLTradingProvision(finalAcDS, provDS, "2");
                }
            }
        }


        /// <summary>
        /// Applies each provision entry to its income or expense account, matched on
        /// IncomeExpAcMastId and the BalSheet code in balSheet. EffectCode N entries change
        /// existing amounts in place. Other entries add "ADD : CURRENT RESERVES" and "LESS :
        /// PREVIOUS RESERVES" lines beneath the account. counter is shared by all entries, so the
        /// generated ids (_#AP1, _#AL2 and so on) do not repeat within one call.
        /// </summary>
        private void addPLTradingProvision(System.Data.DataSet finalAcDS, System.Data.DataSet provDS,string balSheet)
        {
            decimal cr, dr;
            string strFilter;
            bool incr = false;
            int counter = 1;
            bool isExistingInIE;
            foreach (DataRow dr8 in provDS.Tables[0].Rows)
            {
                if (dr8.RowState != DataRowState.Deleted)
                {
                    incr = false;

                    // True only when the account has a drcr=0 row in both tables; this changes
                    // which provision column is applied below.
                    isExistingInIE = acExistsIncomeExpense(finalAcDS, dr8["IncomeExpAcMastId"].ToString());
                    
                    strFilter = "AcMastId='" + dr8["IncomeExpAcMastId"].ToString() + "' and BalSheet="+balSheet;
                    // cr holds Dr minus Cr and dr holds Cr minus Dr. Example: Dr 100, Cr 40 give
                    // cr 60 and dr -60.
                    cr = decimal.Parse(dr8["Dr"].ToString()) - decimal.Parse(dr8["Cr"].ToString());
                    dr = decimal.Parse(dr8["Cr"].ToString()) - decimal.Parse(dr8["Dr"].ToString());
                    // First the rows with a nonzero amount are adjusted. If none were changed, the
                    // side is chosen by the sign of dr, and every matching row on that side is
                    // tried, including zero rows.
                    if (dr8["EffectCode"].ToString().ToUpper() == "N")
                    {
                        foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter + " and Amount<>0"))
                        {
                            if (isExistingInIE)
                            {
                                // Accounts present on both sides take the raw Cr on the income
                                // side and the raw Dr on the expense side; the others take the net
                                // figure, and only when drcr is 2.
                                drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + decimal.Parse(dr8["Cr"].ToString());
                                incr = true;
                            }
                            else
                            {
                                if (drIncome["drcr"].ToString() == "2")
                                {
                                    drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + dr;
                                    incr = true;
                                }
                            }
                        }

                        foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0"))
                        {
                            if (isExistingInIE)
                            {
                                drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + decimal.Parse(dr8["Dr"].ToString());
                                incr = true;
                            }
                            else
                            {
                                if (drExpense["drcr"].ToString() == "2")
                                {
                                    drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                                    incr = true;
                                }
                            }
                        }

                        if (!incr)
                        {
                            // Cr >= Dr chooses the income side. On the expense side the fallback
                            // tests drcr 1, not 2.
                            if (dr >= 0)
                            {
                                foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter))
                                {
                                    if (isExistingInIE)
                                    {
                                        drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + decimal.Parse(dr8["Cr"].ToString());
                                        incr = true;

                                    }
                                    else
                                    {
                                        if (drIncome["drcr"].ToString() == "2")
                                        {
                                            drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + dr;
                                            incr = true;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter))
                                {
                                    if (isExistingInIE)
                                    {
                                        drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + decimal.Parse(dr8["Dr"].ToString());
                                        incr = true;
                                    }
                                    else
                                    {
                                        if (drExpense["drcr"].ToString() == "1")
                                        {
                                            drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                                            incr = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataRow newRow;
                        // The candidates are income rows with a nonzero amount and isclosed other
                        // than 2; failing that, isclosed=0 rows whose AcSuperId contains INCOME.
                        DataRow[] drIncomes = finalAcDS.Tables["Income"].Select(strFilter + " and Amount<>0 and isclosed<>2");
                        if(drIncomes.Length==0)
                        {
                            drIncomes = finalAcDS.Tables["Income"].Select(strFilter + " and isclosed=0 and AcSuperId like '%INCOME%'");
                        }
                        foreach (DataRow drIncome in drIncomes)
                        {
                            // A positive Cr adds an ADD line of that amount. The line shares the
                            // account's parent, takes the account's pname plus ".1" so it sorts
                            // right after it, and links back through LinkAcMastID.
                            if (decimal.Parse(dr8["Cr"].ToString()) > 0)
                            {
                                newRow = finalAcDS.Tables["INCOME"].NewRow();
                                newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                newRow["account"] = "   ADD  : CURRENT RESERVES";
                                newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ §gÀ®Ä ¨ÁQ";
                                newRow["type"] = 2;
                                newRow["pname"] = drIncome["pname"].ToString().Trim() + ".1";
                                newRow["acparentid"] = drIncome["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##ADD";
                                newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                // Tag "hold" keeps the account and its new lines from being
                                // deleted by removeBlankRows, even when their amounts are zero.
                                drIncome["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Cr"].ToString());
                                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                incr = true;
                            }
                            // A positive Dr adds a negative LESS line (pname + ".2"), except for
                            // accounts present on both sides. Example: Cr 300 and Dr 120 give
                            // lines of +300 and -120.
                            if (decimal.Parse(dr8["Dr"].ToString()) > 0 && !isExistingInIE)
                            {
                                newRow = finalAcDS.Tables["INCOME"].NewRow();
                                newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                newRow["type"] = 2;
                                newRow["pname"] = drIncome["pname"].ToString().Trim() + ".2";
                                newRow["acparentid"] = drIncome["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##LESS";
                                newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                drIncome["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Dr"].ToString()) * -1;
                                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                incr = true;

                            }

                            counter++;

                        }

                        // The expense fallback to isclosed=0 rows with EXPEN in AcSuperId applies
                        // only when no income rows were found either.
                        DataRow[] drExpenses = finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0 and isclosed<>2 ");
                        if (drExpenses.Length == 0 && drIncomes.Length==0)
                        {
                            drExpenses = finalAcDS.Tables["Expense"].Select(strFilter + " and isclosed=0 and AcSuperId like '%EXPEN%'");
                        }
                        foreach (DataRow drExpnese in drExpenses)
                        {
                            // On the expense side Dr feeds the ADD line and Cr feeds the negative
                            // LESS line, the reverse of income. printorder is copied from the
                            // account so both lines sort with it.
                            if (decimal.Parse(dr8["Dr"].ToString()) > 0)
                            {
                                newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                newRow["acmastid"] = drExpnese["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                newRow["account"] = "   ADD  : CURRENT RESERVES";
                                newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ PÉÆqÀ®Ä ¨ÁQ";
                                newRow["type"] = 2;
                                newRow["printorder"] = decimal.Parse(drExpnese["printorder"].ToString());
                                newRow["pname"] = drExpnese["pname"].ToString().Trim() + ".1";
                                newRow["acparentid"] = drExpnese["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##ADD";
                                newRow["LinkAcMastID"] = drExpnese["AcMastId"].ToString();
                                drExpnese["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Dr"].ToString());
                                finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                incr = true;
                            }
                            if (decimal.Parse(dr8["Cr"].ToString()) > 0)
                            {
                                newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                newRow["acmastid"] = drExpnese["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                newRow["type"] = 2;
                                newRow["printorder"] = decimal.Parse(drExpnese["printorder"].ToString());
                                newRow["pname"] = drExpnese["pname"].ToString().Trim() + ".2";
                                newRow["acparentid"] = drExpnese["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##LESS";
                                newRow["LinkAcMastID"] = drExpnese["AcMastId"].ToString();
                                drExpnese["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Cr"].ToString()) * -1;
                                finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                incr = true;

                            }
                            counter++;
                        }
                        // Last resort when no line was added: every matching row on the side
                        // chosen by the sign of dr is tried. Inside this block incr is set to
                        // false, so the flag stays false afterwards.
                        if (!incr)
                        {
                            if (dr >= 0)
                            {
                                foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter))
                                {
                                    if (decimal.Parse(dr8["Cr"].ToString()) > 0)
                                    {
                                        newRow = finalAcDS.Tables["INCOME"].NewRow();
                                        // isclosed 2 means fillFinalAcDS put the account in both
                                        // tables. Here the expense row's amount is set to the
                                        // income amount minus Cr. Example: income 800 and Cr 300
                                        // set the expense row to 500.
                                        if (drIncome["IsClosed"].ToString() == "2")
                                        {
                                            DataRow curExpRow = finalAcDS.Tables["expense"].Rows.Find(dr8["IncomeExpAcMastId"].ToString());
                                            decimal amt = decimal.Parse(drIncome["Amount"].ToString()) - decimal.Parse(dr8["Cr"].ToString());
                                            curExpRow["Amount"] = amt;
                                        }
                                        newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                        newRow["account"] = "   ADD  : CURRENT RESERVES";
                                        newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ §gÀ®Ä ¨ÁQ";
                                        newRow["type"] = 2;
                                        newRow["pname"] = drIncome["pname"].ToString().Trim() + ".1";
                                        newRow["acparentid"] = drIncome["acparentid"].ToString();
                                        newRow["RepAcLinkID"] = "##ADD";
                                        newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                        drIncome["Tag"] = "hold";
                                        newRow["Tag"] = "hold";
                                        newRow["amount"] = decimal.Parse(dr8["Cr"].ToString());
                                        finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                        incr = false;
                                    }
                                    if (decimal.Parse(dr8["Dr"].ToString()) > 0 && !isExistingInIE)
                                    {
                                        newRow = finalAcDS.Tables["INCOME"].NewRow();
                                        newRow["acmastid"] = drIncome["acparentid"].ToString().Trim() + "_#AL" + counter.ToString();
                                        newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                        newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                        newRow["type"] = 2;
                                        newRow["pname"] = drIncome["pname"].ToString().Trim() + ".2";
                                        newRow["acparentid"] = drIncome["acparentid"].ToString();
                                        newRow["RepAcLinkID"] = "##LESS";
                                        newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                        drIncome["Tag"] = "hold";
                                        newRow["Tag"] = "hold";
                                        newRow["amount"] = decimal.Parse(dr8["Dr"].ToString()) * -1;
                                        finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                        incr = false;
                                    }
                                    counter++;
                                }
                            }
                            else if (cr >= 0)
                            {
                                foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter))
                                {
                                    if (decimal.Parse(dr8["Dr"].ToString()) > 0)
                                    {
                                        // Mirror case: the income row is set to the expense amount
                                        // minus Dr.
                                        if (drExpense["IsClosed"].ToString() == "2")
                                        {
                                            DataRow curIncomeRow = finalAcDS.Tables["Income"].Rows.Find(dr8["IncomeExpAcMastId"].ToString());
                                            decimal amt = decimal.Parse(drExpense["Amount"].ToString()) - decimal.Parse(dr8["Dr"].ToString());
                                            curIncomeRow["Amount"] = amt;
                                        }
                                        // Lowers the account's printorder by 0.1 and adds ".1" to
                                        // its pname before the ADD line copies them. Example: 5
                                        // becomes 4.9, and pname X becomes X.1, so the new line
                                        // gets X.1.1.
                                        drExpense["printorder"] = double.Parse(drExpense["printorder"].ToString())-0.1;
                                        drExpense["pname"] = drExpense["pname"].ToString().Trim() + ".1";
                                        newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                        newRow["acmastid"] = drExpense["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                        newRow["account"] = "   ADD  : CURRENT RESERVES";
                                        newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ PÉÆqÀ®Ä ¨ÁQ";
                                        newRow["type"] = 2;
                                        newRow["printorder"] = decimal.Parse(drExpense["printorder"].ToString());
                                        newRow["pname"] = drExpense["pname"].ToString().Trim() + ".1";
                                        newRow["acparentid"] = drExpense["acparentid"].ToString();
                                        newRow["RepAcLinkID"] = "##ADD";
                                        newRow["LinkAcMastID"] = drExpense["AcMastId"].ToString();
                                        drExpense["Tag"] = "hold";
                                        newRow["amount"] = decimal.Parse(dr8["Dr"].ToString());
                                        finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                        incr = false;
                                    }
                                    if (decimal.Parse(dr8["Cr"].ToString()) > 0 && !isExistingInIE)
                                    {
                                        newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                        newRow["acmastid"] = drExpense["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                        newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                        newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                        newRow["type"] = 2;
                                        newRow["printorder"] = decimal.Parse(drExpense["printorder"].ToString());
                                        newRow["pname"] = drExpense["pname"].ToString().Trim() + ".2";
                                        newRow["acparentid"] = drExpense["acparentid"].ToString();
                                        newRow["RepAcLinkID"] = "##LESS";
                                        newRow["LinkAcMastID"] = drExpense["AcMastId"].ToString();
                                        drExpense["Tag"] = "hold";
                                        newRow["amount"] = decimal.Parse(dr8["Cr"].ToString()) * -1;
                                        finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                        incr = false;
                                    }

                                    counter++;
                                }
                            }
                        }
                    }
                }
            }
        }



        private void addPLTradingProvisionOld(System.Data.DataSet finalAcDS, System.Data.DataSet provDS, string balSheet)
        {
            decimal cr, dr;
            string strFilter;
            bool incr = false;
            int counter = 1;
            bool isExistingInIE;
            foreach (DataRow dr8 in provDS.Tables[0].Rows)
            {
                if (dr8.RowState != DataRowState.Deleted)
                {
                    incr = false;

                    isExistingInIE = acExistsIncomeExpense(finalAcDS, dr8["IncomeExpAcMastId"].ToString());
                    
                    strFilter = "AcMastId='" + dr8["IncomeExpAcMastId"].ToString() + "' and BalSheet="+balSheet;
                    cr = decimal.Parse(dr8["Dr"].ToString()) - decimal.Parse(dr8["Cr"].ToString());
                    dr = decimal.Parse(dr8["Cr"].ToString()) - decimal.Parse(dr8["Dr"].ToString());
                    if (dr8["EffectCode"].ToString().ToUpper() == "N")
                    {
                        foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter + " and Amount<>0"))
                        {
                            if (isExistingInIE)
                            {
                                drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + decimal.Parse(dr8["Cr"].ToString());
                                incr = true;
                            }
                            else
                            {
                                if (drIncome["drcr"].ToString() == "2")
                                {
                                    drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + dr;
                                    incr = true;
                                }
                            }
                        }

                        foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0"))
                        {
                            if (isExistingInIE)
                            {
                                drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + decimal.Parse(dr8["Dr"].ToString());
                                incr = true;
                            }
                            else
                            {
                                if (drExpense["drcr"].ToString() == "2")
                                {
                                    drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                                    incr = true;
                                }
                            }
                        }

                        if (!incr)
                        {
                            if (dr >= 0)
                            {
                                foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter))
                                {
                                    if (isExistingInIE)
                                    {
                                        drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + decimal.Parse(dr8["Cr"].ToString());
                                        incr = true;

                                    }
                                    else
                                    {
                                        if (drIncome["drcr"].ToString() == "2")
                                        {
                                            drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + dr;
                                            incr = true;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter))
                                {
                                    if (isExistingInIE)
                                    {
                                        drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + decimal.Parse(dr8["Dr"].ToString());
                                        incr = true;
                                    }
                                    else
                                    {
                                        if (drExpense["drcr"].ToString() == "1")
                                        {
                                            drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                                            incr = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataRow newRow;
                        foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter + " and Amount<>0"))
                        {
                            if (decimal.Parse(dr8["Cr"].ToString()) > 0)
                            {
                                newRow = finalAcDS.Tables["INCOME"].NewRow();
                                newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                newRow["account"] = "   ADD  : CURRENT RESERVES";
                                newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ §gÀ®Ä ¨ÁQ";
                                newRow["type"] = 2;
                                newRow["pname"] = drIncome["pname"].ToString().Trim() + ".1";
                                newRow["acparentid"] = drIncome["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##ADD";
                                newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                drIncome["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Cr"].ToString());
                                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                incr = true;
                            }
                            if (decimal.Parse(dr8["Dr"].ToString()) > 0 && !isExistingInIE)
                            {

                                newRow = finalAcDS.Tables["INCOME"].NewRow();
                                newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                newRow["type"] = 2;
                                newRow["pname"] = drIncome["pname"].ToString().Trim() + ".2";
                                newRow["acparentid"] = drIncome["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##LESS";
                                newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                drIncome["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Dr"].ToString()) * -1;
                                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                incr = true;

                            }

                            counter++;

                        }

                        foreach (DataRow drExpnese in finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0"))
                        {
                            if (decimal.Parse(dr8["Dr"].ToString()) > 0)
                            {
                                newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                newRow["acmastid"] = drExpnese["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                newRow["account"] = "   ADD  : CURRENT RESERVES";
                                newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ PÉÆqÀ®Ä ¨ÁQ";
                                newRow["type"] = 2;
                                newRow["printorder"] = decimal.Parse(drExpnese["printorder"].ToString());
                                newRow["pname"] = drExpnese["pname"].ToString().Trim() + ".1";
                                newRow["acparentid"] = drExpnese["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##ADD";
                                newRow["LinkAcMastID"] = drExpnese["AcMastId"].ToString();
                                drExpnese["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Dr"].ToString());
                                finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                incr = true;
                            }
                            if (decimal.Parse(dr8["Cr"].ToString()) > 0 && !isExistingInIE)
                            {
                                newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                newRow["acmastid"] = drExpnese["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                newRow["type"] = 2;
                                newRow["printorder"] = decimal.Parse(drExpnese["printorder"].ToString());
                                newRow["pname"] = drExpnese["pname"].ToString().Trim() + ".2";
                                newRow["acparentid"] = drExpnese["acparentid"].ToString();
                                newRow["RepAcLinkID"] = "##LESS";
                                newRow["LinkAcMastID"] = drExpnese["AcMastId"].ToString();
                                drExpnese["Tag"] = "hold";
                                newRow["Tag"] = "hold";
                                newRow["amount"] = decimal.Parse(dr8["Cr"].ToString()) * -1;
                                finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                incr = true;

                            }
                            counter++;
                        }
                        if (!incr)
                        {
                            foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter + " and AcSuperId like '%INCOME%'"))
                            {
                                if (decimal.Parse(dr8["Cr"].ToString()) > 0)
                                {
                                    newRow = finalAcDS.Tables["INCOME"].NewRow();
                                    newRow["acmastid"] = drIncome["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                    newRow["account"] = "   ADD  : CURRENT RESERVES";
                                    newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ §gÀ®Ä ¨ÁQ";
                                    newRow["type"] = 2;
                                    newRow["pname"] = drIncome["pname"].ToString().Trim() + ".1";
                                    newRow["acparentid"] = drIncome["acparentid"].ToString();
                                    newRow["RepAcLinkID"] = "##ADD";
                                    newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                    drIncome["Tag"] = "hold";
                                    newRow["Tag"] = "hold";
                                    newRow["amount"] = decimal.Parse(dr8["Dr"].ToString()) * -1;
                                    finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                    incr = false;
                                }
                                if (decimal.Parse(dr8["Dr"].ToString()) > 0 && !isExistingInIE)
                                {
                                    newRow = finalAcDS.Tables["INCOME"].NewRow();
                                    newRow["acmastid"] = drIncome["acparentid"].ToString().Trim() + "_#AL" + counter.ToString();
                                    newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                    newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                    newRow["type"] = 2;
                                    newRow["pname"] = drIncome["pname"].ToString().Trim() + ".2";
                                    newRow["acparentid"] = drIncome["acparentid"].ToString();
                                    newRow["RepAcLinkID"] = "##LESS";
                                    newRow["LinkAcMastID"] = drIncome["AcMastId"].ToString();
                                    drIncome["Tag"] = "hold";
                                    newRow["Tag"] = "hold";
                                    newRow["amount"] = decimal.Parse(dr8["Cr"].ToString());
                                    finalAcDS.Tables["INCOME"].Rows.Add(newRow);
                                    incr = false;

                                }
                                counter++;
                            }

                            foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter + " and AcSuperId like '%EXPEN%'"))
                            {
                                if (decimal.Parse(dr8["Dr"].ToString()) > 0)
                                {
                                    drExpense["printorder"] = double.Parse(drExpense["printorder"].ToString()) - 0.1;
                                    drExpense["pname"] = drExpense["pname"].ToString().Trim() + ".1";
                                    newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                    newRow["acmastid"] = drExpense["AcMastId"].ToString().Trim() + "_#AP" + counter.ToString();
                                    newRow["account"] = "   ADD  : CURRENT RESERVES";
                                    newRow["accountk"] = "   PÀÆr¸ÀÄ : ¥Àæ¸ÀPÀÛ PÉÆqÀ®Ä ¨ÁQ";
                                    newRow["type"] = 2;
                                    newRow["printorder"] = decimal.Parse(drExpense["printorder"].ToString());
                                    newRow["pname"] = drExpense["pname"].ToString().Trim() + ".1";
                                    newRow["acparentid"] = drExpense["acparentid"].ToString();
                                    newRow["RepAcLinkID"] = "##ADD";
                                    newRow["LinkAcMastID"] = drExpense["AcMastId"].ToString();
                                    drExpense["Tag"] = "hold";
                                    newRow["amount"] = decimal.Parse(dr8["Dr"].ToString());
                                    finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                    incr = false;
                                }
                                if (decimal.Parse(dr8["Cr"].ToString()) > 0 && !isExistingInIE)
                                {
                                    newRow = finalAcDS.Tables["EXPENSE"].NewRow();
                                    newRow["acmastid"] = drExpense["AcMastId"].ToString().Trim() + "_#AL" + counter.ToString();
                                    newRow["account"] = "   LESS : PREVIOUS RESERVES";
                                    newRow["accountk"] = "   PÀ¼É : »A¢£À ªÀµÀð PÁ¢j¹zÀÄÝ";
                                    newRow["type"] = 2;
                                    newRow["printorder"] = decimal.Parse(drExpense["printorder"].ToString());
                                    newRow["pname"] = drExpense["pname"].ToString().Trim() + ".2";
                                    newRow["acparentid"] = drExpense["acparentid"].ToString();
                                    newRow["RepAcLinkID"] = "##LESS";
                                    newRow["LinkAcMastID"] = drExpense["AcMastId"].ToString();
                                    drExpense["Tag"] = "hold";
                                    newRow["amount"] = decimal.Parse(dr8["Cr"].ToString()) * -1;
                                    finalAcDS.Tables["EXPENSE"].Rows.Add(newRow);
                                    incr = false;

                                }

                                counter++;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Takes each provision entry back out of its profit and loss account (BalSheet=3), with
        /// value = Dr - Cr: income rows gain the value and expense rows lose it. Example: Dr 0, Cr
        /// 200 give -200, so income 1000 becomes 800 and expense 500 becomes 700.
        /// </summary>
        private void lessPandLProvision(System.Data.DataSet finalAcDS, System.Data.DataSet provDS)
        {
            string strFilter;
            bool incr = false;
            foreach (DataRow dr7 in provDS.Tables[0].Rows)
            {
                if (dr7.RowState != DataRowState.Deleted)
                {
                    strFilter = "AcMastId='" + dr7["IncomeExpAcMastId"].ToString()+"' and BalSheet=3";
                  
                    // Prefers rows with a nonzero amount; failing that, rows whose AcSuperId
                    // contains INCOME.
                    DataRow[] drIncomes = finalAcDS.Tables["Income"].Select(strFilter +" and Amount<>0 ");
                    if(drIncomes.Length==0)
                    {
                        drIncomes = finalAcDS.Tables["Income"].Select(strFilter +" and AcSuperId like '%INCOME%'");
                    }
                    decimal value = decimal.Parse(dr7["Dr"].ToString()) - decimal.Parse(dr7["Cr"].ToString());

                    foreach (DataRow curIncomeRow in drIncomes)
                    {
                        // For rows with a nonzero drcr, a positive drcr sets incr. The amount
                        // changes when it is nonzero or isclosed is 1. Rows with drcr 0 change
                        // only when their amount is nonzero.
                        if (curIncomeRow["drcr"].ToString() != "0")
                        {
                            if (decimal.Parse(curIncomeRow["drcr"].ToString()) > 0)
                            {
                                // incr is not reset between entries, so once any income row has a
                                // positive drcr, zero-amount expense rows in later entries need
                                // isclosed 1 to change.
                                incr = true;
                            }
                           
                            if (decimal.Parse(curIncomeRow["amount"].ToString()) != 0 || curIncomeRow["isclosed"].ToString() == "1")
                            {
                                curIncomeRow["amount"] = decimal.Parse(curIncomeRow["amount"].ToString()) + value;
                            }
                        }
                        else if (decimal.Parse(curIncomeRow["amount"].ToString()) != 0)
                        {
                            curIncomeRow["amount"] = decimal.Parse(curIncomeRow["amount"].ToString()) + value;
                        }

                    }

                    DataRow[] drExpenses = finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0 ");
                    if (drExpenses.Length == 0)
                    {
                        drExpenses = finalAcDS.Tables["Expense"].Select(strFilter + " and AcSuperId like '%EXPEN%'");
                    }
                    foreach (DataRow drExpense in drExpenses)
                    {
                        if (drExpense["drcr"].ToString() != "0")
                        {
                            // An expense row with a nonzero drcr changes when its amount is
                            // nonzero, when incr is still false, or when isclosed is 1.
                            if (decimal.Parse(drExpense["amount"].ToString()) != 0 || !incr || drExpense["isclosed"].ToString()=="1")
                            {
                                drExpense["amount"] = decimal.Parse(drExpense["amount"].ToString()) - value;
                            }
                        }
                        else if (decimal.Parse(drExpense["amount"].ToString()) != 0)
                        {
                            drExpense["amount"] = decimal.Parse(drExpense["amount"].ToString()) - value;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Applies each provision entry to its balance sheet account (BalSheetAcMastId) by adding
        /// cr = Dr - Cr to the nonzero rows on either side. If none exist, the zero rows on the
        /// expense side take it when Cr &gt;= Dr, otherwise those on the income side. Example: Dr
        /// 0, Cr 150 give -150 on expense. RowState is not checked here.
        /// </summary>
        private void addBalSheetProvision(System.Data.DataSet finalAcDS, System.Data.DataSet provDS)
        {
            decimal cr, dr;
            string strFilter;
            bool incr = false;
            foreach (DataRow dr8 in provDS.Tables[0].Rows)
            {
                strFilter = "AcMastId='" + dr8["BalSheetAcMastId"].ToString() + "'";
                incr = false;
                cr = decimal.Parse(dr8["Dr"].ToString()) - decimal.Parse(dr8["Cr"].ToString());
                dr = decimal.Parse(dr8["Cr"].ToString()) - decimal.Parse(dr8["Dr"].ToString());
                foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter + " and Amount<>0"))
                {
                    drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + cr;
                    incr = true;
                }

                foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter + " and Amount<>0"))
                {
                    drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                    incr = true;
                }
                if (!incr)
                {
                    if (dr >= 0)
                    {
                        foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter))
                        {
                            drExpense["Amount"] = decimal.Parse(drExpense["Amount"].ToString()) + cr;
                        }
                    }
                    else
                    {
                        foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter))
                        {
                            drIncome["Amount"] = decimal.Parse(drIncome["Amount"].ToString()) + cr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For trading accounts (BalSheet=2) with a nonzero amount, subtracts Dr - Cr on both
        /// sides. Example: Dr 300, Cr 100 give 200, so a 1000 row becomes 800.
        /// </summary>
        private void lessTradingProvision(System.Data.DataSet finalAcDS, System.Data.DataSet provDS)
        {
            string strFilter;
            decimal val;
            foreach (DataRow dr9 in provDS.Tables[0].Rows)
            {
                strFilter = "AcMastId='" + dr9["IncomeExpAcMastId"].ToString() + "' and Amount<>0 and BalSheet=2";
                val = decimal.Parse(dr9["Dr"].ToString()) - decimal.Parse(dr9["Cr"].ToString());
                foreach (DataRow drIncome in finalAcDS.Tables["Income"].Select(strFilter))
                {
                    drIncome["amount"] = decimal.Parse(drIncome["amount"].ToString()) - val;
                }
                foreach (DataRow drExpense in finalAcDS.Tables["Expense"].Select(strFilter))
                {
                    drExpense["amount"] = decimal.Parse(drExpense["amount"].ToString()) - val;
                }
            }

        }

        /// <summary>
        /// True when the account has at least one drcr=0 row in income and at least one in expense.
        /// The inner break leaves only the expense loop; the result is the same either way.
        /// </summary>
        private bool acExistsIncomeExpense(System.Data.DataSet finalAcDS, string strAcMastId)
        {
            bool retVal = false;
            foreach (DataRow curInRow in finalAcDS.Tables["Income"].Select("AcMastId='" + strAcMastId + "' and drcr=0"))
            {
                if (curInRow != null)
                {
                    foreach (DataRow curExpRow in finalAcDS.Tables["Expense"].Select("AcMastId='" + strAcMastId + "' and drcr=0"))
                    {
                        if (curExpRow != null)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// A new template on each call, so reports built one after another, including the nested
        /// TradingAc inside ProfitandLossAc, never share rows.
        /// </summary>
        private System.Data.DataSet getFinalAcDS()
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            return finalAcDB.getFinalAcDS();
        }

        /// <summary>
        /// Both periods use provType 2 with isTradingAc true. The provisions are fetched, but
        /// fillTradingProvison has no branch for provType 2, so the amounts stay as posted.
        /// </summary>
        public System.Data.DataSet TradingAcCompare(string fromDate, string toDate, string strLocID,string strSecID, string prevFromDate, string prevToDate)
        {
            DataSet curFinalAcDS = this.TradingAc(fromDate, toDate, strLocID, strSecID, 2,true);
            DataSet prevFinalAcDS = this.TradingAc(prevFromDate, prevToDate, strLocID, strSecID,2,true);
            this.fillPrevAmount(curFinalAcDS, prevFinalAcDS);
            return curFinalAcDS;
        }

        public System.Data.DataSet TradingAc(string fromDate,
                                               string toDate,
                                               string strLocID, string strSecID,int provType ,bool isTradingAc)
        {
            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");

            // Reads the valuation method from #CM301 and passes an empty price list to the full
            // overload.
            return this.TradingAc(fromDate, toDate, strLocID, strSecID, calcMethod, string.Empty,provType,isTradingAc);
        }


        /// <summary>
        /// Trading account. It fills the trading accounts (turnOver code 2), applies provisions
        /// when isTradingAc is set or provType is 1, and adds opening stock to expense and closing
        /// stock to income. The gross result is income minus expense, stored as GROSSPROFIT, and a
        /// c/o row on the opposite side balances the two sides before cleanup.
        /// </summary>
        public System.Data.DataSet TradingAc(string fromDate,
                           string toDate,
                           string strLocID,
                           string strSecID,
                          string calcMethod, string pricelistID,
                          int provType, bool isTradingAc)
        {

            System.Data.DataSet finalAcDS = getFinalAcDS();
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet tbOb = finalAcDB.turnOver(2, fromDate, toDate, strLocID, strSecID);
            this.fillFinalAcDS(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID);
            if (isTradingAc ||  provType == 1)
            {
                {
                    tbOb = finalAcDB.GetProvisionEntry(fromDate, toDate, strLocID, strSecID, provType, false);
                    fillTradingProvison(finalAcDS, tbOb, fromDate, toDate, strLocID, strSecID, provType);
                }
            }

            // Opening stock is valued at the day before fromDate, so it equals the closing stock
            // of the day before the period starts.
            System.DateTime stockDate = System.DateTime.Parse(fromDate);
            stockDate = stockDate.AddDays(-1);
            Loc loc = new Loc();
            if (strLocID == null || strLocID == string.Empty || strLocID == "#ALL")
            {
                // Both branches make the same two fillstock calls, so the stock figures do not
                // depend on whether one location or all are requested.
                this.fillstock("OP", finalAcDS.Tables["expense"], Utility.CleanDate(stockDate.ToString()), strLocID, strSecID, calcMethod, pricelistID);
                this.fillstock("CL", finalAcDS.Tables["income"], Utility.CleanDate(toDate), strLocID, strSecID, calcMethod, pricelistID);
            }
            else
            {
                string locInfo = loc.getBookBeginingDate(strLocID);

                this.fillstock("OP", finalAcDS.Tables["expense"], Utility.CleanDate(stockDate.ToString()), strLocID, strSecID, calcMethod, pricelistID);
                this.fillstock("CL", finalAcDS.Tables["income"], Utility.CleanDate(toDate), strLocID, strSecID, calcMethod, pricelistID);
            }


            // Summed before cleanup, while the group rows hold no rolled-up totals; a DBNull sum
            // counts as 0.
            object expensesAmtOB = finalAcDS.Tables["expense"].Compute("Sum(Amount)", "1=1");

            decimal expensesAmt = expensesAmtOB == DBNull.Value ? 0 : decimal.Parse(expensesAmtOB.ToString());


            object incomeAmtOB = finalAcDS.Tables["income"].Compute("Sum(amount)", "1=1");

            decimal incomesAmt = incomeAmtOB == DBNull.Value ? 0 : decimal.Parse(incomeAmtOB.ToString());

            // Example: income 20000, including closing stock, and expenses 15000, including
            // opening stock, give 5000, which goes to expense as GROSS PROFIT c/o.
            decimal profit = incomesAmt - expensesAmt;

            finalAcDS.ExtendedProperties.Add("GROSSPROFIT", profit);
            // Only a positive result is a profit. Zero or less becomes a GROSS LOSS c/o row in
            // income holding the absolute value.
            if (profit > 0)
            {

                DataRow newRow = finalAcDS.Tables["expense"].NewRow();
                newRow["acmastid"] = "#GROSSPROFITGRP";
                newRow["account"] = "GROSS PROFIT";
                newRow["accountk"] = "ªÀÄÄRå ¯Á¨sÀ/£ÀµÀÖ SÁvÉUÉ ªÀÄÄAzÀÄªÀgÉzÀ ªÁå¥ÁgÀ ªÀåªÀºÁgÀ MlÄÖ ¯Á¨sÀ";
                newRow["type"] = 1;
                newRow["printOrder"] = 1001;
                newRow["pName"] = "ZZZZ";
                finalAcDS.Tables["expense"].Rows.Add(newRow);

                newRow = finalAcDS.Tables["expense"].NewRow();

                newRow["acmastid"] = "#GROSSPROFIT";
                newRow["account"] = "G R O S S P R O F I T c/o";
                newRow["accountk"] = "ªÀÄÄRå ¯Á¨sÀ/£ÀµÀÖ SÁvÉUÉ ªÀÄÄAzÀÄªÀgÉzÀ ªÁå¥ÁgÀ ªÀåªÀºÁgÀ MlÄÖ ¯Á¨sÀ";
                newRow["type"] = 2;
                newRow["printOrder"] = 1;
                newRow["acparentid"] = "#GROSSPROFITGRP";
                newRow["amount"] = profit;
                finalAcDS.Tables["expense"].Rows.Add(newRow);
            }
            else
            {
                DataRow newRow = finalAcDS.Tables["income"].NewRow();
                newRow["acmastid"] = "#GROSSLOSSGRP";
                newRow["account"] = "GROSS LOSS";
                newRow["accountk"] = "ªÀÄÄRå ¯Á¨sÀ/£ÀµÀÖ SÁvÉUÉ ªÀÄÄAzÀÄªÀgÉzÀ ªÁå¥ÁgÀ ªÀåªÀºÁgÀ MlÄÖ £ÀµÀÖ";
                newRow["type"] = 1;
                newRow["printOrder"] = 1001;
                newRow["pName"] = "ZZZZ";
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);

                newRow = finalAcDS.Tables["INCOME"].NewRow();
                newRow["acmastid"] = "#GROSSLOSS";
                newRow["account"] = "G R O S S   L O S S c/o";
                newRow["accountk"] = "ªÀÄÄRå ¯Á¨sÀ/£ÀµÀÖ SÁvÉUÉ ªÀÄÄAzÀÄªÀgÉzÀ ªÁå¥ÁgÀ ªÀåªÀºÁgÀ MlÄÖ £ÀµÀÖ";
                newRow["type"] = 2;
                newRow["printOrder"] = 1;
                newRow["acparentid"] = "#GROSSLOSSGRP";
                newRow["amount"] = Math.Abs(profit);
                finalAcDS.Tables["INCOME"].Rows.Add(newRow);
            }

            this.cleanUpfinalAcDS(finalAcDS);

            return finalAcDS;

        }

        /// <summary>
        /// columnstofill is a comma list such as "opbal,dr,cr". The roll-up must come first: it
        /// fills the group totals and the TotAchead counts that removeBlankRows uses to decide
        /// which group rows are empty.
        /// </summary>
        private void cleanUpfinalAcDS(DataSet finalAcDS,string columnstofill)
        {
            
            this.fillTypeOneVal(finalAcDS, columnstofill);
            this.removeBlankRows(finalAcDS, columnstofill);
        }

        private void cleanUpfinalAcDS(DataSet finalAcDS)
        {
            this.cleanUpfinalAcDS(finalAcDS, "amount");
        }

        /// <summary>
        /// Deletes type-1 rows whose TotAchead is 0, and other rows whose listed columns are all 0
        /// or null and whose Tag is not 'hold'. Select returns an array, so deleting inside the
        /// loop is fine. Added rows vanish on Delete, while rows from the template stay in Deleted
        /// state until AcceptChanges.
        /// </summary>
        private void removeBlankRows(System.Data.DataSet finalAcDS,string columnNametofill)
        {
            string[] colnametofillArr = columnNametofill.Split(',');
            string strCond = string.Empty;
            foreach (string colName in colnametofillArr)
            {
                // Example for "dr,cr": "(dr = 0  or dr is NULL ) and Tag<>'hold' and (cr = 0  or
                // cr is NULL ) and Tag<>'hold' and ".
                strCond += "(" + colName + " = 0  or "+colName+" is NULL ) and Tag<>'hold' and ";
            }

            // Removes the trailing "and " (4 characters), leaving a complete condition.
            strCond = strCond.Substring(0, strCond.Length - 4);
            foreach (DataTable dtfinalAc in finalAcDS.Tables)
            {
                foreach (DataRow curBlankRow in dtfinalAc.Select(" (type=1 and TotAchead=0) or (type<>1 and "+ strCond+ ")"))
                {
                    curBlankRow.Delete();
                }
            }
        }

        /// <summary>
        /// Sends every non-group row with any nonzero listed column up its chain of ancestors.
        /// Example for "amount": the condition is "amount&lt;&gt;0  or " with the trailing "or " (3
        /// characters) removed. The values are parsed as double.
        /// </summary>
        private void fillTypeOneVal(System.Data.DataSet finalAcDS,string columnNametofill)
        {
            string[] colNameToFill = columnNametofill.Split(',');
            double[] colValueToFill = new double[colNameToFill.Length];
            string colcond = string.Empty;
            foreach (string colname in colNameToFill)
            {
                colcond += colname + "<>0  or ";
            }
            colcond = colcond.Substring(0, colcond.Length - 3);
            foreach (DataTable dtfinalAc in finalAcDS.Tables)
            {
                foreach (DataRow dt in dtfinalAc.Select("Type<>1 and (" + colcond + ")"))
                {
                    // The value array is refilled for each row before the walk, so reusing it
                    // across rows is fine.
                    for (int i=0;i<colNameToFill.Length;i++)
                    {
                        colValueToFill[i] =double.Parse(dt[colNameToFill[i]].ToString());
                    }
                    this.fillTypeOneVal(dt, dtfinalAc, colNameToFill, colValueToFill);
                }
            }
        }

        /// <summary>
        /// Adds the child's values to its parent, adds 1 to the parent's TotAchead, and repeats for
        /// the parent's parent. It stops at #ROOT or an id not found in the table. Example: a leaf
        /// of 100 under group G under group H adds 100 to G and to H, and 1 to each count.
        /// </summary>
        private void fillTypeOneVal(DataRow childRow, 
                                     DataTable tblFinal,
                                     string[] colNameArray, 
                                     double[] colValueArray)
        {
            string parentid = childRow["acparentid"].ToString();
            DataRow parentRow = tblFinal.Rows.Find(parentid);
            if (parentid == "#ROOT" || parentRow == null)
                return;

            parentRow.BeginEdit();

            for (int i = 0; i < colNameArray.Length; i++)
            {
                parentRow[colNameArray[i]] = double.Parse(parentRow[colNameArray[i]].ToString()) + colValueArray[i];
            }
            parentRow["TotAchead"] = int.Parse(parentRow["TotAchead"].ToString()) + 1;
            parentRow.EndEdit();
            
            this.fillTypeOneVal(parentRow, tblFinal, colNameArray, colValueArray);
            
        }


        /// <summary>
        /// Places each turnover row's balance on the income or expense side. The side depends on
        /// the row's isClosed code and on the signs of its own balance and of its reference group's
        /// total, and insertExtra may then split the row into sub-rows. Each account id is expected
        /// to exist in both template tables, because the lookups below write to the found row
        /// directly.
        /// </summary>
        private void fillFinalAcDS(System.Data.DataSet finalAcDS, System.Data.DataSet turnoverDS, string fromDt, string toDt, string locID, string secID)
        {

            Common.DataSetHelper dsHelper = new DataSetHelper();
            // Sums Balance per RefAcmastid and isClosed, keyed by refAcmastid, so each account can
            // see the sign of its reference group's total.
            DataTable refStartSumDt = dsHelper.SelectGroupByInto("refStartSum", turnoverDS.Tables[0], "RefAcmastid,isClosed,sum(Balance) Balance", "1=1", "RefAcmastid,isClosed");
            DataTable balsheetDt = refStartSumDt;
            balsheetDt.PrimaryKey = new DataColumn[] { refStartSumDt.Columns["refAcmastid"] };
            DataRow finalacrow;
            string acmastid, refacmastid;
            object refStartBalance;
            decimal refBalance;
            decimal acBalance;
            int isClosedVal;
            foreach (DataRow dr in turnoverDS.Tables[0].Rows)
            {
                acmastid = dr["acmastid"].ToString();
                refacmastid = dr["refAcmastid"].ToString();

                refStartBalance = refStartSumDt.Rows.Find(refacmastid)["balance"];
                refBalance = decimal.Parse(refStartBalance.Equals(DBNull.Value) ? "0" : refStartBalance.ToString());

                // A null balance or isClosed counts as 0.
                acBalance = decimal.Parse(dr["balance"].Equals(DBNull.Value) ? "0" : dr["balance"].ToString());
                isClosedVal = dr.IsNull("IsClosed") ? 0 : int.Parse(dr["isClosed"].ToString());

                // isClosed 0: the whole reference group takes one side from the sign of its total.
                // Example: a group total of -700 sends every member to expense with its balance
                // negated, so -400 shows as 400 and +100 as -100.
                if (isClosedVal == 0)
                {
                    if (refBalance < 0)
                    {
                        finalacrow = finalAcDS.Tables["Expense"].Rows.Find(acmastid);
                        finalacrow["amount"] = acBalance * -1;
                        this.insertExtra(acmastid, finalAcDS.Tables["Expense"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.ClosingMinus, null);
                    }
                    else
                    {
                        finalacrow = finalAcDS.Tables["income"].Rows.Find(acmastid);
                        finalacrow["amount"] = acBalance;
                        this.insertExtra(acmastid, finalAcDS.Tables["income"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.Closing, null);
                    }

                }
                //For accounts which has both DR and CR entries 

                if (isClosedVal == 1)
                {
                    // isClosed 1: the account's own sign picks the side. The swap modes let
                    // insertExtra move sub-rows with the opposite sign to the other table.
                    // Example: +300 goes to income, and -200 goes to expense as 200.
                    if (refBalance < 0)
                    {
                        if (acBalance > 0)
                        {
                            finalacrow = finalAcDS.Tables["income"].Rows.Find(acmastid);
                            finalacrow["amount"] = acBalance;
                            this.insertExtra(acmastid, finalAcDS.Tables["income"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.swapToExp, finalAcDS.Tables["Expense"]);
                        }
                        else
                        {
                            finalacrow = finalAcDS.Tables["expense"].Rows.Find(acmastid);
                            finalacrow["amount"] = acBalance * -1;
                            this.insertExtra(acmastid, finalAcDS.Tables["expense"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.swapToIncome, finalAcDS.Tables["income"]);

                        }

                    }
                    else
                    {
                        if (acBalance < 0)
                        {
                            finalacrow = finalAcDS.Tables["expense"].Rows.Find(acmastid);
                            finalacrow["amount"] = acBalance * -1;
                            this.insertExtra(acmastid, finalAcDS.Tables["expense"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.swapToIncome, finalAcDS.Tables["income"]);

                        }
                        else
                        {
                            finalAcDS.Tables["INcome"].Rows.Find(dr["acmastid"].ToString())["amount"] = acBalance;

                            finalacrow = finalAcDS.Tables["income"].Rows.Find(acmastid);
                            finalacrow["amount"] = acBalance;
                            this.insertExtra(acmastid, finalAcDS.Tables["income"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.swapToExp, finalAcDS.Tables["expense"]);
                        }

                    }

                }

                // isClosed 2: the same account appears on both sides, with randd_Dr in expense and
                // randd_cr in income, and sub-rows use the dr and cr modes.
                if (isClosedVal == 2)
                {
                    //For Income and Exp to Expense
                    finalacrow = finalAcDS.Tables["expense"].Rows.Find(acmastid);
                    finalacrow["amount"] = dr["randd_Dr"];
                    this.insertExtra(acmastid, finalAcDS.Tables["expense"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.dr, null);
                    finalacrow = finalAcDS.Tables["INCOME"].Rows.Find(acmastid);
                    finalacrow["amount"] = dr["randd_cr"];
                    this.insertExtra(acmastid, finalAcDS.Tables["INCOME"], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.cr, null);
                }
            }


        }

        /// <summary>
        /// Lists the closing stock accounts with an added AMOUNT column, filled with the manual
        /// stock values at date for the given location and section.
        /// </summary>
        public System.Data.DataSet getMannualStockList(string date,string locID,string secID)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet finalAcDS = finalAcDB.getClStockAcList();
            BusinessHelper.createColumn(finalAcDS, "AMOUNT", "DECIMAL");
            this.fillstock("CL", finalAcDS.Tables[0], date, locID, secID, "#MANUAL",null);
            return finalAcDS;
        }

        /// <summary>
        /// Makes sure the stock group row exists (#OPSTOCKGRP at printorder -100, or #CLSTOCKGRP at
        /// 1000) and values stock at stockDate by calcMethod. #MANUAL adds the stored values to the
        /// matching account rows and moves them under the group. Every other method must be one of
        /// the codes below, because its branch reads stockDS.Tables[0]; the rounded total is added
        /// to #OPSTOCKAC or #CLSTOCKAC.
        /// </summary>
        private void fillstock(string oporCl, System.Data.DataTable tbl, string stockDate, string strLocID, string strSecID, string calcMethod,string pricelistid)
        {
            if (oporCl == "OP")
            {
                DataRow[] curStkRow = tbl.Select("acmastid = '#OPSTOCKGRP'");
                if (curStkRow.Length <= 0)
                {
                    DataRow newRow = tbl.NewRow();
                    newRow["acmastid"] = "#OPSTOCKGRP";
                    newRow["account"] = "OPENING STOCK";
                    newRow["accountk"] = "DgÀA¨sÀzÀ ¸ÀgÀPÀÄ zÁ¸ÁÛ£ÀÄ";
                    newRow["type"] = 1;
                    newRow["printorder"] = -100;
                    newRow["PNAME"] = "----";
                    // Inserted at position 0, so the group row comes first in the table's row
                    // order.
                    tbl.Rows.InsertAt(newRow, 0);
                }
            }
            else
            {
                DataRow[] curStkRow = tbl.Select("acmastid = '#CLSTOCKGRP'");
                if (curStkRow.Length <= 0)
                {
                    DataRow newRow = tbl.NewRow();
                    newRow["acmastid"] = "#CLSTOCKGRP";
                    newRow["account"] = "CLOSING STOCK";
                    newRow["AccountK"] = "CAwªÀÄ ¸ÀgÀPÀÄ zÁ¸ÁÛ£ÀÄ";
                    newRow["type"] = 1;
                    newRow["printorder"] = 1000;
                    newRow["PNAME"] = "Z";
                    tbl.Rows.InsertAt(newRow, 0);
                }
            }

            // Starts with "1=1" so each location or section clause can be appended with " AND ".
            // "#ALL" or an empty id adds no clause.
            string strStockCondi = "1=1";

            if (strLocID != "#ALL" && strLocID != string.Empty)
            {
                strStockCondi += " AND TRIG_DAYITEM.LocId ='" + escapeSqlValue(strLocID) + "'";
            }

            if (strSecID != "#ALL" && strSecID != string.Empty)
            {
                strStockCondi += " AND TRIG_DAYITEM.SecId ='" + escapeSqlValue(strSecID) + "'";
            }

            Stock stock = new Stock();
            System.Data.DataSet stockDS = null;
            if (calcMethod == "#ASITMAST")
            {
                // The stock queries use the ItRefDet prefix, so each branch rewrites the
                // TRIG_DAYITEM prefix before the call.
                strStockCondi= strStockCondi.Replace("TRIG_DAYITEM.","ItRefDet.");
                stockDS = stock.GetAccountedQtyLocWiseWithMasterCostMethod(strStockCondi, "ItMast.ItName",
                                                                "ItMast.ItName",
                                                                "ItMast.Itname", stockDate, strLocID,strSecID);
            }
            if (calcMethod == "#IPR")
            {
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", "ItRefDet.");
                stockDS = stock.GetAccountedQtyLocWiseWithMasterPurchRate(strStockCondi, "ItMast.ItName",
                                                                "ItMast.ItName",
                                                                "ItMast.Itname", stockDate);
            }
            if (calcMethod == "#ISR")
            {
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", "ItRefDet.");
                stockDS = stock.GetAccountedQtyLocWiseWithMasterSaleRate(strStockCondi, "ItMast.ItName",
                                                                "ItMast.ItName",
                                                                "ItMast.Itname", stockDate);
            }
            if (calcMethod == "#ACTUALCOST" || calcMethod == "#LC")
            {
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", "ItRefDet.");
                stockDS = stock.getStockSttLandedCost(strStockCondi, "ItMast.ItName", stockDate,strLocID,strSecID);
            }
            if (calcMethod == "#LPC")
            {
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", "ItRefDet.");
                stockDS = stock.GetAccountedQtyLocWiseWithLastPurchRate(strStockCondi, "ItMast.ItName",
                                                                 "ItMast.ItName",
                                                                 "ItMast.Itname", stockDate,strLocID,strSecID);
            }
            if (calcMethod == "#PL" || calcMethod == "#PLIST")
            {
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", "ItRefDet.");
                stockDS = stock.GetAccountedQtyLocWiseWithPriceRate(strStockCondi, "ItMast.ItName",
                                                                 "ItMast.ItName",
                                                                 "ItMast.Itname", stockDate,pricelistid);
            }
            if (calcMethod == "#MANUAL")
            {
                // For manual stock the table prefixes are replaced by a space, leaving bare column
                // names.
                strStockCondi = strStockCondi.Replace("BillSum.", " ");
                strStockCondi = strStockCondi.Replace("TRIG_DAYITEM.", " ");
                System.Data.DataSet manualDS= stock.manualStockValue(strStockCondi, stockDate);
                foreach (DataRow currMRow in manualDS.Tables[0].Rows)
                {
                    DataRow[] curDrs = tbl.Select("AcmastId ='" + currMRow["AcmastId"] + "'");
                    if (curDrs.Length > 0)
                    {
                        foreach (DataRow curDr in curDrs)
                        {
                            // Null amounts count as 0 on both sides, and the value is added to
                            // what is there. Example: 0 + 1200 gives 1200.
                            curDr["Amount"] = (curDr.IsNull("Amount") ? 0 : decimal.Parse(curDr["Amount"].ToString())) + (currMRow.IsNull("Amount") ? 0 : decimal.Parse(currMRow["Amount"].ToString()));
                            if (oporCl == "OP")
                            {
                                curDr["ACPARENTID"] = "#OPSTOCKGRP";
                            }
                            else
                            {
                                curDr["ACPARENTID"] = "#CLSTOCKGRP";
                            }
                        }

                    }
                }

            }
            else
            {

                // Adds Amount = BalQty * Rate, with nulls as 0. Example: 10 units at 12.5 give
                // 125, and Compute then adds up all items.
                this.createAmountColumn(stockDS.Tables[0]);
                object totalAmountOb = stockDS.Tables[0].Compute("Sum(Amount)", "1=1");
                decimal totalAmount = totalAmountOb == DBNull.Value ? 0 : decimal.Parse(totalAmountOb.ToString());

                DataRow[] drs;
                DataRow updateRow ;
                if (oporCl == "OP")
                {
                    drs = tbl.Select("AcmastId ='#OPSTOCKAC'");
                    if (drs.Length > 0)
                    {
                        updateRow = drs[0];
                    }
                    else
                    {
                        updateRow = tbl.NewRow();
                        updateRow["acmastid"] = "#OPSTOCKAC";
                        updateRow["account"] = "Opening Stock";
                        updateRow["type"] = 2;
                        updateRow["printorder"] = 1;
                        updateRow["ACPARENTID"] = "#OPSTOCKGRP";
                        tbl.Rows.InsertAt(updateRow, 0);
                    }


                }
                else
                {
                    drs = tbl.Select("AcmastId ='#CLSTOCKAC'");
                    if (drs.Length > 0)
                    {
                        updateRow = drs[0];
                    }
                    else
                    {
                        updateRow = tbl.NewRow();
                        updateRow["acmastid"] = "#CLSTOCKAC";
                        updateRow["account"] = "CLOSING STOCK";
                        updateRow["type"] = 2;
                        updateRow["printorder"] = 1;
                        updateRow["ACPARENTID"] = "#CLSTOCKGRP";
                        tbl.Rows.InsertAt(updateRow, 0);
                    }
                }
                // Adds to any amount already on the row, so a second call for the same table adds
                // again. The total is rounded to 2 places through Utility.roundToNearest.
                updateRow["AMOUNT"] = (updateRow.IsNull("Amount") ? 0 : decimal.Parse(updateRow["AMOUNT"].ToString())) + Utility.roundToNearest(totalAmount, 2);

                this.fillJobStock(oporCl, tbl, stockDate, strStockCondi, calcMethod,pricelistid);

            }


        }

        private void fillJobStock(string oporCl, DataTable tbl, string stockDate, string strStockCondi, string calcMethod,string pricelistid)
        {
            if(calcMethod!="#PL")
            { 
                return;
            }
        }

        /// <summary>
        /// Expression column; adding it requires BalQty and Rate columns in the table, and ISNULL
        /// treats a missing quantity or rate as 0.
        /// </summary>
        private void createAmountColumn(System.Data.DataTable tbl)
        {
            DataColumn dcStockDemm = new DataColumn();
            dcStockDemm.DataType = System.Type.GetType("System.Decimal");
            dcStockDemm.DefaultValue = 0;
            dcStockDemm.ColumnName = "Amount";
            dcStockDemm.Expression = "(ISNULL(BalQty,0) * ISNULL(Rate,0))";
            tbl.Columns.Add(dcStockDemm);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null is returned as null.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        

        /// <summary>
        /// Uses the year start from the global location settings for opening stock and opening
        /// profit.
        /// </summary>
        public System.Data.DataSet getTrialBal(string toDate,
                                                string strLocID,
                                                string strSecID,
                                                string condiString,
                                                string orderSting)
        {
            return getTrialBal(toDate,
                                strLocID,
                                strSecID,
                                condiString,
                                orderSting,Settings.locationInfo.yearStartDt);
        }


        /// <summary>
        /// Trial balance as of toDate. It adds opening stock at the year start, negated, and a
        /// #ACMASPANDLAC row holding opening profit plus manual postings from the year start to
        /// toDate. It then drops every zero or null row and commits, so the returned table has no
        /// deleted rows left.
        /// </summary>
        public System.Data.DataSet getTrialBal(string toDate,
                                                string strLocID,
                                                string strSecID,
                                                string condiString,
                                                string orderSting,
                                                string strLocInfoYearStartDt)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet finalAcDS = finalAcDB.getTrialBalance(toDate, strLocID, strSecID, condiString,orderSting);

            ConfigMast configMast = new ConfigMast();
            string calcMethod = configMast.getConfigSByID("#CM301");

            // No price list is passed, so stock comes from whatever method #CM301 names, with
            // pricelistid null.
            this.fillstock("OP", finalAcDS.Tables[0], strLocInfoYearStartDt, strLocID, strSecID, calcMethod,null);
            DataRow[] curStkRows = finalAcDS.Tables[0].Select("AcParentId ='#OPSTOCKGRP'");
            if (curStkRows.Length > 0)
            {
                foreach (DataRow curStkRow in curStkRows)
                {
                    // The ternary makes a null amount 0 and negates any other value. Example: 4500
                    // becomes -4500. This covers #OPSTOCKAC and manual rows moved under
                    // #OPSTOCKGRP.
                    curStkRow["Amount"] = curStkRow.IsNull("Amount") ? 0 : decimal.Parse(curStkRow["Amount"].ToString()) * -1;
                }
            }

            {
                decimal opNP = this.opNetProfit(strLocInfoYearStartDt, strLocID, strSecID);
                System.Data.DataSet mannualEntryLessAdd = finalAcDB.turnOver("Account.acmastid='#ACMASPANDLAC'",
                                                                                strLocInfoYearStartDt,
                                                                                toDate,
                                                                                strLocID, strSecID);
                decimal mannualE = decimal.Parse(mannualEntryLessAdd.Tables[0].Compute("sum(balance)", "1=1").ToString());

                // Unlike getBalanceSheetProfitOrLoss, no current-period net profit is added here.
                decimal profit = opNP + mannualE;
                {
                    Account acc = new Account();
                    // Parent, names and display labels for the added row come from the account's
                    // properties; its type and print orders are fixed at 1 and 1001.
                    Common.Model.Account retVal = acc.getAcProperties("#ACMASPANDLAC");
                    {

                        DataRow newRow = finalAcDS.Tables[0].NewRow();
                        newRow["AcParentId"] = retVal.acparentid;
                        newRow["AcparentName"] = retVal.acparentname;
                        newRow["AcparentNameK"] = retVal.acparentnamek;
                        newRow["AcparentType"] = 1;
                        newRow["AcMastId"] = "#ACMASPANDLAC";
                        newRow["Account"] = retVal.account;
                        newRow["Accountk"] = retVal.accountk;
                        newRow["AcParentPrintOrder"] = 1001;
                        newRow["Type"] = 2;
                        newRow["PrintOrder"] = 1001;
                        newRow["AMOUNT"] = profit;
                        finalAcDS.Tables[0].Rows.Add(newRow);

                        curStkRows = finalAcDS.Tables[0].Select("Amount=0 OR Amount is NULL");

                        if (curStkRows.Length > 0)
                        {
                            foreach (DataRow curStkRow in curStkRows)
                            {
                                curStkRow.Delete();
                            }

                        }

                        // Commits the deletions so the removed rows leave the table before it is
                        // returned.
                        finalAcDS.Tables[0].AcceptChanges();


                        return finalAcDS;

                    }

                }
            }
        }

        /// <summary>
        /// Builds opening balance, Dr and Cr per account over the period. With isExcludeISO, the
        /// #IS account is zeroed. With isExcludeProvVoucher, year-end provision entries are backed
        /// out. Rows that are zero in all three columns are removed, and CLBAL = OPBAL + CR - DR is
        /// added. Example: 1000 + 300 - 450 = 850.
        /// </summary>
        public System.Data.DataSet getRandDOpCL(string fromDate, string toDate, string strLocID, string strSecID, bool isExcludeProvVoucher, bool isExcludeISO)
        {
            Account acc = new Account();
            System.Data.DataSet opClDS = acc.getRandDOpCl(fromDate, toDate, strLocID, strSecID, null);
            if (isExcludeISO)
            {
                // Zeroes opening, Dr and Cr rather than deleting, so the account row stays for the
                // later steps.
                DataRow[] rows = opClDS.Tables[0].Select("AcmastId ='#IS'");
                if (rows.Length > 0)
                {
                    foreach (DataRow row in rows)
                    {
                        row["Opbal"] = 0;
                        row["Cr"] = 0;
                        row["Dr"] = 0;
                    }
                }
            }


            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet finalAcDS = finalAcDB.getFinalAcRanddDS();
            this.fillFinalAcRandDDS(finalAcDS, opClDS, fromDate, toDate, strLocID, strSecID);

            if (isExcludeProvVoucher)
            {
                System.Data.DataSet tbOb = finalAcDB.GetProvisionEntry(fromDate, toDate, strLocID, strSecID, 0,false);
                ExcludeYearEndProvison(finalAcDS, tbOb);
            }

            cleanUpfinalAcDS(finalAcDS, "opbal,dr,cr");

            // An expression column, so CLBAL follows any later change to OPBAL, CR or DR.
            DataColumn dc = new DataColumn();
            dc.DataType = Type.GetType("System.Decimal");
            dc.DefaultValue = 0;
            dc.Expression = "OPBAL + CR - DR";
            dc.ColumnName = "CLBAL";
            finalAcDS.Tables[0].Columns.Add(dc);

            return finalAcDS;
        }

        /// <summary>
        /// The period-only form. #IS loses only Dr and Cr, OPBAL is added as a column so
        /// fillFinalAcRandDDS can copy it, and blank rows are judged on Dr and Cr alone.
        /// </summary>
        public System.Data.DataSet getRandD(string fromDate, string toDate, string strLocID, string strSecID, string parentID, bool isExcludeProvVoucher, bool isExcludeISO)
        {
            Account acc = new Account();
            System.Data.DataSet opClDS = acc.getRandD(fromDate, toDate, strLocID, strSecID, parentID, null, null);
            if (isExcludeISO)
            {
                DataRow[] rows = opClDS.Tables[0].Select("AcmastId ='#IS'");
                if (rows.Length > 0)
                {
                    foreach (DataRow row in rows)
                    {
                        row["Dr"] = 0;
                        row["Cr"] = 0;
                    }
                }
            }
            BusinessHelper.createColumn(opClDS, "OPBAL", "DECIMAL");

            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            System.Data.DataSet finalAcDS = finalAcDB.getFinalAcRanddDS();
            this.fillFinalAcRandDDS(finalAcDS, opClDS, fromDate, toDate, strLocID, strSecID);

            if (isExcludeProvVoucher)
            {
                System.Data.DataSet tbOb = finalAcDB.GetProvisionEntry(fromDate, toDate, strLocID, strSecID, 0,false);
                ExcludeYearEndProvison(finalAcDS, tbOb);
            }

            cleanUpfinalAcDS(finalAcDS, "dr,cr");
            return finalAcDS;
        }

        /// <summary>
        /// Backs year-end provisions out of the Dr and Cr figures. The balance sheet account's Dr
        /// loses the provision's Cr and its Cr loses the provision's Dr, while the income or
        /// expense account loses Dr from Dr and Cr from Cr. Each account named in a provision must
        /// have a row, because Find's result is written to directly.
        /// </summary>
        private void ExcludeYearEndProvison(System.Data.DataSet finalAcDS, System.Data.DataSet provDS)
        {
            string strAcMastBalSheet;
            foreach (DataRow curProvRow in provDS.Tables[0].Rows)
            {
                strAcMastBalSheet = curProvRow["BalSheetAcMastId"].ToString();
                DataRow curFinalRow = finalAcDS.Tables[0].Rows.Find(strAcMastBalSheet);
                curFinalRow["Dr"] = decimal.Parse(curFinalRow["Dr"].ToString()) - decimal.Parse(curProvRow["Cr"].ToString());
                curFinalRow["Cr"] = decimal.Parse(curFinalRow["cr"].ToString()) - decimal.Parse(curProvRow["Dr"].ToString());
            }

            string strAcMastIncomeExp;
            foreach (DataRow curProvRow in provDS.Tables[0].Rows)
            {
                strAcMastIncomeExp = curProvRow["incomeExpAcMastId"].ToString();
                DataRow curFinalRow = finalAcDS.Tables[0].Rows.Find(strAcMastIncomeExp);
                curFinalRow["Dr"] = decimal.Parse(curFinalRow["Dr"].ToString()) - decimal.Parse(curProvRow["Dr"].ToString());
                curFinalRow["Cr"] = decimal.Parse(curFinalRow["cr"].ToString()) - decimal.Parse(curProvRow["cr"].ToString());
            }

        }

        /// <summary>
        /// Copies Dr, Cr and OpBal for each row, then lets insertExtra split the account without
        /// touching Amount (NoToAmt_but_opdrcr).
        /// </summary>
        private void fillFinalAcRandDDS(System.Data.DataSet finalAcDS, System.Data.DataSet turnoverDS, string fromDt, string toDt, string locID, string secID)
        {
            string acmastid;
            DataRow finalacrow;
            foreach (DataRow dr in turnoverDS.Tables[0].Rows)
            {
                acmastid = dr["acmastid"].ToString();

                finalacrow = finalAcDS.Tables[0].Rows.Find(acmastid);
                finalacrow["Dr"] = dr["Dr"];
                finalacrow["Cr"] = dr["Cr"];
                finalacrow["OpBal"] = dr["OpBal"];
                this.insertExtra(acmastid, finalAcDS.Tables[0], finalacrow, fromDt, toDt, locID, secID, FillAmountEnum.NoToAmt_but_opdrcr, null);

            }

        }

        /// <summary>
        /// Splits an account row into sub-rows. Configured report links (linksub 1) are used first
        /// when any exist. Otherwise isExpandSubAc decides: 1 splits by sub-account, 2 by location
        /// only for "#ALL" locations, and 3 by location or section only for "#ALL" sections. It
        /// returns true when a split happened.
        /// </summary>
        private bool insertExtra(string findAcmastid, 
                                 DataTable finalAcTable, 
                                 DataRow finalacrow, 
                                 string fromDt, 
                                 string toDt, 
                                 string locID, 
                                 string secID,
                                 FillAmountEnum fillAmtEnum,
                                 DataTable swapTable)
        {
            if (finalacrow["linksub"].ToString() == "1" && insertRepAcLink(findAcmastid, finalAcTable, finalacrow, fromDt, toDt, locID, secID, fillAmtEnum))
            {
                return true;
            }
            bool retVal = false;
            string isExpandType = finalacrow["isExpandSubAc"].ToString();
            switch (isExpandType)
            {
                case "1":
                    // In the swap modes the parent is zeroed first; the sub-rows then carry the
                    // whole amount, and the helpers do not subtract it from the parent.
                    if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum==FillAmountEnum.swapToIncome)
                    {
                        finalacrow["amount"] = 0;
                    }
                    retVal = this.insertExpandSubAc(findAcmastid, finalAcTable, finalacrow, fromDt, toDt, locID, secID, fillAmtEnum,swapTable);
                    break;

                case "2":
                    if (locID == "#ALL")
                    {
                        if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum == FillAmountEnum.swapToIncome)
                        {
                            finalacrow["amount"] = 0;
                        }
                        retVal = this.insertExpandLocWise(findAcmastid, finalAcTable, finalacrow, fromDt, toDt, locID, secID, fillAmtEnum, swapTable);
                    }
                    else
                    {
                        retVal = false;
                    }
                    break;
                case "3":
                    if (secID == "#ALL")
                    {
                        if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum == FillAmountEnum.swapToIncome)
                        {
                            finalacrow["amount"] = 0;
                        }
                        retVal = this.insertExpandLocSecWise(isExpandType, findAcmastid, finalAcTable, finalacrow, fromDt, toDt, locID, secID, fillAmtEnum, swapTable);
                    }
                    break;
                default:
                    retVal = false;
                    break;
            }
            return retVal;

        }
        /// <summary>
        /// One row per sub-account, copied from the account's row and tagged ##TYPE3, with the
        /// sub-account's name and an acmastid ending _hd1, _hd2 and so on. The account's own
        /// figures are reduced by what the children took. Example: amount 1000 with sub-balances
        /// 600 and 400 gives children of 600 and 400 and a parent of 0.
        /// </summary>
        private bool insertExpandSubAc(string findAcmastid, 
                                        DataTable finalAcTable, 
                                        DataRow finalacrow,
                                        string fromDt,
                                        string toDt, 
                                        string locID, 
                                        string secID,
                                        FillAmountEnum fillAmtEnum,
                                        DataTable SwapTable)
        {
            int counter = 0;
            decimal opBal = 0;
            decimal dr = 0;
            decimal cr = 0;
            decimal closingBalance = 0;

            
            System.Data.DataSet subAcDS = null;
            // R and D mode fetches opening, Dr and Cr per sub-account. Other modes fetch nonzero
            // ledger balances for this account head up to toDt, filtered by location and section
            // unless "#ALL", and add the OPBAL, CR and DR columns the loop reads.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                SubAccount subAc = new SubAccount();
                subAcDS = subAc.getSubAcRandDWithOpBal("ACSUB", "'" + escapeSqlValue(findAcmastid) + "'", fromDt, toDt, locID, secID, "1=1", string.Empty);
            }
            else
            {
                string strAcHeadCon = "voucher.acmastid ='" + escapeSqlValue(findAcmastid) + "' AND voucher.acheadid ='" + escapeSqlValue(findAcmastid) +"'";
                if (locID != "#ALL")
                {
                    strAcHeadCon += " AND LocId ='" + escapeSqlValue(locID) + "'";
                }
                if (secID != "#ALL")
                {
                    strAcHeadCon += " AND SecId ='" + escapeSqlValue(secID) + "'";
                }
                Account acc = new Account();
                subAcDS = acc.getAcLedgerbalance(strAcHeadCon, "LedgBalance.Bal<>0", "AcSubSum.Dt <='"+escapeSqlValue(toDt)+"'",null);
                BusinessHelper.createColumn(subAcDS, "OPBAL", "DECIMAL");
                BusinessHelper.createColumn(subAcDS, "CR", "DECIMAL");
                BusinessHelper.createColumn(subAcDS, "DR", "DECIMAL");

            }

            foreach (DataRow curRow in subAcDS.Tables[0].Rows)
            {
                counter++;
                decimal opBalCurVal = decimal.Parse(curRow["OPBAL"].ToString());
                decimal drCurVal = decimal.Parse(curRow["DR"].ToString());
                decimal crCurVal = decimal.Parse(curRow["CR"].ToString());

                opBal += opBalCurVal;
                dr += drCurVal;
                cr += crCurVal;
                decimal valueToFill = 0;
                // Closing and swapToExp take BAL as is, ClosingMinus and swapToIncome take it
                // negated, and cr and dr take those columns; NoToAmt_but_opdrcr leaves it 0.
                if (fillAmtEnum == FillAmountEnum.Closing || fillAmtEnum==FillAmountEnum.swapToExp)
                {
                    valueToFill = decimal.Parse(curRow["BAL"].ToString());
                }
                else if (fillAmtEnum == FillAmountEnum.ClosingMinus || fillAmtEnum == FillAmountEnum.swapToIncome)
                {
                    valueToFill = decimal.Parse(curRow["BAL"].ToString());
                    valueToFill = valueToFill * -1;
                }
                else if (fillAmtEnum == FillAmountEnum.cr)
                {
                    valueToFill = crCurVal;
                }
                else if (fillAmtEnum == FillAmountEnum.dr)
                {
                    valueToFill = drCurVal;
                }
                bool invert = false;
                DataRow newRow;
                // Only in the swap modes does a negative value move to the other table, with its
                // sign flipped. Example: in swapToExp, sub-balances 500 and -200 give 500 in
                // income and 200 in expense.
                if (valueToFill < 0)
                {
                    if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum==FillAmountEnum.swapToIncome)
                    {
                        newRow = SwapTable.NewRow();
                        invert = true;
                    }
                    else
                    {
                        newRow = finalAcTable.NewRow();
                    }
                }
                else
                {
                    newRow = finalAcTable.NewRow();
                }

                TableHelper.CopyData(finalacrow, newRow);
                newRow["RepAcLinkID"] = "##TYPE3";
                newRow["linkAcmastid"] = findAcmastid;
                newRow["LinkAcSubId"] = curRow["AcmastId"];
                newRow["account"] = curRow["name"];
                newRow["accountk"] = curRow["namek"];
                // The suffix keeps the copied row's key unique against the parent and its
                // siblings.
                newRow["acmastid"] = newRow["acmastid"].ToString() + "_hd" + counter.ToString();
                
                closingBalance += valueToFill;
                if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
                {
                    newRow["opbal"] = opBalCurVal;
                    newRow["dr"] = drCurVal;
                    newRow["cr"] = crCurVal;
                }
                else
                {
                    newRow["Amount"] = valueToFill * (invert?-1:1);
                }
                if (invert)
                {
                    SwapTable.Rows.Add(newRow);
                }
                else
                {
                    finalAcTable.Rows.Add(newRow);
                }
            }
            
            
            finalacrow.BeginEdit();  
            // Subtracting the totals keeps parent plus children equal to the original figure. Swap
            // modes skip this because insertExtra already zeroed the parent.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                finalacrow["opbal"] = decimal.Parse(finalacrow["opbal"].ToString()) - opBal;
                finalacrow["dr"] = decimal.Parse(finalacrow["dr"].ToString()) - dr;
                finalacrow["cr"] = decimal.Parse(finalacrow["cr"].ToString()) - cr;

            }
            else if (fillAmtEnum!=FillAmountEnum.swapToExp && fillAmtEnum!=FillAmountEnum.swapToIncome)
            {
                finalacrow["amount"] = decimal.Parse(finalacrow["amount"].ToString()) - closingBalance;
            }
            finalacrow["RepAcLinkID"] = "##TYPE3";
            finalacrow["linkAcmastid"] = findAcmastid;
            finalacrow.EndEdit();
            return true;
        }

        

        /// <summary>
        /// Same split as insertExpandSubAc, but one row per location, using CLBAL for the closing
        /// value. Rows are tagged ##TYPELOC with LinkLOCID and named "account title-location name".
        /// </summary>
        private bool insertExpandLocWise(string findAcmastid, 
                                           DataTable finalAcTable, 
                                           DataRow finalacrow,
                                           string fromDt, 
                                           string toDt, 
                                           string locID, 
                                           string secID, 
                                           FillAmountEnum fillAmtEnum,
                                           DataTable SwapTable)
        {
            int counter = 0;
            decimal opBal = 0;
            decimal dr = 0;
            decimal cr = 0;
            decimal closingBalance = 0;
            Account acc = new Account();
            string acTitle, acTitleK;
            acTitle = acc.getAcNameByID(findAcmastid);
            acTitleK = acc.getAcNameKByID(findAcmastid);
            
            System.Data.DataSet locDS = null;
            // R and D mode reads opening, Dr and Cr per location; the balance query gets the
            // missing OPBAL, CR and DR columns added.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                locDS = acc.getLocWiseRandDWithOp(findAcmastid, fromDt, toDt, secID);
            }
            else
            {
                locDS = acc.getLocWiseBalance(findAcmastid, toDt, secID);
                BusinessHelper.createColumn(locDS, "OPBAL", "DECIMAL");
                BusinessHelper.createColumn(locDS, "CR", "DECIMAL");
                BusinessHelper.createColumn(locDS, "DR", "DECIMAL");
            }

            foreach (DataRow curRow in locDS.Tables[0].Rows)
            {
                counter++;
                decimal opBalCurVal = decimal.Parse(curRow["OPBAL"].ToString());
                decimal drCurVal = decimal.Parse(curRow["DR"].ToString());
                decimal crCurVal = decimal.Parse(curRow["CR"].ToString());

                opBal += opBalCurVal;
                dr += drCurVal;
                cr += crCurVal;
                decimal valueToFill = 0;
                if (fillAmtEnum == FillAmountEnum.Closing || fillAmtEnum==FillAmountEnum.swapToExp)
                {
                    valueToFill = decimal.Parse(curRow["CLBAL"].ToString());
                }
                else if (fillAmtEnum == FillAmountEnum.ClosingMinus || fillAmtEnum == FillAmountEnum.swapToIncome)
                {
                    valueToFill = decimal.Parse(curRow["CLBAL"].ToString());
                    valueToFill = valueToFill * -1;
                }
                else if (fillAmtEnum == FillAmountEnum.cr)
                {
                    valueToFill = crCurVal;
                }
                else if (fillAmtEnum == FillAmountEnum.dr)
                {
                    valueToFill = drCurVal;
                }

                bool invert=false;
                DataRow newRow;
                // As with sub-accounts, only the swap modes move negative values to the other
                // table, with the sign flipped.
                if (valueToFill < 0)
                {
                    if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum==FillAmountEnum.swapToIncome)
                    {
                        newRow = SwapTable.NewRow();
                        invert = true;
                    }
                    else
                    {
                        newRow = finalAcTable.NewRow();
                    }
                }
                else
                {
                    newRow = finalAcTable.NewRow();
                }
                
                TableHelper.CopyData(finalacrow, newRow);
                newRow["RepAcLinkID"] = "##TYPELOC";
                newRow["LinkLOCID"] = curRow["LocSecID"];
                newRow["linkAcmastid"] = findAcmastid;
                newRow["account"] = acTitle + "-" + curRow["LocName"];
                newRow["accountk"] = acTitleK + "-" + curRow["LocNameK"];
                newRow["acmastid"] = newRow["AcmastId"].ToString() + "_hd" + counter.ToString();

                closingBalance += valueToFill;
                if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
                {
                    newRow["opbal"] = opBalCurVal;
                    newRow["dr"] = drCurVal;
                    newRow["cr"] = crCurVal;
                }
                else
                {
                    newRow["Amount"] = valueToFill * (invert ? -1 : 1); ;
                }
                if (invert)
                {
                    SwapTable.Rows.Add(newRow);
                }
                else
                { 
                    finalAcTable.Rows.Add(newRow); 
                }
            }
            

            finalacrow.BeginEdit();
            // The parent keeps whatever the locations did not take. The parent row itself is
            // tagged ##TYPE3.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                finalacrow["opbal"] = decimal.Parse(finalacrow["opbal"].ToString()) - opBal;
                finalacrow["dr"] = decimal.Parse(finalacrow["dr"].ToString()) - dr;
                finalacrow["cr"] = decimal.Parse(finalacrow["cr"].ToString()) - cr;

            }
            else if (fillAmtEnum!=FillAmountEnum.swapToExp && fillAmtEnum!=FillAmountEnum.swapToIncome)
            {
                finalacrow["amount"] = decimal.Parse(finalacrow["amount"].ToString()) - closingBalance;
            }
            finalacrow["RepAcLinkID"] = "##TYPE3";
            finalacrow["linkAcmastid"] = findAcmastid;
            finalacrow.EndEdit();
            return true;
        }

        /// <summary>
        /// Per-location split when isExpadtype is "2" and per-section split otherwise; apart from
        /// the data source it works like insertExpandLocWise. insertExtra passes "3".
        /// </summary>
        private bool insertExpandLocSecWise(string isExpadtype, 
                                              string findAcmastid, 
                                              DataTable finalAcTable, 
                                              DataRow finalacrow,
                                              string fromDt, 
                                              string toDt, 
                                              string locID, 
                                              string secID, 
                                              FillAmountEnum fillAmtEnum,
                                              DataTable swapTable)
        {
            int counter = 0;
            decimal opBal = 0;
            decimal dr = 0;
            decimal cr = 0;
            decimal closingBalance = 0;
            Account acc = new Account();
            string acTitle, acTitleK;
            acTitle = acc.getAcNameByID(findAcmastid);
            acTitleK = acc.getAcNameKByID(findAcmastid);

            System.Data.DataSet locDS = null;
            // The data source follows the mode and the expand type; the balance queries get the
            // missing OPBAL, CR and DR columns added.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                if (isExpadtype == "2")
                {
                    locDS = acc.getLocWiseRandDWithOp(findAcmastid, fromDt, toDt, secID);
                }
                else
                {
                    locDS = acc.getSecWiseRandDWithOp(findAcmastid, fromDt, toDt, locID, secID);  
                }
            }
            else
            {
                if (isExpadtype == "2")
                {
                    locDS = acc.getLocWiseBalance(findAcmastid, toDt, secID);
                }
                else
                {
                    locDS = acc.getSecWiseBalance(findAcmastid, toDt, locID, secID);
                }
                BusinessHelper.createColumn(locDS, "OPBAL", "DECIMAL");
                BusinessHelper.createColumn(locDS, "CR", "DECIMAL");
                BusinessHelper.createColumn(locDS, "DR", "DECIMAL");
            }

            foreach (DataRow curRow in locDS.Tables[0].Rows)
            {
                counter++;
                decimal opBalCurVal = decimal.Parse(curRow["OPBAL"].ToString());
                decimal drCurVal = decimal.Parse(curRow["DR"].ToString());
                decimal crCurVal = decimal.Parse(curRow["CR"].ToString());

                opBal += opBalCurVal;
                dr += drCurVal;
                cr += crCurVal;
                decimal valueToFill = 0;
                if (fillAmtEnum == FillAmountEnum.Closing || fillAmtEnum==FillAmountEnum.swapToExp)
                {
                    valueToFill = decimal.Parse(curRow["CLBAL"].ToString());
                }
                else if (fillAmtEnum == FillAmountEnum.ClosingMinus || fillAmtEnum == FillAmountEnum.swapToIncome)
                {
                    valueToFill = decimal.Parse(curRow["CLBAL"].ToString());
                    valueToFill = valueToFill * -1;
                }
                else if (fillAmtEnum == FillAmountEnum.cr)
                {
                    valueToFill = crCurVal;
                }
                else if (fillAmtEnum == FillAmountEnum.dr)
                {
                    valueToFill = drCurVal;
                }

                bool invert = false;
                DataRow newRow;
                // Negative values in the swap modes go to swapTable with the sign flipped; all
                // others stay in finalAcTable.
                if (valueToFill < 0)
                {
                    if (fillAmtEnum == FillAmountEnum.swapToExp || fillAmtEnum==FillAmountEnum.swapToIncome)
                    {
                        newRow = swapTable.NewRow();
                        invert = true;
                    }
                    else
                    {
                        newRow = finalAcTable.NewRow();
                    }
                }
                else
                {
                    newRow = finalAcTable.NewRow();
                }
               
                TableHelper.CopyData(finalacrow, newRow);
                newRow["RepAcLinkID"] = "##TYPELOC";
                newRow["LinkLOCID"] = curRow["LocSecID"];
                newRow["linkAcmastid"] = findAcmastid;
                newRow["account"] = acTitle + "-" + curRow["LocName"];
                newRow["accountk"] = acTitleK + "-" + curRow["LocNameK"];
                newRow["acmastid"] = newRow["AcmastId"].ToString() + "_hd" + counter.ToString();

                closingBalance += valueToFill;
                if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
                {
                    newRow["opbal"] = opBalCurVal;
                    newRow["dr"] = drCurVal;
                    newRow["cr"] = crCurVal;
                }
                else
                {
                    newRow["Amount"] = valueToFill * (invert ? -1 : 1); ;
                }
                if (invert)
                {
                    swapTable.Rows.Add(newRow);
                }
                else
                {
                    finalAcTable.Rows.Add(newRow);
                }
            }


            finalacrow.BeginEdit();
            // The same reduction of the parent as in the other split helpers.
            if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
            {
                finalacrow["opbal"] = decimal.Parse(finalacrow["opbal"].ToString()) - opBal;
                finalacrow["dr"] = decimal.Parse(finalacrow["dr"].ToString()) - dr;
                finalacrow["cr"] = decimal.Parse(finalacrow["cr"].ToString()) - cr;

            }
            else if (fillAmtEnum != FillAmountEnum.swapToExp && fillAmtEnum != FillAmountEnum.swapToIncome)
            {
                finalacrow["amount"] = decimal.Parse(finalacrow["amount"].ToString()) - closingBalance;
            }
            finalacrow["RepAcLinkID"] = "##TYPE3";
            finalacrow["linkAcmastid"] = findAcmastid;
            finalacrow.EndEdit();
            return true;
        }

        /// <summary>
        /// When the account has report-link definitions, it adds one row per link. The row sums
        /// opening, Dr and Cr over the account heads listed in that link's detail rows and takes
        /// the link's display names, and the parent is reduced by the totals. It returns false, and
        /// changes nothing, when no links exist.
        /// </summary>
        private bool insertRepAcLink(string findAcmastid, 
                                      DataTable finalAcTable,
                                      DataRow finalacrow, 
                                      string fromDt, 
                                      string toDt, 
                                      string locID, 
                                      string secID, 
                                      FillAmountEnum fillAmtEnum)
        {
            bool returnValue = false;

            System.Data.DataSet repaclinkDS = this.GetRepAclinkDS(findAcmastid);

            if (repaclinkDS.Tables[0].Rows.Count >= 1)
            {
                returnValue = true;
                decimal opBal = 0;
                decimal dr = 0;
                decimal cr = 0;
                decimal closingBalance = 0;
                Account acc = new Account();
                // Opening, Dr and Cr per account head, for this account and period, fetched once
                // and shared by every link.
                System.Data.DataSet subAcDS = acc.getRanddwithOpByLinkAc(findAcmastid, fromDt, toDt, locID, secID); 

                int counter = 0;
                foreach (DataRow repaclinkrow in repaclinkDS.Tables["repAclink"].Rows)
                {
                    counter++;
                    string strConditionHeadID = " ";
                    foreach (DataRow detailrow in repaclinkDS.Tables["repaclinkdet"].Select("repaclinkid='" + repaclinkrow["repaclinkid"] + "'"))
                    {
                        strConditionHeadID += "'" + detailrow["acheadid"].ToString() + "',";
                    }
                    // Drops the trailing comma. Example: heads A and B give " 'A','B'". With no
                    // detail rows, the single leading space is removed, the string becomes empty,
                    // the Compute calls are skipped and the sums stay 0.
                    strConditionHeadID = strConditionHeadID.Substring(0, strConditionHeadID.Length - 1);
                    
                    object opBalOb = DBNull.Value;
                    object drOb = DBNull.Value;
                    object crOb = DBNull.Value;

                    if(strConditionHeadID!=string.Empty)
                    {
                        opBalOb = subAcDS.Tables[0].Compute("sum(opbal)", "acheadid in (" + strConditionHeadID + ")");

                        drOb = subAcDS.Tables[0].Compute("sum(dr)", "acheadid in (" + strConditionHeadID + ")");
                        crOb = subAcDS.Tables[0].Compute("sum(cr)", "acheadid in (" + strConditionHeadID + ")");
                    }
                    decimal opBalCurVal = opBalOb == DBNull.Value ? 0 : decimal.Parse(opBalOb.ToString());
                    decimal drCurVal = drOb == DBNull.Value ? 0 : decimal.Parse(drOb.ToString());
                    decimal crCurVal = crOb == DBNull.Value ? 0 : decimal.Parse(crOb.ToString());


                    DataRow newRow = finalAcTable.NewRow();

                    TableHelper.CopyData(finalacrow, newRow);
                    newRow["RepAcLinkID"] = repaclinkrow["repaclinkid"];
                    newRow["linkAcmastid"] = findAcmastid;
                    newRow["account"] = repaclinkrow["dispname"];
                    newRow["accountk"] = repaclinkrow["dispnamek"];
                    newRow["acmastid"] = newRow["acmastid"].ToString() + "_hd" + counter.ToString();

                    if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
                    {
                        newRow["opbal"] = opBalCurVal;
                        newRow["dr"] = drCurVal;
                        newRow["cr"] = crCurVal;
                        opBal += opBalCurVal;
                        dr += drCurVal;
                        cr += crCurVal;
                    }
                    else
                    {
                        decimal valueToFill = 0;
                        // Closing uses Cr + Dr for accounts that are not balance sheet accounts,
                        // and opening + Cr - Dr for balance sheet accounts. ClosingMinus negates
                        // the latter. The swap modes match no branch and give 0.
                        if (fillAmtEnum == FillAmountEnum.Closing)
                        {
                            if (finalacrow["balsheet"].ToString() != "1")
                            {
                                valueToFill = crCurVal + drCurVal;
                            }
                            else
                            {
                                valueToFill = opBalCurVal + crCurVal - drCurVal;
                            }
                        }
                        else if (fillAmtEnum == FillAmountEnum.ClosingMinus)
                        {
                            valueToFill = opBalCurVal + crCurVal - drCurVal;
                            valueToFill = valueToFill * -1;
                        }
                        else if (fillAmtEnum == FillAmountEnum.cr)
                        {
                            valueToFill = crCurVal;
                        }
                        else if (fillAmtEnum == FillAmountEnum.dr)
                        {
                            valueToFill = drCurVal;
                        }

                        newRow["Amount"] = valueToFill;
                        closingBalance += valueToFill;
                    }

                    // Link rows stay in the account's own table; unlike the other split helpers,
                    // nothing is moved to the other side.
                    finalAcTable.Rows.Add(newRow);

                }

                finalacrow.BeginEdit();
                // Opening balance is reduced only for balance sheet accounts; Dr and Cr always
                // are.
                if (fillAmtEnum == FillAmountEnum.NoToAmt_but_opdrcr)
                {
                    if (finalacrow["balsheet"].ToString() == "1")
                    {
                        finalacrow["opbal"] = decimal.Parse(finalacrow["opbal"].ToString()) - opBal;
                    }
                    finalacrow["dr"] = decimal.Parse(finalacrow["dr"].ToString()) - dr;
                    finalacrow["cr"] = decimal.Parse(finalacrow["cr"].ToString()) - cr;

                }
                else
                {
                    finalacrow["amount"] = decimal.Parse(finalacrow["amount"].ToString()) - closingBalance;
                }
                finalacrow["RepAcLinkID"] = "#UNKNOWN";
                finalacrow["linkAcmastid"] = findAcmastid;
                finalacrow.EndEdit();
            }
            return returnValue;
        }

        /// <summary>
        /// The DataSet read by insertRepAcLink, with tables repAclink (repaclinkid, dispname,
        /// dispnamek) and repaclinkdet (repaclinkid, acheadid).
        /// </summary>
        private System.Data.DataSet GetRepAclinkDS(string acmastid)
        {
            DataAccess.FinalAcDB finalAcDB = new FinalAcDB();
            return finalAcDB.GetRepaclinkDS(acmastid);
        }

        /// <summary>
        /// How the split helpers fill sub-rows. NoToAmt_but_opdrcr fills opbal, dr and cr and
        /// leaves Amount alone. Closing uses the balance as is and ClosingMinus uses it negated. dr
        /// and cr use that column. swapToExp and swapToIncome use the balance, negated for
        /// swapToIncome, and move negative results to the other table.
        /// </summary>
        protected enum FillAmountEnum
        {
            NoToAmt_but_opdrcr, Closing, dr, cr, ClosingMinus,swapToExp,swapToIncome
        }



    }
}
