using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the VAT item groups and the accounts they trade through (TradeItConfig).
    /// </summary>
    public class ItVatGrpDB : DataBase
    {
        /// <summary>
        /// The tax rate of the group's VAT class; 0 for a group that isn't there.
        /// </summary>
        public double getTaxRate(string itVatGrpId)
        {
            string taxRate = getString("SELECT VatItClass.TaxRate FROM ItVatGrp JOIN VatItClass ON VatItClass.VatItClassId = ItVatGrp.VatItClassId"
                + " WHERE ItVatGrp.ItVatGrpId = " + quote(itVatGrpId));
            return taxRate == string.Empty ? 0 : double.Parse(taxRate, System.Globalization.CultureInfo.InvariantCulture);
        }

        public void fillByID(ItvatGrpDS ds, string itVatGrpId)
        {
            string where = " WHERE ItVatGrpId = " + quote(itVatGrpId);
            fill(ds, "ItvatGrp", "SELECT * FROM ItVatGrp" + where, string.Empty);
            fill(ds, "TradeItConfig", "SELECT * FROM TradeItConfig" + where, string.Empty);
        }

        /// <summary>
        /// The groups with the name and tax rate of their VAT class.
        /// </summary>
        public DataSet getItVatGroupList()
        {
            return getItVatGroupListByCondi("1 = 1");
        }

        public DataSet getItVatGroupListByCondi(string condition)
        {
            return getDataSet("SELECT ItVatGrp.*, VatItClass.Name AS VatItClassName, VatItClass.TaxRate FROM ItVatGrp"
                + " LEFT JOIN VatItClass ON VatItClass.VatItClassId = ItVatGrp.VatItClassId WHERE " + condition + " ORDER BY ItVatGrp.Name");
        }

        public DataSet getItVatGroups()
        {
            return new InvDALHelperDB().getItVatGrp();
        }

        /// <summary>
        /// The id of the group of this name, or an empty string.
        /// </summary>
        public string getByName(string groupName)
        {
            return getString("SELECT ItVatGrpId FROM ItVatGrp WHERE upper(Name) = upper(" + quote(groupName) + ")");
        }

        public DataSet getentityproperty(string itVatGrpID)
        {
            return getDataSet("SELECT Entity.* FROM ItVatGrp JOIN Entity ON Entity.EntityId = '#ITVATGRP' WHERE ItVatGrp.ItVatGrpId = " + quote(itVatGrpID));
        }

        /// <summary>
        /// The sub accounts the group trades through.
        /// </summary>
        public DataSet getSubNoValuelistByItVatGrpId(string itVatGrpId)
        {
            return getDataSet("SELECT DISTINCT AcSub.AcmastId AS AcSubId, AcSub.Account FROM TradeItConfig JOIN AcSub ON AcSub.AcmastId = TradeItConfig.AcSubId"
                + " WHERE TradeItConfig.ItVatGrpId = " + quote(itVatGrpId) + " ORDER BY AcSub.Account");
        }

        public DataSet getTradeItConfigByCondi(string condition)
        {
            return getDataSet("SELECT TradeItConfig.* FROM TradeItConfig WHERE " + condition);
        }
    }
}
