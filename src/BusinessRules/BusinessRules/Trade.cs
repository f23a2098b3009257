/*
 * Runs the save workflow for a trade voucher: a Trade built for the given voucher type prepares
 * and checks the TradeDS, and only if that check passes does TradeCOM write it in a transaction.
 * Each method returns false when either step fails.
 */
using DataAccess;
using Common;

namespace BusinessRules
{
	/// <summary>
	/// Handle the trader request.
	/// </summary>
	public class TradeWF
	{
		public TradeWF()
		{
		}

		public bool insert(TradeDS ds, ErrorData errorData, string vcType)
		{
			bool success = false;

			Trade trade = new Trade(vcType);
            // setData runs before validate, so validation sees the data as prepared for an insert.
            trade.setData(ds, EntryEnum.Insert);
			success =  trade.validate(ds, errorData,EntryEnum.Insert);

			if(success)
			{
				TradeCOM tradeCOM = new TradeCOM();
				success = tradeCOM.post(ds, errorData, EntryEnum.Insert, vcType);
			}

			return success;
		}

        public bool update(TradeDS ds, ErrorData errorData, string vcType)
		{
			bool success = false;
            			
			Trade trade = new Trade(vcType);
            trade.setData(ds, EntryEnum.Update);
			success = trade.validate(ds, errorData,EntryEnum.Update);
			if(success)
			{
				TradeCOM tradeCOM = new TradeCOM();
				success = tradeCOM.post(ds, errorData, EntryEnum.Update, vcType);
			}

			return success;
		}

		public bool delete(TradeDS ds, ErrorData errorData, string vcType)
        {
			bool success = false;
			
			Trade trade = new Trade(vcType);
			// Deletion skips setData and checks with validateDel instead of validate.
			success = trade.validateDel(ds, errorData);
			if(success)
			{
				TradeCOM tradeCOM = new TradeCOM();
				success = tradeCOM.post(ds, errorData, EntryEnum.Delete, vcType);
			}

            return success;
		}
        
	}
}
