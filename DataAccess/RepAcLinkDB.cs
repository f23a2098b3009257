using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the lines a linked head (AcmastId) shows in the final accounts (RepAcLink)
    /// and of the heads each line sums (RepAcLinkDet).
    /// </summary>
    public class RepAcLinkDB : DataBase
    {
        public void postOrder(DataSet ds, EntryEnum entry)
        {
            post(ds, entry);
        }

        public void fillByID(RepAcLinkDS ds, string repAcLinkID)
        {
            foreach (string table in new string[] { "RepAcLink", "RepAcLinkDet" })
            {
                fill(ds, table, "SELECT * FROM " + table + " WHERE RepAcLinkId = " + quote(repAcLinkID), string.Empty);
            }
        }

        /// <summary>
        /// The line detail (RepAcLinkDetId) of the linked head that sums the head, or an empty string.
        /// </summary>
        public string getIDbyAcMastID(string acMastID, string acHeadID)
        {
            return getString("SELECT RepAcLinkDetId FROM RepAcLinkDet WHERE AcmastId = " + quote(acMastID) + " AND AcHeadId = " + quote(acHeadID));
        }

        /// <summary>
        /// The first line (by print order) of the linked head, or an empty string.
        /// </summary>
        public string getRepAcLinkIDByAcMastID(string acMastID)
        {
            return getString("SELECT RepAcLinkId FROM RepAcLink WHERE AcmastId = " + quote(acMastID) + " ORDER BY PrintOrder, RepAcLinkId LIMIT 1");
        }

        /// <summary>
        /// The id of the entry (its fact table row) that holds the lines of the linked head: its first line.
        /// </summary>
        public string getFactTableIDbyAcMastID(string acMastID)
        {
            return getRepAcLinkIDByAcMastID(acMastID);
        }

        /// <summary>
        /// The lines of the linked head with the heads each sums.
        /// </summary>
        public DataSet getRepAcLinkList(string linkAcID)
        {
            return getDataSet("SELECT RepAcLink.RepAcLinkId, RepAcLink.AcmastId, RepAcLink.DispName, RepAcLink.DispNameK, RepAcLink.PrintOrder,"
                + " RepAcLinkDet.RepAcLinkDetId, RepAcLinkDet.AcHeadId, AcHead.Account AS AcHead FROM RepAcLink"
                + " LEFT JOIN RepAcLinkDet ON RepAcLinkDet.RepAcLinkId = RepAcLink.RepAcLinkId LEFT JOIN Acmast AcHead ON AcHead.AcmastId = RepAcLinkDet.AcHeadId"
                + " WHERE RepAcLink.AcmastId = " + quote(linkAcID) + " ORDER BY RepAcLink.PrintOrder, RepAcLink.RepAcLinkId, AcHead.Account");
        }

        /// <summary>
        /// The lines (display names) of the linked head by print order, as the final accounts read them.
        /// </summary>
        public DataSet getDispNameListByAcMastID(string acMastID)
        {
            return new FinalAcDB().GetRepaclinkDS(acMastID);
        }
    }
}
