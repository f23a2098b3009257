using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the account elements (principal, interest, charges, share, taxes ...)
    /// and of the accounts they post to for each account head.
    /// </summary>
    public class ElementDB : DataBase
    {
        private const string AC_SELECT = "SELECT Element.*, ElementAc.AcMastId, ElementAc.ElementAcMastId FROM ElementAc JOIN Element ON Element.ElementId = ElementAc.ElementId WHERE ";

        public DataSet getElementList(string condition)
        {
            return getElementList(condition, null);
        }

        public DataSet getElementList(string condition, string orderString)
        {
            return getDataSet("SELECT Element.* FROM Element WHERE " + condition + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "Element.ElementOrd" : orderString));
        }

        public string getElementType(string elementID)
        {
            return getString("SELECT ElementType FROM Element WHERE ElementId = " + quote(elementID));
        }

        public int getElementOrd(string elementID)
        {
            string ord = getString("SELECT ElementOrd FROM Element WHERE ElementId = " + quote(elementID));
            return ord == string.Empty ? 0 : int.Parse(ord);
        }

        public DataSet getAcElementList(string acmastID, string elementID, string filterString)
        {
            return getAcElementList(acmastID, elementID, filterString, null);
        }

        /// <summary>
        /// The elements of the account head (the one element when elementID is given) that meet the filter.
        /// </summary>
        public DataSet getAcElementList(string acmastID, string elementID, string filterString, string orderString)
        {
            string condition = "ElementAc.AcMastId = " + quote(acmastID);
            if (!string.IsNullOrEmpty(elementID))
            {
                condition += " AND ElementAc.ElementId = " + quote(elementID);
            }
            if (!string.IsNullOrEmpty(filterString))
            {
                condition += " AND " + filterString;
            }
            return getDataSet(AC_SELECT + condition + " ORDER BY " + (string.IsNullOrEmpty(orderString) ? "Element.ElementOrd" : orderString));
        }

        /// <summary>
        /// The account an element of the account head posts to.
        /// </summary>
        public string getElementAccount(string acmastID, string elementID)
        {
            return getString("SELECT ElementAcMastId FROM ElementAc WHERE AcMastId = " + quote(acmastID) + " AND ElementId = " + quote(elementID));
        }

        /// <summary>
        /// The elements that post to the account a voucher names, with their account heads.
        /// </summary>
        public DataSet getAcElementListByVoAcmastID(string acmastID)
        {
            return getDataSet(AC_SELECT + "ElementAc.ElementAcMastId = " + quote(acmastID) + " ORDER BY Element.ElementOrd, ElementAc.AcMastId");
        }
    }
}
