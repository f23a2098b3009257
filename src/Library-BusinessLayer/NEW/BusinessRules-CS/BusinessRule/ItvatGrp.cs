/*
 * Business rules for item VAT groups. insert and update first blank-normalise the TradeItConfig
 * account columns, then validate the group row, and post through ItVatGrpDB as an add or edit only
 * if every check passes. delete marks the rows with a delete flag and posts them, returning false
 * on any exception. postAnyWay posts the data through DataBase without validation. The remaining
 * methods forward lookups to ItVatGrpDB.
 */
using System;
using System.Data;
using BusinessRules;
using DataAccess;
using Common;

namespace BusinessRules
{
    public class ItVatGrp
    {

        /// <summary>
        /// Holds the outcome of the last insert or update, which is also returned.
        /// </summary>
        private bool isValidated;

        public ItVatGrp()
        {

        }

        public bool insert(ItvatGrpDS ds, ErrorData errorData)
        {
            // Normalisation runs before validation, so checks and the post both see DBNull rather
            // than empty strings.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                ItVatGrpDB db = new ItVatGrpDB();
                isValidated = db.post(ds, EntryEnum.Add);

            }
            return isValidated;

        }
        public bool update(ItvatGrpDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                ItVatGrpDB db = new ItVatGrpDB();
                isValidated = db.post(ds, EntryEnum.Edit);
            }
            return isValidated;
        }
        public bool delete(ItvatGrpDS ds, ErrorData errorData)
        {
            try
            {
                // Sets the delete flag on the ItvatGrp rows keyed by ItVatGrpId before posting
                // with EntryEnum.Delete.
                BusinessHelper.FillDeleteFlag(ds, "ItvatGrp", "ItVatGrpId");
                ItVatGrpDB db = new ItVatGrpDB();
                return db.post(ds, EntryEnum.Delete);
            }
            catch
            {
                return false;
            }

        }
        public bool postAnyWay(ItvatGrpDS ds, EntryEnum entry)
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

        /// <summary>
        /// For each non-deleted TradeItConfig row, replaces an empty acmastId, acheadid or acsubid
        /// with DBNull. Deleted rows are skipped because their current values cannot be read.
        /// </summary>
        private void setData(ItvatGrpDS ds)
        {

            foreach (DataRow myRow in ds.Tables["TradeItConfig"].Rows)
            {
                if (myRow.RowState != DataRowState.Deleted)
                {
                    if ((myRow.IsNull("acmastId")) || (myRow["acmastid"].ToString() == string.Empty))
                    {
                        myRow["acmastId"] = DBNull.Value;
                    }
                    if ((myRow.IsNull("acheadid")) || (myRow["acheadid"].ToString() == string.Empty))
                    {
                        myRow["AcHeadId"] = DBNull.Value;
                    }
                    if ((myRow.IsNull("acsubid")) || (myRow["acsubid"].ToString() == string.Empty))
                    {
                        myRow["acsubid"] = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the first ItvatGrp row. Each failed check is logged with its error code and
        /// combined into b through logerror's return value.
        /// </summary>
        private bool validate(ItvatGrpDS ds, ErrorData errorData)
        {
            bool b = true;

            DataRow myItvatGRp = ds.Tables["ItvatGrp"].Rows[0];

            if (myItvatGRp["Name"].ToString() == string.Empty)
            {
                b &= BusinessHelper.logerror("#CMVATITGROUPNAMEBLANK", errorData);
            }


            if (myItvatGRp["VatItClassId"].ToString() == string.Empty)
            {
                b &= BusinessHelper.logerror("#CMVATITCLASSIDBLANK", errorData);
            }

            // A name match is a duplicate only when the returned id is non-empty and differs from
            // this row's ItVatGrpId, so saving a group under its own name passes.
            string itVatGrpId = getByName(Utility.CleanString(myItvatGRp["Name"].ToString()));
            if (itVatGrpId != null)
            {
                if (itVatGrpId != string.Empty && (itVatGrpId != myItvatGRp["ItVatGrpId"].ToString()))
                {
                    b &= BusinessHelper.logerror("#CMVATITGROUPDUPLICATE", errorData);
                }
            }

            if (ds.Tables["TradeItConfig"].Rows.Count != 0)
            {
                foreach (DataRow myTradeItConfig in ds.Tables["TradeItConfig"].Rows)
                {
                    if (myTradeItConfig.RowState != DataRowState.Deleted)
                    {
                        // Validation also changes data: a blank AcSubId on a live config row
                        // becomes DBNull.
                        if ((myTradeItConfig["AcSubId"] == null) || (myTradeItConfig["AcSubId"].ToString() == string.Empty))
                        {
                            myTradeItConfig["AcsubId"] = DBNull.Value;
                        }
                    }
                }
            }

            return b;
        }


        public void fillByID(ItvatGrpDS ds, string itVatGrpId)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            db.fillByID(ds, itVatGrpId);
        }

        public DataSet getItVatGroupList()
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getItVatGroupList();
        }

        public DataSet getItVatGroupListByCondi(string condition)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getItVatGroupListByCondi(condition);
        }

        public DataSet getItVatGroups()
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getItVatGroups();
        }
        /// <summary>
        /// Returns the id that ItVatGrpDB finds for the name. validate treats null or empty as no
        /// match.
        /// </summary>
        public string getByName(string groupName)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getByName(groupName);
        }

        public double getTaxRate(string itVatGrpId)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return (db.getTaxRate(itVatGrpId));
        }

        public DataSet getentityproperty(string itVatGrpID)
        {

            ItVatGrpDB db = new ItVatGrpDB();
            return db.getentityproperty(itVatGrpID);

        }

        public DataSet getSubNoValuelistByItVatGrpId(string itVatGrpId)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getSubNoValuelistByItVatGrpId(itVatGrpId);

        }

        public DataSet getTradeItConfigByCondi(string condition)
        {
            ItVatGrpDB db = new ItVatGrpDB();
            return db.getTradeItConfigByCondi(condition);
        }

    }
}
