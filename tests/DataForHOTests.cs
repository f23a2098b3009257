/*
 * Tests the sync tables for head office and branches. The oldest pending status is read from
 * seeded rows. The delete calls remove synced head-office rows and synced branch details, and a
 * branch header is dropped once none of its details remain.
 */
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class DataForHOTests
    {
        [Test]
        public void pendingStatusAndCleanUpOfTheSyncData()
        {
            TestSql.run("INSERT INTO DataForHo (DataForHoId, EDt, IsSync) VALUES ('DH1', '2024-03-01', 1), ('DH2', '2024-02-01 10:30', 0), ('DH3', '2024-01-01', 0);"
                + "INSERT INTO DataForBR (DataForBRId) VALUES ('DHB1'), ('DHB2');"
                + "INSERT INTO DataForBRDet (DataForBRDetId, DataForBRId, IsSync) VALUES ('DHD1', 'DHB1', 1), ('DHD2', 'DHB1', 0), ('DHD3', 'DHB2', 1)");
            DataForHO dataForHO = new DataForHO();
            // Of the two unsynced rows, the later EDt is returned, formatted with seconds.
            Assert.AreEqual("2024-02-01 10:30:00", dataForHO.getUpdateStatusOfDataForHO());

            dataForHO.deleteSyncDataForHO();
            dataForHO.deleteSyncDataForBR();
            Assert.AreEqual("DH2,DH3", TestSql.run("SELECT string_agg(DataForHoId, ',' ORDER BY DataForHoId) FROM DataForHo"));
            Assert.AreEqual("DHB1:DHD2", TestSql.run("SELECT string_agg(DataForBRId || ':' || DataForBRDetId, ',') FROM DataForBR NATURAL JOIN DataForBRDet"));
            // DHB2 had only a synced detail, so its header is removed too, while DHB1 keeps its
            // unsynced detail.
            Assert.AreEqual(1L, TestSql.run("SELECT count(*) FROM DataForBR"));

            TestSql.run("UPDATE DataForHo SET IsSync = 1");
            // Once every row is synced, the status is an empty string.
            Assert.AreEqual("", dataForHO.getUpdateStatusOfDataForHO());
        }
    }
}
