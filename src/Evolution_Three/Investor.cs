/*
 * Holds an income and answers tax liability and rate by passing the current Income to a tax
 * engine. The engine is created by IncomeTaxEngine.CreateInstance() when the object is constructed
 * and can be replaced through the write-only TaxEngine property.
 */
namespace BusinessRules.Evolution_Three
{
    /// <summary>
    /// Investor class.
    /// </summary>
    public class Investor : IInvestor
    {
        private double income;
        private IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance();

        public Investor( double income )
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
            get { return taxEngine.CalculateTaxLiability( Income ); }
        }

        public double TaxRate
        {
            get { return taxEngine.CalculateTaxRate( Income ); }
        }

        public IIncomeTaxEngine TaxEngine
        {
            set { taxEngine = value; }
        }
    }
}
