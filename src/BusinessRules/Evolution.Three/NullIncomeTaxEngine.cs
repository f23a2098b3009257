namespace BusinessRules.Evolution_Three
{
    /// <summary>
    /// Tax engine for a culture without tax bands: no tax.
    /// </summary>
    internal class NullIncomeTaxEngine : IncomeTaxEngine
    {
        public override double CalculateTaxRate(double income)
        {
            return 0.0;
        }

        public override double CalculateTaxLiability(double income)
        {
            return 0.0;
        }
    }
}
