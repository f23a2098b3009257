/*
 * Builds the SQL for tax acts and their GST rate settings, running it through the base class's
 * fill, getDataSet and getString with ids passed through quote. fillByID loads one act and its
 * settings into a TaxActDS. The list methods return DataSets and the lookups return single
 * strings. An act is live when its T is null or zero.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the tax acts (tax classes of goods, GS = G, and services, GS = S) and their GST rates.
    /// </summary>
    public class TaxActDB : DataBase
    {
        /// <summary>
        /// LIST ends in WHERE, so every use must append a condition.
        /// </summary>
        private const string LIST = "SELECT TaxAct.TaxActId, TaxAct.Name, TaxAct.TaxCode, TaxAct.GS, TaxAct.HSNCode FROM TaxAct WHERE ";

        public void fillByID(TaxActDS ds, string taxActID)
        {
            fill(ds, "TaxAct", "SELECT * FROM TaxAct WHERE TaxActId = " + quote(taxActID), string.Empty);
            // Settings are ordered by FromDt so an act's rates follow in date order.
            fill(ds, "GstTaxSetting", "SELECT * FROM GstTaxSetting WHERE TaxActId = " + quote(taxActID) + " ORDER BY FromDt", string.Empty);
        }

        public DataSet getEntityProperty(string taxActID)
        {
            return getDataSet("SELECT TaxAct.* FROM TaxAct WHERE TaxActId = " + quote(taxActID));
        }

        /// <summary>
        /// The live tax acts.
        /// </summary>
        public DataSet getTaxAcAct()
        {
            return getTaxAcActList(null);
        }

        /// <summary>
        /// The live tax acts of the condition (all when it is null), for pick lists.
        /// </summary>
        public DataSet getTaxAcActList(string condition)
        {
            // isnull counts a null T as live. The caller's condition is wrapped in parentheses so
            // that an OR inside it cannot bypass the live filter, e.g. "GS = 'G' OR GS = 'S'".
            return getDataSet(LIST + "isnull(TaxAct.T, 0) = 0" + (string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")") + " ORDER BY TaxAct.Name");
        }

        public DataSet getTaxAcActListByCondi(string condition)
        {
            // Has no live filter. An empty condition becomes 1=1, so all acts are returned,
            // dropped ones included.
            return getDataSet("SELECT TaxAct.* FROM TaxAct WHERE " + (string.IsNullOrEmpty(condition) ? "1=1" : condition) + " ORDER BY TaxAct.Name");
        }

        public string getTaxCodeByTaxActId(string taxActID)
        {
            return getString("SELECT TaxCode FROM TaxAct WHERE TaxActId = " + quote(taxActID));
        }

        public string getTaxActName(string taxActID)
        {
            return getString("SELECT Name FROM TaxAct WHERE TaxActId = " + quote(taxActID));
        }

        public DataSet getHSNCodeList()
        {
            // Lists each non-empty HSN code once, skipping nulls and empty strings.
            return getDataSet("SELECT DISTINCT HSNCode FROM TaxAct WHERE isnull(HSNCode, '') <> '' ORDER BY HSNCode");
        }

        public DataSet getGstTaxSettingList(string taxActID)
        {
            return getDataSet("SELECT GstTaxSetting.* FROM GstTaxSetting WHERE TaxActId = " + quote(taxActID) + " ORDER BY FromDt");
        }

        public string getItemTaxActId(string itmastID)
        {
            // Reads the act from the item (Itmast), not from TaxAct.
            return getString("SELECT TaxActId FROM Itmast WHERE ItmastId = " + quote(itmastID));
        }
    }
}
