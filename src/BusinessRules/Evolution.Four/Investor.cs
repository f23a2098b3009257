/*
 * Holds an investor's income and gets its tax rate and liability from a tax engine. The engine
 * returns a calculation function, which is then applied to this investor; a write-only property
 * can replace the engine.
 */
namespace BusinessRules.Evolution_Four
{
    /// <summary>
    /// Investor whose tax rate and tax liability are calculated by an <see cref="IIncomeTaxEngine"/>.
    /// </summary>
    public class Investor : IInvestor
    {
        private double income;
        private IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance();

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
            // The engine is asked on every read, so a changed Income or TaxEngine takes effect at
            // once.
            get { return taxEngine.CalculateTaxLiability()(this); }
        }

        public double TaxRate
        {
            get { return taxEngine.CalculateTaxRate()(this); }
        }

        public IIncomeTaxEngine TaxEngine
        {
            set { taxEngine = value; }
        }
    }
}
