namespace BusinessRules.Evolution_One
{
    /// <summary>
    /// Investor of a country without tax bands: no tax.
    /// </summary>
    public class NullInvestor : IInvestor
    {
        private double income;

        public double Income
        {
            get { return income; }
            set { income = value; }
        }

        public double TaxLiability
        {
            get { return 0.0; }
        }

        public double TaxRate
        {
            get { return 0.0; }
        }
    }
}
