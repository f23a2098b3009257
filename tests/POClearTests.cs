/*
 * Exercises purchase order posting through POClearWF, the reads and checks of POClear, and the
 * PORef tracking queries, against a database seeded once with a purchase order type numbered
 * PO/n/26. newPO builds an order of one line in boxes of twelve, with PORefTrack rows for the
 * ordered quantities. The tests post, edit, cancel and delete such an order, or break a rule and
 * read the errors collected in ErrorData. Dates are set relative to today, so the future-date and
 * back-date rules are tested against the clock.
 */
using System;
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class POClearTests
    {
        /// <summary>
        /// Today's date as text; newPO dates every order with it, and tests move it a day either
        /// way to trigger the date rules.
        /// </summary>
        private static readonly string today = DateTime.Today.ToString("yyyy-MM-dd");
        private readonly POClearWF poClearWF = new POClearWF();
        /// <summary>
        /// POClear is bound to the voucher type POVST, the same type passed to each POClearWF call.
        /// </summary>
        private readonly POClear poClear = new POClear("POVST");

        /// <summary>
        /// The purchase order type POVST of #6 numbered by hand (PO/n/26), party POPARTY, item POIT in boxes of 12.
        /// </summary>
        [OneTimeSetUp]
        public void masters()
        {
            // POSUPP is a second party, so the supplier list test sees only the order it posts for
            // that party.
            TestSql.run("INSERT INTO Nomast (NoMastId, Name) VALUES ('PONO', 'PO Orders'); INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, Pfix, Sfix, NoEntryType, NoLocId, NoSecId)"
                + " VALUES ('PONC', 'PONO', '2000-01-01', '#NR', 'PO/', '/26', 1, '#ALL', '#ALL');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('POVST', 'PO Purchase Order', 2, '#6', '#VOUCHERBILLTYPE', 'PONO');"
                + " INSERT INTO BillTypeSet (AllMastId) VALUES ('POVST'); INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('POPARTY', 'PO Party', 2), ('POSUPP', 'PO Supplier', 2);"
                + " INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('POBOX', 'PO Box', '#C1', '#NA', 12);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, UnitId) VALUES ('POIT', 'POIT', 'PO Item', 'POBOX')");
        }

        /// <summary>
        /// An order of one line of boxes as a front end fills it, its tracking rows holding the line's quantity:
        /// the ordered rows (quantity, goods reference or null) given in pairs.
        /// </summary>
        private static PODS newPO(string id, int vcNo, string acmastId, int boxes, params object[] tracks)
        {
            PODS ds = new PODS();
            // The master row is filled by position with today's date, #6, the type POVST and the
            // number parts PO/, vcNo and /26; location and section are both set to POLOC.
            DataRow po = ds.Tables["POMast"].Rows.Add(id, today, "#6", "POVST", null, null, "PO/", vcNo, "/26");
            po["AcmastId"] = acmastId;
            po["LocId"] = po["SecId"] = "POLOC";
            ds.Tables["PoAdd"].Rows.Add(id);
            DataRow line = ds.Tables["PODet"].Rows.Add(id + "D", id);
            line["ItmastId"] = "POIT";
            line["UnitId"] = "POBOX";
            line["EntryQty"] = boxes;
            line["Rate"] = 10;
            // Amount is the box count times 120, that is rate 10 on 12 units a box.
            line["Amount"] = boxes * 120;
            // tracks is read in pairs, quantity then goods reference or null, so it needs an even
            // length because each pass reads tracks[i + 1].
            for (int i = 0; i < tracks.Length; i += 2)
            {
                // Each tracking row gets an id made of the order id, T and the pair's index
                // (PO1T0, PO1T2), and belongs to the one line id + D.
                DataRow track = ds.Tables["PORefTrack"].Rows.Add(id + "T" + i, id, id + "D", tracks[i + 1]);
                track["ItmastId"] = "POIT";
                track["AcmastId"] = acmastId;
                track["Qty"] = tracks[i];
            }
            return ds;
        }

        /// <summary>
        /// Counts rows keyed by POMastId; the count is a long, matched by the 0L and 1L literals.
        /// </summary>
        private static object count(string table, string id)
        {
            return TestSql.run("SELECT COUNT(*) FROM " + table + " WHERE POMastId = '" + id + "'");
        }

        [Test]
        public void postEditCancelAndDeleteAPurchaseOrder()
        {
            ErrorData errorData = new ErrorData();
            // Two boxes tracked as 20 units with no reference and 4 units against PO1RM, 24 in
            // all, matching the line's 2 × 12.
            PODS ds = newPO("PO1", 7, "POPARTY", 2, 20m, null, 4m, "PO1RM");
            // Reference PO1RM and its detail PO1RD take the 4 units from the base reference
            // POBASE, with PurchQty 4 and flag 1.
            ds.Tables["PORefMast"].Rows.Add("PO1RM", "PO1", "POBASE");
            DataRow refLine = ds.Tables["PORefDet"].Rows.Add("PO1RD", "PO1RM", "PO1", "PO1D", null, "POBASE", "POIT");
            refLine["PurchQty"] = 4;
            refLine["flag"] = 1;
            Assert.IsTrue(poClearWF.insert(ds, errorData, "POVST"));
            Assert.AreEqual("PO1", poClear.getByBillNo("PO/7/26"));
            // Posting stores Qty and TotQty of 24 (2 × 12), sets WorkId #T on the reference
            // detail, and fills FulfillQty 4 on PO1RM's tracking row.
            Assert.AreEqual(new object[] { 24m, 24m, "#T", 4m }, new[] { TestSql.run("SELECT Qty FROM PODet WHERE PODetId = 'PO1D'"),
                TestSql.run("SELECT TotQty FROM PoAdd WHERE POMastId = 'PO1'"), TestSql.run("SELECT WorkId FROM PORefDet WHERE PORefDetId = 'PO1RD'"),
                TestSql.run("SELECT FulfillQty FROM PORefTrack WHERE PoRefMastId = 'PO1RM'") });
            // Only the 20 unreferenced units remain pending for the party and item.
            Assert.AreEqual(20m, poClear.getPOPendingList("#6", "'PO1'", "POPARTY", "", "POIT").Tables[0].Rows[0]["BalQty"]);
            PORef poRef = new PORef();
            // The track number lookup finds line PO1D for this order, the line has two tracking
            // rows, and its reference list asked with 1 returns PO1RD.
            Assert.AreEqual(new object[] { "PO1D", 2, "PO1RD" }, new[] { poRef.getPOTrackNo("#6", "POPARTY", "", "POIT", "POLOC", "POLOC", "").Tables[0].Select("POMastId = 'PO1'")[0]["PODetId"],
                poRef.getPOTrackNoByPODetId("PO1D", "POIT").Tables[0].Rows.Count, poRef.getPORefListByPODetId("PO1D", "POIT", 1).Tables[0].Rows[0]["PORefDetId"] });

            ds = new PODS();
            poClear.fillByID(ds, "PO1");
            ds.Tables["PODet"].Rows[0]["EntryQty"] = 3;
            // Three boxes make 36 units, so the unreferenced tracking row goes from 20 to 32 to
            // keep 32 + 4 = 36; the balance then reads 32.
            ds.Tables["PORefTrack"].Select("PoRefMastId IS NULL")[0]["Qty"] = 32;
            Assert.IsTrue(poClearWF.update(ds, errorData, "POVST"));
            Assert.AreEqual(new object[] { 36m, 32m }, new[] { TestSql.run("SELECT TotQty FROM PoAdd WHERE POMastId = 'PO1'"),
                poRef.getPOTrackNo("#6", "POPARTY", "", "POIT", "", "", "'PO1'").Tables[0].Rows[0]["BalQty"] });

            // After cancel, nothing is pending for the order.
            Assert.IsTrue(poClear.cancel(ds, errorData));
            Assert.AreEqual(0, poClear.getPOPendingList("#6", "'PO1'", "", "", "").Tables[0].Rows.Count);

            // Refilled before deleting. Delete clears the order's rows from all six tables, and
            // the whole run recorded no error.
            ds = new PODS();
            poClear.fillByID(ds, "PO1");
            Assert.IsTrue(poClearWF.delete(ds, errorData, "POVST"));
            foreach (string table in new[] { "POMast", "PoAdd", "PODet", "PORefTrack", "PORefMast", "PORefDet" })
            {
                Assert.AreEqual(0L, count(table, "PO1"), table);
            }
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void anOrderThatFailsItsRulesIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // An empty party, tomorrow's date and a blank unit give the first three errors, while
            // the single tracking row holds 12 against the line's 24 units. The fourth error has
            // an empty code and is checked by its message.
            PODS ds = newPO("PO2", 8, "", 2, 12m, null);
            ds.Tables["POMast"].Rows[0]["Dt"] = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            ds.Tables["PODet"].Rows[0]["UnitId"] = "";
            Assert.IsFalse(poClearWF.insert(ds, errorData, "POVST"));
            Assert.AreEqual(new[] { "#CMORDERPARTYAC", "#FUTDTTRANSACTION", "#CMUNITBLANK", "" }, new[] { errorData.Tables["Error"].Rows[0][0],
                errorData.Tables["Error"].Rows[1][0], errorData.Tables["Error"].Rows[2][0], errorData.Tables["Error"].Rows[3][0] });
            Assert.AreEqual("PO Ajustment not adjusted properly", errorData.Tables["Error"].Rows[3][1]);

            errorData = new ErrorData();
            // One box dated yesterday, with stock book #FREE and newPO's rate 10, is refused
            // twice: once for the back date and once for the free line with a rate. Neither PO2
            // nor PO3 reaches POMast.
            ds = newPO("PO3", 9, "POPARTY", 1, 12m, null);
            ds.Tables["POMast"].Rows[0]["Dt"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            ds.Tables["PODet"].Rows[0]["StockBookId"] = "#FREE";
            Assert.IsFalse(poClearWF.insert(ds, errorData, "POVST"));
            Assert.AreEqual(new[] { "Back Date Transaction should not be allowed", "A free stock line should have no rate" },
                new[] { errorData.Tables["Error"].Rows[0][1], errorData.Tables["Error"].Rows[1][1] });
            Assert.AreEqual(0L, TestSql.run("SELECT COUNT(*) FROM POMast WHERE POMastId IN ('PO2', 'PO3')"));
        }

        [Test]
        public void anOrderNumberedByHandWithoutItsNumberIsRefused()
        {
            // With Vcno cleared to DBNull, the order of the hand-numbered type has no number, so
            // insert fails with "Number is invalid" and nothing is stored.
            PODS ds = newPO("H2PO1", 0, "POPARTY", 1, 12m, null);
            ds.Tables["POMast"].Rows[0]["Vcno"] = DBNull.Value;
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(poClearWF.insert(ds, errorData, "POVST"));
            Assert.AreEqual(new object[] { "Number is invalid", 0L }, new[] { errorData.Tables["Error"].Rows[0][1], count("POMast", "H2PO1") });
        }

        [Test]
        public void anOrderWhoseReferenceAnotherEntryMovesIsNotDeleted()
        {
            PODS ds = newPO("PO4", 10, "POPARTY", 1, 12m, null);
            // Posts directly through POCOM as a new entry at POLOC; after posting, the stored TNo
            // is not 0.
            Assert.IsTrue(new POCOM().post(ds, new ErrorData(), EntryEnum.New, "POVST", "POLOC"));
            Assert.AreNotEqual(0, TestSql.run("SELECT TNo FROM POMast WHERE POMastId = 'PO4'"));
            // Adds a reference PO4RM of this order and a detail of another order, PO5, whose
            // EntryRefId points at PO4RM; with that use present, delete returns false.
            TestSql.run("INSERT INTO PORefMast (PoRefMastId, POMastId, PoRefBaseId) VALUES ('PO4RM', 'PO4', 'PO4RM');"
                + " INSERT INTO PORefDet (PORefDetId, PoRefMastId, POMastId, EntryRefId) VALUES ('PO4RD', 'PO4RM', 'PO4', NULL), ('PO5RD', 'PO5RM', 'PO5', 'PO4RM')");
            ds = new PODS();
            poClear.fillByID(ds, "PO4");
            Assert.IsFalse(poClearWF.delete(ds, new ErrorData(), "POVST"));
            Assert.AreEqual(1L, count("POMast", "PO4"));
        }

        [Test]
        public void anOrderMovesNoMoreStockThanItsBaseReferenceHolds()
        {
            // A base stock reference POSTK holding 10 units of the item at POLOC on rack #NA.
            TestSql.run("INSERT INTO ItRefMast (ItRefMastId, ItRefBaseId, LocId) VALUES ('POSTK', 'POSTK', 'POLOC');"
                + " INSERT INTO ItRefDet (ItRefDetId, ItRefMastId, ItmastId, LocId, RackId, PurchQty) VALUES ('POSTK1', 'POSTK', 'POIT', 'POLOC', '#NA', 10)");
            PODS ds = newPO("PO7", 12, "POPARTY", 1, 12m, null);
            // A reference detail drawing on POSTK. SalesQty 10 equals the 10 held and passes,
            // while 11 would take the stock below zero and fails with the message naming the item.
            DataRow line = ds.Tables["PORefDet"].Rows.Add("PO7RD", "PO7RM", "PO7", "PO7D", null, "POSTK", "POIT");
            line["RackId"] = "#NA";
            line["SalesQty"] = 10;
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(poClear.stockTranValidate(ds, errorData, null, null, EntryEnum.Insert, "POLOC"));
            line["SalesQty"] = 11;
            Assert.IsFalse(poClear.stockTranValidate(ds, errorData, null, null, EntryEnum.Insert, "POLOC"));
            Assert.AreEqual("Stock for POIT(PO Item) is moving to negetive is not allowed", errorData.Tables["Error"].Rows[0][1]);
        }

        [Test]
        public void thePendingOrdersOfASupplierAreListed()
        {
            // POSUPP has only this order, so the combo list for an insert holds one row with its
            // id and bill number.
            Assert.IsTrue(poClearWF.insert(newPO("PO8", 13, "POSUPP", 2, 24m, null), new ErrorData(), "POVST"));
            DataTable orders = poClear.setPOrderCombo("POSUPP", null, EntryEnum.Insert, "POVST", null).Tables[0];
            Assert.AreEqual(1, orders.Rows.Count);
            Assert.AreEqual(new object[] { "PO8", "PO/13/26" }, new[] { orders.Rows[0]["OrderMastId"], orders.Rows[0]["BillNo"] });
        }

        [Test]
        public void theReadsOfAnOrder()
        {
            poClearWF.insert(newPO("PO6", 11, "POPARTY", 1, 12m, null), new ErrorData(), "POVST");
            // Each read of the one posted order gives today's date, the item and unit names, the
            // bill number PO/11/26 from two queries, and the entity #PO.
            Assert.AreEqual(new object[] { DateTime.Today, "PO Item", "PO Box", "PO Item", "PO/11/26", "PO/11/26", "#PO" }, new object[] { poClear.getPODt("PO6"),
                poClear.getItemnNoValueListByPOMastId("PO6").Tables[0].Rows[0]["ItName"], poClear.getUnitListByPOMastId("PO6").Tables[0].Rows[0]["UnitName"],
                poClear.getPODetailByID("PO6").Tables[0].Rows[0]["ItName"], poClear.getPOListByCondi("POMast.POMastId = 'PO6'").Tables[0].Rows[0]["BillNo"],
                poClear.getPOOrderNoByPOMastId("PO6").Tables[0].Rows[0]["BillNo"], poClear.getentityproperty("PO6").Tables[0].Rows[0]["EntityId"] });

            // In update mode the order's current bill number rows are passed as old, and PO6 still
            // appears in the returned list.
            DataSet old = poClear.getPOOrderNoByPOMastId("PO6");
            DataRow order = poClear.setPOrderCombo("POPARTY", null, EntryEnum.Update, "POVST", old).Tables[0].Select("OrderMastId = 'PO6'")[0];
            Assert.AreEqual(new object[] { "PO6", "PO/11/26" }, new[] { order["OrderMastId"], order["BillNo"] });
        }
    }
}
