namespace BusinessRules.Evolution_Three
{
    /// <summary> This class is being introduced to illustrate a particular Evolution in development--customer needs clear
    /// review, comprehension and comparison in separate contexts. </summary>	
    /// <remarks>
    /// This part introduces Tax Engine which deals with the task of calculating the income and
    /// taxes based on the current culture info. 
    /// </remarks>
    public abstract class IncomeTaxEngine : IIncomeTaxEngine
    {
        /// <summary>
        /// Method used to define generalized calls that create concrete instances of objects and calculate Tax Rate.
        /// </summary>   
        public abstract double CalculateTaxRate(double income);

        ///<summary>
        ///Method used to define generalized calls that create concrete instances of objects and calculate Tax Liability.
        ///</summary>
        public abstract double CalculateTaxLiability(double income);


		/// <summary>
		/// Method that initializes the country specific tax bands appropriately.
		/// </summary>
		/// <returns>Returns the object of the appropriate <see cref="IncomeTaxEngine" /> class.</returns>
        public static IIncomeTaxEngine CreateInstance()
        {
			// Production entry point: it reads the running culture. Tests pass a mock to the
			// overload below instead.
			return IncomeTaxEngine.CreateInstance(new CurrentCultureInfo());
        }

        /// <summary>
        /// Method that initializes the country specific tax bands appropriately.
        /// </summary>
		/// <param name="cultureInfo">The instance of ICurrentCultureInfo.</param>
        /// <returns>Returns the object of the appropriate <see cref="IncomeTaxEngine"/> class.</returns>
		public static IIncomeTaxEngine CreateInstance(ICurrentCultureInfo cultureInfo)
        {
			// Reads CurrentCultureName exactly once. Matching is ordinal and case-sensitive, so a
			// name in any other casing, or a null name, returns the default engine. A null
			// cultureInfo throws NullReferenceException.
			switch (cultureInfo.CurrentCultureName)
            {
                case "en-NZ":
                    return new NewZealandIncomeTaxEngine();
                case "en-AU":
                    return new AustralianIncomeTaxEngine();
                case "en-US":
                    return new UsaIncomeTaxEngine();
                // Every culture not named above gets NullIncomeTaxEngine. A new engine is returned
                // on every call.
                default:
                    return new NullIncomeTaxEngine();
            }
        }
    }
}
