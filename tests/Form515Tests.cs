/*
 * Runs a Form 515 through insert, update and delete for a goods note. Setup rows give it a voucher
 * type under #F515 with number series FMNO, a party and two goods notes, FMG1 and FMG2. Between
 * the steps, the register, the pending list and the goods-note lookup are read back to show which
 * notes still have no form.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class Form515Tests
    {
        private readonly Form515 form515 = new Form515();

        [Test]
        public void insertUpdateAndDeleteAFormForAGoodsNote()
        {
            // FMVST is placed under #F515 so that getF515Vctype lists it; both goods notes belong
            // to FMPARTY.
            TestSql.run("INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, EntityId, NoId) VALUES ('FMVST', 'FM Form 515', 2, '#F515', '#VOUCHERBILLTYPE', 'FMNO');"
                + " INSERT INTO Acmast (AcmastId, Account, Type) VALUES ('FMPARTY', 'FM Party', 2);"
                + " INSERT INTO Goodsmast (GoodsmastId, Dt, BillNo, AcmastId) VALUES ('FMG1', '2024-05-02', 'DC/1', 'FMPARTY'), ('FMG2', '2024-05-03', 'DC/2', 'FMPARTY')");
            Assert.AreEqual("FMVST", form515.getF515Vctype().Tables[0].Rows[0]["AllMastId"]);

            Form515DS ds = new Form515DS();
            // The form is filed against goods note FMG1, dated 2024-05-02, and FMG2 is left
            // without one.
            ds.Tables["Form515"].Rows.Add("FM1", "#F515", "FMVST", null, "515/1", "2024-05-04", "FMG1", "2024-05-02", 1500);
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(form515.insert(ds, errorData));
            DataRow reg = form515.getForm515Reg("Form515.Form515Id = 'FM1'").Tables[0].Rows[0];
            // None of these values is set on the form row: the number series comes from the
            // voucher type, DC/1 from the goods note's BillNo and the name from the party's Acmast
            // row.
            Assert.AreEqual(new object[] { "FMNO", "DC/1", "FM Party" }, new[] { reg["NoMastId"], reg["DcNo"], reg["Account"] });
            DataTable pending = form515.getPendingList("Goodsmast.GoodsmastId LIKE 'FM%'").Tables[0];
            // FMG1 now has a form, so of the two FM notes only FMG2 is still pending.
            Assert.AreEqual(new object[] { 1, "FMG2" }, new[] { pending.Rows.Count, pending.Rows[0]["GoodsmastId"] });

            ds = new Form515DS();
            form515.fillByID(ds, "FM1");
            ds.Tables["Form515"].Rows[0]["Form515No"] = "515/9";
            Assert.IsTrue(form515.update(ds, errorData));
            Assert.AreEqual("515/9", form515.getByGoodsMastId("FMG1").Tables[0].Rows[0]["Form515No"]);

            Assert.IsTrue(form515.delete(ds, errorData));
            Assert.AreEqual(0, form515.getByForm515Id("FM1").Tables[0].Rows.Count);
            // Once the form is deleted, FMG1 counts as pending again, so both notes are listed.
            Assert.AreEqual(2, form515.getPendingList("Goodsmast.GoodsmastId LIKE 'FM%'").Tables[0].Rows.Count);
        }
    }
}
