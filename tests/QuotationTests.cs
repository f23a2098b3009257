/*
 * Checks Quotation, which writes a QuotMast header, a QuotAdd row, QuotDet lines and QuotTerm
 * terms together. Setup creates a numbering series "QT/" … "/24" that takes the number entered,
 * the subtype QTVST on it, and a party, a VAT account, a unit and a plain item. The tests write
 * through the class, check the computed and joined columns that its queries return, then update
 * and delete. The count helper confirms that refused or deleted quotations leave no rows in any of
 * the four tables. Refusals are reported as error codes in the first column of ErrorData's Error
 * table.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class QuotationTests
    {
        private readonly Quotation quotation = new Quotation();

        [OneTimeSetUp]
        public void masters()
        {
            // With NoEntryType 1 the number passed in is kept, so QT1's 3 becomes "QT/3/24".
            TestSql.run("INSERT INTO Nomast (NoMastId, Name) VALUES ('QTNO', 'QT Quotations'); INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, Pfix, Sfix, NoEntryType, NoLocId, NoSecId)"
                + " VALUES ('QTNC', 'QTNO', '2024-04-01', '#NR', 'QT/', '/24', 1, '#ALL', '#ALL');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('QTVST', 'QT Quotation', 2, '#5', '#VOUCHERBILLTYPE', 'QTNO');"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('QTPARTY', 'QT Party', 2), ('QTVAT', 'QT Vat', 2);"
                + " INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvUnitId, ConvQty) VALUES ('QTNOS', 'QT Nos', '#C1', '#NA', 1);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, UnitId) VALUES ('QTIT', 'QTIT', 'QT Item', 'QTNOS')");
        }

        /// <summary>
        /// One line of item QTIT with amount 100 and one VAT term of 5. A blank acmastId or a null
        /// unitId is how the validation test gets its refusals.
        /// </summary>
        private static QuotationDS newQuotation(string id, int vcNo, string acmastId, string unitId)
        {
            QuotationDS ds = new QuotationDS();
            ds.Tables["QuotMast"].Rows.Add(id, "2024-05-10", "#5", "QTVST", null, null, "QT/", vcNo, "/24", null, acmastId, null, null, "QTSEC");
            ds.Tables["QuotAdd"].Rows.Add(id, "QT Customer");
            ds.Tables["QuotDet"].Rows.Add(id + "D", id, "QTIT", null, unitId, null, null, 2, 2, 50, 0, 100);
            ds.Tables["QuotTerm"].Rows.Add(id + "T", id, "#ALLMAONITEMVATRATE", "QTVAT", null, 5, 5);
            return ds;
        }

        /// <summary>
        /// Adds up rows for the id in all four tables; TestSql.run returns the sum as a long.
        /// </summary>
        private static object count(string id)
        {
            return TestSql.run("SELECT (SELECT COUNT(*) FROM QuotMast WHERE QuotMastId = '" + id + "') + (SELECT COUNT(*) FROM QuotAdd WHERE QuotMastId = '" + id
                + "') + (SELECT COUNT(*) FROM QuotDet WHERE QuotMastId = '" + id + "') + (SELECT COUNT(*) FROM QuotTerm WHERE QuotMastId = '" + id + "')");
        }

        [Test]
        public void insertReadUpdateAndDeleteAQuotation()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(quotation.insert(newQuotation("QT1", 3, "QTPARTY", "QTNOS"), errorData));
            DataRow head = quotation.getByCondi("QuotMast.AcmastId = 'QTPARTY'").Tables[0].Rows[0];
            // LocId "HO" is not in the input, so insert fills it in. NoMastId comes from QTVST's
            // NoId.
            Assert.AreEqual(new object[] { "QT1", "QT/3/24", "QTNO", "HO" }, new[] { head["QuotMastId"], head["BillNo"], head["NoMastId"], head["LocId"] });
            DataRow line = quotation.getQuotDetailByID("QT1").Tables[0].Rows[0];
            // A non-batch item is stored with ItSubId "#NA". TotItem 1 is the line count that
            // insert writes into QuotAdd.
            Assert.AreEqual(new object[] { "QT Item", "QT Nos", "#NA", 100m, 1m }, new[] { line["ItName"], line["UnitName"], line["ItSubId"], line["Amount"],
                TestSql.run("SELECT TotItem FROM QuotAdd WHERE QuotMastId = 'QT1'") });
            DataRow term = new QuotTerm().getSubNoValuelistByQuotmastId("QT1").Tables[0].Rows[0];
            // The entity-property query gives one row, and the batch list is empty because QTIT
            // has no batch.
            Assert.AreEqual(new object[] { "QT Vat", 5m, "QT Item", "QT Nos", 1, 0 }, new object[] { term["AcName"], term["Amount"],
                quotation.getItemnNoValueListByQuotMastId("QT1").Tables[0].Rows[0]["ItName"], quotation.getUnitListByQuotMastId("QT1").Tables[0].Rows[0]["UnitName"],
                quotation.getentityproperty("QT1").Tables[0].Rows.Count, quotation.getBatchNoListByQuotMastId("QT1").Tables[0].Rows.Count });

            QuotationDS ds = new QuotationDS();
            quotation.fillByID(ds, "QT1");
            // Only the line amount changes; update must write 120 to QuotDet.
            ds.Tables["QuotDet"].Rows[0]["Amount"] = 120;
            Assert.IsTrue(quotation.update(ds, errorData));
            Assert.AreEqual(120m, TestSql.run("SELECT Amount FROM QuotDet WHERE QuotMastId = 'QT1'"));

            Assert.IsTrue(quotation.delete(ds, errorData));
            Assert.AreEqual(0L, count("QT1"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aQuotationOnANumberingSeriesTakesItsNextNumber()
        {
            // This series uses NoEntryType 0 with StartNo 1 and prefix "QZ", so a quotation
            // entered with number 0 is given "QZ1". There is no suffix because Sfix is not set.
            TestSql.run("INSERT INTO Nomast (NoMastId, Name) VALUES ('QTQA', 'QT Numbered'); INSERT INTO NoConfig (NoConfigId, NoMastId, Dt, PrdTypeId, StartNo, Pfix, NoEntryType, NoLocId, NoSecId)"
                + " VALUES ('QTQAC', 'QTQA', '2024-04-01', '#NR', 1, 'QZ', 0, '#ALL', '#ALL');"
                + " INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('QTVSA', 'QT Numbered', 2, '#5', '#VOUCHERBILLTYPE', 'QTQA')");
            QuotationDS ds = newQuotation("QT5", 0, "QTPARTY", "QTNOS");
            ds.Tables["QuotMast"].Rows[0]["VcTypeSubId"] = "QTVSA";
            Assert.IsTrue(quotation.insert(ds, new ErrorData()));
            Assert.AreEqual("QZ1", TestSql.run("SELECT BillNo FROM QuotMast WHERE QuotMastId = 'QT5'"));
        }

        [Test]
        public void aQuotationThatFailsValidationIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // A blank party gives #CMORDERPARTYAC and a missing unit gives #CMUNITBLANK. Both land
            // in the shared errorData in the order of the calls.
            Assert.IsFalse(quotation.insert(newQuotation("QT2", 4, "", "QTNOS"), errorData));
            Assert.IsFalse(quotation.insert(newQuotation("QT3", 5, "QTPARTY", null), errorData));
            Assert.AreEqual(new[] { "#CMORDERPARTYAC", "#CMUNITBLANK" }, new[] { errorData.Tables["Error"].Rows[0][0], errorData.Tables["Error"].Rows[1][0] });
            Assert.AreEqual(0L, count("QT2"));
            Assert.AreEqual(0L, count("QT3"));
        }

        [Test]
        public void aQuotationOfABatchItemWithoutItsBatchIsNotWritten()
        {
            // HasItSub marks H2QB as a batch item, so its line without a batch is refused with
            // #CMBATCHBLANK and nothing is written.
            TestSql.run("INSERT INTO Itmast (ItmastId, CitCode, ItName, UnitId, HasItSub) VALUES ('H2QB', 'H2QB', 'H2 Batch Item', 'QTNOS', 1)");
            QuotationDS ds = newQuotation("H2Q1", 6, "QTPARTY", "QTNOS");
            ds.Tables["QuotDet"].Rows[0]["ItmastId"] = "H2QB";
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(quotation.insert(ds, errorData));
            Assert.AreEqual(new object[] { "#CMBATCHBLANK", 0L }, new[] { errorData.Tables["Error"].Rows[0][0], count("H2Q1") });
        }
    }
}
