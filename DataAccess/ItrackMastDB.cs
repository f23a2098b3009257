/*
 * Each pending-list query builds a WHERE fragment on ItRefMast and ItRefDet, always starting with
 * the voucher type, and passes it to the inherited unbilled. Account and item filters are added to
 * that fragment with AND.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The goods notes of a voucher type (GRN #11, DN #12) not billed yet, per item.
    /// </summary>
    public class ItrackMastDB : ItRefDB
    {
        /// <summary>
        /// The quoted id comes first, so every overload's further conditions can simply be appended
        /// with AND.
        /// </summary>
        private static string vcType(string vcTypeID)
        {
            return "ItRefMast.VcTypeId = " + quote(vcTypeID);
        }

        public DataSet getPendingList(string vcTypeID)
        {
            return unbilled(vcType(vcTypeID));
        }

        public DataSet getPendingList(string vcTypeID, string itemID)
        {
            return unbilled(vcType(vcTypeID) + " AND ItRefDet.ItmastId = " + quote(itemID));
        }

        public DataSet getPendingListbyAcmastid(string vcTypeID, string acmastID)
        {
            return unbilled(vcType(vcTypeID) + " AND ItRefMast.AcmastId = " + quote(acmastID));
        }

        public DataSet getPendingListbyAcmastidItemId(string vcTypeID, string acmastID, string itemID)
        {
            // The account is matched on the master row and the item on the detail row, and both
            // must hold.
            return unbilled(vcType(vcTypeID) + " AND ItRefMast.AcmastId = " + quote(acmastID) + " AND ItRefDet.ItmastId = " + quote(itemID));
        }
    }
}
