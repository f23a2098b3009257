using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL the inventory forms share: the item lists of ItmastDB and the VAT classes, VAT groups, GST rates,
    /// bar codes and daily vouchers.
    /// </summary>
    public class InvDALHelperDB : ItmastDB
    {
        public DataSet getItemGroups()
        {
            return getItemGroup();
        }

        public DataSet getItemListByBarCode(string barcode)
        {
            return getByCondi("Type = 2 AND BarCode = " + quote(barcode));
        }

        public int getHasMultiUnit(string itMastID)
        {
            return getInt("SELECT HasMultiUnit FROM Itmast WHERE ItmastId = " + quote(itMastID));
        }

        public DataSet getItems()
        {
            return getItemList(0);
        }

        public void fillItemMaster(DataSet ds, string itmastId)
        {
            fill(ds, "ItMast", SELECT + "ItmastId = " + quote(itmastId), string.Empty);
        }

        public bool postOrder(DataSet ds, EntryEnum entry)
        {
            return post(ds, entry);
        }

        public DataSet getVatItClassList()
        {
            return getDataSet("SELECT * FROM VatItClass WHERE Type = 2 ORDER BY Name");
        }

        public DataSet getVatClassByParentID(string vatParentID)
        {
            return getDataSet("SELECT * FROM VatItClass WHERE ParentId = " + quote(vatParentID) + " ORDER BY Name");
        }

        public DataSet getVatClassHeads()
        {
            return getDataSet("SELECT * FROM VatItClass WHERE Type = 1 ORDER BY Name");
        }

        public DataSet getItVatGrp()
        {
            return getDataSet("SELECT * FROM ItVatGrp ORDER BY Name");
        }

        /// <summary>
        /// The GST rates of the tax act and trade type in force on the date, a row a tax class (as ServiceTaxDB.getSTaxProperties
        /// gives them); the rows of the latest date are in force, of the state before those of all states.
        /// </summary>
        public DataSet getGSTData(string taxActID, string tradeType, string wefDt, string statecode)
        {
            return getDataSet("SELECT * FROM (SELECT GSTData.*, GSTDataId AS ItVatGrpDetId, rank() OVER (ORDER BY WefDt DESC, isnull(StateCode, '') DESC) AS InForce"
                + " FROM GSTData WHERE TaxActId = " + quote(taxActID) + " AND TradeType = " + quote(tradeType)
                + " AND WefDt <= " + quote(wefDt) + " AND isnull(StateCode, '') IN ('', " + quote(statecode) + ")) GST"
                + " WHERE InForce = 1 ORDER BY VatClassHeadId");
        }

        /// <summary>
        /// The bills of each day of the period, with their quantities and amount, at the location and section ('' or #ALL: all).
        /// </summary>
        public DataSet getVchWiseDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            return getDataSet("SELECT BillSum.Dt, BillSum.VcTypeId, VoucherBillTypeGrp.Name AS VcType, BillSum.BillMastId, BillSum.BillNo,"
                + " SUM(BillSum.PurchQty) AS PurchQty, SUM(BillSum.SalesQty) AS SalesQty, SUM(BillSum.Amount) AS Amount"
                + " FROM BillSum LEFT JOIN VoucherBillTypeGrp ON VoucherBillTypeGrp.VoucherBillTypeId = BillSum.VcTypeId"
                + " WHERE BillSum.Dt BETWEEN " + quote(fromDate) + " AND " + quote(toDate)
                + " AND " + quote(strLocation) + " IN ('', '#ALL', BillSum.LocId) AND " + quote(strSubLocation) + " IN ('', '#ALL', BillSum.SecId)"
                + " AND " + condiString + " GROUP BY BillSum.Dt, BillSum.VcTypeId, VoucherBillTypeGrp.Name, BillSum.BillMastId, BillSum.BillNo"
                + " ORDER BY " + orderString);
        }

        /// <summary>
        /// The track numbers of the item of the bar code that hold stock at the location.
        /// </summary>
        public DataSet getItBarCodeTrackNoList(string barcode, string locId)
        {
            return getDataSet("SELECT ItRefMast.ItRefBaseId, Base.TrackNo, ItRefDet.ItmastId, Itmast.ItName,"
                + " SUM(ItRefDet.PurchQty - ItRefDet.SalesQty) AS BalQty FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId"
                + " LEFT JOIN ItRefMast Base ON Base.ItRefMastId = ItRefMast.ItRefBaseId JOIN Itmast ON Itmast.ItmastId = ItRefDet.ItmastId"
                + " WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND Itmast.BarCode = " + quote(barcode) + " AND " + quote(locId) + " IN ('', '#ALL', ItRefDet.LocId)"
                + " GROUP BY ItRefMast.ItRefBaseId, Base.TrackNo, ItRefDet.ItmastId, Itmast.ItName"
                + " HAVING SUM(ItRefDet.PurchQty - ItRefDet.SalesQty) <> 0 ORDER BY Base.TrackNo");
        }
    }
}
