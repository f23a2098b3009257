namespace BusinessRules.Evolution_Four
{
    /// <summary>
    /// Abstract base class <see cref="IncomeTaxEngine"/> is used to create the country specific tax engine and 
    /// define the methods for calculation of tax liability and tax rate.
    /// </summary>    
    public abstract class IncomeTaxEngine : IIncomeTaxEngine
    {
        #region Abstract methods

        /// <summary>
        /// Abstract method used to define the implementation for the calculation of exact tax rate 
        /// </summary>        
        /// <returns>Returns the calculation of the marginal tax rate.</returns>
        public abstract Calculation<Investor> CalculateTaxRate();

        /// <summary>
        /// Abstract method used to define the implementation for the calculation of exact tax liability
        /// </summary>        
        /// <returns>Returns the calculation of the tax liability.</returns>
        public abstract Calculation<Investor> CalculateTaxLiability();

        #endregion

        /// <summary>
        /// Method that initializes the country specific tax bands appropriately.
        /// </summary>
        /// <returns>Returns the object of the appropriate <see cref="IncomeTaxEngine" /> class.</returns>
        public static IIncomeTaxEngine CreateInstance()
        {
			// Production entry point: it reads the running culture through CurrentCultureInfo.
			// Tests use the overload below with a mock.
			return IncomeTaxEngine.CreateInstance(new CurrentCultureInfo());
        }

        /// <summary>
        /// Method that initializes the country specific tax bands appropriately.
        /// </summary>
		/// <param name="cultureInfo">The instance of ICurrentCultureInfo.</param>
        /// <returns>Returns the object of the appropriate <see cref="IncomeTaxEngine"/> class.</returns>
        public static IIncomeTaxEngine CreateInstance(ICurrentCultureInfo cultureInfo)
        {
            // CurrentCultureName is read exactly once, which the fixtures' Expect.Once relies on.
            // The string switch is ordinal and case-sensitive, so "en-us" or a null name falls to
            // default. A null cultureInfo throws NullReferenceException.
            switch (cultureInfo.CurrentCultureName)
            {
                case "en-NZ":
                    return new NewZealandIncomeTaxEngine();
                case "en-AU":
                    return new AustralianIncomeTaxEngine();
                case "en-US":
                    return new UsaIncomeTaxEngine();
                // Every culture not listed gets NullIncomeTaxEngine; the South Africa tests expect
                // zero rate and liability from it. Each call returns a new engine.
                default:
                    return new NullIncomeTaxEngine();
            }
        }
    }    
}
