/*
 * Tests reading document transaction types by id, by document entity id and by a raw filter. An
 * entity id containing a quote returns no rows instead of failing.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class DocTrTypeTests
    {
        [Test]
        public void readTransactionTypesByIdAndByDocumentEntity()
        {
            DocTrType docTrType = new DocTrType();
            Assert.AreEqual(new[] { "Sales Order", "Purchase Order" },
                CommentNarrationTests.names(docTrType.getByDocEntityID("#ORDER").Tables[0], "Name"));
            Assert.AreEqual(4, docTrType.getByDocEntityIDString("DocEntityId = '#BILL'").Tables[0].Rows.Count);
            Assert.AreEqual("#BILL", docTrType.getByID("#DTSALESRETURN").Tables[0].Rows[0]["DocEntityId"]);
            Assert.AreEqual(0, docTrType.getByDocEntityID("O'Hara").Tables[0].Rows.Count);
        }
    }
}
