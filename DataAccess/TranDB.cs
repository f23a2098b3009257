namespace DataAccess
{
    /// <summary>
    /// The SQL of the transactions.
    /// </summary>
    public class TranDB : DataBase
    {
        /// <summary>
        /// A new transaction number: the numbers grow with each entry written.
        /// </summary>
        public static string getTranNo()
        {
            return new TranDB().getString("SELECT nextval('TranNoSeq')");
        }
    }
}
