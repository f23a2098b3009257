/*
 * Reads stock book data for callers: each method creates a StockBookDB and returns its result
 * unchanged, with no state kept between calls.
 */
using Common;
using DataAccess;
using System.Data;


namespace BusinessRules
{
	public class StockBook
	{
		
		public StockBook()
		{
		}
		public DataSet getStockBook()
		{
			StockBookDB stockBook=new StockBookDB();
			return stockBook.getStockBook();
		}
		public string getName(string stockBookID)
		{
			StockBookDB dbStockBook=new StockBookDB();
			return dbStockBook.getName(stockBookID);
		}
		public DataSet getByActId(string actID)
		{
			StockBookDB dbStockBook=new StockBookDB();
			return dbStockBook.getByActId(actID);
		}
		public string getStockBookActId(string stockBookID)
		{
			StockBookDB dbStockBook=new StockBookDB();
			return dbStockBook.getStockBookActId(stockBookID);
		}
	}
}
