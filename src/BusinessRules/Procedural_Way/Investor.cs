/*
 * Computes an investor's tax liability and marginal tax rate from a stored income, using New
 * Zealand, Australian or US brackets chosen by a culture name string. The name is taken from the
 * current culture when the object is created and can be replaced through CurrentCultureName. Both
 * properties therefore follow whichever name is set at the moment they are read. TaxLiability adds
 * a fixed amount for each whole bracket below the income, plus a proportional amount for the
 * bracket the income lies in, and TaxRate returns that bracket's rate. Unrecognised culture names
 * give zero for both.
 */
using System.Globalization;

namespace BusinessRules.Procedural_Way
{
    /// <summary>
    /// Investor who wants to calculate his taxes.
    /// </summary>
    public class Investor
    {
        /// <summary>
        /// Income amount that is depending on this class.
        /// </summary>
        private double income;

        /// <summary>
        /// Read from the thread's current culture once, when the object is created. Later culture
        /// changes do not reach the calculations unless CurrentCultureName is assigned, which is
        /// also how a caller can force a particular country's brackets.
        /// </summary>
        private string m_currentCultureName = System.Globalization.CultureInfo.CurrentCulture.Name;

        /// <summary>
        /// Creates an Investor.
        /// </summary>
        /// <param name="income">The income.</param>
		public Investor( double income )
		{
            this.income = income;
        }
        
        /// <summary>
        /// Gets or sets income value.
        /// </summary>
        /// <value>
        /// A double representation of this investors income.
        /// </value>
		public double Income
		{
            get
            {
                return income;
            }
            
            set
            {
                income = value;
            }
        }
        
        /// <summary>
        /// Gets this investor's tax liability.
        /// </summary>
        /// <value>
        /// A double representation of this investors tax liability.
        /// </value>
		public double TaxLiability
		{
			get
            {
                // Starts at zero and only grows. Each if below is tested on its own rather than as
                // an else chain, so an income above a bracket collects that bracket's
                // whole-bracket constant and then the partial amount for the bracket it actually
                // lies in.
                double taxLiability = 0.0;
                double currentIncome = this.Income;
                // Matching is exact and case-sensitive, so a name such as "en-GB" or "EN-NZ" falls
                // to the default case.
                switch( this.CurrentCultureName ) 
                {
                    case "en-NZ":
                    
                        // The constant is the whole first bracket at 19.5%: 19500.99 * 0.195 =
                        // 3802.69305.
                        if ( currentIncome > 19500.99 )
                        {
                            taxLiability = taxLiability + 3802.6930500000003;
                        }
                        
                        if ( currentIncome <= 19500.99 )
                        {
                            taxLiability = taxLiability + (currentIncome * 0.195);
                        }
                        
                        if ( currentIncome > 60000.99 )
                        {
                            // The whole second bracket at 33%: (60000.99 - 19501.0) * 0.33 =
                            // 40499.99 * 0.33 = 13364.9967.
                            taxLiability = taxLiability + 13364.9967;
                        }
    
                        if ( currentIncome >= 19501.0 && currentIncome <= 60000.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 19501.0) * 0.33);
                        }
                        
                        if ( currentIncome > 60000.99 )
                        {
                            // Example: income 70000 gives 3802.69305 + 13364.9967 + (70000 -
                            // 60000.99) * 0.39 = 3899.6139, a total of 21067.30365. Income 50000
                            // gives 3802.69305 + (50000 - 19501) * 0.33, a total of 13867.36305.
                            taxLiability = taxLiability + ((currentIncome - 60000.99) * 0.39);
                        }

                        break;
                    case "en-AU":
                        // No branch adds anything below 6001.0, so Australian incomes up to
                        // 6000.99 owe zero, and so do negative incomes.
                        if ( currentIncome >= 6001.0 && currentIncome <= 25000.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 6000.99) * 0.15);
                        }
                        
                        if ( currentIncome > 25000.99 )
                        {
                            // The whole second bracket at 15%: (25000.99 - 6001.0) * 0.15 =
                            // 18999.99 * 0.15 = 2849.9985.
                            taxLiability = taxLiability + 2849.9985;
                        }
                        
                        if ( currentIncome > 75000.99 )
                        {
                            // The whole third bracket at 30%: (75000.99 - 25001.0) * 0.3 =
                            // 14999.997.
                            taxLiability = taxLiability + 14999.997000000001;
                        }
    
                        if ( currentIncome >= 25001.0 && currentIncome <= 75000.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 25001.0) * 0.3);
                        }
                        
                        if ( currentIncome > 150000.99 )
                        {
                            // The whole fourth bracket at 40%: (150000.99 - 75001.0) * 0.4 =
                            // 29999.996.
                            taxLiability = taxLiability + 29999.996;
                        }
    
                        if ( currentIncome >= 75001.0 && currentIncome <= 150000.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 75001.0) * 0.4);
                        }
                        
                        if ( currentIncome > 150000.99 )
                        {
                            // Example: income 100000 gives 2849.9985 + 14999.997 + (100000 -
                            // 75001) * 0.4 = 9999.6, a total of 27849.5955.
                            taxLiability = taxLiability + ((currentIncome - 150000.99) * 0.45);
                        }
                        
                        break;
                    
                    // The US case follows the same pattern over six brackets, and each constant is
                    // a whole bracket at its rate. For example, 7550.99 * 0.1 = 755.099 and
                    // (30650.99 - 7551.0) * 0.15 = 3464.9985.
                    case "en-US":
                        if ( currentIncome > 7550.99 )
                        {
                            taxLiability = taxLiability + 755.099;
                        }
                        
                        // A negative income matches none of the US branches, so it owes zero.
                        if ( currentIncome >= 0.0 && currentIncome <= 7550.99 )
                        {
                            taxLiability = taxLiability + (currentIncome * 0.1);
                        }
    
                        if ( currentIncome > 30650.99 )
                        {
                            taxLiability = taxLiability + 3464.9985;
                        }
    
                        if ( currentIncome >= 7551.0 && currentIncome <= 30650.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 7551.0) * 0.15);
                        }
    
                        if ( currentIncome > 74200.99 )
                        {
                            taxLiability = taxLiability + 10887.497500000001;
                        }
    
                        if ( currentIncome >= 30651.0 && currentIncome <= 74200.99 )
                        {
                            // Example: income 50000 gives 755.099 + 3464.9985 + (50000 - 30651) *
                            // 0.25 = 4837.25, a total of 9057.3475.
                            taxLiability = taxLiability + ((currentIncome - 30651.0) * 0.25);
                        }
    
                        if ( currentIncome > 154800.99 )
                        {
                            // (154800.99 - 74201.0) * 0.28 = 22567.9972. The later constant
                            // 59977.4967 is (336550.99 - 154801.0) * 0.33.
                            taxLiability = taxLiability + 22567.997199999998;
                        }
    
                        if ( currentIncome >= 74201.0 && currentIncome <= 154800.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 74201.0) * 0.28);
                        }
    
                        if ( currentIncome > 336550.99 )
                        {
                            taxLiability = taxLiability + 59977.4967;
                        }
    
                        if ( currentIncome >= 154801.0 && currentIncome <= 336550.99 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 154801.0) * 0.33);
                        }
    
                        if ( currentIncome > 336551.0 )
                        {
                            taxLiability = taxLiability + ((currentIncome - 336551.0) * 0.35);
                        }
                        
                        break;
                    default:
                        // Any culture name other than the three handled ones, null included,
                        // yields no tax.
                        taxLiability = 0.0;
                        break;
                }                
                
                return taxLiability;
			}
		}
		
    	/// <summary>
        /// Gets this investor's tax rate.
        /// </summary>
        /// <value>
        /// A double representation of this investors tax rate.
        /// </value>
		public double TaxRate
		{
			get
            {              
                // Every case assigns taxRate on every path through its if/else chain, which is
                // what lets the compiler accept this unassigned declaration.
                double taxRate;
                double currentIncome = this.Income;
                switch( this.CurrentCultureName ) 
                {
                    case "en-NZ":
                        // Ranges are checked in ascending order, and an income that matches none
                        // of the earlier ranges gets the final else rate of 0.39; this includes a
                        // negative income. Example: 50000 lies in 19501.0 to 60000.99, so it gets
                        // 0.33.
                        if ( currentIncome >= 0.0 && currentIncome <= 19500.99 ) taxRate = 0.195;
                        else if ( currentIncome >= 19501.0 && currentIncome <= 60000.99  )
                            taxRate = 0.33;
                        else
                            taxRate = 0.39;
                        break;
                        
                    case "en-AU":
                        // Australian incomes from 0 to 6000.99 get 0.0, in line with TaxLiability
                        // adding nothing there. An income of 100000 lies in 75001.0 to 150000.99
                        // and gets 0.4.
                        if ( currentIncome >= 0.0 && currentIncome <= 6000.99 ) taxRate = 0.0;
                        else if ( currentIncome >= 6001.0 && currentIncome <= 25000.99  )
                            taxRate = 0.15;
                        else if ( currentIncome >= 25001.0 && currentIncome <= 75000.99  )
                            taxRate = 0.3;
                        else if ( currentIncome >= 75001.0 && currentIncome <= 150000.99  )
                            taxRate = 0.4;
                        else
                            taxRate = 0.45;
                        break;
                        
                    case "en-US":
                        // Example: a US income of 50000 lies in 30651.0 to 74200.99 and gets 0.25,
                        // the same bracket whose partial amount TaxLiability computes.
                        if ( currentIncome >= 0.0 && currentIncome <= 7550.99 ) taxRate = 0.10;
                        else if ( currentIncome >= 7551.0 && currentIncome <= 30650.99  )
                            taxRate = 0.15;
                        else if ( currentIncome >= 30651.0 && currentIncome <= 74200.99  )
                            taxRate = 0.25;
                        else if ( currentIncome >= 74201.0 && currentIncome <= 154800.99  )
                            taxRate = 0.28;
                        else if ( currentIncome >= 154801.0 && currentIncome <= 336550.99  )
                            taxRate = 0.33;
                        else
                            taxRate = 0.35;
                        break;
                    default:
                        // Unknown culture names give a rate of 0.0, consistent with the zero
                        // liability above.
                        taxRate = 0.0;
                        break;
                }
                return taxRate;
			}
		}
	
		
		/// <summary>
		/// Gets the current culture name from the current culture.
		/// </summary>
		/// <value>The current culture name.</value>
		public string CurrentCultureName
		{
			get
			{
				return this.m_currentCultureName;
			}
			
			// Assigning here switches both TaxLiability and TaxRate to another country's brackets
			// on their next read, since neither caches a result.
			set
			{
				this.m_currentCultureName = value;
			}
		}
	}
}
