/*
 * Holds an income and answers TaxLiability and TaxRate by passing the current Income to an
 * IIncomeTaxEngine on every read, so changes to Income show up at once; the TaxEngine setter
 * replaces the default IncomeTaxEngine.
 */
namespace BusinessRules.Evolution_Five
{
    public class Investor : IInvestor
    {
        private double income;
        private IIncomeTaxEngine taxEngine = new IncomeTaxEngine();

        public Investor(double income)
        {
            this.income = income;
        }

        public double Income
        {
            get { return income; }
            set { income = value; }
        }

        public double TaxLiability
        {
            get { return taxEngine.CalculateTaxLiability(Income); }
        }

        public double TaxRate
        {
            get { return taxEngine.CalculateTaxRate(Income); }
        }

        public IIncomeTaxEngine TaxEngine
        {
            set { taxEngine = value; }
        }
    }
}
