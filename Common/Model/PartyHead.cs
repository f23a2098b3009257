namespace Common.Model
{
    /// <summary>
    /// The features of a party head (a group of parties).
    /// </summary>
    public class PartyHead
    {
        public string partyHeadId;
        public string partyHeadName;
        public string partyHeadParentId;
        public string noMastId;
        public string noGenCode;
        public string orgTypeId;
        public int askMem;
        public string shgPromoterID;
    }
}
