using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the price lists: the rate entries (RateMast) of a price list from a date, and their rates
    /// (RateDet) per item, batch and sale unit (#NA: any unit; no batch: any batch).
    /// </summary>
    public class PriceDB : DataBase
    {
        private const string RATES = " FROM RateDet JOIN RateMast ON RateMast.RateMastId = RateDet.RateMastId JOIN Itmast ON Itmast.ItmastId = RateDet.ItmastId";

        public void fillByID(PriceDS ds, string ratemastId)
        {
            string where = " WHERE RateMastId = " + quote(ratemastId);
            fill(ds, "RateMast", "SELECT * FROM RateMast" + where, string.Empty);
            fill(ds, "RateDet", "SELECT * FROM RateDet" + where, string.Empty);
        }

        /// <summary>
        /// The rates of the price list in force on the date: each item's (batch's and unit's) of the latest entry dated on or before it.
        /// </summary>
        public DataSet getPriceList(string pricelistid, string dt)
        {
            return getPriceListByCondi(pricelistid, dt, "1 = 1", string.Empty, string.Empty);
        }

        /// <summary>
        /// As getPriceList, for the items of the condition and the entries of the location and section ('' or #ALL: any).
        /// </summary>
        public DataSet getPriceListByCondi(string priceListId, string toDate, string itemcondiString, string locID, string secID)
        {
            return getDataSet("SELECT DISTINCT ON (RateDet.ItmastId, RateDet.ItSubId, RateDet.ItSaleUnitId) RateDet.*, RateMast.Dt, Itmast.CitCode, Itmast.ItName"
                + RATES + " WHERE RateMast.PriceListId = " + quote(priceListId) + " AND RateMast.Dt <= " + quote(Utility.CleanDate(toDate))
                + " AND " + itemcondiString + " AND " + quote(locID) + " IN ('', '#ALL', isnull(RateMast.LocId, '')) AND " + quote(secID) + " IN ('', '#ALL', isnull(RateMast.SecId, ''))"
                + " ORDER BY RateDet.ItmastId, RateDet.ItSubId, RateDet.ItSaleUnitId, RateMast.Dt DESC");
        }

        /// <summary>
        /// The rate entries of the price list, the latest first.
        /// </summary>
        public DataSet getPriceEntryList(string parentid)
        {
            return getDataSet("SELECT RateMast.* FROM RateMast WHERE RateMast.PriceListId = " + quote(parentid) + " ORDER BY RateMast.Dt DESC");
        }

        public DataSet getPriceEntryListByItmastId(string parentid, string strItMastId)
        {
            return getDataSet("SELECT RateMast.*, RateDet.Rate, RateDet.RatePer FROM RateMast JOIN RateDet ON RateDet.RateMastId = RateMast.RateMastId"
                + " WHERE RateMast.PriceListId = " + quote(parentid) + " AND RateDet.ItmastId = " + quote(strItMastId) + " ORDER BY RateMast.Dt DESC");
        }

        public DataSet getItemnNoValueListByRatemastId(string ratemastID)
        {
            return details("Itmast.ItmastId, Itmast.ItName", "Itmast ON Itmast.ItmastId = RateDet.ItmastId", ratemastID);
        }

        public DataSet getCitListByRatemastId(string ratemastID)
        {
            return details("Itmast.ItmastId, Itmast.CitCode", "Itmast ON Itmast.ItmastId = RateDet.ItmastId", ratemastID);
        }

        public DataSet getUnitListByRatemastId(string ratemastID)
        {
            return details("Unit.UnitId, Unit.UnitName", "Unit ON Unit.UnitId = RateDet.ItSaleUnitId", ratemastID);
        }

        public DataSet getBatchListByRatemastId(string ratemastID)
        {
            return details("ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId", "ItSub ON ItSub.ItSubId = RateDet.ItSubId", ratemastID);
        }

        private DataSet details(string fields, string join, string ratemastID)
        {
            return getDataSet("SELECT DISTINCT " + fields + " FROM RateDet JOIN " + join + " WHERE RateDet.RateMastId = " + quote(ratemastID));
        }

        public DataSet getentityproperty(string rateMastId)
        {
            return getDataSet("SELECT Entity.* FROM RateMast JOIN Entity ON Entity.EntityId = '#PRICE' WHERE RateMast.RateMastId = " + quote(rateMastId));
        }

        /// <summary>
        /// The rate of the item in the price list on the date (table Rate: Rate, RatePer, RatePerItem, Discount), its unit's
        /// or any unit's, its batch's or any batch's, from the latest entry; and the item's metres and tons a piece (table Item).
        /// </summary>
        public DataSet getItemRate(object itmastId, object pricelistId, object itUnitId, object itBatchId, object date)
        {
            DataSet ds = new DataSet();
            fill(ds, "Rate", "SELECT RateDet.Rate, RateDet.RatePer, RateDet.RatePerItem, RateDet.Discount" + RATES
                + " WHERE RateDet.ItmastId = " + quote(itmastId.ToString()) + " AND RateMast.PriceListId = " + quote(pricelistId.ToString())
                + " AND RateMast.Dt <= " + quote(Utility.CleanDate(date.ToString()))
                + " AND RateDet.ItSaleUnitId IN ('#NA', " + quote(itUnitId.ToString()) + ") AND isnull(RateDet.ItSubId, '') IN ('', " + quote(itBatchId.ToString()) + ")"
                + " ORDER BY RateMast.Dt DESC, RateDet.ItSaleUnitId = '#NA', RateDet.ItSubId IS NULL LIMIT 1", string.Empty);
            fill(ds, "Item", "SELECT PipeMtr, PipeTon FROM Itmast WHERE ItmastId = " + quote(itmastId.ToString()), string.Empty);
            return ds;
        }

        /// <summary>
        /// The discount of the rate getItemRate finds; 0 where there is none.
        /// </summary>
        public double getItemDiscountRate(object itmastId, object pricelistId, object itUnitId, object itBatchId, object date, object ratePer)
        {
            DataTable rate = getItemRate(itmastId, pricelistId, itUnitId, itBatchId, date).Tables["Rate"];
            return rate.Rows.Count == 0 || rate.Rows[0]["Discount"] == DBNull.Value ? 0 : Convert.ToDouble(rate.Rows[0]["Discount"]);
        }
    }
}
