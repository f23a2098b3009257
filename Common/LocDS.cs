using System.Data;

namespace Common
{
    /// <summary>
    /// A location or section (LocSec) with its local-language name (LocSecK), the sections
    /// entered (LocRight) and viewed (LocView) from it, and the book begin dates of heads (LocAcBegin).
    /// </summary>
    public class LocDS : TypedDataSet
    {
        public LocDS()
        {
            addTable("LocSec", "LocSecId", "Name", "MailName", "LocId", "IsLoc", "IsSec", "BrPfix", "IsHO", "IsExtention",
                "ExtUnderLocId", "LocKindId", "AreaId", "StateId", "ZoneId", "RegionId", "ProductRef", "GSTNo", "ChkSumId",
                "IsOnline", "BookBeginDT", "YearStartDt", "YearEndDt", "DayBeginDt", "DayEndDt", "CuEdt", "EDT", "R", "T", "MId");
            addTable("LocSecK", "LocSecId", "Lang", "NameK");
            addTable("LocRight", "LocSecId", "SecId", "LocId", "EDT").PrimaryKey = keys("LocRight");
            addTable("LocView", "LocSecId", "SecId", "LocId").PrimaryKey = keys("LocView");
            addTable("LocAcBegin", "LocSecId", "AcMastId", "Dt").PrimaryKey = keys("LocAcBegin");
        }

        /// <summary>
        /// The key of a detail: the location and its second column.
        /// </summary>
        private DataColumn[] keys(string tableName)
        {
            return new DataColumn[] { Tables[tableName].Columns[0], Tables[tableName].Columns[1] };
        }
    }
}
