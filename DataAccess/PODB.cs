using System;
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the purchase orders: the order (POMast, PoAdd, PODet), the tracking rows of its lines (PORefTrack)
    /// and the goods references it moves (PORefMast, PORefDet).
    /// </summary>
    public class PODB : DataBase
    {
        /// <summary>
        /// Writes the order in the transaction. A new order whose number is not typed in (noEntryType not 1) takes the
        /// next number of its series (NoMastId).
        /// </summary>
        public bool post(PODS ds, EntryEnum entry, IDbTransaction tran, DataBase dataBase)
        {
            foreach (DataRow po in ds.Tables["POMast"].Select())
            {
                NomastDB.number(po, entry);
            }
            return dataBase.post(ds, entry, tran);
        }

        /// <summary>
        /// Gives a new order a new transaction number (TNo), on the order and on its goods references.
        /// </summary>
        public void replanceTranNo(PODS ds)
        {
            string tranNo = TranDB.getTranNo();
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataRow row in table.Columns.Contains("TNo") ? table.Select() : new DataRow[0])
                {
                    row["TNo"] = tranNo;
                }
            }
        }

        public void fillByID(PODS ds, string poMastID)
        {
            foreach (DataTable table in ds.Tables)
            {
                fill(ds, table.TableName, "SELECT * FROM " + table.TableName + " WHERE POMastId = " + quote(poMastID) + " ORDER BY 1", string.Empty);
            }
        }

        public DataSet getentityproperty(string poMastID)
        {
            return getDataSet("SELECT Entity.* FROM POMast JOIN Entity ON Entity.EntityId = '#PO' WHERE POMast.POMastId = " + quote(poMastID));
        }

        public DataSet getPOListByCondi(string dCondi)
        {
            return getDataSet("SELECT POMast.*, PoAdd.TotItem, PoAdd.TotQty FROM POMast LEFT JOIN PoAdd ON PoAdd.POMastId = POMast.POMastId WHERE "
                + dCondi + " ORDER BY POMast.Dt, POMast.BillNo");
        }

        public DataSet getItemnNoValueListByPOMastId(string poMastID)
        {
            return getDataSet("SELECT DISTINCT Itmast.ItmastId, Itmast.ItName, Itmast.CitCode FROM PODet JOIN Itmast ON Itmast.ItmastId = PODet.ItmastId"
                + " WHERE PODet.POMastId = " + quote(poMastID) + " ORDER BY Itmast.ItName");
        }

        public DataSet getUnitListByPOMastId(string poMastID)
        {
            return getDataSet("SELECT DISTINCT Unit.UnitId, Unit.UnitName FROM PODet JOIN Unit ON Unit.UnitId = PODet.UnitId"
                + " WHERE PODet.POMastId = " + quote(poMastID) + " ORDER BY Unit.UnitName");
        }

        public DataSet getBatchNoListByPOMastId(string poMastID)
        {
            return getDataSet("SELECT DISTINCT ItSub.ItSubId, ItSub.BatchNo, ItSub.ItmastId FROM PODet JOIN ItSub ON ItSub.ItSubId = PODet.ItSubId"
                + " WHERE PODet.POMastId = " + quote(poMastID) + " ORDER BY ItSub.BatchNo");
        }

        /// <summary>
        /// The lines of the order with their items and units.
        /// </summary>
        public DataSet getPODetailByID(string poMastID)
        {
            return getDataSet("SELECT PODet.*, Itmast.ItName, Itmast.CitCode, Unit.UnitName FROM PODet LEFT JOIN Itmast ON Itmast.ItmastId = PODet.ItmastId"
                + " LEFT JOIN Unit ON Unit.UnitId = PODet.UnitId WHERE PODet.POMastId = " + quote(poMastID) + " ORDER BY PODet.PODetId");
        }

        public DateTime getPODt(string poMastID)
        {
            return DateTime.Parse(getString("SELECT Dt FROM POMast WHERE POMastId = " + quote(poMastID)));
        }

        /// <summary>
        /// The id of the order of this number, or an empty string.
        /// </summary>
        public string getByBillNo(string billNo)
        {
            return getString("SELECT POMastId FROM POMast WHERE BillNo = " + quote(billNo));
        }

        public string getMid(string poMastID)
        {
            return getString("SELECT MId FROM POMast WHERE POMastId = " + quote(poMastID));
        }

        /// <summary>
        /// The goods reference lines (of any entry) that name the references listed (quoted, with commas).
        /// </summary>
        public DataSet getEntryRefIdListByPORefmastIdList(string poRefMastIdList)
        {
            return getDataSet("SELECT PORefDetId, EntryRefId, POMastId FROM PORefDet WHERE R = 0 AND (PoRefMastId IN (" + poRefMastIdList
                + ") OR EntryRefId IN (" + poRefMastIdList + "))");
        }
    }
}
