/*
 * Checks the location-kind master. Two kinds are inserted in one data set, then LK1 is read back,
 * renamed and deleted. The list readers are checked between the update and the delete. They rely
 * on the rows this test added, so the steps must keep this order.
 */
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class LocKindTests
    {
        [Test]
        public void maintainAndReadLocationKinds()
        {
            LocKind locKind = new LocKind();
            KindDS ds = new KindDS();
            // LK1 carries a fourth value. getentityproperty later returns a row named Category for
            // it. LK2 gets only three values.
            ds.Tables["LocKind"].Rows.Add("LK1", "Godown", 2, "#CATEGORY");
            ds.Tables["LocKind"].Rows.Add("LK2", "Stores", 1);
            Assert.IsTrue(locKind.insert(ds, new ErrorData()));

            KindDS saved = new KindDS();
            locKind.fillByID(saved, "LK1");
            saved.Tables["LocKind"].Rows[0]["Name"] = "Warehouse";
            Assert.IsTrue(locKind.update(saved, new ErrorData()));
            Assert.AreEqual("Warehouse", locKind.getKindList().Tables[0].Rows[0]["Name"]);
            // With the argument 1 the first row is Stores, the kind added with 1 in its third
            // value. The plain list starts with the renamed LK1 instead.
            Assert.AreEqual("Stores", locKind.getKindList(1).Tables[0].Rows[0]["Name"]);
            Assert.AreEqual("Category", locKind.getentityproperty("LK1").Tables[0].Rows[0]["Name"]);

            Assert.IsTrue(locKind.delete(saved, new ErrorData()));
            Assert.AreEqual(0, locKind.getKindListByCondi("LocKindId = 'LK1'").Tables[0].Rows.Count);
        }
    }
}
