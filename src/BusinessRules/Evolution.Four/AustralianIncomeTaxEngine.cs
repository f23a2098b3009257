namespace BusinessRules.Evolution_Four
{
    /// <summary>
    /// The class <see cref="AustralianIncomeTaxEngine"/> derived from <see cref="IncomeTaxEngine"/> is used
    /// to define the tax bands to calculate the tax liability and the tax rate for the Commonwealth of Australia.
    /// </summary>
    internal class AustralianIncomeTaxEngine : IncomeTaxEngine
    {
        /// <summary>
        /// Method used to define the implementation for the calculation of exact tax rate for Commonwealth of Australia tax bands
        /// </summary>        
        /// <returns>Returns the calculation of the marginal tax rate.</returns>
        public override Calculation<Investor> CalculateTaxRate()
        {
            // Returns a delegate rather than a number. Income is read from the investor each time
            // the delegate runs, so a later change to Income is reflected in the next call.
            return (investor) =>
            {
                double income = investor.Income;

                // Bands are closed ranges ending at .99, with the next starting at the following
                // whole number. Any income not matched by the first four branches gets 0.45.
                if (income >= 0 && income <= 6000.99)
                    return 0;
                else if (income >= 6001 && income <= 25000.99)
                    return 0.15;
                else if (income >= 25001 && income <= 75000.99)
                    return 0.30;
                else if (income >= 75001 && income <= 150000.99)
                    return 0.40;
                else
                    return 0.45;
            };
        }

        /// <summary>
        /// Method used to define the implementation for the calculation of exact tax liability for Commonwealth of Australia tax bands
        /// </summary>
        /// <returns>Returns the calculation of the tax liability.</returns>
        public override Calculation<Investor> CalculateTaxLiability()
        {
            return (investor) =>
            {
                // Accumulates the tax owed across the bands.
                double taxableIncome = 0;
                double income = investor.Income;

                if (income >= 6001 && income <= 25000.99)
                    taxableIncome = taxableIncome + (income - 6000.99) * 0.15;

                // Each band adds its full width once income passes its top, or only the part of
                // income inside it otherwise. 65000 → (25000.99 − 6001) × 0.15 + (65000 − 25001) ×
                // 0.30 = 2850.00 + 11999.70 = 14849.70.
                if (income > 25000.99)
                    taxableIncome = taxableIncome + ((25000.99 - 6001) * .15);

                if (income > 75000.99)
                    taxableIncome = taxableIncome + ((75000.99 - 25001) * .30);

                if (income >= 25001 && income <= 75000.99)
                    taxableIncome = taxableIncome + (income - 25001) * 0.30;

                if (income > 150000.99)
                    taxableIncome = taxableIncome + ((150000.99 - 75001) * .40);

                if (income >= 75001 && income <= 150000.99)
                    taxableIncome = taxableIncome + (income - 75001) * 0.40;

                if (income > 150000.99)
                    taxableIncome = taxableIncome + (income - 150000.99) * 0.45;
                    
                return taxableIncome;
            };
        }
    }
}
