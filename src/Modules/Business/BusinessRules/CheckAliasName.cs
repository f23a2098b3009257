/*
 * Stateless business-layer wrapper over CheckAliasNameDB for alias fields, foreign-key references
 * and field lookups. Every method builds a new CheckAliasNameDB and returns its result as is. No
 * input checks, caching or exception handling happen here, so null arguments and database errors
 * are left entirely to the data layer.
 */
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    /// Summary description for CheckAliasName.
    /// </summary>
    public class CheckAliasName
    {
        /// <summary>
        /// Returns the DataSet exactly as CheckAliasNameDB builds it; an empty result is not turned
        /// into null or an error here.
        /// </summary>
        public DataSet getByFieldName(string strFieldName)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getByFieldName(strFieldName);
        }

        public DataSet getFromFrnKeyRef(string strFieldName, string strOrgnlfield)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getFromFrnKeyRef(strFieldName, strOrgnlfield);
        }

        /// <summary>
        /// The five strings are forwarded in the same order, and the returned bool is the data
        /// layer's own result.
        /// </summary>
        public bool insert(string tblid, string TblName, string ForeignKey, string OriginalTbl, string originalfield)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.insert(tblid, TblName, ForeignKey, OriginalTbl, originalfield);
        }

        public DataSet getAliasNameDepencency(string strFieldName)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getAliasNameDepencency(strFieldName);
        }

        public DataSet getSelfNameDep(string strFieldName)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getSelfNameDep(strFieldName);
        }

        /// <summary>
        /// Unlike the DataSet lookups, this method and CheckAliasField return a single string
        /// straight from the data layer.
        /// </summary>
        public string getOriginalFieldName(string strFieldName)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getOriginalFieldName(strFieldName);
        }

        public DataSet getGrpByAliasNameDep(string strFieldName)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.getGrpByAliasNameDep(strFieldName);
        }
        public string CheckAliasField(string strFieldName)
        {

            CheckAliasNameDB CheckAliasNameDB = new CheckAliasNameDB();
            return CheckAliasNameDB.CheckAliasField(strFieldName);
        }

        /// <summary>
        /// Takes table name, field name and original field in that order; GetForignKey is the same
        /// call without the original field.
        /// </summary>
        public DataSet GetForignKeyTbl(string strTblName, string strFieldName, string strOriginalField)
        {
            CheckAliasNameDB CheckAliasNameDB = new CheckAliasNameDB();
            return CheckAliasNameDB.GetForignKeyTbl(strTblName, strFieldName, strOriginalField);
        }

        public DataSet GetForignKey(string strTblName, string strFieldName)
        {
            CheckAliasNameDB CheckAliasNameDB = new CheckAliasNameDB();
            return CheckAliasNameDB.GetForignKey(strTblName, strFieldName);
        }

        /// <summary>
        /// Passes only tblid and originalfield, two of the five values insert takes, and returns
        /// the data layer's bool.
        /// </summary>
        public bool update(string tblid, string originalfield)
        {
            CheckAliasNameDB checkAliasNameDB = new CheckAliasNameDB();
            return checkAliasNameDB.update(tblid, originalfield);
        }

        public DataSet GetFieldExist(string strTblName, string strFieldName)
        {
            CheckAliasNameDB CheckAliasNameDB = new CheckAliasNameDB();
            return CheckAliasNameDB.GetFieldExist(strTblName, strFieldName);
        }

        public DataSet isforprimaryid(string strTblName, string strFieldName)
        {
            CheckAliasNameDB CheckAliasNameDB = new CheckAliasNameDB();
            return CheckAliasNameDB.isforprimaryid(strTblName, strFieldName);
        }


    }
}
