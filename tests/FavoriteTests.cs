/*
 * Tests a user's favourite menu items. fillByID supplies the user's Favorite table, and two items
 * are inserted, one of them with no id. The favourites are then read for one menu group and looked
 * up by item.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class FavoriteTests
    {
        [Test]
        public void aUsersFavouriteMenuItemsAreAddedAndRead()
        {
            Favorite favorite = new Favorite();
            DataSet ds = favorite.fillByID(new DataSet(), "ADMIN");
            ds.Tables["Favorite"].Rows.Add("FV1", null, "#MIVOUCHER");
            // A row without an id is still accepted by insert.
            ds.Tables["Favorite"].Rows.Add(null, null, "#MIACCOUNT");
            Assert.IsTrue(favorite.insert(ds, new ErrorData(), "M1"));

            DataTable favorites = favorite.getFavoriteByappUserID("ADMIN", "#ACCOUNTS").Tables[0];
            // Only the voucher item falls under #ACCOUNTS, so a single row comes back.
            Assert.AreEqual(1, favorites.Rows.Count);
            Assert.AreEqual("Voucher", favorites.Rows[0]["Name"]);
            Assert.AreEqual("FV1", favorite.getFavoriteMenuIsExist("#MIVOUCHER", "ADMIN"));
        }
    }
}
