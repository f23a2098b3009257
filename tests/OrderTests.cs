/*
 * Exercises the Order business rules and the OrderTrack queries against a database seeded once
 * with a section, a numbering that gives bill numbers SO/n/24, a sales order type using it, a
 * party and an item sold in boxes of twelve. Each test builds an OrderDS with newOrder, writes it
 * through the shared Order, then checks stored rows by SQL through TestSql or reads the ErrorData
 * errors. Inserting an order also writes OrdTrackMast and OrdTrackDet rows. The tests count those
 * rows, and a bill row added against them blocks deletion or lowers the pending balance.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class OrderTests
    {
        /// <summary>
        /// One instance is shared by every test in the fixture; each test passes it its own dataset
        /// and error collector.
        /// </summary>
        private readonly Order order = new Order();

        [OneTimeSetUp]
        public void masters()
        {
            // Runs once before the tests. It adds section ORSEC, whose book and year start on
            // 2024-04-01, and a NoConfig with prefix SO/ and suffix /24. It also adds the voucher
            // type ORVST under #5, which numbers through ORNO, the party ORPARTY, and the item
            // ORIT, kept in the unit ORBOX with ConvQty 12.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, LocId, IsSec, BookBeginDT, YearStartDt, YearEndDt) VALUES ('ORSEC', 'OR Section', 'ORLOC', 1, '2024-04-01', '2024-04-01', '2025-03-31');"
                + " INSERT INTO Nomast (NoMastId, Name) VALUES ('ORNO', 'OR Orders'); INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, Pfix, Sfix, NoEntryType, NoLocId, NoSecId)"
                + " VALUES ('ORNC', 'ORNO', '2024-04-01', '#NR', 'SO/', '/24', 1, '#ALL', '#ALL');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('ORVST', 'OR Sales Order', 2, '#5', '#VOUCHERBILLTYPE', 'ORNO');"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('ORPARTY', 'OR Party', 2);"
                + " INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('ORBOX', 'OR Box', '#C1', '#NA', 12);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, UnitId) VALUES ('ORIT', 'ORIT', 'OR Item', 'ORBOX')");
        }

        /// <summary>
        /// The master row is filled by position with the id, the date, #5, the type ORVST and the
        /// number parts SO/, vcNo and /24, so vcNo 7 gives the bill number SO/7/24. The single
        /// detail line enters 2 of ORBOX, which is read back as 24 units (2 × 12).
        /// </summary>
        private static OrderDS newOrder(string id, int vcNo, string acmastId, decimal amount, string dt)
        {
            OrderDS ds = new OrderDS();
            DataRow row = ds.Tables["OrderMast"].Rows.Add(id, dt, "#5", "ORVST", null, null, "SO/", vcNo, "/24");
            row["AcmastId"] = acmastId;
            row["LocId"] = "ORLOC";
            row["SecId"] = "ORSEC";
            row["TotAmount"] = amount;
            ds.Tables["OrderDet"].Rows.Add(id + "D", id, "ORIT", null, "ORBOX", 2, null, 0, 0, 10, amount);
            return ds;
        }

        /// <summary>
        /// Counts rows of a table keyed by OrderMastId; COUNT(*) comes back as a long, hence the
        /// long literals such as 0L and 1L in the asserts.
        /// </summary>
        private static object count(string table, string id)
        {
            return TestSql.run("SELECT COUNT(*) FROM " + table + " WHERE OrderMastId = '" + id + "'");
        }

        [Test]
        public void insertUpdateAndDeleteAnOrder()
        {
            ErrorData errorData = new ErrorData();
            // Insert returns true, and the bill number built from prefix, number 7 and suffix
            // resolves back to the order id.
            Assert.IsTrue(order.insert(newOrder("OR1", 7, "ORPARTY", 240, "2024-05-10"), errorData));
            Assert.AreEqual("OR1", order.getByBillNo("SO/7/24"));
            OrderDS ds = new OrderDS();
            order.fillByID(ds, "OR1");
            // Read back, the 2 entered boxes show as 24 units in SalesQty and in the tracking
            // detail's OrderQty and Qty, and the tracking master carries the order's party.
            Assert.AreEqual(new object[] { "24.000", "24.000", "24.000", "ORPARTY" }, new[] { ds.Tables["OrderDet"].Rows[0]["SalesQty"],
                ds.Tables["OrdtrackDet"].Rows[0]["OrderQty"], ds.Tables["OrdtrackDet"].Rows[0]["Qty"], ds.Tables["OrdtrackMast"].Rows[0]["AcmastId"] });

            // Raising the entry to 3 boxes rewrites the tracking instead of adding to it: there is
            // still one tracking master and one detail, and OrderQty becomes 36 (3 × 12).
            ds.Tables["OrderDet"].Rows[0]["EntryQty"] = 3;
            Assert.IsTrue(order.update(ds, errorData));
            Assert.AreEqual(new object[] { 1L, 1L, 36m }, new[] { count("OrdTrackMast", "OR1"), count("OrdTrackDet", "OR1"),
                TestSql.run("SELECT OrderQty FROM OrdTrackDet WHERE OrderMastId = 'OR1'") });

            // A fresh dataset is filled before deleting, so the delete works from the rows as
            // stored after the update.
            ds = new OrderDS();
            order.fillByID(ds, "OR1");
            // Delete removes the order together with its tracking rows, and none of the three
            // writes recorded an error.
            Assert.IsTrue(order.delete(ds, errorData));
            foreach (string table in new[] { "OrderMast", "OrderDet", "OrdTrackMast", "OrdTrackDet" })
            {
                Assert.AreEqual(0L, count(table, "OR1"), table);
            }
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anOrderThatABillClearedIsNotDeleted()
        {
            order.insert(newOrder("OR2", 8, "ORPARTY", 120, "2024-06-01"), new ErrorData());
            // Adds a tracking detail of -12 under the order's tracking master as a bill's
            // clearing; with that row present, delete returns false and the order row stays.
            TestSql.run("INSERT INTO OrdTrackDet (OrdTrackDetId, OrdTrackMastId, Qty) SELECT 'OR2BILL', OrdTrackMastId, -12 FROM OrdTrackMast WHERE OrderMastId = 'OR2'");
            OrderDS ds = new OrderDS();
            order.fillByID(ds, "OR2");
            Assert.IsFalse(order.delete(ds, new ErrorData()));
            Assert.AreEqual(1L, count("OrderMast", "OR2"));
        }

        [Test]
        public void anOrderWithoutSectionIsRefusedWithItsError()
        {
            OrderDS ds = newOrder("H1OR1", 91, "ORPARTY", 120, "2024-06-01");
            // Clearing SecId makes insert fail with #CMBILLMAINVALIDLOCATION as its first error.
            ds.Tables["OrderMast"].Rows[0]["SecId"] = null;
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(order.insert(ds, errorData));
            Assert.AreEqual("#CMBILLMAINVALIDLOCATION", errorData.Tables["Error"].Rows[0][0]);
        }

        [Test]
        public void pendingOrdersAndTheirTrackNumbers()
        {
            order.insert(newOrder("OR6", 11, "ORPARTY", 240, "2024-06-05"), new ErrorData());
            string track = (string)TestSql.run("SELECT OrdTrackMastId FROM OrdTrackMast WHERE OrderMastId = 'OR6'");
            // Records a bill line fulfilling 10 of the order's 24 units, so the balance becomes 14
            // (24 − 10).
            TestSql.run("INSERT INTO OrdTrackDet (OrdTrackDetId, OrdTrackMastId, BillMastId, BillDetId, Qty, FulfillQty) VALUES ('OR6B', '" + track + "', 'OR6BILL', 'OR6BILLD', 10, 10)");
            OrderTrack orderTrack = new OrderTrack();
            // The order-level pending list for the party and the line-level list, which takes a
            // quoted id list, both show the 14 still open. The line list also shows OrderQty 24
            // and FulfillQty 10.
            DataRow ord = orderTrack.getSOrdNoPendingList("ORPARTY", "").Tables[0].Select("OrderMastId = 'OR6'")[0];
            DataRow line = orderTrack.getSOrdPendingList("'OR6'").Tables[0].Rows[0];
            Assert.AreEqual(new object[] { "SO/11/24", 14m, track, "OR Item", 24m, 10m, 14m }, new[] { ord["BillNo"], ord["BalQty"],
                line["OrdTrackMastId"], line["ItName"], line["OrderQty"], line["FulfillQty"], line["BalQty"] });
            // While a balance remains, the track number lookup by party, item and order returns
            // this order's tracking master.
            Assert.AreEqual(track, orderTrack.getSOrdTrackNo("ORPARTY", "", "ORIT", "'OR6'").Tables[0].Rows[0]["OrdTrackMastId"]);
            // The bill ids lead back to the order's bill number, and the tracking master now holds
            // two details: the order's own and the bill's.
            Assert.AreEqual(new object[] { "SO/11/24", 1, 2, 14m }, new[] { orderTrack.getByBillMastID("OR6BILL").Tables[0].Rows[0]["OrderNo"],
                orderTrack.getOrdTrackNoByBillDetId("OR6BILLD").Tables[0].Rows.Count, orderTrack.getByOrderTrackMastID(track).Tables[0].Rows.Count,
                orderTrack.getByCondi("OrdTrackCurSum.OrderMastId = 'OR6'").Tables[0].Rows[0]["BalQty"] });
            // getPOrdPendingList returns no row for this order.
            Assert.AreEqual(0, orderTrack.getPOrdPendingList("'OR6'").Tables[0].Rows.Count);

            // Once FulfillQty reaches the full 24, no balance is left and the track number lookup
            // no longer returns the order.
            TestSql.run("UPDATE OrdTrackDet SET FulfillQty = 24 WHERE OrdTrackDetId = 'OR6B'");
            Assert.AreEqual(0, orderTrack.getSOrdTrackNo("ORPARTY", "", "ORIT", "'OR6'").Tables[0].Rows.Count);
        }

        [Test]
        public void anOrderThatFailsValidationIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // An empty party, a zero amount and a date of 2024-03-31, a day before the section's
            // book and year start, give four errors, checked in this order by position.
            Assert.IsFalse(order.insert(newOrder("OR3", 9, "", 0, "2024-03-31"), errorData));
            Assert.AreEqual(new[] { "#CMVCHDTBOOKFRM", "#CMVCHDTFINDPERIOD", "#CMORDERPARTYAC", "#CMVCH9" }, new[] { errorData.Tables["Error"].Rows[0][0],
                errorData.Tables["Error"].Rows[1][0], errorData.Tables["Error"].Rows[2][0], errorData.Tables["Error"].Rows[3][0] });

            // A second order reusing number 10 is refused with the duplicate bill number message,
            // and neither refused order leaves tracking rows.
            order.insert(newOrder("OR4", 10, "ORPARTY", 120, "2024-06-01"), new ErrorData());
            errorData = new ErrorData();
            Assert.IsFalse(order.insert(newOrder("OR5", 10, "ORPARTY", 120, "2024-06-02"), errorData));
            Assert.AreEqual("The bill number already exists", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM OrdTrackMast WHERE OrderMastId IN ('OR3', 'OR5')"));
        }
    }
}
