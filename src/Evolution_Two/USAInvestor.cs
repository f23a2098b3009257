/*
 * Computes the US tax rate and liability from the inherited Income on each read, over six brackets
 * from 10% to 35%. The liability adds a fixed amount for each whole bracket below the income and a
 * proportional amount for the bracket the income falls in.
 */
namespace BusinessRules.Evolution_Two
{
    /// <summary>
    /// Taxable subclass for a usa investor.
    /// </summary>
    internal class USAInvestor : Investor
    {
        /// <summary>
        /// Reassigned on every TaxRate read, so it only carries the last computed rate.
        /// </summary>
        private double taxRate;

        internal USAInvestor( double income )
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
                // Checked in ascending order, so a negative income matches no earlier range and
                // gets 0.35. Example: 50000 gives 0.25.
                if( currentIncome >= 0.0 && currentIncome <= 7550.99 ) taxRate = 0.10;
                else if( currentIncome >= 7551.0 && currentIncome <= 30650.99 )
                    taxRate = 0.15;
                else if( currentIncome >= 30651.0 && currentIncome <= 74200.99 )
                    taxRate = 0.25;
                else if( currentIncome >= 74201.0 && currentIncome <= 154800.99 )
                    taxRate = 0.28;
                else if( currentIncome >= 154801.0 && currentIncome <= 336550.99 )
                    taxRate = 0.33;
                else
                    taxRate = 0.35;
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

                if( currentIncome > 7550.99 )
                {
                    // 7550.99 * 0.1, the whole first bracket.
                    taxLiability = taxLiability + 755.099;
                }

                // A negative income matches no branch in this getter, so it owes zero.
                if( currentIncome >= 0.0 && currentIncome <= 7550.99 )
                {
                    taxLiability = taxLiability + ( currentIncome * 0.1 );
                }

                if( currentIncome > 30650.99 )
                {
                    // (30650.99 - 7551.0) * 0.15 = 3464.9985.
                    taxLiability = taxLiability + 3464.9985;
                }

                if( currentIncome >= 7551.0 && currentIncome <= 30650.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 7551.0 ) * 0.15 );
                }

                if( currentIncome > 74200.99 )
                {
                    // (74200.99 - 30651.0) * 0.25 = 10887.4975.
                    taxLiability = taxLiability + 10887.497500000001;
                }

                if( currentIncome >= 30651.0 && currentIncome <= 74200.99 )
                {
                    // Example: income 50000 gives 755.099 + 3464.9985 + (50000 - 30651) * 0.25 =
                    // 4837.25, a total of 9057.3475.
                    taxLiability = taxLiability + ( ( currentIncome - 30651.0 ) * 0.25 );
                }

                if( currentIncome > 154800.99 )
                {
                    // (154800.99 - 74201.0) * 0.28 = 22567.9972.
                    taxLiability = taxLiability + 22567.997199999998;
                }

                if( currentIncome >= 74201.0 && currentIncome <= 154800.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 74201.0 ) * 0.28 );
                }

                if( currentIncome > 336550.99 )
                {
                    // (336550.99 - 154801.0) * 0.33 = 59977.4967.
                    taxLiability = taxLiability + 59977.4967;
                }

                if( currentIncome >= 154801.0 && currentIncome <= 336550.99 )
                {
                    taxLiability = taxLiability + ( ( currentIncome - 154801.0 ) * 0.33 );
                }

                if( currentIncome > 336551.0 )
                {
                    // Example: income 400000 adds all five whole-bracket constants, 97653.0889,
                    // plus (400000 - 336551) * 0.35 = 22207.15, for a total of 119860.2389.
                    taxLiability = taxLiability + ( ( currentIncome - 336551.0 ) * 0.35 );
                }
                return taxLiability;
            }
        }
    }
}
