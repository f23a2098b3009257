/*
 * Checks, culture by culture, the tax rate and tax liability that an Investor built by
 * Investor.CreateInvestor reports as its Income changes. Each test stubs CurrentCultureName on an
 * NMock2 mock and creates one investor. It checks the values before any income is set, then sets
 * Income upward through each bracket, so the investor must reflect every new income. Pairs such as
 * 7550.99 and 7551 pin where each bracket starts. The en-ZA tests expect zero everywhere, the same
 * constants NullInvestor reports.
 */
using NMock2;
using NUnit.Framework;

namespace BusinessRules.Evolution_Two.Tests
{
	[TestFixture]
	public class InvestorFixture
	{
		[SetUp]
		public void Setup()
		{
			// A new Mockery for each test stops expectations leaking between tests.
			mocks = new Mockery();
			currentCulture = mocks.NewMock<ICurrentCultureInfo>();
		}

		[Test]
		public void TaxRateCalculatedCorrectlyForUS()
		{
			// Once means the name must be read exactly one time across the whole test: a second
			// read throws, and no read fails at teardown.
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
			investor = Investor.CreateInvestor(currentCulture);

			// No income has been set yet, but the lowest US bracket's rate is still expected.
			Assert.AreEqual(0.10, investor.TaxRate);
			investor.Income = 1500;
			Assert.AreEqual(0.10, investor.TaxRate);
			investor.Income = 7550.99;
			Assert.AreEqual(0.10, investor.TaxRate);
			investor.Income = 7551;
			// 7550.99 still gives 0.10 while 7551 gives 0.15, so the bracket edge lies between
			// them.
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 28000;
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 30650.99;
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 30651;
			Assert.AreEqual(0.25, investor.TaxRate);
			investor.Income = 65000;
			Assert.AreEqual(0.25, investor.TaxRate);
			investor.Income = 74200.99;
			Assert.AreEqual(0.25, investor.TaxRate);
			investor.Income = 74201;
			Assert.AreEqual(0.28, investor.TaxRate);
			investor.Income = 84526;
			Assert.AreEqual(0.28, investor.TaxRate);
			investor.Income = 154800.99;
			Assert.AreEqual(0.28, investor.TaxRate);
			investor.Income = 154801;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 205456.44;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 336550.99;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 336551;
			Assert.AreEqual(0.35, investor.TaxRate);
			investor.Income = 536551;
			Assert.AreEqual(0.35, investor.TaxRate);
			// The top rate must hold all the way up to double.MaxValue, with no upper limit.
			investor.Income = double.MaxValue;
			Assert.AreEqual(0.35, investor.TaxRate);
		}

		[Test]
		public void TaxLiabilityCalculatedCorrectlyForUS()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
			investor = Investor.CreateInvestor(currentCulture);

			// With no income set the liability is expected to be zero. The 2 is an absolute
			// tolerance, not a count of decimal places.
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 1500;
			Assert.AreEqual(150.00, investor.TaxLiability, 2);
			investor.Income = 7550.99;
			Assert.AreEqual(755.10, investor.TaxLiability, 2);
			investor.Income = 7551;
			// The liability at 7551 equals the one at 7550.99 (755.10): a new bracket starts at
			// this income and adds nothing yet.
			Assert.AreEqual(755.10, investor.TaxLiability, 2);
			investor.Income = 28000;
			// The expected values fit a bracket sum: 755.10 + (28000 − 7551) × 0.15 = 3822.45.
			Assert.AreEqual(3822.45, investor.TaxLiability, 2);
			investor.Income = 30650.99;
			Assert.AreEqual(4220.10, investor.TaxLiability, 2);
			investor.Income = 30651;
			Assert.AreEqual(4220.10, investor.TaxLiability, 2);
			investor.Income = 65000;
			Assert.AreEqual(12807.35, investor.TaxLiability, 2);
			investor.Income = 74200.99;
			Assert.AreEqual(15107.60, investor.TaxLiability, 2);
			investor.Income = 74201;
			Assert.AreEqual(15107.60, investor.TaxLiability, 2);
			investor.Income = 84526;
			Assert.AreEqual(17998.60, investor.TaxLiability, 2);
			investor.Income = 154800.99;
			Assert.AreEqual(37675.60, investor.TaxLiability, 2);
			investor.Income = 154801;
			Assert.AreEqual(37675.60, investor.TaxLiability, 2);
			investor.Income = 205456.44;
			Assert.AreEqual(54391.89, investor.TaxLiability, 2);
			investor.Income = 336550.99;
			Assert.AreEqual(97653.09, investor.TaxLiability, 2);
			investor.Income = 336551;
			Assert.AreEqual(97653.09, investor.TaxLiability, 2);
			investor.Income = 536551;
			Assert.AreEqual(167653.09, investor.TaxLiability, 2);
			investor.Income = double.MaxValue;
			// At this magnitude the lower-bracket amounts fall below the spacing between doubles.
			// A tolerance of 2 is far smaller than that spacing, so the result must equal the top
			// rate times the income exactly.
			Assert.AreEqual(double.MaxValue * 0.35, investor.TaxLiability, 2);
		}

		[Test]
		public void TaxRateCalculatedCorrectlyForAustralia()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
			investor = Investor.CreateInvestor(currentCulture);

			// Australia's lowest bracket is untaxed, so the starting rate is zero.
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 1500;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 6000.99;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 6001;
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 22258.32;
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 25000.99;
			Assert.AreEqual(0.15, investor.TaxRate);
			investor.Income = 25001;
			Assert.AreEqual(0.30, investor.TaxRate);
			investor.Income = 65000;
			Assert.AreEqual(0.30, investor.TaxRate);
			investor.Income = 75000.99;
			Assert.AreEqual(0.30, investor.TaxRate);
			investor.Income = 75001;
			Assert.AreEqual(0.40, investor.TaxRate);
			investor.Income = 84526;
			Assert.AreEqual(0.40, investor.TaxRate);
			investor.Income = 150000.99;
			Assert.AreEqual(0.40, investor.TaxRate);
			investor.Income = 150001;
			Assert.AreEqual(0.45, investor.TaxRate);
			investor.Income = 205456.44;
			Assert.AreEqual(0.45, investor.TaxRate);
			investor.Income = double.MaxValue;
			Assert.AreEqual(0.45, investor.TaxRate);
		}

		[Test]
		public void TaxLiabilityCalculatedCorrectlyForAustralia()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
			investor = Investor.CreateInvestor(currentCulture);

			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 1500;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 6000.99;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 6001;
			// One dollar into the 0.15 bracket, the expected liability is 0.15.
			Assert.AreEqual(0.15, investor.TaxLiability, 2);
			investor.Income = 22258.32;
			Assert.AreEqual(2438.60, investor.TaxLiability, 2);
			investor.Income = 25000.99;
			Assert.AreEqual(2850.00, investor.TaxLiability, 2);
			investor.Income = 25001;
			Assert.AreEqual(2850.00, investor.TaxLiability, 2);
			investor.Income = 65000;
			// Fits 2850.00 + (65000 − 25001) × 0.30 = 14849.70.
			Assert.AreEqual(14849.70, investor.TaxLiability, 2);
			investor.Income = 75000.99;
			Assert.AreEqual(17850.00, investor.TaxLiability, 2);
			investor.Income = 75001;
			Assert.AreEqual(17850.00, investor.TaxLiability, 2);
			investor.Income = 84526;
			Assert.AreEqual(21660.00, investor.TaxLiability, 2);
			investor.Income = 150000.99;
			Assert.AreEqual(47850.00, investor.TaxLiability, 2);
			investor.Income = 150001;
			Assert.AreEqual(47850.00, investor.TaxLiability, 2);
			investor.Income = 205456.44;
			Assert.AreEqual(72804.94, investor.TaxLiability, 2);
			investor.Income = double.MaxValue;
			// The same exactness holds at this magnitude as in the US test: the result must be the
			// 0.45 top rate times the income.
			Assert.AreEqual(double.MaxValue * 0.45, investor.TaxLiability, 2);
		}

		[Test]
		public void TaxRateCalculatedCorrectlyForNewZealand()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
			investor = Investor.CreateInvestor(currentCulture);

			// Unlike the US and Australian tables, New Zealand's lowest bracket taxes from the
			// first dollar, at 0.195.
			Assert.AreEqual(0.195, investor.TaxRate);
			investor.Income = 9500;
			Assert.AreEqual(0.195, investor.TaxRate);
			investor.Income = 19500;
			Assert.AreEqual(0.195, investor.TaxRate);
			investor.Income = 19500.99;
			Assert.AreEqual(0.195, investor.TaxRate);
			investor.Income = 19501;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 28000;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 60000;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 60000.99;
			Assert.AreEqual(0.33, investor.TaxRate);
			investor.Income = 60001;
			Assert.AreEqual(0.39, investor.TaxRate);
			investor.Income = 65000;
			Assert.AreEqual(0.39, investor.TaxRate);
			investor.Income = 999999999.00;
			Assert.AreEqual(0.39, investor.TaxRate);
		}

		[Test]
		public void TaxLiabilityCalculatedCorrectlyForNewZealand()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
			investor = Investor.CreateInvestor(currentCulture);

			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 9500;
			// 9500 × 0.195 = 1852.50.
			Assert.AreEqual(1852.50, investor.TaxLiability, 2);
			investor.Income = 19500;
			Assert.AreEqual(3802.50, investor.TaxLiability, 2);
			investor.Income = 19500.99;
			// Here the liability keeps rising across the .99 step (3802.69, then 3802.70) rather
			// than holding flat.
			Assert.AreEqual(3802.69, investor.TaxLiability, 2);
			investor.Income = 19501;
			Assert.AreEqual(3802.70, investor.TaxLiability, 2);
			investor.Income = 28000;
			// Fits 3802.70 + (28000 − 19501) × 0.33 = 6607.37, which is within the tolerance of
			// 6607.36.
			Assert.AreEqual(6607.36, investor.TaxLiability, 2);
			investor.Income = 60000;
			Assert.AreEqual(17167.36, investor.TaxLiability, 2);
			investor.Income = 60000.99;
			Assert.AreEqual(17167.69, investor.TaxLiability, 2);
			investor.Income = 60001;
			Assert.AreEqual(17167.69, investor.TaxLiability, 2);
			investor.Income = 65000;
			Assert.AreEqual(19117.30, investor.TaxLiability, 2);
			investor.Income = 999999999.00;
			// Fits 17167.69 + (999999999 − 60001) × 0.39 = 389993766.91.
			Assert.AreEqual(389993766.91, investor.TaxLiability, 2);
			investor.Income = double.MaxValue;
			Assert.AreEqual(double.MaxValue * 0.39, investor.TaxLiability, 2);
		}

		[Test]
		public void TaxRateCalculatedCorrectlyForNonExceptionalBehavior()
		{
			// In these expectations en-ZA has no brackets at all: every rate is zero.
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
			investor = Investor.CreateInvestor(currentCulture);

			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 9500;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 19500;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 19500.99;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 19501;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 28000;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 60000;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 60000.99;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 60001;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 65000;
			Assert.AreEqual(0.00, investor.TaxRate);
			investor.Income = 999999999.00;
			Assert.AreEqual(0.00, investor.TaxRate);
		}

		[Test]
		public void TaxLiabilityCalculatedCorrectlyForNonExceptionalBehavior()
		{
			Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
			investor = Investor.CreateInvestor(currentCulture);

			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 9500;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 19500;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 19500.99;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 19501;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 28000;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 60000;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 60000.99;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 60001;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 65000;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = 999999999.00;
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
			investor.Income = double.MaxValue;
			// Even at double.MaxValue the liability is expected to stay zero.
			Assert.AreEqual(0.00, investor.TaxLiability, 2);
		}

		[TearDown]
		public void Teardown()
		{
			// Fails the test if any expectation, such as the single culture-name read, was not
			// met.
			mocks.VerifyAllExpectationsHaveBeenMet();
		}

		private Mockery mocks = null;
		private ICurrentCultureInfo currentCulture = null;
		/// <summary>
		/// Shared by every test, but each test reassigns it from CreateInvestor, so no income
		/// carries over between tests.
		/// </summary>
		private IInvestor investor = null;
	}
}
