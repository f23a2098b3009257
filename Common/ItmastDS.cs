/*
 * Builds the item master table and sets its column defaults, so a new row starts as an item (type
 * 2) with StockCount Q and its flags, pipe measures and rates at 0.
 */
namespace Common
{
    /// <summary>
    /// Item groups (type 1) and items (type 2); the flags and measures default to 0 as in the table.
    /// </summary>
    public class ItmastDS : TypedDataSet
    {
        public ItmastDS()
        {
            addTable("ItMast", "ItmastId", "CitCode", "ItName", "ItAliasName", "ItParentId", "Type", "UnitId", "BasicUnitId",
                "ConvQty", "HasMultiUnit", "HasItSub", "IsBatch", "IsCons", "StockCount", "ItVatGrpId", "RackId", "MakeMastId",
                "PipeProductId", "PipeGaugeId", "PipeSizeId", "PipeDimId", "PipeMtr", "PipeTon", "PipeKg", "PipeTonPerMtr",
                "PipeKgPerMtr", "PurchRate", "SaleRate", "PriceListId", "BarCode", "T", "R", "MId");
            foreach (string column in new string[] { "HasMultiUnit", "HasItSub", "IsBatch", "IsCons", "PipeMtr", "PipeTon",
                "PipeKg", "PipeTonPerMtr", "PipeKgPerMtr", "PurchRate", "SaleRate", "T", "R" })
            {
                Tables["ItMast"].Columns[column].DefaultValue = "0";
            }
            // ItGroupMastDS runs this constructor first and then sets Type to 1, so this default
            // must stay 2 for items.
            Tables["ItMast"].Columns["Type"].DefaultValue = "2";
            Tables["ItMast"].Columns["StockCount"].DefaultValue = "Q";
        }
    }
}
