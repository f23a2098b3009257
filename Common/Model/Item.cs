/*
 * Carries an item's properties as public fields with no initial values, so its strings are null
 * and its numbers 0 until they are filled.
 */
namespace Common.Model
{
    /// <summary>
    /// The properties of an item (ItMast.getItProperties).
    /// </summary>
    public class Item
    {
        public string itMastId;
        public string itName;
        public string itAliasName;
        public string itParentId;
        public string citCode;
        public string basicUnitId;
        public string unitId;
        public string makeMastId;
        public string pipeProductId;
        public string pipegaugeid;
        public string pipesizeid;
        public string pipeDimId;
        public string itVatGrpId;
        public string rackid;
        /// <summary>
        /// type follows ItMast's Type column: 1 for a group and 2 for an item, which is the
        /// column's default.
        /// </summary>
        public int type;
        public int hasMultiUnit;
        public int isBatch;
        public decimal convQty;
        public decimal pipemtr;
        public decimal pipeton;
        public decimal pipeKg;
        public decimal pipetonpermtr;
        public decimal pipekgpermtr;
    }
}
