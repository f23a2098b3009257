/*
 * Supplies New Zealand rate and liability rules to IncomeTaxEngine as delegates over an Investor.
 * Each delegate reads the investor's Income when it is invoked, not when it is created, so one
 * delegate can be reused as the income changes.
 */
namespace BusinessRules.Evolution_Four
{
    internal class NewZealandIncomeTaxEngine : IncomeTaxEngine
    {
        public override Calculation<Investor> CalculateTaxRate()
        {   
            return delegate( Investor investor )
            {
                double income = investor.Income;
                // Anything outside the first two ranges, negative income included, returns 0.39.
                if( income >= 0.0 && income <= 19500.99 ) return 0.195;
                else if( income >= 19501.0 && income <= 60000.99  ) return 0.33;
                else return 0.39;
            };
        }

        public override Calculation<Investor> CalculateTaxLiability()
        {    
            return delegate( Investor investor )
                {
                    double taxLiability = 0.0;
                    double income = investor.Income;
                        
                    if ( income > 19500.99 )
                    {
                        // 19500.99 * 0.195, the whole first bracket. The 13364.9967 below is
                        // (60000.99 - 19501.0) * 0.33.
                        taxLiability = taxLiability + 3802.6930500000003;
                    }
                    
                    if ( income <= 19500.99 )
                    {
                        taxLiability = taxLiability + (income * 0.195);
                    }
                    
                    if ( income > 60000.99 )
                    {
                        taxLiability = taxLiability + 13364.9967;
                    }

                    if ( income >= 19501.0 && income <= 60000.99 )
                    {
                        taxLiability = taxLiability + ((income - 19501.0) * 0.33);
                    }
                    
                    if ( income > 60000.99 )
                    {
                        // Example: income 70000 gives 3802.69305 + 13364.9967 + 3899.6139 =
                        // 21067.30365.
                        taxLiability = taxLiability + ((income - 60000.99) * 0.39);
                    }    
                    return taxLiability;   
                };
         }
    }
}
