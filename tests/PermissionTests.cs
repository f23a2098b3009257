/*
 * Reads permission acts and the names behind ids from rows already in the database, since nothing
 * is seeded here. AcPermission lists the acts matching a filter, ordered by Name so Bank precedes
 * Cash, and names an act and a role. AllPermission lists and names Allmast groups the same way.
 */
using System.Data;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PermissionTests
    {
        [Test]
        public void permissionActsAndTheNamesBehindTheirIdsAreRead()
        {
            AcPermission acPermission = new AcPermission();
            DataTable acts = acPermission.getAcPermissionAct("AcAct", "AcActId LIKE '#ACACT%'", "Name").Tables[0];
            Assert.AreEqual(new[] { "Bank", "Cash" }, new[] { acts.Rows[0]["Name"], acts.Rows[1]["Name"] });
            Assert.AreEqual("Cash", acPermission.getNameByAcActId("#ACACTCASH"));
            Assert.AreEqual("Administrator", acPermission.getNamebyRolemastId("#ADMIN"));

            AllPermission allPermission = new AllPermission();
            DataTable groups = allPermission.getAllPermissionAct("Allmast", "Type = 1 AND EntityId = '#PRICELIST'", "Name").Tables[0];
            Assert.AreEqual("User Price List", groups.Rows[1]["Name"]);
            Assert.AreEqual("Category", allPermission.getNameByAllMastId("#CATEGORY"));
        }
    }
}
