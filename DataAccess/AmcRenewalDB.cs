namespace DataAccess
{
    /// <summary>
    /// The SQL of the registration code of the maintenance contract (AMC), kept with the company (Company.RegCode).
    /// </summary>
    public class AmcRenewalDB : DataBase
    {
        public string getAmcDueDate()
        {
            return getString("SELECT isnull(RegCode, '') FROM Company");
        }

        public void updateRegistrationCode(string strCode)
        {
            execute("UPDATE Company SET RegCode = " + quote(strCode));
        }
    }
}
