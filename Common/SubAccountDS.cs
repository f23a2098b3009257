namespace Common
{
    /// <summary>
    /// A sub account: its Acmast row (type 3, table AcMast as SubAccount.delete names it), its local-language names (AcmastK)
    /// and its extra details (AcExtra), all keyed by AcMastId.
    /// </summary>
    public class SubAccountDS : TypedDataSet
    {
        public SubAccountDS()
        {
            addTable("AcMast", "AcMastId", "Account", "Name", "Type", "AcParentId", "LocId", "SecId", "AcOpenDt",
                "NomastId", "NoEntryType", "Pfix", "Vcno", "Sfix", "BalSheet", "HasSubAc", "LinkSub", "InvEffect",
                "Salute", "PRelation", "PName", "Sex", "PartyMastId", "PriPartyMastId", "QuickAdd", "ContactPerson",
                "DoorNo", "Add1", "Add2", "Add3", "Post", "PinCode", "PlaceId", "OfficePhoneCode", "OfficePhoneNo",
                "ResPhoneCode", "ResPhoneNo", "MobileNo", "TinNo", "EccNo", "CstNo", "PanNo", "GstNo", "StateId",
                "AadharIdNo", "VoterIdNo", "PassportNo", "DlNo", "RationCrdNo", "BirthDt", "IsClosed", "FreezeType",
                "ActiveType", "CollectorSubId", "AcSubParentId", "AcSubBaseId", "UcId", "Note", "T", "MId");
            addTable("AcmastK", "AcMastId", "Lang", "PartyMastId", "SaluteK", "NameK", "PNameK", "DoorNoK", "Add1K",
                "Add2K", "Add3K", "PostK");
            addTable("AcExtra", "AcMastId", "PartyMemId", "IsTDS", "LicenceExpDt", "Note");
        }
    }
}
