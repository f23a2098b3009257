using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the classes an item is described by: its product, dimension, size, gauge and length
    /// (PipeProduct, PipeDim, PipeSize, PipeGauge, PipeLength) and its make (MakeMast); each a tree
    /// of groups (type 1) and entries (type 2) under their ParentId.
    /// </summary>
    public class ItemClassDB : DataBase
    {
        private DataSet list(string table, string condition, string order)
        {
            return getDataSet("SELECT * FROM " + table + " WHERE " + condition + " ORDER BY " + (order == string.Empty ? "Name" : order));
        }

        /// <summary>
        /// The groups and entries, each group before its entries.
        /// </summary>
        private DataSet tree(string table)
        {
            return list(table, "1 = 1", "Type, ParentId, Name");
        }

        public DataSet getProductByCondi(string commonCondiString, string commonOrderString)
        {
            return list("PipeProduct", commonCondiString, commonOrderString);
        }

        public DataSet getDimByCondi(string commonCondiString, string commonOrderString)
        {
            return list("PipeDim", commonCondiString, commonOrderString);
        }

        public DataSet getSizeByCondi(string commonCondiString, string commonOrderString)
        {
            return list("PipeSize", commonCondiString, commonOrderString);
        }

        public DataSet getGaugeByCondi(string commonCondiString, string commonOrderString)
        {
            return list("PipeGauge", commonCondiString, commonOrderString);
        }

        public DataSet getMakeByCondi(string commonCondiString, string commonOrderString)
        {
            return list("MakeMast", commonCondiString, commonOrderString);
        }

        public DataSet getLengthByCondi(string commonCondiString, string commonOrderString)
        {
            return list("PipeLength", commonCondiString, commonOrderString);
        }

        public DataSet getDimTree()
        {
            return tree("PipeDim");
        }

        public DataSet getSizeTree()
        {
            return tree("PipeSize");
        }

        public DataSet getGaugeTree()
        {
            return tree("PipeGauge");
        }

        public DataSet getMakeTree()
        {
            return tree("MakeMast");
        }

        public DataSet getLengthTree()
        {
            return tree("PipeLength");
        }

        /// <summary>
        /// The products that items are of.
        /// </summary>
        public DataSet getItemProducts()
        {
            return getDataSet("SELECT * FROM PipeProduct WHERE PipeProductId IN (SELECT PipeProductId FROM Itmast) ORDER BY Name");
        }
    }
}
