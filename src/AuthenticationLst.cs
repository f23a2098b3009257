/*
 * Fetches authentication, approval, posting, undo-rule, cashier-verification and photo/signature
 * restriction lists, plus pending counts, for the authentication screens. Each method creates its
 * own AuthenticationLstDB and passes the caller's condition string through unchanged. The class
 * keeps no state, so the methods can be called in any order. The only logic of its own is
 * getTotPhotoSignAuthPending. Unlike the other totals, it fetches the full photo/signature list
 * and counts its rows, rather than asking the data layer for a count.
 */
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
	/// <summary>
	/// Database query Information for Authentication
	/// </summary>
    public class AuthenticationLst
    {

        public AuthenticationLst()
        {
        }
        /// <summary>
        /// strCondi reaches the data layer as given. Any quoting or escaping of values inside it
        /// belongs to the caller.
        /// </summary>
        public DataSet getAuthenMastlst(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlst(strCondi);
        }
        public DataSet getAcAuthenMastlst(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAcAuthenMastlst(strCondi);
        }
        /// <summary>
        /// The unapproved and approved lists use separate data-layer queries. The caller picks one
        /// by method rather than by a flag.
        /// </summary>
        public DataSet getAcUnAuthenApprovelst(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAcUnAuthenApprovelst(strCondi);
        }
        public DataSet getAcAuthenApprovelst(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAcAuthenApprovelst(strCondi);
        }
        public DataSet getAcPostlist(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAcPostlist(strCondi);
        }
        public DataSet getUndoRulelst(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getUndoRulelst(strCondi);
        }
        /// <summary>
        /// The only list that takes no condition; the data layer decides the filter.
        /// </summary>
        public DataSet getAuthenDetlst()
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenDetlst();
        }

        
        /// <summary>
        /// These totals return an int count from the data layer and do not load the rows
        /// themselves.
        /// </summary>
        public int getTotAcAuthenMast(string paraCondition)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getTotAcAuthenMast(paraCondition);
        }
        public int getTotAcAuthenAcMast(string paraCondition)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getTotAcAuthenAcMast(paraCondition);
        }
        public int getTotAcAuthenPartyMast(string paraCondition)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getTotAcAuthenPartyMast(paraCondition);
        }
        /// <summary>
        /// The strEDtCondi argument is forwarded like any other condition string.
        /// </summary>
        public DataSet getAuthenMastlstByAcSuperId(string strEDtCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstByAcSuperId(strEDtCondi);
        }
        /// <summary>
        /// Each of these master-list methods maps one-to-one onto the data-layer method of the same
        /// name.
        /// </summary>
        public DataSet getAuthenMastlstForOtherSubMaster(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForOtherSubMaster(strCondi);
        }
        public DataSet getAllAuthenMastlstForMaster(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAllAuthenMastlstForMaster(strCondi);
        }
        public DataSet getAuthenMastlstForAllMaster(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForAllMaster(strCondi);
        }
        public DataSet getAuthenMastlstForPartyMaster(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForPartyMaster(strCondi);
        }
        public DataSet getAuthenMastlstForOtherMaster(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForOtherMaster(strCondi);
        }
        public DataSet getAuthenMastlstForGrnDCEtc(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForGrnDCEtc(strCondi);
        }
        public DataSet getAuthenMastlstForConsignment(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForConsignment(strCondi);
        }
        public DataSet getAuthenMastlstForQuotation(string strCondi)
        {
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getAuthenMastlstForQuotation(strCondi);
        }

        /// <summary>
        /// Uses an inline data-layer instance; the behaviour matches the other pass-through
        /// methods.
        /// </summary>
        public DataSet getCashierVeifyList(string strEDtCondi)
        {
            return new AuthenticationLstDB().getCashierVeifyList(strEDtCondi);            
        }

        /// <summary>
        /// NQKR 63227 : returns total Pending CashierVerify count
        /// </summary>
        public int getTotPendingCashierVerify(string filterString)
        {
            // Returns the pending cashier-verification count computed by the data layer for
            // filterString.
            return new AuthenticationLstDB().getTotPendingCashierVerify(filterString);            
        }

        /// <summary>
        /// Photo and Signature restriction list
        /// </summary>
        public DataSet getPhotoSignAuthList(string strCondi)
        {
            // Also serves as the source for the pending count below.
            AuthenticationLstDB objAuth = new AuthenticationLstDB();
            return objAuth.getPhotoSignAuthList(strCondi);
        }

        /// <summary>
        /// Total pending Authentication for Photo Signature Restriction.
        /// </summary>
        public int getTotPhotoSignAuthPending(string strCondi)
        {
            // The count is the number of rows in the first table of this list. For example, a list
            // of 3 rows gives 3.
            DataSet dsPendingList = getPhotoSignAuthList(strCondi);
            int intTotPending = 0;
            // A null DataSet gives 0. A DataSet with no tables would throw at Tables[0].
            if (dsPendingList != null)
                intTotPending = dsPendingList.Tables[0].Rows.Count;
            return intTotPending;
        }
    }
}
