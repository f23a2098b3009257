using System.Data;
using System.Globalization;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the VAT classes (heads type 1, classes type 2, each of a tax rate and voucher type):
    /// the lists InvDALHelperDB reads, and the rates.
    /// </summary>
    public class VatItClassDB : InvDALHelperDB
    {
        private const string LIST = "SELECT VatItClass.*, Head.Name AS HeadName FROM VatItClass LEFT JOIN VatItClass Head ON Head.VatItClassId = VatItClass.ParentId"
            + " WHERE VatItClass.Type = 2";

        /// <summary>
        /// The class of the rate for the voucher type, or an empty string.
        /// </summary>
        public string getVatItClassId(double taxRate, string vcType)
        {
            return getString("SELECT VatItClassId FROM VatItClass WHERE Type = 2 AND TaxRate = " + taxRate.ToString(CultureInfo.InvariantCulture)
                + " AND VcTypeId = " + quote(vcType));
        }

        /// <summary>
        /// The classes with the name of their head.
        /// </summary>
        public DataSet getVatClassList()
        {
            return getDataSet(LIST + " ORDER BY VatItClass.Name");
        }

        public DataSet getVatClassListByVatType(string vatType)
        {
            return getDataSet(LIST + " AND VatItClass.VcTypeId = " + quote(vatType) + " ORDER BY VatItClass.Name");
        }

        /// <summary>
        /// The tax rate of the class; 0 for a class that isn't there.
        /// </summary>
        public double getTaxRateByID(string vatItClassId)
        {
            string taxRate = getString("SELECT TaxRate FROM VatItClass WHERE VatItClassId = " + quote(vatItClassId));
            return taxRate == string.Empty ? 0 : double.Parse(taxRate, CultureInfo.InvariantCulture);
        }
    }
}
