/*
 * Checks TaxAct on tax acts that carry a goods-or-services flag, an HSN code and dated GST rate
 * rows. newTaxAct builds one of each from an id. One test saves, lists, renames and deletes an
 * act. The other shows that a second insert of the same id is refused.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class TaxActTests
    {
        private readonly TaxAct taxAct = new TaxAct();

        /// <summary>
        /// By position: name "GST "+id, code "C"+id, the flag gs and HSN "H"+id. The rate row dated
        /// 2024-01-01 holds 2.5, 2.5 and 5, the 5 being what IGST reads back.
        /// </summary>
        private static TaxActDS newTaxAct(string id, string gs)
        {
            TaxActDS ds = new TaxActDS();
            ds.Tables["TaxAct"].Rows.Add(id, "GST " + id, "C" + id, gs, "H" + id);
            ds.Tables["GstTaxSetting"].Rows.Add("G" + id, id, "2024-01-01", 2.5, 2.5, 5, 0);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteATaxAct()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(taxAct.insert(newTaxAct("TA1", "G"), errorData));
            Assert.IsTrue(taxAct.insert(newTaxAct("TA2", "S"), errorData));
            // TA1, flagged "G", is in the goods list and not the services list; TA2's code HTA2 is
            // in the HSN list.
            Assert.AreEqual(new[] { 1, 0, 1 }, new[] { taxAct.getGoodsTaxActComboList().Tables[0].Select("TaxActId = 'TA1'").Length,
                taxAct.getServiceTaxActComboList().Tables[0].Select("TaxActId = 'TA1'").Length, taxAct.getHSNCodeList().Tables[0].Select("HSNCode = 'HTA2'").Length });
            Assert.AreEqual(5m, taxAct.getGstTaxSettingList("TA1").Tables[0].Rows[0]["IGST"]);

            TaxActDS ds = new TaxActDS();
            taxAct.fillByID(ds, "TA1");
            ds.Tables["TaxAct"].Rows[0]["Name"] = "GST five";
            Assert.IsTrue(taxAct.update(ds, errorData));
            Assert.AreEqual("GST five", taxAct.getTaxActName("TA1"));

            Assert.IsTrue(taxAct.delete(ds, errorData));
            // Delete takes the GST rate rows with the act.
            Assert.AreEqual(0, taxAct.getEntityProperty("TA1").Tables[0].Rows.Count);
            Assert.AreEqual(0, taxAct.getGstTaxSettingList("TA1").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aTaxActAddedTwiceIsNotWrittenAgain()
        {
            taxAct.insert(newTaxAct("TA3", "G"), new ErrorData());
            // Same id as the saved TA3 but flagged "S"; the refusal leaves the stored flag at "G".
            TaxActDS ds = newTaxAct("TA3", "S");
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(taxAct.insert(ds, errorData));
            Assert.AreEqual("Duplicate TaxCode ! [Tax Code already exists !]", errorData.Tables["Error"].Rows[0]["Message"]);
            Assert.AreEqual("G", taxAct.getEntityProperty("TA3").Tables[0].Rows[0]["GS"]);
        }
    }
}
