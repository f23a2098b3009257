/*
 * Business layer for temple party records. Insert and update stamp the current user onto the party
 * row, validate it, and post through TemplePartyMastDB only when every check passes. Delete and
 * postAnyWay post without validating. Reads such as fillByID and partyListByCondi hand straight to
 * a new TemplePartyMastDB. setDefaultData seeds one blank address row per address category.
 */
using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class TemplePartyMast
    {
        /// <summary>
        /// Holds the outcome of the latest insert or update on this instance; each of those calls
        /// overwrites it.
        /// </summary>
        bool isValidated = false;
        public TemplePartyMast()
        { }


        #region Functions
        

        /// <summary>
        /// Returns false without posting when a check fails. The dataset needs a PartyMastTemple
        /// row, since setData and validate both read Rows[0].
        /// </summary>
        public bool insert(Common.TemplePartyMastDS ds, Common.ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                TemplePartyMastDB partyDB = new TemplePartyMastDB();
                partyDB.post(ds, EntryEnum.ADD);
            }
            return isValidated;
        }

        public bool update(Common.TemplePartyMastDS ds, Common.ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated)
            {
                TemplePartyMastDB partyDB = new TemplePartyMastDB();
                partyDB.post(ds, EntryEnum.EDIT);
            }
            return isValidated;
        }

        /// <summary>
        /// Flags the rows for deletion and posts them; any exception is swallowed and surfaces only
        /// as a false return.
        /// </summary>
        public bool delete(TemplePartyMastDS ds, Common.ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "PartyMastTemple", "PartyMastTempleId");
                TemplePartyMastDB partyDB = new TemplePartyMastDB();
                partyDB.post(ds, EntryEnum.Delete);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Skips setData and validate and posts through DataBase.postanyway with the given entry
        /// kind.
        /// </summary>
        public bool postAnyWay(TemplePartyMastDS ds, EntryEnum entry)
        {
            try
            {
                DataBase db = new DataBase();
                db.postanyway(ds, entry);
                return true;
            }
            catch { return false; }
        }


        public void fillByID(TemplePartyMastDS ds, string PartyMastTempleId)
        {
            TemplePartyMastDB partyDB = new TemplePartyMastDB();
            partyDB.fillByID(ds, PartyMastTempleId);
        }

        public DataSet partyListByCondi(string condi)
        {
            TemplePartyMastDB partyDB = new TemplePartyMastDB();
            return partyDB.partyListByCondi(condi);
        }

        #endregion

        #region local function

        private void setData(Common.TemplePartyMastDS ds)
        {
            DataRow dr = ds.Tables["PartyMastTemple"].Rows[0];
            dr["UserId"] = Settings.userInfo.userId;
        }

        /// <summary>
        /// Clearing first keeps row i aligned with category i, so three categories leave rows 0 to
        /// 2, each holding its category's AllMastId.
        /// </summary>
        public void setDefaultData(Common.TemplePartyMastDS ds)
        {
            ds.addressTemple.Rows.Clear();
            int i;
            Allmast allmast = new Allmast();
            DataSet Dscomadd = allmast.getAddCategory();

            for (i = 0; i < Dscomadd.Tables[0].Rows.Count; i++)
            {
                // Set before CreateBlank so the new row takes a fresh primary id as its default
                // rather than repeating the previous one.
                ds.Tables["addressTemple"].Columns["AddressTempleId"].DefaultValue = BusinessHelper.NewPrimaryID("addressTemple");

                Utility.CreateBlank(ds.Tables["AddressTemple"]);
                DataRow drAdd = ds.Tables["AddressTemple"].Rows[i]; ;
                drAdd["AddcategoryId"] = Dscomadd.Tables[0].Rows[i]["AllMastId"];
            }

        }

        /// <summary>
        /// Every check runs even after one fails, so all problems are logged in one pass; the
        /// result is the AND of the logerror return values.
        /// </summary>
        private bool validate(Common.TemplePartyMastDS ds, Common.ErrorData errorData)
        {
            bool isValidated = true;
            DataRow drParty = ds.Tables["PartyMastTemple"].Rows[0];


            if (drParty["PartyNo"].ToString() == String.Empty)
            {
                isValidated &= BusinessHelper.logerror("dd", errorData);
            }
            if (drParty["Name"].ToString() == String.Empty)
            {
                isValidated &= BusinessHelper.logerror("DD", errorData);
            }
            if (drParty["ComAddressId"].ToString() == String.Empty)
            {
                isValidated &= BusinessHelper.logerror("dd", errorData);
            }
            // A party number already in use returns that record's id; a match with this row's own
            // id is a record editing itself and passes.
            string maxpartyNo = getByPartyNo(drParty["PartyNo"].ToString());
            if (maxpartyNo != null && maxpartyNo != String.Empty && maxpartyNo != drParty["PartyMastTempleId"].ToString())
            {
                isValidated &= BusinessHelper.logerror("#CMAC2", errorData);
            }


            DataRow dr;
            bool flag = false;
            // Needs a live address row for the ComAddressId category that has a Name; RowState is
            // tested first because reading a deleted row's values throws.
            for (int i = 0; i < ds.Tables["AddressTemple"].Rows.Count; i++)
            {
                dr = ds.Tables["AddressTemple"].Rows[i];
                if (dr.RowState != DataRowState.Deleted && dr["AddcategoryId"].ToString() == drParty["ComAddressId"].ToString() && dr["Name"].ToString() != String.Empty)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                isValidated &= BusinessHelper.logerror("dd", errorData);
            }
            return isValidated;

        }

        public DataSet getPlaceByPartyId(string paraPartyMastId)
        {
            TemplePartyMastDB partyDB = new TemplePartyMastDB();
            return partyDB.getPlaceByPartyId(paraPartyMastId);
        }

        public string getByPartyNo(string paraPartyNo)
        {
            TemplePartyMastDB partyDB = new TemplePartyMastDB();
            return partyDB.getByPartyNo(paraPartyNo);
        }
        #endregion
    }
}
