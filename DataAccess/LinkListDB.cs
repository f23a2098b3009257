using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The heads that a linked head takes its sub-accounts from (AcLinkHasSub), with the linked head's balances on each.
    /// </summary>
    public class LinkListDB : AccountDB
    {
        /// <summary>
        /// Each head linked to the account, with its name and the account's opening balance, Dr, Cr and closing
        /// balance on it (0 where it has no lines), a head outside the balance sheet from strYrStartDt.
        /// </summary>
        public DataSet getLinkedListByAcMastID(string strAcMastId, string strFDt, string strTDt, string strYrStartDt, string strLocation, string strSection)
        {
            return getDataSet("SELECT AcLinkHasSub.AcHeadId, AcHead.Account, AcHead.AccountK, isnull(b.OpBal, 0) AS OpBal, isnull(b.Dr, 0) AS Dr,"
                + " isnull(b.Cr, 0) AS Cr, isnull(b.ClBal, 0) AS ClBal FROM AcLinkHasSub JOIN Acmast AcHead ON AcHead.AcmastId = AcLinkHasSub.AcHeadId LEFT JOIN ("
                + balances("Voucher.AcHeadId", strFDt, strTDt, strYrStartDt, strLocation, strSection, "Voucher.AcmastId = " + quote(strAcMastId))
                + ") b ON b.AcHeadId = AcLinkHasSub.AcHeadId WHERE AcLinkHasSub.AcmastId = " + quote(strAcMastId) + " ORDER BY AcHead.Account");
        }
    }
}
