using System.Data;

namespace Common
{
    /// <summary>
    /// An account head (Acmast row) with its extra settings, the heads it links,
    /// its number series by section and the log row of an edit.
    /// </summary>
    public class AccountDS : TypedDataSet
    {
        /// <summary>
        /// The columns of Acmast, shared with AccountGroupDS.
        /// </summary>
        public static readonly string[] AcmastColumns = { "AcmastId", "Account", "AccountK", "Type", "AcParentId",
            "AcSuperId", "RefAcmastId", "AcActId", "BalSheet", "DrCr", "Pfix", "HasSubAc", "LinkSub", "BillToBill",
            "InvEffect", "PrintOrder", "IsClosed", "IsExpandSubAc", "IntToPr", "IsVatHead", "VatClassId", "VatHeadId",
            "IntTrPrdType", "IntwlPrdType", "IntwlPrd", "DpIntCalcType", "IsLnUsedMast", "LnUsdClassCode",
            "IsUsdDispTrk", "IsUsdDispTlTrk", "IsUsdRepayTrk", "IsUsdRepayTlTrk", "NpaLnCode", "PaySalDmdMastId",
            "LnSCalcTmpId", "TaxActId", "PartyRefType", "HomeLocId", "R", "T", "Edt", "MId" };

        public AccountDS()
        {
            addTable("Acmast", AcmastColumns);
            addTable("AcHdExtra", "AcmastId", "LinkSubState");
            addTable("AcLinkHasSub", "AcLinkHasSubId", "AcmastId", "AcHeadId");
            addTable("AcNoSec", "AcNoSecId", "AcmastId", "LocId", "SecId", "NomastId");
            addTable("Logmast", "LogmastId", "AcmastId", "Tempered", "TemperedDesc", "UserId", "Edt");
        }

        public DataTable Acmast
        {
            get { return Tables["Acmast"]; }
        }
    }
}
