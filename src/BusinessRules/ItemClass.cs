/*
 * Hands item classification queries to a new DataAccess.ItemClassDB on each call and returns its
 * DataSet. There are two kinds of call. The ByCondi methods pass a condition string and an order
 * string through unchanged, for products, dimensions, sizes, gauges, makes and lengths. The Tree
 * methods, and getItemProducts, take no arguments. No checks, escaping or state are added here, so
 * callers build the condition and order text themselves.
 */
using Common;
using System.Data;

namespace BusinessRules
{
    public class ItemClass
    {
        public ItemClass()
        {

        }

        /// <summary>
        /// The condition and order strings reach ItemClassDB exactly as given. Any quoting of
        /// values inside them is the caller's job.
        /// </summary>
        public DataSet getProductByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getProductByCondi(commonCondiString, commonOrderString);
        }

        public DataSet getDimByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getDimByCondi(commonCondiString, commonOrderString);
        }

        public DataSet getSizeByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getSizeByCondi(commonCondiString, commonOrderString);
        }

        public DataSet getGaugeByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getGaugeByCondi(commonCondiString, commonOrderString);
        }

        public DataSet getMakeByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getMakeByCondi(commonCondiString, commonOrderString);
        }

        public DataSet getLengthByCondi(string commonCondiString, string commonOrderString)
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getLengthByCondi(commonCondiString, commonOrderString);
        }

        /// <summary>
        /// The tree lookups take no filter, so the DataSet returned depends only on ItemClassDB.
        /// </summary>
        public DataSet getDimTree()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getDimTree();
        }

        public DataSet getSizeTree()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getSizeTree();
        }

        public DataSet getGaugeTree()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getGaugeTree();
        }

        public DataSet getMakeTree()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getMakeTree();
        }

        public DataSet getLengthTree()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getLengthTree();
        }

        public DataSet getItemProducts()
        {
            DataAccess.ItemClassDB itemClassDB = new DataAccess.ItemClassDB();
            return itemClassDB.getItemProducts();
        }

    }
}
