/*
 * Covers the place hierarchy in PlaceMast and several masters kept beside it: pin codes, temple
 * parties with addresses, vehicles, the tax deducted at source lists, and the company read and
 * lock of Test. Setup builds a five-level chain of places under location PLL once through
 * addPlace. Later tests read it by parent, name and location, and use its village and district for
 * addresses and pin codes. Each master test inserts, reads, updates and deletes one row, then
 * shows that a row failing its blank-field checks is refused and not stored.
 */
using System;
using System.Data;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PlaceAndPartyListTests
    {
        private readonly PlaceMast place = new PlaceMast();

        /// <summary>
        /// The category is set on the shared PlaceMast before each insert rather than in the
        /// dataset. The row carries id, name, an empty third value, the parent id and the location
        /// PLL.
        /// </summary>
        private bool addPlace(string id, string name, string category, string parentId, ErrorData errorData)
        {
            PlaceMastDS ds = new PlaceMastDS();
            ds.Tables["PlaceMast"].Rows.Add(id, name, null, parentId, "PLL");
            place.placeCategory = category;
            return place.insert(ds, errorData);
        }

        /// <summary>
        /// Collects one column from all rows of the first table so the asserts can compare whole
        /// lists.
        /// </summary>
        private static object[] column(DataSet ds, string name)
        {
            return Array.ConvertAll(ds.Tables[0].Select(), row => row[name]);
        }

        /// <summary>
        /// India > Kerala > Thrissur > Chavakkad > Guruvayur and Punnayur, at the location PLL.
        /// </summary>
        [OneTimeSetUp]
        public void addPlaces()
        {
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, BrPfix, IsLoc) VALUES ('PLL', 'Chavakkad Branch', 'PL', 1)");
            ErrorData errorData = new ErrorData();
            // Each place names the one before as its parent. The second village is added with an
            // empty category, yet it is still listed at PLL with Type 5 like the first.
            addPlace("PLC", "India", "Country", null, errorData);
            addPlace("PLS", "Kerala", "State", "PLC", errorData);
            addPlace("PLD", "Thrissur", "District", "PLS", errorData);
            addPlace("PLT", "Chavakkad", "Taluk", "PLD", errorData);
            addPlace("PLV1", "Guruvayur", "Village", "PLT", errorData);
            addPlace("PLV2", "Punnayur", "", "PLT", errorData);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void readPlacesByParentIdNameAndLocation()
        {
            // The country row has Type 1 and the parent #ROOT, although it was added with a null
            // parent.
            Assert.AreEqual(new object[] { 1, "#ROOT" }, new[] { place.getCountryList().Tables[0].Rows[0]["Type"], place.getCountryList().Tables[0].Rows[0]["PlaceParentId"] });
            Assert.AreEqual(new object[] { "PLS", "PLD", "PLT", "PLT" }, new[] { place.getStateListByCountryID("PLC").Tables[0].Rows[0]["PlaceMastId"],
                place.getDistrictListByStateID("PLS").Tables[0].Rows[0]["PlaceMastId"], place.getTalukListByDistrictID("PLD").Tables[0].Rows[0]["PlaceMastId"],
                place.getTalukListByState("StateId = 'PLS'").Tables[0].Rows[0]["PlaceMastId"] });
            // Both villages are listed under PLT, including the one added with an empty category.
            Assert.AreEqual(new object[] { "Guruvayur", "Punnayur" }, column(place.getVillageListByTalukID("PLT"), "PlaceName"));
            Assert.AreEqual(new object[] { 5, 5 }, column(place.getVillageListByLocId("PLL"), "Type"));
            // The upper-case name still finds PLV2. With PLT as the parent, the lookup finds PLV2;
            // with the district PLD it returns an empty string.
            Assert.AreEqual(new object[] { "PLV2", "PLV2", "", "Punnayur", "Guruvayur" }, new object[] { place.getIdByName("PUNNAYUR"), place.getIdByName("Punnayur", "PLT"),
                place.getIdByName("Punnayur", "PLD"), place.getPlaceNameById("PLV2"), place.getVillageListByName("Guru").Tables[0].Rows[0]["PlaceName"] });
            // The district is PLD both for village PLV1 and for taluk PLT, and the taluk of PLV1
            // is PLT.
            Assert.AreEqual(new[] { "PLD", "PLD", "PLT" }, new[] { place.getDistictIDByPlaceMastID("PLV1"), place.getDistictIDByPlaceMastID("PLT"), place.getTalukIDByPlaceMastID("PLV1") });
            // The flattened list gives each village its taluk, district, state and country names,
            // and the list with locations gives the location's name.
            DataRow village = place.getVillageTqDistList().Tables[0].Select("VillageId = 'PLV1'")[0];
            Assert.AreEqual(new object[] { "Chavakkad", "Thrissur", "Kerala", "India", "Chavakkad Branch" }, new[] { village["TalukName"], village["DistrictName"],
                village["StateName"], village["CountryName"], place.getVillageListWithLoc().Tables[0].Select("PlaceMastId = 'PLV1'")[0]["LocName"] });
        }

        [Test]
        public void editAndDeleteAPlace_APlaceWithoutANameIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // Rename, then delete; afterwards the village list by id has no row for PLV3.
            Assert.IsTrue(addPlace("PLV3", "Vadakkekad", "Village", "PLT", errorData));
            PlaceMastDS ds = new PlaceMastDS();
            place.fillByID(ds, "PLV3");
            ds.Tables["PlaceMast"].Rows[0]["PlaceName"] = "Vadakkekkad";
            Assert.IsTrue(place.update(ds, errorData));
            Assert.AreEqual("Vadakkekkad", place.getPlaceNameById("PLV3"));
            Assert.IsTrue(place.delete(ds, errorData));
            Assert.AreEqual(0, place.getVillageListByID("PLV3").Tables[0].Rows.Count);

            // A blank name is refused, and the error row's ItemArray holds exactly its code and
            // message. For an id that was never stored, getPlaceNameById returns an empty string.
            Assert.IsFalse(addPlace("PLV4", "", "Village", "PLT", errorData));
            Assert.AreEqual(new object[] { "#CMPLACENAMEBLANK", "Place name should not be blank" }, errorData.Tables["Error"].Rows[0].ItemArray);
            Assert.AreEqual(string.Empty, place.getPlaceNameById("PLV4"));
        }

        [Test]
        public void maintainPinCodes()
        {
            PinMast pin = new PinMast();
            PinMastDS ds = new PinMastDS();
            // Pin PLP1 in district PLD; the read returns the district's name beside the pin code
            // and post.
            ds.Tables["PinMast"].Rows.Add("PLP1", "680101", "Guruvayur", "PLD");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(pin.insert(ds, errorData));
            DataRow row = pin.getByPinMastID("PLP1").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "680101", "Guruvayur", "Thrissur", "PLD" }, new[] { row["PinCode"], row["Post"], row["District"], pin.getDistrictIDByPinMastID("PLP1") });
            // PinAndPost joins the code and the post with a spaced dash.
            Assert.AreEqual("680101 - Guruvayur", pin.getPinAndPostList().Tables[0].Select("PinMastId = 'PLP1'")[0]["PinAndPost"]);
            Assert.AreEqual("PIN Code", pin.getEntityProperty("PLP1").Tables[0].Rows[0]["Name"]);

            ds.Tables["PinMast"].Rows[0]["Post"] = "Guruvayur Temple";
            Assert.IsTrue(pin.update(ds, errorData));
            Assert.AreEqual("Guruvayur Temple", pin.getPinMastList("PinMast.PinCode = '680101'").Tables[0].Rows[0]["Post"]);
            Assert.IsTrue(pin.delete(ds, errorData));
            Assert.AreEqual(0, pin.getPinMastList("PinMast.PinMastId = 'PLP1'").Tables[0].Rows.Count);

            // A row with a blank post and no district is refused with "Enter Post", and nothing is
            // stored.
            ds = new PinMastDS();
            ds.Tables["PinMast"].Rows.Add("PLP2", "680102", "");
            Assert.IsFalse(pin.insert(ds, errorData));
            Assert.AreEqual("Enter Post", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual(0, pin.getByPinMastID("PLP2").Tables[0].Rows.Count);
        }

        /// <summary>
        /// A party with its addresses made by setDefaultData, one for each address category (#PA, #CA).
        /// </summary>
        private static TemplePartyMastDS newTempleParty(TemplePartyMast party, string id, string partyNo, string comAddressName)
        {
            TemplePartyMastDS ds = new TemplePartyMastDS();
            ds.Tables["PartyMastTemple"].Rows.Add(id, partyNo, "Devan", "#CA");
            // setDefaultData adds the address rows, which still need the party id and a place; the
            // loop fills both with PLV1 so district names can be read back.
            party.setDefaultData(ds);
            foreach (DataRow address in ds.addressTemple.Rows)
            {
                address["PartyMastTempleId"] = id;
                address["PlaceId"] = "PLV1";
            }
            // Only the #CA address is named, and the party list reads that name back as
            // AddressName.
            ds.addressTemple.Select("AddcategoryId = '#CA'")[0]["Name"] = comAddressName;
            return ds;
        }

        [Test]
        public void maintainTempleParties()
        {
            TemplePartyMast party = new TemplePartyMast();
            ErrorData errorData = new ErrorData();
            TemplePartyMastDS ds = newTempleParty(party, "PLTP1", "T1", "Devan, East Nada");
            Assert.IsTrue(party.insert(ds, errorData));
            Assert.AreEqual("PLTP1", party.getByPartyNo("T1"));
            DataRow row = party.partyListByCondi("PartyMastTemple.PartyNo = 'T1'").Tables[0].Rows[0];
            // UserId reads ADMIN although the test never sets it.
            Assert.AreEqual(new object[] { "Devan", "Devan, East Nada", "ADMIN" }, new[] { row["Name"], row["AddressName"], row["UserId"] });
            // Addresses come back in #PA, #CA order, and the first one's place resolves to its
            // district name.
            Assert.AreEqual(new object[] { "#PA", "#CA" }, column(party.getPlaceByPartyId("PLTP1"), "AddcategoryId"));
            Assert.AreEqual("Thrissur", party.getPlaceByPartyId("PLTP1").Tables[0].Rows[0]["DistrictName"]);

            ds = new TemplePartyMastDS();
            party.fillByID(ds, "PLTP1");
            ds.Tables["PartyMastTemple"].Rows[0]["Name"] = "Devan Nair";
            Assert.IsTrue(party.update(ds, errorData));
            Assert.AreEqual("Devan Nair", party.partyListByCondi("PartyMastTemple.PartyMastTempleId = 'PLTP1'").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);

            // A second party reusing PartyNo T1 with an unnamed #CA address gives the codes #CMAC2
            // and dd, and none of its addresses are stored.
            Assert.IsFalse(party.insert(newTempleParty(party, "PLTP2", "T1", ""), errorData));
            Assert.AreEqual(new object[] { "#CMAC2", "dd" }, column(errorData, "ErrorCode"));
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM AddressTemple WHERE PartyMastTempleId = 'PLTP2'"));

            // Delete removes the party's addresses as well as the party.
            Assert.IsTrue(party.delete(ds, errorData));
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM PartyMastTemple WHERE PartyMastTempleId = 'PLTP1'"));
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM AddressTemple WHERE PartyMastTempleId = 'PLTP1'"));
        }

        [Test]
        public void maintainVehicles()
        {
            VehicleMast vehicle = new VehicleMast();
            VehicleMastDS ds = new VehicleMastDS();
            // Number and name are set by position. Insert, rename and delete all work on this one
            // dataset without refilling it.
            ds.Tables["VehicleMast"].Rows.Add("PLVH1", "KL-08-1234", "Lorry");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(vehicle.insert(ds, errorData));
            Assert.AreEqual("Lorry", vehicle.getVehicleList().Tables[0].Select("VehicleMastId = 'PLVH1'")[0]["VehicleName"]);
            Assert.AreEqual("Vehicle", vehicle.getentityproperty("PLVH1").Tables[0].Rows[0]["Name"]);
            ds.Tables["VehicleMast"].Rows[0]["VehicleName"] = "Tipper";
            Assert.IsTrue(vehicle.update(ds, errorData));
            Assert.AreEqual("Tipper", vehicle.getVehicleListByCondi("VehicleNo = 'KL-08-1234'").Tables[0].Rows[0]["VehicleName"]);
            Assert.IsTrue(vehicle.delete(ds, errorData));
            Assert.AreEqual(0, vehicle.getVehicleListByCondi("VehicleMastId = 'PLVH1'").Tables[0].Rows.Count);

            ds = new VehicleMastDS();
            // A blank number and a blank name each add their own code, in that order.
            ds.Tables["VehicleMast"].Rows.Add("PLVH2", "", "");
            Assert.IsFalse(vehicle.insert(ds, errorData));
            Assert.AreEqual(new object[] { "#CMVNOBLANK", "#CMVLNAMEBLANK" }, column(errorData, "ErrorCode"));
            Assert.AreEqual(0, vehicle.getVehicleListByCondi("VehicleMastId = 'PLVH2'").Tables[0].Rows.Count);
        }

        [Test]
        public void readTheListsOfTaxDeductedAtSource()
        {
            // These read lists already in the database: five natures, exactly three party classes
            // in the listed order, and one section matching 194C.
            Assert.AreEqual(5, new TDSNature().getTDSNatureNames().Tables[0].Rows.Count);
            Assert.AreEqual(new object[] { "#TDSPCIND", "#TDSPCCOM", "#TDSPCOTH" }, column(new TDSPartyClass().getTDSPartyClass(string.Empty), "AllMastId"));
            Assert.AreEqual(new object[] { "#TS194C" }, column(new TaxSection().getTaxSection("Name = '194C'"), "AllMastId"));
        }

        [Test]
        public void readTheCompanyDetailsAndACommandAndTestTheLock()
        {
            Test test = new Test();
            // The company row is removed in finally, so a failed assert does not leave it behind.
            TestSql.run("INSERT INTO Company (CompanyId, Name, PridalinCustomerId) VALUES ('PLCO', 'Devaswom', 'PL1001')");
            try
            {
                Assert.AreEqual("Devaswom", test.getCompDetails("PL1001").Tables[0].Rows[0]["Name"]);
                Assert.AreEqual(0, test.getCompDetails("PL1002").Tables[0].Rows.Count);
                // lockTest succeeds while no other transaction holds the Company rows.
                test.lockTest();
                // A second connection from the connection string named BusinessRules in the
                // configuration, opened to hold a lock.
                using (NpgsqlConnection connection = new NpgsqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString))
                {
                    connection.Open();
                    // getByCommandString runs the query on the given connection; the count is of
                    // Type 5 places under PLT.
                    Assert.AreEqual(2L, test.getByCommandString(connection, "SELECT count(*) FROM PlaceMast WHERE Type = 5 AND PlaceParentId = 'PLT'").Tables[0].Rows[0][0]);
                    using (NpgsqlTransaction transaction = connection.BeginTransaction())
                    {
                        // SELECT FOR UPDATE inside the open transaction locks the Company rows,
                        // and lockTest then throws a PostgresException instead of blocking.
                        new NpgsqlCommand("SELECT * FROM Company FOR UPDATE", connection).ExecuteNonQuery();
                        Assert.Throws<PostgresException>(() => test.lockTest());
                    }
                }
                // Once the locking transaction is disposed uncommitted and so rolled back, the
                // same method with a null connection still returns the query's result.
                Assert.AreEqual("India", test.getByCommandString(null, "SELECT PlaceName FROM PlaceMast WHERE PlaceMastId = 'PLC'").Tables[0].Rows[0][0]);
            }
            finally
            {
                // Runs whether or not the asserts pass.
                TestSql.run("DELETE FROM Company WHERE CompanyId = 'PLCO'");
            }
        }
    }
}
