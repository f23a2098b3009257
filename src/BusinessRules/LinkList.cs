/*
 * Passes the account id, from and to dates, year start date, location and section unchanged to a
 * new LinkListDB and returns its DataSet.
 */
using System.Data;

namespace BusinessRules
{
    public class LinkList
    {
        public System.Data.DataSet getLinkedListByAcMastID(string strAcMastId, string strFDt, string strTDt, string strYrStartDt, string strLocation, string strSection)
        {
            DataAccess.LinkListDB linkListDB = new DataAccess.LinkListDB();
            return linkListDB.getLinkedListByAcMastID(strAcMastId, strFDt, strTDt, strYrStartDt, strLocation, strSection);
        }

    }

}
