namespace BusinessRules.Evolution_Two
{
    /// <summary>
    /// Investor who wants to calculate his taxes.
    /// </summary>
    public abstract class Investor : IInvestor
    {
        /// <summary>
        /// Income amount that is depending on this class.
        /// </summary>
        private double income;

        /// <summary>
        /// Protected, so instances come only from CreateInvestor or a subclass.
        /// </summary>
        protected Investor( double income )
        {
            this.income = income;
        }

        public static Investor CreateInvestor( double income )
        {
            // The culture current at this call picks the subclass, and that choice stays fixed for
            // the investor's lifetime.
            ICurrentCultureInfo currentCultureInfo = new CurrentCultureInfo();
            return CreateInvestor( currentCultureInfo, income );
        }

        public static Investor CreateInvestor( ICurrentCultureInfo cultureInfo )
        {
            // Starts the investor with zero income; set Income afterwards.
            return CreateInvestor( cultureInfo, 0.0 );
        }

        public static Investor CreateInvestor( ICurrentCultureInfo cultureInfo, double income )
        {
            Investor investor;
            
            // Names are compared exactly and case-sensitively. Any other value, including null,
            // gets a NullInvestor, so the factory never returns null.
            string culture = cultureInfo.CurrentCultureName;
            switch( culture )
            {
                case "en-NZ":
                    investor = new NewZealandInvestor( income );
                    break;
                case "en-AU":
                    investor = new AustralianInvestor( income );
                    break;
                case "en-US":
                    investor = new USAInvestor( income );
                    break;
                default:
                    investor = new NullInvestor( income );
                    break;
            }
            return investor;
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
        public abstract double TaxLiability { get; }

        /// <summary>
        /// Gets this investor's tax rate.
        /// </summary>
        /// <value>
        /// A double representation of this investors tax rate.
        /// </value>
        public abstract double TaxRate { get; }
	}
}
