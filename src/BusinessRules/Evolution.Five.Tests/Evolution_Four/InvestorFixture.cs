namespace BusinessRules.Evolution_Four.Tests
{
    using NMock2;
    using NUnit.Framework;

    using Evolution_Four;

    /// <summary>
    /// Unit tests for class <see cref="Evolution_Four.Investor"/>.
    /// </summary>
    /// <seealso cref="Evolution_Four.IncomeTaxEngine"/>
    [TestFixture()]
    public class InvestorFixture
    {
        /// <summary>
        /// A new Mockery and culture mock are built before every test, so an expectation set in one
        /// test never carries into the next.
        /// </summary>
        private Mockery mocks;
        private ICurrentCultureInfo currentCulture;
        private IIncomeTaxEngine incomeTaxEngine;

        /// <summary>
        /// Performs common set-up tasks that configure the test fixture.
        /// </summary>
        [SetUp()]
        public void Setup()
        {
            this.mocks = new Mockery();
            this.currentCulture = mocks.NewMock<ICurrentCultureInfo>();
        }

        /// <summary>
        /// Tests that an <see cref="Evolution_Four.Investor"/> reports its tax rate and
        /// tax liability correctly for the tax bands of the USA.
        /// </summary>
        [Test()]
        public void ValidateInvestorFromTheStates()
        {
            // Expect.Once requires the factory to read CurrentCultureName exactly one time; a
            // second read is an unexpected call, and a missing read fails in Teardown.
            Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
            this.incomeTaxEngine = IncomeTaxEngine.CreateInstance(this.currentCulture);

            // The engine is assigned after construction, so TaxRate and TaxLiability are read only
            // once TaxEngine is set.
            IInvestor investor = new Investor(50000);
            investor.TaxEngine = this.incomeTaxEngine;             
            Assert.AreEqual(0.25, investor.TaxRate);
            // Worked figure for 50000: 755.10 + 3465.00 + (50000 − 30651) × 0.25 = 9057.35. The
            // third argument is an absolute tolerance of 2.0, not a count of decimal places.
            Assert.AreEqual(9057.35, investor.TaxLiability, 2);

            // The same investor is reused with a new income, so both results are expected to
            // follow the current Income rather than the value given to the constructor.
            investor.Income = 75895.25;
            Assert.AreEqual(0.28, investor.TaxRate);
            Assert.AreEqual(15581.99, investor.TaxLiability, 2);
        }

        /// <summary>
        /// Tests that an <see cref="Evolution_Four.Investor"/> reports its tax rate and
        /// tax liability correctly for the tax bands of Australia.
        /// </summary>
        [Test()]
        public void ValidateInvestorFromAustralia()
        {
            Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
            this.incomeTaxEngine = IncomeTaxEngine.CreateInstance(this.currentCulture);
            IInvestor investor = new Investor(50000);
            investor.TaxEngine = this.incomeTaxEngine;
            Assert.AreEqual(0.30, investor.TaxRate);
            Assert.AreEqual(10349.70, investor.TaxLiability, 2);

            investor.Income = 75895.25;
            Assert.AreEqual(0.40, investor.TaxRate);
            Assert.AreEqual(18207.70, investor.TaxLiability, 2);
        }

        /// <summary>
        /// Tests that an <see cref="Evolution_Four.Investor"/> reports its tax rate and
        /// tax liability correctly for the tax bands of New Zealand.
        /// </summary>
        [Test()]
        public void ValidateInvestorFromNewZealand()
        {
            Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
            this.incomeTaxEngine = IncomeTaxEngine.CreateInstance(this.currentCulture);

            IInvestor investor = new Investor(50000);
            investor.TaxEngine = this.incomeTaxEngine; 
            Assert.AreEqual(0.33, investor.TaxRate);
            Assert.AreEqual(13867.36, investor.TaxLiability, 2);

            investor.Income = 75895.25;
            Assert.AreEqual(0.39, investor.TaxRate);
            Assert.AreEqual(23366.45, investor.TaxLiability, 2);
        }

        /// <summary>
        /// Tests that an <see cref="Evolution_Four.Investor"/> reports a zero tax rate and
        /// tax liability for South Africa, which has no tax bands defined.
        /// </summary>
        [Test()]
        public void ValidateInvestorFromSouthAfrica()
        {
            // en-ZA matches none of the cultures the factory names, so the default engine is used
            // and every figure is expected to be zero.
            Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
            this.incomeTaxEngine = IncomeTaxEngine.CreateInstance(this.currentCulture);

            IInvestor investor = new Investor(50000);
            investor.TaxEngine = this.incomeTaxEngine; 
            Assert.AreEqual(0.0, investor.TaxRate);
            Assert.AreEqual(0.0, investor.TaxLiability, 2);

            investor.Income = 75895.25;
            Assert.AreEqual(0.0, investor.TaxRate);
            Assert.AreEqual(0.0, investor.TaxLiability, 2);
        }

        /// <summary>
        /// Performs the common tear down operations that must be performed after each test execution.
        /// </summary>
        [TearDown()]
        public void Teardown()
        {
            // Runs after every test, so a culture expectation that was set up but never consumed
            // fails that test here.
            mocks.VerifyAllExpectationsHaveBeenMet();
        }
    }
}
