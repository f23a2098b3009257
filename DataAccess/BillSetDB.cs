using System.Data;
using Common;
using Common.Model;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the bill (voucher) types: their general-master rows (Allmast) and settings (BillTypeSet, one row
    /// a type), rights (BillRight), print layouts (BillRepXLayout), allowed accounts (BillTypeAc), terms
    /// (TradeTermConfig) and fields shown (BillFieldConfig). A sub type whose IsOverride is not 1 takes the
    /// trade settings of its parent type, as BillSet chooses.
    /// </summary>
    public class BillSetDB : DataBase
    {
        private string getSetting(string column, string allmastID)
        {
            return getSetting(column, allmastID, null);
        }

        private string getSetting(string column, string allmastID, IDbConnection connection)
        {
            return getString("SELECT " + column + " FROM BillTypeSet WHERE AllMastId = " + quote(allmastID), connection);
        }

        private int getIntSetting(string column, string allmastID, IDbConnection connection)
        {
            string value = getSetting(column, allmastID, connection);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        public void fillByID(BillSetDS ds, string allMastId)
        {
            fillDSByID(allMastId, ds, "Allmast");
            fillDSByID(allMastId, ds, "BillTypeSet");
            fillDSByID(allMastId, ds, "BillRight");
            fillDSByID(allMastId, ds, "BillRepXLayout");
        }

        /// <summary>
        /// Fills the table tblName of ds from the database table of that name, the rows of the bill type.
        /// </summary>
        public void fillDSByID(string allmastID, DataSet ds, string tblName)
        {
            fill(ds, tblName, "SELECT * FROM " + tblName + " WHERE AllMastId = " + quote(allmastID), string.Empty);
        }

        /// <summary>
        /// The bill type of the VAT rate for sales (billType S) or purchases (P).
        /// </summary>
        public string getVatHeadId(double taxRate, string billType)
        {
            return getString("SELECT AllMastId FROM BillTypeSet WHERE TaxRate = " + taxRate.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + " AND BillType = " + quote(billType) + " ORDER BY AllMastId LIMIT 1");
        }

        public string getTradeHeadTypeByBilltype(string allmastID)
        {
            return getSetting("TradeHeadType", allmastID);
        }

        public string getAcmastIdByBilltype(string allmastID)
        {
            return getSetting("AcmastId", allmastID);
        }

        public string getBillTypeAcmastId(string allmastID)
        {
            return getAcmastIdByBilltype(allmastID);
        }

        /// <summary>
        /// The accounts that the bill type trades the goods of a VAT rate through (TradeItConfig of the type and
        /// of a VAT group whose VAT class has that rate).
        /// </summary>
        public BillItem getTradeConfigItAcmastId(string allmastID, double taxRate)
        {
            return getBillItem("SELECT TradeItConfig.* FROM TradeItConfig JOIN ItVatGrp ON ItVatGrp.ItVatGrpId = TradeItConfig.ItVatGrpId"
                + " JOIN VatItClass ON VatItClass.VatItClassId = ItVatGrp.VatItClassId"
                + " WHERE TradeItConfig.VcTypeSubId = " + quote(allmastID) + " AND VatItClass.TaxRate = "
                + taxRate.ToString(System.Globalization.CultureInfo.InvariantCulture) + " LIMIT 1");
        }

        public DataSet getTermConfigByAllmastId(string allmastID)
        {
            return getDataSet("SELECT TradeTermConfig.* FROM TradeTermConfig WHERE AllMastId = " + quote(allmastID) + " ORDER BY AdjOrder");
        }

        /// <summary>
        /// The sub accounts the bill type may be entered for.
        /// </summary>
        public DataSet getSubNoValuelistAllMastId(string allmastID)
        {
            return getDataSet("SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.AcParentId FROM BillTypeAc JOIN AcSub ON AcSub.AcmastId = BillTypeAc.AcSubId"
                + " WHERE BillTypeAc.AllMastId = " + quote(allmastID) + " ORDER BY AcSub.Account");
        }

        /// <summary>
        /// The sub accounts of the bill type's trade configuration.
        /// </summary>
        public DataSet getTradeConfigSubNoListByAllMastId(string allmastID)
        {
            return getDataSet("SELECT DISTINCT AcSub.AcmastId, AcSub.Account, AcSub.Name FROM TradeItConfig JOIN AcSub ON AcSub.AcmastId = TradeItConfig.AcSubId"
                + " WHERE TradeItConfig.VcTypeSubId = " + quote(allmastID) + " ORDER BY AcSub.Account");
        }

        /// <summary>
        /// The parties (sub accounts of a party) the bill type may be entered for.
        /// </summary>
        public DataSet getPartyAccountByBilltype(string allmastID)
        {
            return getDataSet("SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.PartyMastId FROM BillTypeAc JOIN AcSub ON AcSub.AcmastId = BillTypeAc.AcSubId"
                + " WHERE BillTypeAc.AllMastId = " + quote(allmastID) + " AND AcSub.PartyMastId IS NOT NULL ORDER BY AcSub.Account");
        }

        public decimal getRoundOfftype(string allmastID)
        {
            string value = getSetting("RoundOffType", allmastID);
            return value == string.Empty ? 0 : decimal.Parse(value);
        }

        public DataSet getBillFeaturesByID(string allmastID)
        {
            return getById(allmastID);
        }

        public DataSet getById(string allmastID)
        {
            return getDataSet("SELECT BillTypeSet.* FROM BillTypeSet WHERE AllMastId = " + quote(allmastID));
        }

        public int getLineNarYN(string allmastID)
        {
            return getIntSetting("IsLineNar", allmastID, null);
        }

        public DataSet getPriceIdList(string allmastID)
        {
            return getDataSet("SELECT AllMastId, PricelistId, IsFixedRate FROM BillTypeSet WHERE AllMastId = " + quote(allmastID));
        }

        public DataSet getentityproperty(string allmastID)
        {
            return getDataSet("SELECT Allmast.*, BillTypeSet.* FROM Allmast LEFT JOIN BillTypeSet ON BillTypeSet.AllMastId = Allmast.AllMastId"
                + " WHERE Allmast.AllMastId = " + quote(allmastID));
        }

        public DataSet getFieldConfigartion(string allmastID)
        {
            return getDataSet("SELECT BillFieldConfig.* FROM BillFieldConfig WHERE AllMastId = " + quote(allmastID) + " ORDER BY FieldName");
        }

        public void updateLocalDevLayout(string billSetId, string layoutName)
        {
            execute("UPDATE BillTypeSet SET LocalDevLayout = " + quote(layoutName) + " WHERE AllMastId = " + quote(billSetId));
        }

        public int getOverride(string allmastID)
        {
            return getIntSetting("IsOverride", allmastID, null);
        }

        public string getVcPfix(string allmastID)
        {
            return getString("SELECT Pfix FROM Allmast WHERE AllMastId = " + quote(allmastID));
        }

        /// <summary>
        /// The settings a bill checks, with the section of the type.
        /// </summary>
        public DataSet getBillSetProperties(string allmastID)
        {
            return getDataSet("SELECT Allmast.AllMastId, Allmast.SecId, BillTypeSet.PricelistId, BillTypeSet.IsFixedRate, BillTypeSet.AllowanySec,"
                + " BillTypeSet.IsLineNar, isnull(BillTypeSet.ValidateVat, 0) AS ValidateVat FROM Allmast"
                + " LEFT JOIN BillTypeSet ON BillTypeSet.AllMastId = Allmast.AllMastId WHERE Allmast.AllMastId = " + quote(allmastID));
        }

        public bool isLockAfterPrint(string allmastID)
        {
            return getIntSetting("LockAfterPrint", allmastID, null) == 1;
        }

        public int getTotBillTypeSetRecs()
        {
            return int.Parse(getString("SELECT count(*) FROM BillTypeSet"));
        }

        public int getLicenceValidationRequired(string allmastID, IDbConnection connection)
        {
            return getIntSetting("LicenceValidation", allmastID, connection);
        }

        public DataSet getMTTypeProperty(string allmastID)
        {
            return getDataSet("SELECT AllMastId, MTTypeId, IsSkipInvoice FROM BillTypeSet WHERE AllMastId = " + quote(allmastID));
        }

        public int getSaveType(string allmastID)
        {
            return getIntSetting("SaveType", allmastID, null);
        }
    }
}
