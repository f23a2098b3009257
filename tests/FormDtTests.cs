/*
 * Inserts and updates one form definition through FormDt, passing ADMIN, and checks what the saved
 * row then holds. getformIdIsExists gives back the id when the form is found and an empty string
 * when it is not. Reading the row back shows the columns that insert filled in itself, and a
 * second read shows that an update leaves Tno as it was.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class FormDtTests
    {
        [Test]
        public void maintainFormDefinitionsAndCheckAFormExists()
        {
            FormDt formDt = new FormDt();
            FormDS ds = new FormDS();
            ds.Tables["Form"].Rows.Add("FDVOUCHER", "Voucher");
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(formDt.insert(ds, errorData, "ADMIN"));
            Assert.AreEqual("FDVOUCHER", formDt.getformIdIsExists("FDVOUCHER"));
            Assert.AreEqual("", formDt.getformIdIsExists("FDNONE"));

            FormDS saved = new FormDS();
            formDt.fillByID(saved, "FDVOUCHER");
            string tno = saved.Tables["Form"].Rows[0]["Tno"].ToString();
            // Only FormId and FormName were supplied, so UN, LocId and MID were filled in by
            // insert; the ADMIN argument is what ends up in MID.
            Assert.AreEqual(new object[] { "Admin", "#H", "ADMIN" }, new[] { saved.Tables["Form"].Rows[0]["UN"], saved.Tables["Form"].Rows[0]["LocId"], saved.Tables["Form"].Rows[0]["MID"] });
            StringAssert.IsMatch("^[0-9]+$", tno);
            saved.Tables["Form"].Rows[0]["FormName"] = "Journal";
            Assert.IsTrue(formDt.update(saved, errorData, "ADMIN"));
            Assert.AreEqual("Journal", formDt.getByCondi("FormId = 'FDVOUCHER'").Tables[0].Rows[0]["FormName"]);
            // The numeric Tno given at insert is still the same after the name is changed.
            Assert.AreEqual(tno, formDt.getByCondi(null).Tables[0].Select("FormId = 'FDVOUCHER'")[0]["Tno"]);
        }
    }
}
