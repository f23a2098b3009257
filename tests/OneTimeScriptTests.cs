/*
 * OneTimeScript reports a script file as already run only when a row naming that file is in the
 * OneTimeScript table, so OT1.sql counts as run and OT2.sql does not.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class OneTimeScriptTests
    {
        [Test]
        public void aScriptHasRunWhenItIsRecorded()
        {
            TestSql.run("INSERT INTO OneTimeScript (ScriptFileName) VALUES ('OT1.sql')");
            Assert.IsTrue(new OneTimeScript().isScriptUpdated("OT1.sql"));
            Assert.IsFalse(new OneTimeScript().isScriptUpdated("OT2.sql"));
        }
    }
}
