/*
 * Saves item-level records held in an ItemLevelDS, which has an ItemLevelMast header table and an
 * ItemLevelDet detail table, through DataAccess.ItemLevelDB. insert and update first copy the
 * header's dt into each live detail row. They then reject detail sets that repeat an ItMastID and
 * post only when that check passes. delete marks rows with BusinessHelper.FillDeleteFlag and posts
 * them as a deletion. The remaining methods are lookups that create a new ItemLevelDB per call.
 */
using System.Data;
using Common;

namespace BusinessRules
{
    public class ItemLevel
    {
        /// <summary>
        /// Holds the outcome of the last insert or update and is overwritten on each call.
        /// </summary>
        private bool isValidated;

        /// <summary>
        /// Set only by delete. insert and update pass their EntryEnum straight to post instead.
        /// </summary>
        public EntryEnum entry;

        public ItemLevel()
        {
        }

        public bool insert(ItemLevelDS ds, ErrorData errorData)
        {
            // setData reads Rows[0] of ItemLevelMast, so the dataset must hold a header row or
            // this throws before validation.
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                DataAccess.ItemLevelDB stockLevel = new DataAccess.ItemLevelDB();
                // The post result replaces the validation result, so a failed post makes insert
                // return false even after validation passed.
                isValidated = stockLevel.post(ds, EntryEnum.New);
            }

            return isValidated;
        }

        public bool update(ItemLevelDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                DataAccess.ItemLevelDB stockLevel = new DataAccess.ItemLevelDB();
                // Same sequence as insert, but posted as EntryEnum.Edit.
                isValidated = stockLevel.post(ds, EntryEnum.Edit);
            }

            return isValidated;
        }

        public void fillByID(ItemLevelDS ds, string ItemLevelMastID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            stockLevelDB.fillByID(ds, ItemLevelMastID);
        }
        public DataSet getentityproperty(string ItemLevelMastID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getentityproperty(ItemLevelMastID);
        }

        public bool delete(ItemLevelDS ds, ErrorData errorData)
        {
            entry = EntryEnum.Delete;

            // Any exception from marking or posting returns false. When post returns without
            // throwing, the method returns true whatever post returns, and errorData is not
            // written.
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "ItemLevelMast", "ItemLevelMastId");

                DataAccess.ItemLevelDB itemDB = new DataAccess.ItemLevelDB();
                itemDB.post(ds, EntryEnum.Delete);
                return true;
            }
            catch
            { return false; }
        }

        private bool validate(ItemLevelDS ds, ErrorData errorData)
        {
            bool status = true;

            Common.DataSetHelper dsHelper = new Common.DataSetHelper();

            // Groups the detail rows by ItMastID, so each distinct item becomes one row. Detail
            // items A, B, A give 2 groups against 3 rows, which logs "Duplicate Itemcode found".
            DataTable dttbl = dsHelper.SelectGroupByInto("dsSummery", ds.Tables["ItemLevelDet"], "count(ItMastID) cntItems", "1=1", "ItMastID");
            int itemCount = dttbl.Rows.Count;
            int totalCount = ds.Tables["ItemLevelDet"].Rows.Count;
            if (itemCount != totalCount)
            {
                // status becomes status ANDed with whatever logerror returns.
                status &= BusinessHelper.logerror(string.Empty, "Duplicate Itemcode found", errorData);
            }
            return status;
        }

        private void setData(ItemLevelDS ds)
        {
            DataRow dr = ds.Tables["ItemLevelMast"].Rows[0];
            foreach (DataRow contactMast in ds.Tables["ItemLevelDet"].Rows)
            {
                // Reading or writing a field of a row marked Deleted throws
                // DeletedRowInaccessibleException, so those rows are skipped.
                if (contactMast.RowState != DataRowState.Deleted)
                {
                    contactMast["dt"] = dr["dt"];
                }
            }
        }

        public DataSet getItemnNoValueListByItemLevelMastId(string strItemLevelMastID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getItemnNoValueListByItemLevelMastId(strItemLevelMastID);
        }
        public DataSet getCitListByItemLevelMastId(string strItemLevelMastID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getCitListByItemLevelMastId(strItemLevelMastID);
        }
        public DataSet getItemLevelList()
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getItemLevelList();
        }

        public DataSet getItemLevelListByCondi(string condiString)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getItemLevelListByCondi(condiString);
        }

        public DataSet getMinStockLevel(string itmastID, string locID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getMinStockLevel(itmastID, locID);
        }
        public DataSet getMaxStockLevel(string itmastID, string locID)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getMaxStockLevel(itmastID, locID);
        }
        /// <summary>
        /// locIdList and dt are passed to ItemLevelDB unchanged. Their format is whatever that
        /// method expects.
        /// </summary>
        public DataSet getMaxStockLevelList(string locIdList, string dt)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getMaxStockLevelList(locIdList, dt);
        }
        public DataSet getMinStockLevelList(string locIdList, string dt)
        {
            DataAccess.ItemLevelDB stockLevelDB = new DataAccess.ItemLevelDB();
            return stockLevelDB.getMinStockLevelList(locIdList, dt);
        }
    }
}
