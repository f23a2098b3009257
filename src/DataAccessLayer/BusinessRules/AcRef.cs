/*
 * Business layer for bill references, with AcRefMast as headers and AcRefDet as detail rows. It
 * builds SQL filter strings from ids, dates, location and section and hands them to AcRefDB for
 * pending lists, balances, sub-ledgers and balance listings. Dates pass through Utility.CleanDate
 * before they are placed in a filter. Two checks guard voucher posting: validateDelete compares a
 * voucher's reference detail rows with the stored ones, and tranValidate stops a reference from
 * being debited beyond its pending balance. The age-wise list adds period-slab columns to each
 * balance row by means of PrdSlabTr.
 */
using System;
using System.Linq;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
    public class AcRef
    {
        public AcRef()
        {
        }

        /// <summary>
        /// Doubles each single quote, so ab'c becomes ab''c inside a quoted SQL literal. Null stays
        /// null, and string concatenation then turns it into an empty string.
        /// </summary>
        private static string escapeValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataSet getRefLedger(string acmastid, string acsubid, string acrefmastid)
        {
            return null;
        }

        public DataSet getAcRefPendingListByParty(string acMastId, string acSubId)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefPendingListByParty(acMastId, acSubId);

        }
        public DataSet getAcRefBalancedListByParty(string acMastId, string acSubId)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefBalancedListByParty(acMastId, acSubId);

        }

        public DataSet getOutStandingLedgerByPartyId(string strCondi)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getOutStandingLedgerByPartyId(strCondi);
        }
        public DataSet getOutStandingGroup()
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getOutStandingGroup();
        }
        public DataSet getAcRefPendingOnAcListByParty(string acMastId, string acSubId)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefPendingOnAcListByParty(acMastId, acSubId);

        }
        public decimal getBalOnAcByParty(string acMastId, string acSubId)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getBalOnAcByParty(acMastId, acSubId);

        }
        /// <summary>
        /// A null or empty date selects the AcRefDB overload that takes no date. Any other value
        /// goes to the two-argument overload.
        /// </summary>
        public DataSet getPendingList(string dt, string strCondi)
        {
            AcRefDB acRefDB = new AcRefDB();
            if (dt == null || dt == string.Empty)
                return acRefDB.getPendingList(strCondi);
            else
                return acRefDB.getPendingList(dt, strCondi);
        }
        /// <summary>
        /// The filter always includes the control account and adds a clause for each optional
        /// argument that is non-empty. Example: conAcmastId C1, acSubId S1, a date, and the other
        /// arguments empty give AcRefMast.ConAcmastId ='C1' AND AcRefMast.AcSubId ='S1' AND
        /// AcRefMast.BillDt &lt;= the cleaned date. excludeBillmastId removes AcRefDet rows that
        /// belong to that bill.
        /// </summary>
        public DataSet getPendingAcRefList(string conAcmastId, string acmastId,
            string acHeadId, string acSubId, string dt, string excludeBillmastId)
        {
            string filterConditions = "AcRefMast.ConAcmastId ='" + escapeValue(conAcmastId) + "'";
            if (!string.IsNullOrEmpty(acmastId))
                filterConditions = filterConditions + " AND AcRefMast.AcmastId ='" + escapeValue(acmastId) + "'";
            if (!string.IsNullOrEmpty(acHeadId))
                filterConditions = filterConditions + " AND AcRefMast.AcHeadId ='" + escapeValue(acHeadId) + "'";
            if (!string.IsNullOrEmpty(acSubId))
                filterConditions = filterConditions + " AND AcRefMast.AcSubId ='" + escapeValue(acSubId) + "'";
            if (!string.IsNullOrEmpty(dt))
                filterConditions = filterConditions + " AND AcRefMast.BillDt <='" + Utility.CleanDate(dt) + "'";
            if (!string.IsNullOrEmpty(excludeBillmastId))
                filterConditions = filterConditions + " AND AcRefDet.BillmastId <>'" + escapeValue(excludeBillmastId) + "'";
            return getPendingAcRefList(filterConditions);
        }
        /// <summary>
        /// Passes null for the bill exclusion, so that clause is never added.
        /// </summary>
        public DataSet getPendingAcRefList(string conAcmastId, string acmastId,
            string acHeadId, string acSubId, string dt)
        {
            return getPendingAcRefList(conAcmastId, acmastId, acHeadId, acSubId, dt, null);
        }
        /// <summary>
        /// Every public getPendingAcRefList overload ends here with a fully built condition.
        /// </summary>
        private DataSet getPendingAcRefList(string filterConditions)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getPendingAcRefList(filterConditions);
        }
        /// <summary>
        /// filterConditions goes to AcRefDB unchanged. tranValidate builds it from a bill-date
        /// limit, an optional bill exclusion and a single AcRefMastId.
        /// </summary>
        public decimal getPendingAcRefBalance(string filterConditions)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getPendingAcRefBalance(filterConditions);
        }
        public int getReccountByAcRefMastId(string acRefMastId)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getReccountByAcRefMastId(acRefMastId);
        }
        public DataSet getAcRefDetList(string filterConditions)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefDetList(filterConditions);
        }

        public DataSet getAcRefMastList(string filterConditions)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefMastList(filterConditions);
        }

        public DataSet getAcReferenceListByBillMastID(string billMastID, string voMastID)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcReferenceListByBillMastID(billMastID, voMastID);
        }

        private DataSet getAcRefFeatureByAcRefmastID(string acRefMastID)
        {
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefFeatureByAcRefmastID(acRefMastID);
        }
        /// <summary>
        /// The voucher is valid when it has no AcRefMast rows or when no AcRefDet rows are stored
        /// for its references. Otherwise the stored rows must match the voucher's own AcRefDet rows
        /// in count and must contain each of them by AcRefDetId. An empty voMastID checks every row
        /// in both tables.
        /// </summary>
        public bool validateDelete(DataSet voucherDs, ErrorData errorData, string voMastID)
        {
            bool isValid = true;
            DataRow[] dr;

            if (String.IsNullOrEmpty(voMastID))
                dr = voucherDs.Tables["AcRefMast"].Select();
            else
                dr = voucherDs.Tables["AcRefMast"].Select("VoMastId ='" + voMastID + "'");

            if (dr.Length > 0)
            {
                string acRefMastId = string.Empty;
                int recount = 0;


                // Builds a quoted, comma-separated id list from non-deleted rows. For example, ids
                // A1 and A2 give the filter AcRefMastId IN('A1','A2').
                foreach (DataRow r in dr)
                {
                    if (r.RowState != DataRowState.Deleted)
                    {
                        if (recount == 0)
                            acRefMastId = "'" + escapeValue(r["AcRefMastId"].ToString()) + "'";
                        else
                            acRefMastId = acRefMastId + ",'" + escapeValue(r["AcRefmastId"].ToString()) + "'";
                        recount++;
                    }
                }

                String filterCond = "AcRefMastId IN(" + acRefMastId + ")";
                DataRow[] drAcRefDet;

    if (String.IsNullOrEmpty(voMastID))
                    drAcRefDet = voucherDs.Tables["AcRefDet"].Select();
                else
                    drAcRefDet = voucherDs.Tables["AcRefDet"].Select("VomastId ='" + voMastID + "'");

                int drAcRefDetCount = drAcRefDet.Length;

                AcRef acref = new AcRef();
                DataSet ds = acref.getAcRefDetList(filterCond);
                
                // A null result counts as zero stored rows, which skips the comparison and leaves
                // the voucher valid.
                int reccount = ds==null?0:ds.Tables[0].Rows.Count;

                if (reccount != 0)
                {
                    // Example: 3 rows are stored against the voucher's references but the voucher
                    // carries only 2. Another transaction therefore holds a row against them, and
                    // an error is logged.
                    if (drAcRefDetCount != reccount)
                        isValid &= BusinessHelper.logerror(string.Empty, "Against bill Reference Already found in Another Transaction", errorData);
                    else
                    {
                        // With equal counts, each of the voucher's rows must be found by
                        // AcRefDetId in the stored list. The first miss logs the error and ends
                        // the loop.
                        foreach (DataRow r in drAcRefDet)
                        {
                            if (r.RowState != DataRowState.Deleted)
                            {
                                String filAcRefDetCond = "AcRefDetId ='" + r["AcRefDetId"] + "'";
                                DataRow[] drList = ds.Tables[0].Select(filAcRefDetCond);
                                if (drList.Length <= 0)
                                {
                                    isValid &= BusinessHelper.logerror(string.Empty, "Against Bill Reference Already found in Another Transaction", errorData);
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
        /// AcRefDet rows where R is null or 0 are grouped by AcRefMastId, with Dr and Cr summed.
        /// Each group's Dr must not exceed the pending balance that AcRefDB reports for that
        /// reference up to the bill date. Example: a Dr of 500 against a pending balance of 300
        /// logs one error that names the account, the reference number and the balance 300, and
        /// checking stops at that first failure.
        /// </summary>
        public bool tranValidate(DataSet voucherMidDS, IDbTransaction tran, DataBase database, ErrorData errorData, EntryEnum entry)
        {
            bool isValid = true;

            DataSetHelper dsHelper = new DataSetHelper();
            DataTable dtAcRefDet = dsHelper.SelectGroupByInto(
                "AcrefSummary", voucherMidDS.Tables["AcRefDet"],
                "AcRefMastId,sum(Dr) Dr,sum(Cr) Cr",
                "R IS NULL OR R = 0", "AcRefMastId");

            decimal pendingAcRefBalance = 0;
            // Reads the date and id from the first Billmast row, so that table must hold at least
            // one row. On Update, the bill's own saved detail rows are excluded, so its earlier
            // amounts do not shrink the balance it is checked against.
            string filterCondtions = "AcRefMast.BillDt <='" + Utility.CleanDate(voucherMidDS.Tables["Billmast"].Rows[0]["Dt"].ToString()) + "'";
            if (entry == EntryEnum.Update)
                filterCondtions = filterCondtions + " AND AcRefDet.Billmastid <>'" + escapeValue(voucherMidDS.Tables["Billmast"].Rows[0]["BillmastId"].ToString()) + "'";


            foreach (DataRow _dr in dtAcRefDet.Rows)
            {
                if (_dr.RowState != DataRowState.Deleted)
                {
                    pendingAcRefBalance = getPendingAcRefBalance(filterCondtions + " AND AcRefMast.AcRefMastId ='" + escapeValue(_dr["AcRefMastId"].ToString()) + "'");


                    if (decimal.Parse(_dr["Dr"].ToString()) > pendingAcRefBalance)
                    {
                        // The details for the message are fetched only on failure, and the lookup
                        // must return at least one row.
                        DataSet dsAcRefInfo = getAcRefFeatureByAcRefmastID(_dr["AcREfMastId"].ToString());
                        string strError = "Ctrl.A/c: " + dsAcRefInfo.Tables[0].Rows[0]["AcPfix"].ToString().Trim();
                        strError = strError + " No.: " + dsAcRefInfo.Tables[0].Rows[0]["Account"].ToString().Trim();
                        strError = strError + " Ref.No.: " + dsAcRefInfo.Tables[0].Rows[0]["RefNo"].ToString().Trim();
                        strError = strError + " Balance : " + pendingAcRefBalance.ToString();
                        isValid &= BusinessHelper.logerror(string.Empty, "Pending Amount & Entered Amount is not equal for " + strError, errorData);
                        break;
                    }
                }
            }

            return isValid;
        }
        /// <summary>
        /// Adds Billmast location and section filters unless the matching argument is the literal
        /// "#ALL". Then calls AcRefDB with null as its second argument.
        /// </summary>
        public DataSet getAcRefSubLedger(string filterExpr, string locID, string secID)
        {
            AcRefDB acRefDB = new AcRefDB();

            if (locID != "#ALL")
                filterExpr = filterExpr + " AND Billmast.LocId = '" + escapeValue(locID) + "'";
            if (secID != "#ALL")
                filterExpr = filterExpr + " AND Billmast.secID = '" + escapeValue(secID) + "'";

            return acRefDB.getAcRefSubLedger(filterExpr, null);
        }
        /// <summary>
        /// The opening balance counts Dt strictly before the date, while getAcRefSubClBal counts Dt
        /// on or before it. For the same day, closing minus opening therefore equals that day's
        /// entries.
        /// </summary>
        public decimal getAcRefSubOpBal(string acmastId, string acSubId, string opDate, string locID, string secID)
        {
            string filterExpr = "AcmastId ='" + escapeValue(acmastId) + "' AND AcSubId ='" + escapeValue(acSubId) + "'";
            opDate = Utility.CleanDate(opDate);
            filterExpr = filterExpr + " AND Dt<'" + opDate + "'";
            if (locID != "#ALL")
                filterExpr = filterExpr + " AND LocId ='" + escapeValue(locID) + "'";
            if (secID != "#ALL")
                filterExpr = filterExpr + " AND SecId ='" + escapeValue(secID) + "'";
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefSubBal(filterExpr);
        }

        public decimal getAcRefSubClBal(string acmastId, string acSubId, string clDate, string locID, string secID)
        {
            clDate = Utility.CleanDate(clDate);
            string filterExpr = "AcmastId ='" + escapeValue(acmastId) + "' AND AcSubId ='" + escapeValue(acSubId) + "'";
            filterExpr = filterExpr + " AND Dt<='" + clDate + "'";
            if (locID != "#ALL")
                filterExpr = filterExpr + " AND LocId ='" + escapeValue(locID) + "'";
            if (secID != "#ALL")
                filterExpr = filterExpr + " AND SecId ='" + escapeValue(secID) + "'";
            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefSubBal(filterExpr);
        }

        /// <summary>
        /// Uses the same conditions as the closing balance but on AcRefDet columns, and returns
        /// AcRefDB's DataSet instead of a single decimal.
        /// </summary>
        public DataSet getAcRefSubWiseClBalList(string acmastID, string acSubId, string clDate, string locID, string secID)
        {
            clDate = Utility.CleanDate(clDate);
            string filterExpr = "AcRefDet.AcmastId ='" + escapeValue(acmastID) + "' AND AcRefDet.AcSubId ='" + escapeValue(acSubId) + "'";
            filterExpr = filterExpr + " AND AcRefDet.Dt<='" + clDate + "'";
            if (locID != "#ALL")
                filterExpr = filterExpr + " AND AcRefDet.LocId ='" + escapeValue(locID) + "'";
            if (secID != "#ALL")
                filterExpr = filterExpr + " AND AcRefDet.SecId ='" + escapeValue(secID) + "'";

            AcRefDB acRefDB = new AcRefDB();
            return acRefDB.getAcRefSubWiseClBalList(filterExpr);
        }

        /// <summary>
        /// Extends the caller's filter with a location limit unless locID is "#ALL", then adds a
        /// detail-date limit. The cleaned date is also passed to AcRefDB on its own.
        /// </summary>
        public DataSet getAcRefWiseBalList(string filterExpr, string locID, string clDate)
        {
            clDate = Utility.CleanDate(clDate);
            if (locID != "#ALL")
                filterExpr = filterExpr + " AND ACREFMAST.LOCID ='" + escapeValue(locID) + "'";
            filterExpr = filterExpr + " AND AcRefDet.Dt <='" + clDate + "'";
            AcRefDB acRefDB = new AcRefDB();

            return acRefDB.getAcRefWiseBalList(filterExpr, clDate);
        }

        /// <summary>
        /// Runs the same query as getAcRefWiseBalList and then adds three slab columns to its first
        /// table. Each row is filled from the period slab its bill date falls into as of clDate,
        /// using the first row that getTopPrdSlabTrList returns. If that list is empty, the new
        /// columns stay DBNull on every row.
        /// </summary>
        public DataSet getAcRefWiseBalAgeWise(string filterExpr, string locID, string clDate)
        {
            clDate = Utility.CleanDate(clDate);
            if (locID != "#ALL")
                filterExpr = filterExpr + " AND ACREFMAST.LOCID ='" + escapeValue(locID) + "'";
            filterExpr = filterExpr + " AND AcRefDet.Dt <='" + clDate + "'";
            AcRefDB acRefDB = new AcRefDB();

            DataSet dsAcRef = acRefDB.getAcRefWiseBalList(filterExpr, clDate);

            dsAcRef.Tables[0].Columns.Add("PRDSLABSLNO", typeof(int));
            dsAcRef.Tables[0].Columns.Add("PRDSLABID", typeof(string));
            dsAcRef.Tables[0].Columns.Add("PRDSLABNAME", typeof(string));

            PrdSlabTr prdSlabTr = new PrdSlabTr();
            DataSet dsPrdSlabTr = prdSlabTr.getTopPrdSlabTrList("#AQ409", clDate);
            if (dsPrdSlabTr != null && dsPrdSlabTr.Tables[0].Rows.Count > 0)
            {
                DataSet dsPrdSlab = null;
                foreach (DataRow r in dsAcRef.Tables[0].Rows)
                {
                    // A row with no bill date, or with dates that match no slab, gets slab number
                    // 0, id "#0" and name "0 days".
                    if (r.IsNull("BillDt"))
                    {
                        r["PRDSLABSLNO"] = 0;
                        r["PRDSLABID"] = "#0";
                        r["PRDSLABNAME"] = "0 days";
                        continue;
                    }

                    dsPrdSlab = prdSlabTr.getPeriodSlab(dsPrdSlabTr.Tables[0].Rows[0]["PrdSlabTrId"].ToString(),
                        Utility.CleanDate(r["BillDt"].ToString()), clDate);
                    if (dsPrdSlab == null || dsPrdSlab.Tables[0].Rows.Count == 0)
                    {
                        r["PRDSLABSLNO"] = 0;
                        r["PRDSLABID"] = "#0";
                        r["PRDSLABNAME"] = "0 days";
                        continue;
                    }
                    // Copies the first matching slab's SLNO, detail id and name into the row.
                    r["PRDSLABSLNO"] = dsPrdSlab.Tables[0].Rows[0]["SLNO"];
                    r["PRDSLABID"] = dsPrdSlab.Tables[0].Rows[0]["PrdSlabTrDetID"];
                    r["PRDSLABNAME"] = dsPrdSlab.Tables[0].Rows[0]["Name"];
                }
            }

            return dsAcRef;
        }
        
    }
}
