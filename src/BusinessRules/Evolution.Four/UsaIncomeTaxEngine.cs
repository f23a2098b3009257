namespace BusinessRules.Evolution_Four
{
	/// <summary>
    /// The class <see cref="UsaIncomeTaxEngine"/> derived from <see cref="IncomeTaxEngine"/> is used
    /// to define the tax bands to calculate the tax liability and the tax rate for the United States of America.
    /// </summary> 
    internal class UsaIncomeTaxEngine : IncomeTaxEngine
    {
        /// <summary>
        /// Method used to define the implementation for the calculation of exact tax rate for United States of America tax bands
        /// </summary>        
        /// <returns>Returns the calculation of the marginal tax rate.</returns>
        public override Calculation<Investor> CalculateTaxRate()
        {
            // Returns a delegate. The investor's Income is read when the delegate runs, not when
            // it is created.
            return (investor) =>
            {
                double income = investor.Income;

                // Closed bands ending at .99, each next band starting at the following whole
                // number. Anything past the first five branches gets 0.35.
                if (income >= 0 && income <= 7550.99)
                    return 0.10;
                else if (income >= 7551 && income <= 30650.99)
                    return 0.15;
                else if (income >= 30651 && income <= 74200.99)
                    return 0.25;
                else if (income >= 74201 && income <= 154800.99)
                    return 0.28;
                else if (income >= 154801 && income <= 336550.99)
                    return 0.33;
                else
                    return 0.35;
            };
        }

        /// <summary>
        /// Method used to define the implementation for the calculation of exact tax liability for United States of America tax bands
        /// </summary>
        /// <returns>Returns the calculation of the tax liability.</returns>
        public override Calculation<Investor> CalculateTaxLiability()
        {
            return (investor) =>
            {
                // Accumulates the tax owed across the bands.
                double taxableIncome = 0;
                double income = investor.Income;

                // For each band the full-width term and the partial term have disjoint conditions,
                // so a band is added at most once. 50000 → 755.10 + 3465.00 + (50000 − 30651) ×
                // 0.25 = 9057.35.
                if (income > 7550.99)
                    taxableIncome = taxableIncome + (7550.99 * 0.1);
                if (income >= 0 && income <= 7550.99)
                    taxableIncome = taxableIncome + (income * 0.1);

                if (income > 30650.99)
                    taxableIncome = taxableIncome + (30650.99 - 7551) * 0.15;
                if (income >= 7551 && income <= 30650.99)
                    taxableIncome = taxableIncome + (income - 7551) * 0.15;

                if (income > 74200.99)
                    taxableIncome = taxableIncome + (74200.99 - 30651) * 0.25;
                if (income >= 30651 && income <= 74200.99)
                    taxableIncome = taxableIncome + (income - 30651) * 0.25;

                if (income > 154800.99)
                    taxableIncome = taxableIncome + (154800.99 - 74201) * 0.28;
                if (income >= 74201 && income <= 154800.99)
                    taxableIncome = taxableIncome + (income - 74201) * 0.28;

                if (income > 336550.99)
                    taxableIncome = taxableIncome + (336550.99 - 154801) * 0.33;
                if (income >= 154801 && income <= 336550.99)
                    taxableIncome = taxableIncome + (income - 154801) * 0.33;

                // The top band is measured from 336551, so an income of 336551 adds nothing beyond
                // the 97653.09 accumulated from the lower bands.
                if (income > 336551)
                    taxableIncome = taxableIncome + (income - 336551) * 0.35;

                return taxableIncome;
            };
        }
    }
}
