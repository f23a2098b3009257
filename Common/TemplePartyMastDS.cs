using System.Data;

namespace Common
{
    /// <summary>
    /// A temple party (PartyMastTemple) and its addresses (AddressTemple), one an address category
    /// (#ADDCATEGORY); ComAddressId is the category of the address the party is written to,
    /// PlaceId the village an address names.
    /// </summary>
    public class TemplePartyMastDS : TypedDataSet
    {
        public TemplePartyMastDS()
        {
            addTable("PartyMastTemple", "PartyMastTempleId", "PartyNo", "Name", "ComAddressId", "UserId", "T", "MId");
            addTable("AddressTemple", "AddressTempleId", "PartyMastTempleId", "AddcategoryId", "Name", "Add1", "Add2",
                "PlaceId", "Post", "PinCode");
        }

        public DataTable addressTemple
        {
            get { return Tables["AddressTemple"]; }
        }
    }
}
