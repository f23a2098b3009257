/*
 * Looks up IFSC code records through IFSCCodeDB. Typed search text is passed through
 * Utility.CleanString first, while the ByCondi method forwards its filter unchanged.
 */
using System;
using System.Data;
using Common;
using DataAccess;

namespace BusinessRules
{
    public class IFSCCode
    {
        public DataSet getIFSCCodeByTypedText(string strTypedText)
        {
            strTypedText = Utility.CleanString(strTypedText).Trim();
            IFSCCodeDB ifscCodeDB = new IFSCCodeDB();
            return ifscCodeDB.getIFSCCodeByTypedText(strTypedText);
        }

        public DataSet getIFSCCodeDetails(string ifscmastID)
        {
            // Null becomes empty and single quotes are doubled, so an ID of O'K becomes the quoted
            // literal 'O''K' inside the condition.
            return getIFSCCODELISTByCondi("IFSCCodeList.IFSCMastID='" + (ifscmastID ?? string.Empty).Replace("'", "''") + "'");
        }
        public DataSet getIFSCCODELIST(string typedString, string filterString, out string seachedcolname)
        {
            // Unlike getIFSCCodeByTypedText, the cleaned text is not trimmed here.
            typedString = Utility.CleanString(typedString);
            IFSCCodeDB ifscCodeDB = new IFSCCodeDB();
            return ifscCodeDB.getIFSCCODELIST(typedString, filterString, out seachedcolname);
        }

        public DataSet getIFSCCODELISTByCondi(string filterString)
        {

            IFSCCodeDB ifscCodeDB = new IFSCCodeDB();
            return ifscCodeDB.getIFSCCODELISTByCondi(filterString);

        }
    }
}
