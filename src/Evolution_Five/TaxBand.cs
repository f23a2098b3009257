/*
 * Describes one income band by its limits and rate, and computes the tax owed on the slice of an
 * income inside it.
 */
namespace BusinessRules.Evolution_Five
{
    public class TaxBand
    {
        private double lowerLimitAmount;
        private double upperLimitAmount;
        private double taxRate;

        public TaxBand( double lowerLimitAmount, double upperLimitAmount, double taxRate )
        {
            this.lowerLimitAmount = lowerLimitAmount;
            this.upperLimitAmount = upperLimitAmount;
            this.taxRate = taxRate;
        }

        public double LowerLimitAmount
        {
            get { return lowerLimitAmount; }
        }

        public double UpperLimitAmount
        {
            get { return upperLimitAmount; }
        }

        public double TaxRate
        {
            get { return taxRate; }
        }

        /// <summary>
        /// The tax due on the part of the income that falls inside this band.
        /// </summary>
        public double CalculateTaxPortion( double income )
        {
            if ( income < lowerLimitAmount )
            {
                return 0.0;
            }
            // Income above the upper limit is capped at it. For a band of 10000–20000 at 0.2, an
            // income of 25000 gives (20000 − 10000) × 0.2 = 2000, and 15000 gives 1000.
            return ( System.Math.Min( income, upperLimitAmount ) - lowerLimitAmount ) * taxRate;
        }
    }
}
