/*
 * Posts a goods document inside one read-committed database transaction and refuses it when stock
 * or quantity checks fail. post sets the transaction number on insert and prepares the dataset for
 * the given entry type. It then opens a connection and transaction and runs tranValidate on that
 * same transaction. Only if validation passes does it hand the dataset to GoodsDB.post, committing
 * or rolling back on that call's result. tranValidate calls TranDB.LockTran and Trade's stock
 * checks first. It then checks, per ItRefBaseId, that the net reference quantities fit within the
 * outstanding balances for the party, item and location.
 */
using System;
using System.Data;
using Common;
using DataAccess;
using System.Windows.Forms;
using BusinessRules;

namespace BusinessRules
{
    public class GoodsCOM
    {
        /// <summary>
        /// Internal, so only code in the same assembly can create this class.
        /// </summary>
        internal GoodsCOM()
        {
        }
        /// <summary>
        /// Returns true only when validation passes, GoodsDB.post reports success and the commit
        /// runs. Validation failures return false with details recorded in errorData. Errors raised
        /// during preparation or posting surface as DALException carrying the dataset.
        /// </summary>
        public bool post(GoodsDS ds, ErrorData errorData,
                    EntryEnum entry, string vcType, string locID)
        {
            //Flag to indicates Sucess of the Transaction
            bool status = false;
            DataBase dataBase = new DataBase();

            IDbTransaction tran = null;

            GoodsDB goodsMastDB = new GoodsDB();
            //try replacing the tranno with the modified one...
            //Done only on insert

            if (entry == EntryEnum.Insert)
            {
                // Runs on insert only, before preparation, so the replaced number is already in
                // the dataset that gets prepared and posted.
                goodsMastDB.replanceTranNo(ds);
            }
            try
            {
                // Runs before any connection is opened, so a failure here never touches the
                // database.
                dataBase.prepareDsForUpdation(ds, "GoodsMast", entry);
            }
            catch (Exception e)
            {
                //Wrap the existing exception into a DALException
                //and return
                throw new DALException(e.Message + " [Updatefailure]", e, ds);
            }

            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    // Validation and posting share this transaction, so the lock and the reads in
                    // tranValidate belong to the same unit of work as the writes.
                    tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                    //First line should be always to lock the tran table..

                    if (!tranValidate(ds, errorData, tran, dataBase, entry, locID, vcType))
                    {
                        // No Commit is issued on this path; the finally block still disposes the
                        // transaction and the using block disposes the connection.
                        conn.Close();
                        return false;
                    }

                    //Pass bussiness rules. start posting

                    status = goodsMastDB.post(ds, entry, tran, dataBase);

                    // A false result from GoodsDB.post rolls back and is returned as false without
                    // an exception.
                    if (status)
                    {
                        tran.Commit();
                    }
                    else
                    {
                        tran.Rollback();
                    }

                }

            }
            catch (Exception e)
            {
                // Also catches failures from validation, Commit and Rollback, so callers see a
                // single exception type.
                throw new DALException(e.Message + " [Updatefailure]", e, ds);
            }
            finally
            {
                // tran is still null if GetConnection or BeginTransaction threw, hence the check.
                if (tran != null)
                {
                    tran.Dispose();
                }
            }
            return status;
        }

        private bool tranValidate(DataSet ds, ErrorData errorData, IDbTransaction tran,
                                       DataBase dataBase, EntryEnum entry, String locID, String vcType)
        {
            // Runs before any validation read, on the caller's transaction.
            TranDB.LockTran(dataBase, tran);

            bool status = true;
            // Trade is built with the voucher type; if its stock check fails, the advance checks
            // below are skipped.
            Trade tradeBR = new Trade(vcType);
            status = tradeBR.stockTranValidate(ds, errorData, tran, dataBase, entry, locID);
            if (!status)
            {
                return status;
            }
            //Declaration
            decimal SQty = 0, MSqty = 0, TSqty = 0, PQty = 0, MPqty = 0, TPqty = 0, netSQty = 0, netMSqty = 0, netTSqty = 0, againstQty = 0, againstMQty = 0, againstTQty = 0;
            decimal balQty = 0, balMQty = 0, balTQty = 0, allQty = 0, allMQty = 0, allTQty = 0;
            string filterExpression;
            DataSet sqlDS;
            ItRefDB ItRefDbObj = new ItRefDB();

            // For deletes and for VcTypeId "#50", Trade's result (true at this point) is returned
            // unchanged.
            if (entry == EntryEnum.Delete || ds.Tables["Goodsmast"].Rows[0]["VcTypeId"].ToString() == "#50") //Opening stock no need to check
            {
                return status;
            }
            // Existing references for this GoodsmastId are loaded once and then filtered per group
            // inside the loop.
            DataSet ItRefDS = ItRefDbObj.getByGoodsMastID(ds.Tables["Goodsmast"].Rows[0]["GoodsmastId"].ToString());
            DataSetHelper dsHelper = new DataSetHelper();
            // Groups ItRefDet rows with Reftype=2 by ItRefBaseId and sums sales and purchase
            // quantities in each of the three quantity columns (plain, M and T).
            DataTable advanceTrackingSummaryTable = dsHelper.SelectGroupByInto("ItrefSummary", ds.Tables["ItRefDet"],
                                                    "ItMastId,EntryRefId,ItRefBaseId,StockCount,sum(SalesQty) SQty,sum(PurchQty) PQty , " +
                                                    "sum(MSalesQty) MSqty,sum(MPurchQty) MPqty,sum(TsalesQty) TSqty, sum(TpurchQty) TPqty,RefType",
                                                    "Reftype=2", "ItRefBaseId");

            foreach (DataRow advanceTrack in advanceTrackingSummaryTable.Rows)
            {
                // DBNull counts as zero; other values are parsed from their text, so a non-numeric
                // value throws and post reports it as DALException.
                SQty = advanceTrack["SQty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["SQty"].ToString());
                MSqty = advanceTrack["MSqty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["MSqty"].ToString());
                TSqty = advanceTrack["TSqty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["TSqty"].ToString());
                PQty = advanceTrack["PQty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["PQty"].ToString());
                MPqty = advanceTrack["MPqty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["MPqty"].ToString());
                TPqty = advanceTrack["TPqty"] == System.DBNull.Value ? 0 : decimal.Parse(advanceTrack["TPqty"].ToString());
                // Net quantity is sales minus purchase, e.g. SQty 10 and PQty 3 give 7.
                netSQty = SQty - PQty;
                netMSqty = MSqty - MPqty;
                netTSqty = TSqty - TPqty;
                // Reset for each group so sums from the previous ItRefBaseId do not carry over.
                againstQty = 0; againstMQty = 0; againstTQty = 0;
                if (ItRefDS.Tables[0].Rows.Count != 0)
                {
                    filterExpression = "ItRefBaseId ='" + advanceTrack["ItRefBaseId"].ToString() + "'";
                    DataRow[] dr = ItRefDS.Tables[0].Select(filterExpression);
                    if (dr.Length > 0)
                    {
                        foreach (DataRow drr in dr)
                        {
                            againstQty = againstQty + (drr["Qty"] == System.DBNull.Value ? 0 : decimal.Parse(drr["Qty"].ToString()));
                            againstMQty = againstMQty + (drr["MQty"] == System.DBNull.Value ? 0 : decimal.Parse(drr["MQty"].ToString()));
                            againstTQty = againstTQty + (drr["Tqty"] == System.DBNull.Value ? 0 : decimal.Parse(drr["Tqty"].ToString()));
                        }
                    }
                }
                // Remaining quantity still to be covered, e.g. net 7 minus 2 already referenced
                // gives allQty 5.
                allQty = netSQty - againstQty;
                allMQty = netMSqty - againstMQty;
                allTQty = netTSqty - againstTQty;
                // The balance list is fetched per group from the master row's AcmastId, AcSubId
                // and LocId, plus the group's item and "#T", even when the group needs no check.
                sqlDS = ItRefDbObj.getListByPartyAndItem(ds.Tables["Goodsmast"].Rows[0]["AcmastId"].ToString(),
                                ds.Tables["GoodsMast"].Rows[0]["AcSubId"].ToString(),
                                advanceTrack["ItMastId"].ToString(),
                                "#T",
                                ds.Tables["GoodsMast"].Rows[0]["LocId"].ToString());

                filterExpression = "ItRefBaseId ='" + advanceTrack["ItRefBaseId"].ToString() + "'";
                // Only groups with a positive remainder in at least one column are checked against
                // balances.
                if (allQty > 0 || allMQty > 0 || allTQty > 0)
                {
                    DataRow[] drr = sqlDS.Tables[0].Select(filterExpression);
                    balQty = 0; balMQty = 0; balTQty = 0;
                    if (drr.Length > 0)
                    {
                        foreach (DataRow drr3 in drr)
                        {
                            balQty = balQty + (drr3["BalQty"] == System.DBNull.Value ? 0 : decimal.Parse(drr3["BalQty"].ToString()));
                            balMQty = balMQty + (drr3["BalMqty"] == System.DBNull.Value ? 0 : decimal.Parse(drr3["BalMqty"].ToString()));
                            balTQty = balTQty + (drr3["BalTqty"] == System.DBNull.Value ? 0 : decimal.Parse(drr3["BalTqty"].ToString()));
                        }
                    }

                    // The first column whose remainder exceeds the balance fails the whole
                    // document and stops the loop. For example, allQty 5 against balQty 4 fails.
                    // With no matching balance rows all balances stay 0, so any positive remainder
                    // fails.
                    if (allQty > balQty)
                    {
                        status = false;
                        break;
                    }
                    if (allMQty > balMQty)
                    {
                        status = false;
                        break;
                    }

                    if (allTQty > balTQty)
                    {
                        status = false;
                        break;
                    }
                }
            }
            // Reached with false only through one of the breaks above; the result of logerror
            // becomes the method's result.
            if (!status)
            {
                status = BusinessHelper.logerror(String.Empty, "Against Qty is not matching", errorData);
            }



            return status;
        }

    }
}
