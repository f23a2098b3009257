/*
 * Builds text filter conditions for stock lookups of one item and hands each to a new
 * DataAccess.ITStockDB, which returns the figure. Every full lookup starts with an ItmastId clause
 * and, for opening or closing figures, adds a Dt bound: strictly before the date for opening, on
 * or before it for closing. setFilterString then appends the optional location, section,
 * itRefMastID, rack and stock-book clauses. Shorter overloads fill their missing trailing
 * arguments with null and forward to the fullest overload of the same name. The class keeps no
 * state between calls.
 */
using System;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
    public class ITStock
    {

        /// <summary>
        /// With the overloads below it, this passes null for every filter it omits. Omitted filters
        /// add no clause, so the result covers every location, section, rack, itRefMastID and stock
        /// book of the item.
        /// </summary>
        public Decimal getCurrentItStock(string itmastID)
        {
            return getCurrentItStock(itmastID, null, null, null);
        }

        public Decimal getCurrentItStock(string itmastID, string locID)
        {
            return getCurrentItStock(itmastID, locID, null, null);
        }

        public Decimal getCurrentItStock(string itmastID, string locID, string secID)
        {
            return getCurrentItStock(itmastID, locID, secID, null);
        }

        public Decimal getCurrentItStock(string itmastID, string locID, string secID, string rackID)
        {
            return getCurrentItStock(itmastID, locID, secID, rackID, null, null);
        }

        public Decimal getCurrentItStock(string itmastID, string locID, string secID, string rackID, string itRefMastID)
        {
            return getCurrentItStock(itmastID, locID, secID, rackID, itRefMastID, null);
        }

        /// <summary>
        /// This is the only current-stock overload that builds a filter, and it adds no date bound.
        /// For example, ("I1", "L1", null, "R2") yields ItmastId ='I1' AND LocId ='L1' AND RackId
        /// ='R2'.
        /// </summary>
        public Decimal getCurrentItStock(string itmastID, string locID, string secID, string rackID, string itRefMastID, string stockBookID)
        {
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itRefMastID, stockBookID);

            return itStockDB.getCurrentItStock(strCondi);
        }


        /// <summary>
        /// Opening figure: the condition is DT &lt; date, so rows dated on the given day itself are
        /// left out. The date goes through Common.Utility.CleanDate before it is quoted.
        /// </summary>
        public Decimal getOpItStock(string itmastID, string dt, string locID, string secID, string rackID, string itrefmastId, string stockBookID)
        {
            dt = Common.Utility.CleanDate(dt);
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND DT <'" + escapeValue(dt) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefmastId, stockBookID);
            return itStockDB.getItStock(strCondi);
        }
        /// <summary>
        /// Closing figure: the condition is DT &lt;= date. For the same day D that the opening
        /// figure excludes, the rows dated D are included here.
        /// </summary>
        public Decimal getClItStock(string itmasID, string dt, string locID, string secID, string rackID, string itrefmastId, string stockBookID)
        {
            dt = Common.Utility.CleanDate(dt);
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            string strCondi = "ItmastId ='" + escapeValue(itmasID) + "'" + " AND DT <='" + escapeValue(dt) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefmastId, stockBookID);
            return itStockDB.getItStock(strCondi);
        }

        /// <summary>
        /// Filters on the qualified column Trig_CurItem.ItMastId and bypasses setFilterString, so
        /// no location or other filter can be added. The shape of the DataSet is decided by
        /// ITStockDB.
        /// </summary>
        public DataSet getCurrentItStockLocWise(string itmastID)
        {
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getCurrentItStockLocWise("Trig_CurItem.ItMastId ='" + escapeValue(itmastID) + "'");
        }

        /// <summary>
        /// These overloads pass null for whatever they omit, including rackID and stockBookID,
        /// before reaching the six-argument form.
        /// </summary>
        public Decimal getOPItAcStock(string itmastID, string opDt)
        {
            return getOPItAcStock(itmastID, opDt, null, null, null, null);
        }

        public Decimal getOPItAcStock(string itmastID, string opDt, string LocID)
        {
            return getOPItAcStock(itmastID, opDt, LocID, null, null, null);
        }

        public Decimal getOPItAcStock(string itmastID, string opDt, string LocID, string secID)
        {
            return getOPItAcStock(itmastID, opDt, LocID, secID, null, null);
        }
        public Decimal getOPItAcStock(string itmastID, string opDt, string LocID, string secID, string rackID)
        {
            return getOPItAcStock(itmastID, opDt, LocID, secID, rackID, null);
        }

        /// <summary>
        /// Passes null for itRefMastID, so this path never adds an itRefMastID clause. Callers that
        /// need that clause use getOPItAcStockWithBatch.
        /// </summary>
        public Decimal getOPItAcStock(string itmastID, string opDt, string locID, string secID, string rackID, string stockBookID)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <'" + escapeValue(Common.Utility.CleanDate(opDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, null, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItAcStock(strCondi);
        }

        /// <summary>
        /// Uses the same opening bound as getOPItAcStock but passes itrefMastId through and reads
        /// getItAcStockWithBatch instead of getItAcStock.
        /// </summary>
        public Decimal getOPItAcStockWithBatch(string itmastID, string opDt, string locID, string secID, string rackID, string stockBookID, string itrefMastId)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <'" + escapeValue(Common.Utility.CleanDate(opDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefMastId, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItAcStockWithBatch(strCondi);
        }


        public Decimal getCLItAcStock(string itmastID, string clDt)
        {
            return getCLItAcStock(itmastID, clDt, null, null, null, null);
        }

        public Decimal getCLItAcStock(string itmastID, string clDt, string LocID)
        {
            return getCLItAcStock(itmastID, clDt, LocID, null, null, null);
        }
        public Decimal getCLItAcStock(string itmastID, string clDt, string locID, string secID)
        {
            return getCLItAcStock(itmastID, clDt, locID, secID, null, null);
        }

        public Decimal getCLItAcStock(string itmastID, string clDt, string locID, string secID, string rackID)
        {
            return getCLItAcStock(itmastID, clDt, locID, secID, rackID, null);
        }

        /// <summary>
        /// Closing counterpart of getOPItAcStock. Dt &lt;= keeps rows dated on clDt itself, and
        /// itRefMastID is again passed as null.
        /// </summary>
        public Decimal getCLItAcStock(string itmastID, string clDt, string locID, string secID, string rackID, string stockBookID)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <='" + escapeValue(Common.Utility.CleanDate(clDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, null, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItAcStock(strCondi);
        }
        /// <summary>
        /// Same closing bound with itrefMastId applied, read through getItAcStockWithBatch.
        /// </summary>
        public Decimal getCLItAcStockWithBatch(string itmastID, string clDt, string locID, string secID, string rackID, string stockBookID, string itrefMastId)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <='" + escapeValue(Common.Utility.CleanDate(clDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefMastId, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItAcStockWithBatch(strCondi);
        }


        //------private---
        private string setFilterString(string filterSTring, string locID, string secID, string rackID, string itRefMastID, string stockBookID)
        {
            // Location and section are skipped when null, empty or the literal #ALL. Rack,
            // itRefMastID and stock book are skipped only when null or empty, so #ALL in those is
            // matched as a value. Clauses are appended in the order LocId, SecId, itRefMastID,
            // RackId, StockBookID. For example, locID L1, secID #ALL and rackID R2 append AND
            // LocId ='L1' AND RackId ='R2'.
            if (string.IsNullOrEmpty(locID) == false && locID != "#ALL")
            {
                filterSTring += " AND LocId ='" + escapeValue(locID) + "'";
            }

            if (string.IsNullOrEmpty(secID) == false && secID != "#ALL")
            {
                filterSTring += " AND SecId ='" + escapeValue(secID) + "'";
            }
            if (string.IsNullOrEmpty(itRefMastID) == false)
            {
                filterSTring += " AND itRefMastID ='" + escapeValue(itRefMastID) + "'";
            }
            if (string.IsNullOrEmpty(rackID) == false)
            {
                filterSTring += " AND RackId ='" + escapeValue(rackID) + "'";
            }
            if (string.IsNullOrEmpty(stockBookID) == false)
            {
                filterSTring += " AND StockBookID ='" + escapeValue(stockBookID) + "'";
            }
            return filterSTring;
        }

        private static string escapeValue(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, so ab'c
            // becomes ab''c. Null is returned as null, and C# concatenates null as an empty
            // string, so a null itmastID produces ItmastId =''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Passes both ids unchanged to ITStockDB. No filter string is built here, unlike the stock
        /// totals above.
        /// </summary>
        public string getPgNoByItMastLocId(string itmastID, string locID)
        {
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getPgNoByItMastLocId(itmastID, locID);
        }

        public DataSet getDataByItMastLocId(string itmastID, string locID)
        {
            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getDataByItMastLocId(itmastID, locID);
        }




        //physical stock
        public Decimal getOPItPhStock(string itmastID, string opDt, string LocID, string secID)
        {
            // Physical-stock overloads fill rackID and stockBookID with null before forwarding.
            return getOPItPhStock(itmastID, opDt, LocID, secID, null, null);
        }

        public Decimal getOPItPhStock(string itmastID, string opDt, string LocID, string secID, string rackID)
        {
            return getOPItPhStock(itmastID, opDt, LocID, secID, rackID, null);
        }
        /// <summary>
        /// Same opening bound and filters as getOPItAcStock, but reads getItPhStock.
        /// </summary>
        public Decimal getOPItPhStock(string itmastID, string opDt, string locID, string secID, string rackID, string stockBookID)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <'" + escapeValue(Common.Utility.CleanDate(opDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, null, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItPhStock(strCondi);
        }

        /// <summary>
        /// Opening physical stock with itrefMastId applied, read through getItPhStockWithBatch.
        /// </summary>
        public Decimal getOPItPhStockWithBatch(string itmastID, string opDt, string locID, string secID, string rackID, string stockBookID, string itrefMastId)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <'" + escapeValue(Common.Utility.CleanDate(opDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefMastId, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItPhStockWithBatch(strCondi);
        }

        public Decimal getCLItPhStock(string itmastID, string clDt, string locID, string secID)
        {
            return getCLItPhStock(itmastID, clDt, locID, secID, null, null);
        }

        public Decimal getCLItPhStock(string itmastID, string clDt, string locID, string secID, string rackID)
        {
            return getCLItPhStock(itmastID, clDt, locID, secID, rackID, null);
        }

        /// <summary>
        /// Closing physical stock: Dt &lt;= clDt, with itRefMastID passed as null.
        /// </summary>
        public Decimal getCLItPhStock(string itmastID, string clDt, string locID, string secID, string rackID, string stockBookID)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <='" + escapeValue(Common.Utility.CleanDate(clDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, null, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItPhStock(strCondi);
        }
        /// <summary>
        /// Closing physical stock with itrefMastId applied, read through getItPhStockWithBatch.
        /// </summary>
        public Decimal getCLItPhStockWithBatch(string itmastID, string clDt, string locID, string secID, string rackID, string stockBookID, string itrefMastId)
        {
            string strCondi = "ItmastId ='" + escapeValue(itmastID) + "'" + " AND Dt <='" + escapeValue(Common.Utility.CleanDate(clDt)) + "'";
            strCondi = setFilterString(strCondi, locID, secID, rackID, itrefMastId, stockBookID);

            DataAccess.ITStockDB itStockDB = new DataAccess.ITStockDB();
            return itStockDB.getItPhStockWithBatch(strCondi);
        }
    }
}
