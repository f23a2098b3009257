using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The stock books: a line's stock kept apart (ActId: what the book does, e.g. #ALLACFREESTOCK).
    /// </summary>
    public class StockBookDB : DataBase
    {
        public DataSet getStockBook()
        {
            return getDataSet("SELECT StockBook.* FROM StockBook ORDER BY StockBook.Name");
        }

        public string getName(string stockBookID)
        {
            return getString("SELECT Name FROM StockBook WHERE StockBookId = " + quote(stockBookID));
        }

        public DataSet getByActId(string actID)
        {
            return getDataSet("SELECT StockBook.* FROM StockBook WHERE ActId = " + quote(actID) + " ORDER BY StockBook.Name");
        }

        public string getStockBookActId(string stockBookID)
        {
            return getString("SELECT ActId FROM StockBook WHERE StockBookId = " + quote(stockBookID));
        }
    }
}
