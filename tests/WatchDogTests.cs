/*
 * Seeds two watch-dog events, reads the unverified ones through a condition string, marks one
 * verified and checks that only the other stays pending.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class WatchDogTests
    {
        [Test]
        public void eventsAreReadAndMarkedVerified()
        {
            TestSql.run("INSERT INTO WatchDog (WatchDogID, EventName, EDt) VALUES ('WD1', 'Bill deleted', '2024-01-01'), ('WD2', 'Rate changed', '2024-01-02')");
            WatchDog watchDog = new WatchDog();
            // The WD prefix keeps the count to the two seeded rows, which count as pending only if
            // Verified defaults to 0.
            const string pending = "Verified = 0 AND WatchDogID LIKE 'WD%'";
            Assert.AreEqual(2, watchDog.getWatchDogEventByCondi(pending).Tables[0].Rows.Count);

            Assert.IsTrue(watchDog.updateVerified("WD1"));
            Assert.AreEqual("ADMIN", watchDog.getById("WD1").Tables[0].Rows[0]["VerifiedBy"]);
            // Once WD1 is verified, WD2 is the only match, so it is row 0.
            Assert.AreEqual("Rate changed", watchDog.getWatchDogEventByCondi(pending).Tables[0].Rows[0]["EventName"]);
            // An id with no matching row yields false.
            Assert.IsFalse(watchDog.updateVerified("WDX"));
        }
    }
}
