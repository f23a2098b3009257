/*
 * Builds the SQL for LocSec rows and the users' rights on them from a few constant filters and
 * private fragment builders. entryIds and viewIds return subqueries of section ids, and
 * locationsOf turns such a set into the locations it names or holds. The public lists pass these
 * fragments to getLocSecListByCondi or getDataSet. Single values go through getValue, and dates
 * are formatted through getDate. The overloads taking an IDbConnection pass it down to getString
 * or getDataSet. Condition and filter strings from callers are placed unquoted into the WHERE
 * clause.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the locations and sections (LocSec) and of the rights of users on them:
    /// a user enters the sections that LocRight lists under the home location and views those
    /// that LocView lists, all of them or, where the user is limited to a selection
    /// (AppUser.IsSelectedEntry, IsSelectedView), those also in UserLS, UserLSView.
    /// </summary>
    public class LocDB : DataBase
    {
        /// <summary>
        /// Ends in WHERE, so every use must append a condition.
        /// </summary>
        private const string SELECT = "SELECT LocSec.* FROM LocSec WHERE ";
        private const string ORDER = " ORDER BY LocSec.Name";
        /// <summary>
        /// coalesce counts a null IsExtention as 0, so rows without the flag are still locations;
        /// extension counters are left out.
        /// </summary>
        private const string LOCATIONS = "LocSec.IsLoc = 1 AND coalesce(LocSec.IsExtention, 0) = 0";
        private const string SECTIONS = "LocSec.IsSec = 1";

        /// <summary>
        /// Fills every table of the DataSet with the rows whose LocSecId is the id. Each table name
        /// is used as a database table, which must have a LocSecId column.
        /// </summary>
        public void fillByID(LocDS ds, string locSecId)
        {
            string condition = " WHERE LocSecId = " + quote(locSecId);
            foreach (DataTable table in ds.Tables)
            {
                fill(ds, table.TableName, "SELECT * FROM " + table.TableName + condition, string.Empty);
            }
        }

        /// <summary>
        /// Only the LocSec columns are loaded, into whichever table the caller names.
        /// </summary>
        public void fillDSByID(string locSecId, DataSet ds, string tableName)
        {
            fill(ds, tableName, SELECT + "LocSec.LocSecId = " + quote(locSecId), string.Empty);
        }

        public DataSet getByID(string locSecId)
        {
            return getByID(locSecId, null);
        }

        /// <summary>
        /// The other overload reaches this one with a null connection.
        /// </summary>
        public DataSet getByID(string locSecId, IDbConnection connection)
        {
            return getDataSet(SELECT + "LocSec.LocSecId = " + quote(locSecId), connection);
        }

        public DataSet getLocSecByID(string locSecId)
        {
            return getByID(locSecId);
        }

        public DataSet getLocSecByLocSecID(string locSecId)
        {
            return getByID(locSecId);
        }

        /// <summary>
        /// Returns the LocSec row itself, not Entity rows.
        /// </summary>
        public DataSet getentityproperty(string locSecId)
        {
            return getByID(locSecId);
        }

        /// <summary>
        /// The location with its local-language name.
        /// </summary>
        public DataSet getLocationDetail(string locSecId)
        {
            // The LEFT JOIN keeps a location with no LocSecK row, leaving Lang and NameK null. A
            // location with several LocSecK rows comes back once per row.
            return getDataSet("SELECT LocSec.*, LocSecK.Lang, LocSecK.NameK FROM LocSec LEFT JOIN LocSecK ON LocSecK.LocSecId = LocSec.LocSecId WHERE LocSec.LocSecId = " + quote(locSecId));
        }

        public DataSet getLocSecListByCondi(string condition)
        {
            // The condition is inserted as it stands, so any literals in it must already be
            // quoted.
            return getDataSet(SELECT + condition + ORDER);
        }

        /// <summary>
        /// The locations (extension counters not among them) that meet the filter, when there is one.
        /// </summary>
        public DataSet getLocations(string filter)
        {
            // A null or empty filter gives all locations. Otherwise the filter is added after AND
            // without brackets, so a filter using OR has to bracket itself.
            return getLocSecListByCondi(LOCATIONS + (string.IsNullOrEmpty(filter) ? string.Empty : " AND " + filter));
        }

        public DataSet getAllLocations(string filter)
        {
            return getLocations(filter);
        }

        public DataSet getLocationsList()
        {
            // Same rows as getLocations(null), but only id and name.
            return getDataSet("SELECT LocSec.LocSecId, LocSec.Name FROM LocSec WHERE " + LOCATIONS + ORDER);
        }

        public DataSet getCoreLocationsPfix()
        {
            return getLocPfixList();
        }

        public DataSet getLocPfixList()
        {
            return getDataSet("SELECT LocSec.LocSecId, LocSec.Name, LocSec.BrPfix FROM LocSec WHERE " + LOCATIONS + ORDER);
        }

        public DataSet getSecPfixList()
        {
            return getDataSet("SELECT LocSec.LocSecId, LocSec.Name, LocSec.BrPfix FROM LocSec WHERE " + SECTIONS + ORDER);
        }

        /// <summary>
        /// This bypasses LOCATIONS, so locations flagged as extensions are kept along with the
        /// counters.
        /// </summary>
        public DataSet getLocationsIncludeExtentionCounter()
        {
            return getLocSecListByCondi("(LocSec.IsLoc = 1 OR LocSec.IsExtention = 1)");
        }

        public DataSet getSections()
        {
            return getLocSecListByCondi(SECTIONS);
        }

        public DataSet getLocationAndSections()
        {
            return getLocSecListByCondi("(LocSec.IsLoc = 1 OR LocSec.IsSec = 1)");
        }

        public DataSet getSecListbyKindId(string locKindId)
        {
            return getLocSecListByCondi(SECTIONS + " AND LocSec.LocKindId = " + quote(locKindId));
        }

        public DataSet getHoLocations()
        {
            // Unlike LOCATIONS, this does not test IsExtention.
            return getLocSecListByCondi("LocSec.IsLoc = 1 AND LocSec.IsHO = 1");
        }

        public DataSet getBranchLocations()
        {
            // coalesce counts a null IsHO as a branch.
            return getLocSecListByCondi(LOCATIONS + " AND coalesce(LocSec.IsHO, 0) = 0");
        }

        public string getHoLocID()
        {
            // Where several head offices exist, the lowest LocSecId in sort order is returned.
            return getString("SELECT LocSecId FROM LocSec WHERE IsLoc = 1 AND IsHO = 1 ORDER BY LocSecId LIMIT 1");
        }

        public bool isHeadOffice(string locSecId)
        {
            // The flag is compared as text, so any value other than "1" gives false.
            return getValue("IsHO", locSecId) == "1";
        }

        public DataSet getLocSecRight(string condition)
        {
            return getDataSet("SELECT LocRight.* FROM LocRight WHERE " + condition + " ORDER BY LocRight.SecId");
        }

        public DataSet getLocSecView(string condition)
        {
            return getDataSet("SELECT LocView.* FROM LocView WHERE " + condition + " ORDER BY LocView.SecId");
        }

        /// <summary>
        /// The entries of an entity of the general masters (#AREA, #STATE ...) open to the location (or to all).
        /// </summary>
        private DataSet getMasters(string entityId, string locSecId)
        {
            // coalesce counts a null LocId as empty, so entries without a location appear
            // alongside those of the given one. Rows sort by OrdNo, then Name.
            return getDataSet("SELECT Allmast.* FROM Allmast WHERE Allmast.Type = 2 AND Allmast.EntityId = " + quote(entityId)
                + " AND coalesce(Allmast.LocId, '') IN ('', " + quote(locSecId) + ") ORDER BY Allmast.OrdNo, Allmast.Name");
        }

        public DataSet getArea(string locSecId)
        {
            return getMasters("#AREA", locSecId);
        }

        public DataSet getState(string locSecId)
        {
            return getMasters("#STATE", locSecId);
        }

        public DataSet getZone()
        {
            return getMasters("#ZONE", null);
        }

        public DataSet getRegion()
        {
            return getMasters("#REGION", null);
        }

        public DataSet getKind()
        {
            return getDataSet("SELECT LocKind.* FROM LocKind WHERE LocKind.Type = 2 ORDER BY LocKind.Name");
        }

        /// <summary>
        /// A column of the location as text (dates as yyyy-MM-dd).
        /// </summary>
        private string getValue(string column, string locSecId)
        {
            return getValue(column, locSecId, null);
        }

        private string getValue(string column, string locSecId, IDbConnection connection)
        {
            // The column is spliced in as SQL text. The callers pass fixed column names or the
            // to_char expression built by getDate.
            return getString("SELECT " + column + " FROM LocSec WHERE LocSecId = " + quote(locSecId), connection);
        }

        private string getDate(string column, string locSecId, IDbConnection connection)
        {
            // Year-month-day text compares and sorts in date order.
            return getValue("to_char(" + column + ", 'YYYY-MM-DD')", locSecId, connection);
        }

        public string getNameByID(string locSecId)
        {
            return getValue("Name", locSecId);
        }

        public string getMailNameByID(string locSecId)
        {
            return getValue("MailName", locSecId);
        }

        public string getBrPfix(string locSecId)
        {
            return getValue("BrPfix", locSecId);
        }

        public string getItemProductRef(string locSecId)
        {
            return getValue("ProductRef", locSecId);
        }

        public string getChkSumID(string locSecId)
        {
            return getValue("ChkSumId", locSecId);
        }

        public string getGSTNo(string locId)
        {
            return getValue("GSTNo", locId);
        }

        public int getIsOnline(string locId)
        {
            // Only the text "1" maps to 1; any other result maps to 0.
            return getValue("IsOnline", locId) == "1" ? 1 : 0;
        }

        public string getBookBeginingDateByLocID(string locId, IDbConnection connection)
        {
            return getDate("BookBeginDT", locId, connection);
        }

        public string getYearStartDate(string locId, IDbConnection connection)
        {
            return getDate("YearStartDt", locId, connection);
        }

        public string getYearEndDate(string locId, IDbConnection connection)
        {
            return getDate("YearEndDt", locId, connection);
        }

        public string getDayBeginDate(string locId, IDbConnection connection)
        {
            return getDate("DayBeginDt", locId, connection);
        }

        public string getDayEndDt(string locId, IDbConnection connection)
        {
            return getDate("DayEndDt", locId, connection);
        }

        /// <summary>
        /// The date the head's book begins at the location, where it has one of its own.
        /// </summary>
        public string getLocAcBeginDtByAcMastIdandLocId(string acMastId, string locId, IDbConnection connection)
        {
            // Looks up LocAcBegin, the head's own begin date at that location, by head and
            // location.
            return getString("SELECT to_char(Dt, 'YYYY-MM-DD') FROM LocAcBegin WHERE AcMastId = " + quote(acMastId) + " AND LocSecId = " + quote(locId), connection);
        }

        /// <summary>
        /// The ids the user enters: the sections LocRight lists under the home location
        /// (homeLocId, or the user's own when null).
        /// </summary>
        private static string entryIds(string userId, string homeLocId)
        {
            // AppUser is joined only by the user id, so every LocRight row of the home location is
            // paired with that one user row; an unknown user yields no ids. A null homeLocId takes
            // the home location from the AppUser column. When IsSelectedEntry is 1, a section must
            // also be in the user's UserLS rows. A null or other value means no limit.
            return "SELECT LocRight.SecId FROM LocRight JOIN AppUser ON AppUser.AppUserId = " + quote(userId)
                + " WHERE LocRight.LocSecId = " + (homeLocId == null ? "AppUser.HomeLocId" : quote(homeLocId))
                + " AND (coalesce(AppUser.IsSelectedEntry, 0) <> 1 OR LocRight.SecId IN (SELECT UserLS.LocSecId FROM UserLS WHERE UserLS.AppUserId = " + quote(userId) + "))";
        }

        /// <summary>
        /// The ids the user views: the sections LocView lists under the home location.
        /// </summary>
        private static string viewIds(string userId)
        {
            // The home location always comes from AppUser here. IsSelectedView and UserLSView
            // limit the list just as IsSelectedEntry and UserLS do for entry.
            return "SELECT LocView.SecId FROM LocView JOIN AppUser ON AppUser.AppUserId = " + quote(userId) + " AND LocView.LocSecId = AppUser.HomeLocId"
                + " WHERE coalesce(AppUser.IsSelectedView, 0) <> 1 OR LocView.SecId IN (SELECT UserLSView.LocSecId FROM UserLSView WHERE UserLSView.AppUserId = " + quote(userId) + ")";
        }

        /// <summary>
        /// The locations among the ids, or holding a section among them.
        /// </summary>
        private static string locationsOf(string ids)
        {
            // The ids subquery is used twice. If ids holds section S whose LocId is location L,
            // then L is selected even when L itself is not in ids.
            return "LocSec.IsLoc = 1 AND (LocSec.LocSecId IN (" + ids + ") OR LocSec.LocSecId IN (SELECT s.LocId FROM LocSec s WHERE s.LocSecId IN (" + ids + ")))";
        }

        public DataSet getEntryLocationsByUserID(string userId)
        {
            return getEntryLocationsByUserID(userId, null);
        }

        public DataSet getEntryLocationsByUserID(string userId, string homeLocId)
        {
            // A null homeLocId means the user's own home location.
            return getLocSecListByCondi(locationsOf(entryIds(userId, homeLocId)));
        }

        public DataSet getEntrySectionsByUserID(string userId)
        {
            return getEntrySectionsByUserID(userId, null, false);
        }

        public DataSet getEntrySectionsByUserID(string userId, string homeLocId)
        {
            return getEntrySectionsByUserID(userId, homeLocId, false);
        }

        public DataSet getEntrySectionsByUserID(string userId, string homeLocId, bool isIDAndPfixOnly)
        {
            // With isIDAndPfixOnly set, only LocSecId and BrPfix are read, not all columns.
            return getDataSet("SELECT " + (isIDAndPfixOnly ? "LocSec.LocSecId, LocSec.BrPfix" : "LocSec.*") + " FROM LocSec WHERE "
                + SECTIONS + " AND LocSec.LocSecId IN (" + entryIds(userId, homeLocId) + ")" + ORDER);
        }

        public DataSet getViewLocationsByUserID(string userId)
        {
            // The id is renamed ViewLocId, so readers of this set use that column name rather than
            // LocSecId.
            return getDataSet("SELECT LocSec.LocSecId AS ViewLocId, LocSec.Name, LocSec.BrPfix FROM LocSec WHERE " + locationsOf(viewIds(userId)) + ORDER);
        }

        public DataSet getViewSectionsByUserID(string userId)
        {
            // The id is renamed ViewSecId here.
            return getDataSet("SELECT LocSec.LocSecId AS ViewSecId, LocSec.Name, LocSec.BrPfix FROM LocSec WHERE "
                + SECTIONS + " AND LocSec.LocSecId IN (" + viewIds(userId) + ")" + ORDER);
        }

        /// <summary>
        /// 1 where the user enters the location or section (at the home location), else 0.
        /// </summary>
        public int isEntryLocSecRight(string userId, string locSecId)
        {
            // Always uses the user's own home location.
            string ids = entryIds(userId, null);
            // This is the locationsOf test without IsLoc = 1. A section matches when its id is
            // among the entry ids, and a location matches through one of those sections. Any count
            // other than "0" gives 1.
            return getString("SELECT count(*) FROM LocSec WHERE LocSec.LocSecId = " + quote(locSecId) + " AND (LocSec.LocSecId IN (" + ids
                + ") OR LocSec.LocSecId IN (SELECT s.LocId FROM LocSec s WHERE s.LocSecId IN (" + ids + ")))") == "0" ? 0 : 1;
        }
    }
}
