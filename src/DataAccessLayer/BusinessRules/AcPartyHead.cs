/*
 * Wraps AcPartyHeadDB and DataBase for party-head data held in a DataSet. An update first fills
 * blank prefix columns on the AcPartyHead table, then runs validation, and posts to the database
 * only when validation passes. fill and the property-list lookup forward straight to
 * AcPartyHeadDB.
 */
using System;
using DataAccess;
using Common;
using System.Data;

namespace BusinessRules
{
    public class AcPartyHead
    {
        public bool insert(DataSet ds, ErrorData errorData)
        {
            return true;
        }

        public bool update(DataSet ds, ErrorData errorData)
        {
            // Set Data
            setData(ds);
            // validate
            bool isValid = validate(ds, errorData);
            // post
            if (isValid)
            {
                AcPartyHeadDB acPartyHdDB = new AcPartyHeadDB();
                isValid = acPartyHdDB.post(ds, EntryEnum.Update);
            }
            return isValid;
        }
        /// <summary>
        /// Any exception from DataBase.postanyway is caught and turned into false, so callers see a
        /// failure only through the return value and never get the exception details.
        /// </summary>
        public bool postAnyWay(DataSet ds, EntryEnum entry)
        {
            try
            {
                // Post
                DataBase database = new DataBase();
                database.postanyway(ds, entry);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces null or DBNull prefix values with empty strings on every non-deleted
        /// AcPartyHead row. Deleted rows are skipped because reading their current values throws in
        /// ADO.NET.
        /// </summary>
        private void setData(DataSet ds)
        {
            foreach (DataRow dr in ds.Tables["AcPartyHead"].Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    if (dr["AcPartyHdPfix"] == null || dr["AcPartyHdPfix"] == System.DBNull.Value)
                        dr["AcPartyHdPfix"] = string.Empty;
                    if (dr["LocPfix"] == null || dr["LocPfix"] == System.DBNull.Value)
                        dr["LocPfix"] = string.Empty;
                    if (dr["SecPfix"] == null || dr["SecPfix"] == System.DBNull.Value)
                        dr["SecPfix"] = string.Empty;
                }
            }
        }
        private bool validate(DataSet ds, ErrorData errorData)
        {
            return true;
        }
        public void fill(DataSet ds)
        {
            AcPartyHeadDB acPartyHdDB = new AcPartyHeadDB();
            acPartyHdDB.fill(ds);
        }
        public DataSet getByAcPartyHdPropertyList(string acPartyHdPfix)
        {
            AcPartyHeadDB acPartyHDDB = new AcPartyHeadDB();
            return acPartyHDDB.getByAcPartyHdPropertyList(acPartyHdPfix);
        }
    }
}
