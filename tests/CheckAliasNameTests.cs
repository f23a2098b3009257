/*
 * Registers three alias rows with CheckAliasName, changes one of them, and checks the readers that
 * map alias fields to original fields. It also checks two readers asked about Allmast's own
 * columns.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CheckAliasNameTests
    {
        [Test]
        public void maintainAliasNamesAndReadTheirDependenciesAndForeignKeys()
        {
            CheckAliasName aliasName = new CheckAliasName();
            Assert.IsTrue(aliasName.insert("CAN1", "CanBill", "CanPartyId", "CanAcMast", "CanAcMastId"));
            Assert.IsTrue(aliasName.insert("CAN2", "CanOrder", "CanCustId", "CanAcMast", "CanAcMastId"));
            Assert.IsTrue(aliasName.insert("CAN3", "CanBill", "CanAcMastId", "CanAcMast", "CanAcMastId"));
            // Changes the original field of CAN2, which GetForignKey then returns.
            Assert.IsTrue(aliasName.update("CAN2", "CanLedgerId"));

            Assert.AreEqual("CanBill", aliasName.getAliasNameDepencency("CanAcMastId").Tables[0].Rows[0]["TblName"]);
            Assert.AreEqual("CAN3", aliasName.getSelfNameDep("CanAcMastId").Tables[0].Rows[0]["TblId"]);
            Assert.AreEqual("CanLedgerId", aliasName.GetForignKey("CanOrder", "CanCustId").Tables[0].Rows[0]["OriginalField"]);
            // CanPartyId maps to CanAcMastId, while a field whose row maps it to itself yields an
            // empty string.
            Assert.AreEqual(new[] { "CanAcMastId", "" }, new[] { aliasName.CheckAliasField("CanPartyId"), aliasName.CheckAliasField("CanAcMastId") });
            Assert.AreEqual(1, aliasName.GetFieldExist("Allmast", "AllParentId").Tables[0].Rows.Count);
            // Only AllMastId is reported as a primary id of Allmast.
            Assert.AreEqual(new[] { 1, 0 }, new[] { aliasName.isforprimaryid("Allmast", "AllMastId").Tables[0].Rows.Count,
                aliasName.isforprimaryid("Allmast", "AllParentId").Tables[0].Rows.Count });
        }
    }
}
