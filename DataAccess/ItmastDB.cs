using System.Data;
using Common;
using Common.Model;
using Npgsql;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the items (Itmast: groups type 1, items type 2; ItAll: the items with the names of their codes).
    /// Consumable items have IsCons = 1.
    /// </summary>
    public class ItmastDB : DataBase
    {
        protected const string SELECT = "SELECT Itmast.* FROM Itmast WHERE ";
        protected const string ORDER = " ORDER BY Itmast.ItName";

        /// <summary>
        /// The pattern of what starts with value; SQL Server's [_] for a plain underscore is \_ in LIKE.
        /// </summary>
        protected static string startsWith(string value)
        {
            return quote((value ?? string.Empty).Replace("[_]", "\\_") + "%");
        }

        protected int getInt(string sql)
        {
            string value = getString(sql);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        /// <summary>
        /// Posts the items; false where the database refuses a row whose key is there already, as ItMast.insert reads it.
        /// </summary>
        public new bool post(DataSet ds, EntryEnum entry)
        {
            try
            {
                return base.post(ds, entry);
            }
            catch (PostgresException e) when (e.SqlState == "23505")
            {
                return false;
            }
        }

        public void fillByID(ItmastDS ds, string itMastId)
        {
            fill(ds, "ItMast", SELECT + "ItmastId = " + quote(itMastId), string.Empty);
        }

        public DataSet getByCondi(string strCondi)
        {
            return getDataSet(SELECT + strCondi + ORDER);
        }

        public DataSet getByName(string name)
        {
            return getByCondi("upper(ItName) = upper(" + quote(name) + ")");
        }

        public DataSet getByCitCode(string citCode)
        {
            return getByCondi("CitCode = " + quote(citCode));
        }

        public DataSet getByItMastID(string itMastID)
        {
            return getByCondi("ItmastId = " + quote(itMastID));
        }

        public DataSet getRackByItmastID(string itMastID)
        {
            return getDataSet("SELECT Rack.* FROM Itmast JOIN Rack ON Rack.RackId = Itmast.RackId WHERE Itmast.ItmastId = " + quote(itMastID));
        }

        public string getRackName(string itMastID)
        {
            return getString("SELECT Rack.Name FROM Itmast JOIN Rack ON Rack.RackId = Itmast.RackId WHERE Itmast.ItmastId = " + quote(itMastID));
        }

        /// <summary>
        /// The id of the item or group of this name, or an empty string.
        /// </summary>
        public string getItCodeByItName(string itName)
        {
            return getString("SELECT ItmastId FROM Itmast WHERE upper(ItName) = upper(" + quote(itName) + ")");
        }

        public string getItNameByItmastId(string itMastID)
        {
            return getString("SELECT ItName FROM Itmast WHERE ItmastId = " + quote(itMastID));
        }

        public string getItCodeByCitCode(string citCode)
        {
            return getString("SELECT ItmastId FROM Itmast WHERE CitCode = " + quote(citCode));
        }

        public string getItVatGrpID(string itMastID)
        {
            return getString("SELECT ItVatGrpId FROM Itmast WHERE ItmastId = " + quote(itMastID));
        }

        /// <summary>
        /// The account the item's VAT group trades through in the voucher type.
        /// </summary>
        public string getTradeHead(string itMastId, string vcType)
        {
            return getString("SELECT TradeItConfig.AcmastId FROM Itmast JOIN TradeItConfig ON TradeItConfig.ItVatGrpId = Itmast.ItVatGrpId"
                + " WHERE Itmast.ItmastId = " + quote(itMastId) + " AND TradeItConfig.VcTypeId = " + quote(vcType));
        }

        /// <summary>
        /// The accounts the item's VAT group trades through in the voucher type; a configuration of the sub type comes first.
        /// </summary>
        public BillItem getItemAcmastId(string itCode, string vcType, string vcSubType)
        {
            return getBillItem("SELECT TradeItConfig.* FROM Itmast JOIN TradeItConfig ON TradeItConfig.ItVatGrpId = Itmast.ItVatGrpId"
                + " WHERE Itmast.ItmastId = " + quote(itCode) + " AND TradeItConfig.VcTypeId = " + quote(vcType)
                + " AND isnull(TradeItConfig.VcTypeSubId, '') IN ('', " + quote(vcSubType) + ")"
                + " ORDER BY isnull(TradeItConfig.VcTypeSubId, '') DESC LIMIT 1");
        }

        /// <summary>
        /// The items; with a tState of 1 only those in the normal (0) and refill (1) states.
        /// </summary>
        public DataSet getItemList(int tState)
        {
            return getByCondi("Type = 2" + (tState == 1 ? " AND isnull(T, 0) IN (0, 1)" : string.Empty));
        }

        public DataSet getItemListWithGroupName()
        {
            return getDataSet("SELECT ItAll.* FROM ItAll WHERE ItAll.Type = 2 ORDER BY ItAll.GroupName, ItAll.ItName");
        }

        public DataSet getItemNameList()
        {
            return getDataSet("SELECT ItmastId, ItName, CitCode FROM Itmast WHERE Type = 2" + ORDER);
        }

        public DataSet getListByCodeOrItName(string itCodeOrName, out string citCodeORitName)
        {
            return listByCodeOrItName(itCodeOrName, "Type = 2", out citCodeORitName);
        }

        /// <summary>
        /// The items whose code starts with itCodeOrName (citCodeORitName is then CitCode), else those whose name does (ItName).
        /// </summary>
        protected DataSet listByCodeOrItName(string itCodeOrName, string condition, out string citCodeORitName)
        {
            citCodeORitName = "CitCode";
            DataSet ds = getByCondi(condition + " AND CitCode ILIKE " + startsWith(itCodeOrName));
            if (ds.Tables[0].Rows.Count == 0)
            {
                citCodeORitName = "ItName";
                ds = getByCondi(condition + " AND ItName ILIKE " + startsWith(itCodeOrName));
            }
            return ds;
        }

        public DataSet getIdItemNameByCodeORItname(string itCodeORName)
        {
            return idItemName(itCodeORName, "Type = 2");
        }

        /// <summary>
        /// The id and name of the items whose code or name is itCodeORName.
        /// </summary>
        protected DataSet idItemName(string itCodeORName, string condition)
        {
            return getDataSet("SELECT ItmastId, ItName, CitCode FROM Itmast WHERE " + condition + " AND (upper(CitCode) = upper(" + quote(itCodeORName)
                + ") OR upper(ItName) = upper(" + quote(itCodeORName) + "))" + ORDER);
        }

        public DataSet getItemListByName(string paraName)
        {
            return getByCondi("Type = 2 AND ItName ILIKE " + startsWith(paraName));
        }

        public DataSet getItemListByCode(string paraCode)
        {
            return getByCondi("Type = 2 AND CitCode ILIKE " + startsWith(paraCode));
        }

        public DataSet getentityproperty(string itMastID)
        {
            return getDataSet("SELECT Entity.* FROM Itmast JOIN Entity ON Entity.EntityId = '#ITMAST' WHERE Itmast.ItmastId = " + quote(itMastID));
        }

        /// <summary>
        /// The one unit the item is entered in.
        /// </summary>
        public DataSet getSingleUnit(string itmastID)
        {
            return getDataSet("SELECT Unit.* FROM Itmast JOIN Unit ON Unit.UnitId = Itmast.UnitId WHERE Itmast.ItmastId = " + quote(itmastID));
        }

        /// <summary>
        /// The item's basic unit and the compound units of it.
        /// </summary>
        public DataSet getMultiUnit(string itmastID)
        {
            return getDataSet("SELECT Unit.* FROM Itmast JOIN Unit ON Unit.UnitId = Itmast.BasicUnitId OR Unit.ConvUnitId = Itmast.BasicUnitId"
                + " WHERE Itmast.ItmastId = " + quote(itmastID) + " ORDER BY Unit.UnitName");
        }

        public DataSet getItemGroup()
        {
            return getByCondi("Type = 1");
        }

        public DataSet getItemFeature(string itmastID)
        {
            return getDataSet("SELECT ItmastId, Type, UnitId, BasicUnitId, ConvQty, HasMultiUnit, HasItSub, IsBatch, IsCons, StockCount, PipeMtr, PipeTon"
                + " FROM Itmast WHERE ItmastId = " + quote(itmastID));
        }

        public DataSet getItAllListByCondi(string condi)
        {
            return getDataSet("SELECT ItAll.* FROM ItAll WHERE " + condi + " ORDER BY ItAll.ItName");
        }

        public DataSet GetAllByCondi(string strCondi)
        {
            return getItAllListByCondi(strCondi);
        }

        /// <summary>
        /// The items of the group condition with what their bills (accounted stock) that meet the condition moved.
        /// </summary>
        public DataSet getAccountingRegister(string condiString, string strgroupCondi)
        {
            return register("BillSum", "BillSum", condiString, strgroupCondi);
        }

        /// <summary>
        /// The items of the group condition with what their goods references (physical stock) that meet the condition moved.
        /// </summary>
        public DataSet getInvRegister(string condiString, string strgroupCondi)
        {
            return register("(SELECT * FROM ItRefDet WHERE R = 0 AND T = 0) ItRefDet", "ItRefDet", condiString, strgroupCondi);
        }

        private DataSet register(string src, string name, string condiString, string strgroupCondi)
        {
            return getDataSet("SELECT ItAll.ItmastId, ItAll.CitCode, ItAll.ItName, ItAll.GroupName, SUM(isnull(" + name + ".PurchQty, 0)) AS PurchQty,"
                + " SUM(isnull(" + name + ".SalesQty, 0)) AS SalesQty, SUM(isnull(" + name + ".PurchQty, 0) - isnull(" + name + ".SalesQty, 0)) AS BalQty"
                + " FROM ItAll LEFT JOIN " + src + " ON " + name + ".ItmastId = ItAll.ItmastId AND " + condiString
                + " WHERE ItAll.Type = 2 AND " + strgroupCondi + " GROUP BY ItAll.ItmastId, ItAll.CitCode, ItAll.ItName, ItAll.GroupName ORDER BY ItAll.ItName");
        }

        /// <summary>
        /// The items with the id and name of their group.
        /// </summary>
        public DataSet getProductList()
        {
            return getDataSet("SELECT ItAll.ItmastId, ItAll.ItName, ItAll.CitCode, ItAll.ItParentId, ItAll.GroupName FROM ItAll"
                + " WHERE ItAll.Type = 2 ORDER BY ItAll.GroupName, ItAll.ItName");
        }

        public int getIsBatch(string itMastID)
        {
            return getInt("SELECT IsBatch FROM Itmast WHERE ItmastId = " + quote(itMastID));
        }

        public DataSet getCNItemListByCodeOrItName(string itCodeOrName, out string citCodeORitName)
        {
            return listByCodeOrItName(itCodeOrName, "Type = 2 AND IsCons = 1", out citCodeORitName);
        }

        public DataSet getCNIdItemNameByCodeORItname(string itCodeORName)
        {
            return idItemName(itCodeORName, "Type = 2 AND IsCons = 1");
        }

        public DataSet getByConsItemID(string consItemID)
        {
            return getByCondi("ItmastId = " + quote(consItemID) + " AND IsCons = 1");
        }
    }
}
