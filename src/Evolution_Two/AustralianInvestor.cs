/*
 * Computes the Australian tax rate and liability from the inherited Income each time either
 * property is read, using five brackets that start at 0% up to 6000.99.
 */
namespace BusinessRules.Evolution_Two
{
    /// <summary>
    /// Taxable subclass for an australian investor.
    /// </summary>
    internal class AustralianInvestor : Investor
    {
        /// <summary>
        /// Overwritten on every TaxRate read and returned only from there, so it holds just the
        /// last rate computed.
        /// </summary>
        private double taxRate;

        internal AustralianInvestor( double income )
            : base( income )
        {
        }

        /// <summary>
        /// Gets this investor's tax rate.
        /// </summary>
        /// <value>
        /// A double representation of this investors tax rate.
        /// </value>
        public override double TaxRate
        {
            get
            {
                double currentIncome = Income;
                // Ranges are tried in ascending order, and a negative income or one matching no
                // earlier range gets 0.45. Example: 100000 gives 0.4.
                if( currentIncome >= 0.0 && currentIncome <= 6000.99 ) taxRate = 0.0;
                else if( currentIncome >= 6001.0 && currentIncome <= 25000.99 )
                    taxRate = 0.15;
                else if( currentIncome >= 25001.0 && currentIncome <= 75000.99 )
                    taxRate = 0.3;
                else if( currentIncome >= 75001.0 && currentIncome <= 150000.99 )
                    taxRate = 0.4;
                else
                    taxRate = 0.45;
                return taxRate;
            }
        }

        /// <summary>
        /// Gets this investor's tax liability.
        /// </summary>
        /// <value>
        /// A double representation of this investors tax liability.
        /// </value>
        public override double TaxLiability
        {
            get
            {
                double taxLiability = 0.0;
                double currentIncome = this.Income;

                // Incomes below 6001.0, negative ones included, match no branch and owe zero.
                if( currentIncome >= 6001.0 && currentIncome <= 25000.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 6000.99 ) * 0.15 );
                }

                if( currentIncome > 25000.99 )
                {
                    // The whole second bracket: (25000.99 - 6001.0) * 0.15 = 2849.9985. The
                    // constants below are (75000.99 - 25001.0) * 0.3 = 14999.997 and (150000.99 -
                    // 75001.0) * 0.4 = 29999.996.
                    taxLiability = taxLiability + 2849.9985;
                }

                if( currentIncome > 75000.99 )
                {
                    taxLiability = taxLiability + 14999.997000000001;
                }

                if( currentIncome >= 25001.0 && currentIncome <= 75000.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 25001.0 ) * 0.3 );
                }

                if( currentIncome > 150000.99 )
                {
                    taxLiability = taxLiability + 29999.996;
                }

                if( currentIncome >= 75001.0 && currentIncome <= 150000.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 75001.0 ) * 0.4 );
                }

                if( currentIncome > 150000.99 )
                {
                    // Example: income 200000 gives 2849.9985 + 14999.997 + 29999.996 + (200000 -
                    // 150000.99) * 0.45 = 22499.5545, a total of 70349.546.
                    taxLiability = taxLiability + ( ( currentIncome - 150000.99 ) * 0.45 );
                }

                return taxLiability;
            }
        }
    }
}
