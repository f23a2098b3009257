/*
 * Business rules for quotations. insert and update first run setData, which fills numbering,
 * location, item count and detail defaults from the master row. They then validate the party and
 * item rows, and post through QuotationDB only if validation passes. setData must come first,
 * because validate relies on the "#NA" sub-id that setData writes. delete runs validateDel, sets
 * the delete flag and posts, returning false on exceptions. The remaining public methods forward
 * queries to QuotationDB.
 */
using System;
using System.Data;
using Common;
using DataAccess;
using BusinessRules;

namespace BusinessRules
{
    public class Quotation
    {
        /// <summary>
        /// Holds the outcome of the last insert or update, which is also returned.
        /// </summary>
        private bool isValidated;

        public Quotation()
        {
        }

        public bool insert(QuotationDS ds, ErrorData errorData)
        {
            setData(ds, EntryEnum.Add);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                QuotationDB db = new QuotationDB();
                isValidated = db.post(ds, EntryEnum.Add);
            }

            return isValidated;

        }
        public bool update(QuotationDS ds, ErrorData errorData)
        {

            setData(ds, EntryEnum.Edit);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                QuotationDB db = new QuotationDB();
                isValidated = db.post(ds, EntryEnum.Edit);
            }
            return isValidated;
        }
        public bool delete(QuotationDS ds, ErrorData errorData)
        {
            bool b;
            // validateDel returns true, so deletion always reaches the post.
            b = validateDel(ds, errorData);
            if (b)
            {
                try
                {
                    BusinessHelper.FillDeleteFlag(ds, "QuotMast", "QuotMastId");
                    QuotationDB db = new QuotationDB();
                    b = db.post(ds, EntryEnum.Delete);
                }
                catch
                {
                    b = false;
                }
            }

            return b;
        }
        public bool postAnyWay(QuotationDS ds, EntryEnum entry)
        {
            try
            {
                DataBase db;
                db = new DataBase();
                db.postanyway(ds, entry);
                return true;

            }
            catch
            {
                return false;
            }
        }
        public void fillByID(QuotationDS ds, string QuotMastId)
        {
            QuotationDB db = new QuotationDB();
            db.fillByID(ds, QuotMastId);
        }
        /// <summary>
        /// Works on the first QuotMast and QuotAdd rows. The number type is read from the number
        /// configuration only when adding. On edit, the stored noEntryType decides whether BillNo
        /// is rebuilt.
        /// </summary>
        private void setData(QuotationDS ds, EntryEnum entry)
        {
            Allmast allmast = new Allmast();
            DataRow dr;
            DataRow quotAddRow;
            dr = ds.Tables["QuotMast"].Rows[0];
            quotAddRow = ds.Tables["QuotAdd"].Rows[0];
            // NoMastId is derived from the voucher sub-type, and LocId is taken from the current
            // location settings.
            dr["NoMastId"] = allmast.getNOID(dr["VcTypeSubId"].ToString());
            dr["LocId"] = Settings.locationInfo.locationID;

            setdataToQuotAdd(quotAddRow, ds.Tables["QuotDet"]);

            if (entry == EntryEnum.Add)
            {
                Nomast nomast = new Nomast();
                // The number configuration depends on both NoMastId and the quotation date, so Dt
                // must parse as a date.
                Common.Model.Number number = nomast.getNoConfig(dr["NoMastId"].ToString(), DateTime.Parse(dr["Dt"].ToString()));
                dr["noentryType"] = number.noEntryType;
            }

            if (dr["noEntryType"].ToString() == "1")
            {
                // With noEntryType "1", BillNo joins the trimmed prefix, number and suffix, so
                // "QT", "105" and "/A" give "QT105/A".
                dr["BillNo"] = dr["Pfix"].ToString().Trim() + dr["VcNo"].ToString().Trim() + dr["Sfix"].ToString().Trim();
            }

            for (int i = 0; i < ds.Tables["QuotDet"].Rows.Count; i++)
            {

                DataRow mysDet;
                mysDet = ds.Tables["QuotDet"].Rows[i];
                if (mysDet.RowState != DataRowState.Deleted)
                {

                    // Live detail rows inherit the master's location and section. Deleted rows are
                    // skipped because their values cannot be read.
                    mysDet["LocId"] = dr["LocId"];
                    mysDet["SecId"] = dr["SecId"];

                    if ((mysDet["ItsubId"]) == null || (mysDet["ItsubId"] == DBNull.Value))
                    {
                        // A missing item sub-id becomes "#NA", which validate then treats as
                        // blank.
                        mysDet["ItsubId"] = "#NA";
                    }
                }
            }
        }




        /// <summary>
        /// Requires a party account, and a sub-account when that account has sub-accounts. For
        /// items, it stops at the first live detail row with no unit, or with no sub-id ("#NA"
        /// included) whose item needs one, so at most one item error is logged.
        /// </summary>
        private bool validate(QuotationDS ds, ErrorData errorData)
        {
            bool b = true;
            Account ac;

            DataSet dsbc;
            DataRow opDet;
            DataRow master = ds.Tables["QuotMast"].Rows[0];
           


            if (master["AcmastId"].ToString() == string.Empty)
            {
                // Each check logs its error code through BusinessHelper.logerror.
                b = b && BusinessHelper.logerror("#CMORDERPARTYAC", errorData);
            }

            if ((master["AcmastId"].ToString() != string.Empty) && (master["AcSubId"].ToString() == string.Empty))
            {
                ac = new Account();
                dsbc = ac.getAcFeature(master["AcmastId"].ToString());
                // The sub-account check applies only when the account's first feature row has
                // HasSubAc "1".
                if (dsbc.Tables[0].Rows[0]["HasSubAc"].ToString() == "1")
                {
                    b = BusinessHelper.logerror("#CMORDERPARTYSUBAC", errorData);
                }

            }

            ItMast itMast = new ItMast();
            for (int i = 0; i < ds.Tables["QuotDet"].Rows.Count; i++)
            {
                opDet = ds.Tables["Quotdet"].Rows[i];
                if (opDet.RowState != DataRowState.Deleted)
                {
                    if ((opDet["UnitId"] == DBNull.Value) | (opDet["UnitId"] == null))
                    {
                        b = BusinessHelper.logerror("#CMUNITBLANK", errorData);
                        break;
                    }

                    if ((opDet["ItSubId"] == DBNull.Value) | (opDet["ItSubID"] == null) || (opDet["ItSubId"].ToString() == "#NA"))
                    {
                        dsbc = itMast.getItemFeature(opDet["ItMastId"].ToString());
                        if (dsbc.Tables[0].Rows[0]["HasItSub"].ToString() == "1")
                        {
                            b = BusinessHelper.logerror("#CMBATCHBLANK", errorData);
                            break;
                        }
                    }


                }
            }
            return b;
        }

        private bool validateDel(QuotationDS ds, ErrorData errorData)
        {
            return true;
        }


        public DataSet getItemnNoValueListByQuotMastId(string QuotMastId)
        {
            QuotationDB db = new QuotationDB();
            return db.getItemnNoValueListByQuotMastId(QuotMastId);

        }

        /// <summary>
        /// Uses tState 0.
        /// </summary>
        public DataSet getByCondi(string dCondi)
        {
            return getByCondi(dCondi, 0);
        }


        public DataSet getByCondi(string dCondi, int tState)
        {
            QuotationDB db = new QuotationDB();
            return db.getByCondi(dCondi, tState);

        }

        public DataSet getUnitListByQuotMastId(string QuotMastID)
        {
            QuotationDB db = new QuotationDB();
            return db.getUnitListByQuotMastId(QuotMastID);
        }

        public DataSet getentityproperty(string quotMastID)
        {
            QuotationDB db = new QuotationDB();
            return db.getentityproperty(quotMastID);

        }

        public DataSet getBatchNoListByQuotMastId(string quotMastID)
        {
            QuotationDB db = new QuotationDB();
            return db.getBatchNoListByQuotMastId(quotMastID);

        }

        public DataSet getAcSubNoListByQuotmstId(string billmastID)
        {
            QuotationDB db = new QuotationDB();
            return db.getAcSubNoListByQuotmstId(billmastID);
        }



        /// <summary>
        /// Sets TotItem to the count of non-null ItmastId values in QuotDet, or 0 when Compute
        /// gives DBNull.
        /// </summary>
        private void setdataToQuotAdd(DataRow myQuotAddRow, DataTable dtbQuotDet)
        {
            object obj = dtbQuotDet.Compute("Count(ItmastId)", "1=1");
            myQuotAddRow["TotItem"] = (obj == DBNull.Value ? 0 : decimal.Parse(obj.ToString()));

        }

        public DataSet getQuotDetailByID(string strQuotMastID)
        {
            QuotationDB quotatDB = new QuotationDB();
            return quotatDB.getQuotDetailByID(strQuotMastID);

        }

    }
}
