/*
 * Holds the account properties that the rules read, as plain public fields; each string starts
 * empty and each number at 0, so an unfilled field reads as empty or zero rather than null.
 */
namespace Common.Model
{
    /// <summary>
    /// The properties of an account (Acmast row) that the rules read.
    /// </summary>
    public class Account
    {
        public string acmastid = string.Empty;
        public string account = string.Empty;
        public string accountk = string.Empty;
        public string acsuperid = string.Empty;
        public string acactid = string.Empty;
        public string acparentid = string.Empty;
        /// <summary>
        /// acparentname and acparentnamek have no Acmast column of their own, so they are filled
        /// from outside this account's row.
        /// </summary>
        public string acparentname = string.Empty;
        public string acparentnamek = string.Empty;
        public string pfix = string.Empty;
        public int balsheet;
        public int linksub;
        public int hassubac;
        public int billtobill;
        public int inveffect;
        /// <summary>
        /// printorder is a decimal, while the other numeric settings are int.
        /// </summary>
        public decimal printorder;
        public int intToPr;
        public int isVatHead;
        public string vatClassId = string.Empty;
        public int intTrPrdType;
        public int intwlPrdtype;
        public int intwlPrd;
        public int dpIntCalcType;
        public int isLnUsedMast;
        public string lnUsdClassCode = string.Empty;
        public int isUsdDispTrk;
        public int isUsdDispTlTrk;
        public int isUsdRepayTrk;
        public int isUsdRepayTlTrk;
        public string npaLnCode = string.Empty;
        public string paySalDmdMastID = string.Empty;
        public string lnSCalcTmpId = string.Empty;
        public string taxActId = string.Empty;
    }
}
