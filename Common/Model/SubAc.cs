/*
 * Gathers a sub account's own details and those of its parent account as public fields with no
 * initial values, so its strings start null and its numbers at 0 until a caller fills them.
 */
using System;

namespace Common.Model
{
    /// <summary>
    /// The properties of a sub account, with those of its parent account.
    /// </summary>
    public class SubAc
    {
        public string acParentId;
        public string acSuperId;
        public string acActId;
        public string acParentName;
        public string acPfix;
        public int acBillToBill;
        public string acMastId;
        public string account;
        public string salute;
        public string name;
        public string prelation;
        public string pname;
        public string doorNo;
        public string add1;
        public string add2;
        public string add3;
        public string post;
        public string pincode;
        public string ophonecode;
        public string ophoneno;
        public string rphonecode;
        public string rphoneno;
        public string tinno;
        public string eccNo;
        public string cstNo;
        public string partyNo;
        public string partyMastId;
        public string locID;
        public string secID;
        /// <summary>
        /// birthDt and acopendt default to DateTime.MinValue, not null, so a check for a missing
        /// date has to test for that value.
        /// </summary>
        public DateTime birthDt;
        public DateTime acopendt;
        /// <summary>
        /// isClosed, freezeType and activeType are ints that read 0 until they are set.
        /// </summary>
        public int isClosed;
        public int freezeType;
        public int activeType;
        public string mobileNo;
        public string panNo;
        public string collectorSubId;
        public string MemHdPfix;
        public string MemberNo;
        public string BrName;
        public string BrPfix;
        /// <summary>
        /// acBalance is a decimal, so balances add up exactly, without binary floating-point
        /// rounding.
        /// </summary>
        public decimal acBalance;
        public int t;
        public string ucId;
        public string acSubParentId;
        public string acSubBaseId;
        public string priPartyMastId;
        public string contactPerson;
        public string aadharidno;
        public string voteridno;
        public string passportno;
        public string dlno;
        public string rationcrdno;
        public string GSTno;
        public string stateID;
    }
}
