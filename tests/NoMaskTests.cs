/*
 * Tests number masks: a NoMask row with its ordered NoMaskDet parts. The tests insert, read and
 * update a mask, find the mask that a number master uses, and check the rules that refuse an
 * inconsistent mask. Masters and their mask links are written with raw SQL through TestSql.run.
 */
using System.Configuration;
using System.Data;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class NoMaskTests
    {
        private readonly NoMask noMask = new NoMask();

        // A mask "<location>/<number of 5, filled with 0>" of gen code L, and one part left without type.
        private static NoMaskDS newMask(string id, string genCode)
        {
            NoMaskDS ds = new NoMaskDS();
            ds.NoMask.Rows.Add(id, "Mask " + id, 2, genCode);
            ds.NoMaskDet.Rows.Add(id + "1", id, 1, 1, 0, null, "/", 1);
            ds.NoMaskDet.Rows.Add(id + "2", id, 5, 2, 5, "0", null, 0);
            // The part without type is not kept: fillByID after the insert returns two parts.
            ds.NoMaskDet.Rows.Add(id + "3", id);
            return ds;
        }

        [Test]
        public void maintainAndReadAMask()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(noMask.insert(newMask("NM1", "L"), errorData));

            NoMaskDS ds = new NoMaskDS();
            noMask.fillByID(ds, "NM1");
            Assert.AreEqual(2, ds.NoMaskDet.Rows.Count);
            // The second part reads back with the fill character 0, an empty separator in place of
            // the null given, and the width as the text "5".
            Assert.AreEqual(new object[] { "0", "", "5" }, new[] { ds.NoMaskDet.Rows[1]["PrefixChar"], ds.NoMaskDet.Rows[1]["Saparator"], ds.NoMaskDet.Rows[1]["ElementWidth"] });

            ds.NoMaskDet.Rows[1]["ElementWidth"] = 6;
            // A new part at order 3 is added beside the changed width. One update saves both, and
            // the reload reads its type as "6".
            ds.NoMaskDet.Rows.Add("NM14", "NM1", 6, 3, 0, null, "-", 0);
            Assert.IsTrue(noMask.update(ds, errorData));
            ds = new NoMaskDS();
            noMask.fillByID(ds, "NM1");
            Assert.AreEqual(new object[] { "6", "6" }, new[] { ds.NoMaskDet.Rows[1]["ElementWidth"], ds.NoMaskDet.Rows[2]["NoElementType"] });
            Assert.AreEqual("Mask NM1", noMask.getNoMaskList().Tables[0].Select("NoMaskId = 'NM1'")[0]["Name"]);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aMasterUsesItsOwnMaskElseTheMaskOfItsType()
        {
            noMask.insert(newMask("NM2", "L"), new ErrorData());
            noMask.insert(newMask("NM3", "L"), new ErrorData());
            TestSql.run("INSERT INTO NoMast (NoMastId, Name, NoMastType, NoGenCode, HasOwnNoMask) VALUES ('NMA', 'Loans', 2, 'L', 1), ('NMB', 'Deposits', 2, 'L', 0);"
                + "INSERT INTO NoMastMask VALUES ('NMA', 'NM3')");

            // NMA has HasOwnNoMask 1 and a NoMastMask row, so it gets NM3. NMB has 0 and gets NM2,
            // though NM3 has the same type and gen code.
            Assert.AreEqual("NM3", noMask.getNoMaskIdByNoMastID("NMA"));
            Assert.AreEqual("NM2", noMask.getNoMaskIdByNoMastID("NMB"));
            // Only NMA, linked through NoMastMask, counts as a dependant. NM2 lists none even
            // though NMB falls back to it.
            Assert.AreEqual("Loans", noMask.NoMaskDependency("NM3").Tables[0].Rows[0]["Name"]);
            Assert.AreEqual(0, noMask.NoMaskDependency("NM2").Tables[0].Rows.Count);
        }

        [Test]
        public void anInconsistentMaskIsNotWritten()
        {
            NoMaskDS ds = newMask("NM4", "S");                        // section gen code without a section part
            ds.NoMaskDet.Rows[0]["SaparatorPosition"] = 0;          // separator before the first part
            ds.NoMaskDet.Rows[1]["PrefixChar"] = null;              // width without fill character
            ds.NoMaskDet.Rows.Add("NM45", "NM4", 6, 2, 0, null, "-", 0); // suffix on the number's order, not after it
            ErrorData errorData = new ErrorData();
            // A single refused insert reports every fault at once.
            Assert.IsFalse(noMask.insert(ds, errorData));

            DataTable errors = errorData.Tables["Error"];
            // Messages come in this order, with their spacing and spelling kept. The
            // duplicate-order message appears twice for this data.
            Assert.AreEqual(new[] { " Enter Prefix Charector for ElementWidth > 0 rows ", " Select Proper Element Order[Duplicate Not Allowed] ",
                " Select Proper Element Order[Duplicate Not Allowed] ", " Invalid Saparator Position for Element Order 1",
                " No SFix Element Order Should be After VCNo ", "No GenCode and No Mask is Mismatch" },
                new[] { errors.Rows[0][1], errors.Rows[1][1], errors.Rows[2][1], errors.Rows[3][1], errors.Rows[4][1], errors.Rows[5][1] });
            noMask.fillByID(ds = new NoMaskDS(), "NM4");
            // Nothing of NM4 was written.
            Assert.AreEqual(0, ds.NoMask.Rows.Count);
        }
    }
}
