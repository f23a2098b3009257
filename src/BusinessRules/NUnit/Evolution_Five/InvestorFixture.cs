/*
 * Checks that an Investor reports the tax rate and liability for the culture its IncomeTaxEngine
 * was built with. The Investor is given an income first, and the engine is attached afterwards.
 * Each test stubs the culture name with an NMock2 mock, builds the engine from that mock and
 * attaches it to a new Investor. It checks both values, then raises Income and checks them again.
 * The expected liabilities fit a bracket sum, for example US at 75895.25: 15107.60 + (75895.25 −
 * 74201) × 0.28 = 15581.99.
 */
using NUnit.Framework;
using NMock2;

namespace BusinessRules.Evolution_Five.Tests
{
	[TestFixture]
	public class InvestorFixture
	{
		[SetUp]
		public void Setup()
		{
			// A fresh Mockery for each test keeps one test's expectations from being checked in
			// another.
			mocks = new Mockery();
			currentCulture = mocks.NewMock<ICurrentCultureInfo>();
		}

		[Test]
		public void ValidateInvestorFromTheStates()
		{
			// Expect.Once allows exactly one read of the name: a second read throws, and no read
			// fails at teardown.
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
			incomeTaxEngine = new IncomeTaxEngine(currentCulture);

			IInvestor usInvestor = new Investor(50000.00);

			usInvestor.TaxEngine = incomeTaxEngine;

			Assert.AreEqual(0.25, usInvestor.TaxRate);
			// The third argument is an absolute tolerance of 2, not a count of decimal places.
			Assert.AreEqual(9057.35, usInvestor.TaxLiability, 2);

			usInvestor.Income = 75895.25;

			Assert.AreEqual(0.28, usInvestor.TaxRate);
			Assert.AreEqual(15581.99, usInvestor.TaxLiability, 2);
		}

		[Test]
		public void ValidateInvestorFromAustralia()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
			incomeTaxEngine = new IncomeTaxEngine(currentCulture);

			IInvestor australiaInvestor = new Investor(50000.00);

			australiaInvestor.TaxEngine = incomeTaxEngine;

			Assert.AreEqual(0.30, australiaInvestor.TaxRate);
			// Fits the bracket sum 2850.00 + (50000 − 25001) × 0.30 = 10349.70.
			Assert.AreEqual(10349.70, australiaInvestor.TaxLiability, 2);

			australiaInvestor.Income = 75895.25;

			Assert.AreEqual(0.40, australiaInvestor.TaxRate);
			Assert.AreEqual(18207.70, australiaInvestor.TaxLiability, 2);
		}

		[Test]
		public void ValidateInvestorFromNewZealand()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
			incomeTaxEngine = new IncomeTaxEngine(currentCulture);

			IInvestor nzInvestor = new Investor(50000.00);

			nzInvestor.TaxEngine = incomeTaxEngine;

			Assert.AreEqual(0.33, nzInvestor.TaxRate);
			Assert.AreEqual(13867.36, nzInvestor.TaxLiability, 2);

			nzInvestor.Income = 75895.25;

			Assert.AreEqual(0.39, nzInvestor.TaxRate);
			Assert.AreEqual(23366.45, nzInvestor.TaxLiability, 2);
		}

		[Test]
		public void ValidateInvestorFromSouthAfrica()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
			incomeTaxEngine = new IncomeTaxEngine(currentCulture);

			IInvestor zaInvestor = new Investor(50000.00);

			zaInvestor.TaxEngine = incomeTaxEngine;

			// For en-ZA both values are expected to be zero at every income.
			Assert.AreEqual(0.00, zaInvestor.TaxRate);
			Assert.AreEqual(0.00, zaInvestor.TaxLiability, 2);

			zaInvestor.Income = 75895.25;

			Assert.AreEqual(0.00, zaInvestor.TaxRate);
			Assert.AreEqual(0.00, zaInvestor.TaxLiability, 2);
		}

		[TearDown]
		public void Teardown()
		{
			mocks.VerifyAllExpectationsHaveBeenMet();
		}

		private Mockery mocks = null;
		private ICurrentCultureInfo currentCulture = null;
		private IIncomeTaxEngine incomeTaxEngine = null;
	}
}
