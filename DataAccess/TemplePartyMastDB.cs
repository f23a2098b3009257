using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the temple parties (PartyMastTemple) and their addresses (AddressTemple).
    /// </summary>
    public class TemplePartyMastDB : DataBase
    {
        public void fillByID(TemplePartyMastDS ds, string partyMastTempleID)
        {
            string condition = " WHERE PartyMastTempleId = " + quote(partyMastTempleID);
            fill(ds, "PartyMastTemple", "SELECT * FROM PartyMastTemple" + condition, string.Empty);
            fill(ds, "AddressTemple", "SELECT * FROM AddressTemple" + condition + " ORDER BY AddressTempleId", string.Empty);
        }

        /// <summary>
        /// The parties of the condition with the address they are written to.
        /// </summary>
        public DataSet partyListByCondi(string condition)
        {
            return getDataSet("SELECT PartyMastTemple.*, AddressTemple.Name AS AddressName, AddressTemple.Add1, AddressTemple.Add2,"
                + " AddressTemple.Post, AddressTemple.PinCode FROM PartyMastTemple LEFT JOIN AddressTemple"
                + " ON AddressTemple.PartyMastTempleId = PartyMastTemple.PartyMastTempleId AND AddressTemple.AddcategoryId = PartyMastTemple.ComAddressId"
                + " WHERE " + (string.IsNullOrEmpty(condition) ? "1 = 1" : condition) + " ORDER BY PartyMastTemple.PartyNo");
        }

        /// <summary>
        /// The id of the party of this number, or an empty string.
        /// </summary>
        public string getByPartyNo(string partyNo)
        {
            return getString("SELECT PartyMastTempleId FROM PartyMastTemple WHERE PartyNo = " + quote(partyNo));
        }

        /// <summary>
        /// The villages (with taluk, district, state and country) that the party's addresses name, by address category.
        /// </summary>
        public DataSet getPlaceByPartyId(string partyMastTempleID)
        {
            return getDataSet("SELECT AddressTemple.AddressTempleId, AddressTemple.AddcategoryId, Village.* FROM AddressTemple"
                + " JOIN Village ON Village.VillageId = AddressTemple.PlaceId WHERE AddressTemple.PartyMastTempleId = " + quote(partyMastTempleID)
                + " ORDER BY AddressTemple.AddressTempleId");
        }
    }
}
