/*
 * Checks this namespace's income tax engine against fixed band tables for three cultures, and
 * against an all-zero result for a culture with no bands. Each test has a mocked
 * ICurrentCultureInfo return one culture name and builds the engine from that mock. It then
 * asserts either the marginal rate or the cumulative liability over a list of incomes. Setup gives
 * every test a fresh Mockery. Teardown checks that the one expected read of CurrentCultureName
 * took place, so an engine that never asks for the culture fails even when all its numbers match.
 */
namespace BusinessRules.Evolution_Five.Tests
{
	using NMock2;
	using NUnit.Framework;

	/// <summary>
	/// Unit tests for class <see cref="IncomeTaxEngine"/>.
	/// </summary>
	/// <seealso cref="IIncomeTaxEngine"/>
	[TestFixture()]
	public class IncomeTaxEngineFixture
	{
		/// <summary>
		/// Recreated in Setup before each test, so expectations registered in one test never carry
		/// over into the next.
		/// </summary>
		private Mockery mocks;
		private ICurrentCultureInfo currentCulture;
		/// <summary>
		/// Assigned inside each test only after the culture expectation is registered, because the
		/// engine is built from the mock's answer.
		/// </summary>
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
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxRate"/> returns
		/// the marginal tax rate correctly for USA tax bands.
		/// </summary>
		[Test()]
		public void TaxRateCalculatedCorrectlyForUSABands()
		{
			// Expect.Once means the culture name must be read exactly one time. A second read is
			// an unexpected call that the mock rejects, and no read at all is caught by Teardown.
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
			// The expectation above must be in place before this line, since the mock only answers
			// calls it has been told to expect.
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// Incomes come in pairs at each band edge: the last cent of one band, then the first
			// whole unit of the next. For example, 7550.99 stays at 10% while 7551 moves to 15%,
			// with one value inside each band between the pairs.
			Assert.AreEqual(0.10, this.incomeTaxEngine.CalculateTaxRate(0));
			Assert.AreEqual(0.10, this.incomeTaxEngine.CalculateTaxRate(1500));
			Assert.AreEqual(0.10, this.incomeTaxEngine.CalculateTaxRate(7550.99));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(7551));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(28000));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(30650.99));
			Assert.AreEqual(0.25, this.incomeTaxEngine.CalculateTaxRate(30651));
			Assert.AreEqual(0.25, this.incomeTaxEngine.CalculateTaxRate(65000));
			Assert.AreEqual(0.25, this.incomeTaxEngine.CalculateTaxRate(74200.99));
			Assert.AreEqual(0.28, this.incomeTaxEngine.CalculateTaxRate(74201));
			Assert.AreEqual(0.28, this.incomeTaxEngine.CalculateTaxRate(84526));
			Assert.AreEqual(0.28, this.incomeTaxEngine.CalculateTaxRate(154800.99));
			Assert.AreEqual(0.33, this.incomeTaxEngine.CalculateTaxRate(154801));
			Assert.AreEqual(0.33, this.incomeTaxEngine.CalculateTaxRate(205456.44));
			Assert.AreEqual(0.33, this.incomeTaxEngine.CalculateTaxRate(336550.99));
			Assert.AreEqual(0.35, this.incomeTaxEngine.CalculateTaxRate(336551));
			Assert.AreEqual(0.35, this.incomeTaxEngine.CalculateTaxRate(536551));
			// Every income above the last edge, up to double.MaxValue, stays at the top 35% rate,
			// so the top band has no upper limit.
			Assert.AreEqual(0.35, this.incomeTaxEngine.CalculateTaxRate(double.MaxValue));
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxLiability"/> returns
		/// the tax liability correctly for USA tax bands.
		/// </summary>
		[Test()]
		public void TaxLiabilityCalculatedCorrectlyForUSABands()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-US"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// The third argument of AreEqual is an absolute tolerance of 2, not a count of decimal
			// places, so each liability only has to land within two units of the expected figure.
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(0), 2);
			Assert.AreEqual(150, this.incomeTaxEngine.CalculateTaxLiability(1500), 2);
			Assert.AreEqual(755.10, this.incomeTaxEngine.CalculateTaxLiability(7550.99), 2);
			// Both sides of the edge expect 755.10, which is 10% of 7550.99. The 15% band applies
			// only to income above 7551, and there is none here.
			Assert.AreEqual(755.10, this.incomeTaxEngine.CalculateTaxLiability(7551), 2);
			// 28000 expects 755.10 plus 15% of (28000 − 7551) = 3067.35, giving 3822.45, so each
			// band taxes only the part of the income that falls inside it.
			Assert.AreEqual(3822.45, this.incomeTaxEngine.CalculateTaxLiability(28000), 2);
			Assert.AreEqual(4220.10, this.incomeTaxEngine.CalculateTaxLiability(30650.99), 2);
			Assert.AreEqual(4220.10, this.incomeTaxEngine.CalculateTaxLiability(30651), 2);
			// 65000 expects 755.10, plus the full second band (15% of 23099.99 ≈ 3465.00), plus
			// 25% of (65000 − 30651) = 8587.25, giving 12807.35.
			Assert.AreEqual(12807.35, this.incomeTaxEngine.CalculateTaxLiability(65000), 2);
			Assert.AreEqual(15107.60, this.incomeTaxEngine.CalculateTaxLiability(74200.99), 2);
			Assert.AreEqual(15107.60, this.incomeTaxEngine.CalculateTaxLiability(74201), 2);
			Assert.AreEqual(17998.60, this.incomeTaxEngine.CalculateTaxLiability(84526), 2);
			Assert.AreEqual(37675.60, this.incomeTaxEngine.CalculateTaxLiability(154800.99), 2);
			Assert.AreEqual(37675.60, this.incomeTaxEngine.CalculateTaxLiability(154801), 2);
			Assert.AreEqual(54391.89, this.incomeTaxEngine.CalculateTaxLiability(205456.44), 2);
			Assert.AreEqual(97653.09, this.incomeTaxEngine.CalculateTaxLiability(336550.99), 2);
			Assert.AreEqual(97653.09, this.incomeTaxEngine.CalculateTaxLiability(336551), 2);
			Assert.AreEqual(167653.09, this.incomeTaxEngine.CalculateTaxLiability(536551), 2);
			// The expectation equals 35% of double.MaxValue, because the lower bands are far too
			// small to change a value of this size. Neighbouring doubles here lie vastly more than
			// 2 apart, so the tolerance amounts to exact equality.
			Assert.AreEqual(6.291925972018104E+307, this.incomeTaxEngine.CalculateTaxLiability(double.MaxValue), 2);
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxRate"/> returns
		/// the marginal tax rate correctly for Australian tax bands.
		/// </summary>
		[Test()]
		public void TaxRateCalculatedCorrectlyForAustralianBands()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// Australia's first band carries a zero rate, so incomes up to 6000.99 report 0.
			Assert.AreEqual(0.00, this.incomeTaxEngine.CalculateTaxRate(0));
			Assert.AreEqual(0.00, this.incomeTaxEngine.CalculateTaxRate(1500));
			Assert.AreEqual(0.00, this.incomeTaxEngine.CalculateTaxRate(6000.99));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(6001));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(22258.32));
			Assert.AreEqual(0.15, this.incomeTaxEngine.CalculateTaxRate(25000.99));
			Assert.AreEqual(0.30, this.incomeTaxEngine.CalculateTaxRate(25001));
			Assert.AreEqual(0.30, this.incomeTaxEngine.CalculateTaxRate(65000));
			Assert.AreEqual(0.30, this.incomeTaxEngine.CalculateTaxRate(75000.99));
			Assert.AreEqual(0.40, this.incomeTaxEngine.CalculateTaxRate(75001));
			Assert.AreEqual(0.40, this.incomeTaxEngine.CalculateTaxRate(84526));
			Assert.AreEqual(0.40, this.incomeTaxEngine.CalculateTaxRate(150000.99));
			Assert.AreEqual(0.45, this.incomeTaxEngine.CalculateTaxRate(150001));
			Assert.AreEqual(0.45, this.incomeTaxEngine.CalculateTaxRate(205456.44));
			// The top Australian rate, 45%, holds for every income from 150001 up to
			// double.MaxValue.
			Assert.AreEqual(0.45, this.incomeTaxEngine.CalculateTaxRate(double.MaxValue));
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxLiability"/> returns
		/// the tax liability correctly for Australian tax bands.
		/// </summary>
		[Test()]
		public void TaxLiabilityCalculatedCorrectlyForAustralianBands()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-AU"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(0), 2);
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(1500), 2);
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(6000.99), 2);
			// At 6001 only a hundredth of a unit lies above the zero band, so the tax is about
			// 0.0015. The tolerance of 2 covers the gap to the written 0.150.
			Assert.AreEqual(0.150, this.incomeTaxEngine.CalculateTaxLiability(6001), 2);
			// 22258.32 expects 15% of (22258.32 − 6000.99) = 2438.60.
			Assert.AreEqual(2438.60, this.incomeTaxEngine.CalculateTaxLiability(22258.32), 2);
			Assert.AreEqual(2850.00, this.incomeTaxEngine.CalculateTaxLiability(25000.99), 2);
			Assert.AreEqual(2850.00, this.incomeTaxEngine.CalculateTaxLiability(25001), 2);
			Assert.AreEqual(14849.70, this.incomeTaxEngine.CalculateTaxLiability(65000), 2);
			Assert.AreEqual(17850.00, this.incomeTaxEngine.CalculateTaxLiability(75000.99), 2);
			Assert.AreEqual(17850.00, this.incomeTaxEngine.CalculateTaxLiability(75001), 2);
			Assert.AreEqual(21660.00, this.incomeTaxEngine.CalculateTaxLiability(84526), 2);
			Assert.AreEqual(47850.00, this.incomeTaxEngine.CalculateTaxLiability(150000.99), 2);
			Assert.AreEqual(47850.00, this.incomeTaxEngine.CalculateTaxLiability(150001), 2);
			Assert.AreEqual(72804.94, this.incomeTaxEngine.CalculateTaxLiability(205456.44), 2);
			// The expectation equals 45% of double.MaxValue, and at this size the tolerance again
			// means exact equality.
			Assert.AreEqual(8.089619106880421E+307, this.incomeTaxEngine.CalculateTaxLiability(double.MaxValue), 2);
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxRate"/> returns
		/// the marginal tax rate correctly for New Zealand tax bands.
		/// </summary>
		[Test()]
		public void TaxRateCalculatedCorrectlyForNewZelandBands()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// New Zealand has no zero band, so an income of 0 already reports 19.5%.
			Assert.AreEqual(0.195, this.incomeTaxEngine.CalculateTaxRate(0));
			Assert.AreEqual(0.195, this.incomeTaxEngine.CalculateTaxRate(9500));
			// 19500 and 19500.99 both stay in the first band; the step to 33% comes at 19501.
			Assert.AreEqual(0.195, this.incomeTaxEngine.CalculateTaxRate(19500));
			Assert.AreEqual(0.195, this.incomeTaxEngine.CalculateTaxRate(19500.99));
			Assert.AreEqual(0.330, this.incomeTaxEngine.CalculateTaxRate(19501));
			Assert.AreEqual(0.330, this.incomeTaxEngine.CalculateTaxRate(28000));
			Assert.AreEqual(0.330, this.incomeTaxEngine.CalculateTaxRate(60000));
			Assert.AreEqual(0.330, this.incomeTaxEngine.CalculateTaxRate(60000.99));
			Assert.AreEqual(0.39, this.incomeTaxEngine.CalculateTaxRate(60001));
			Assert.AreEqual(0.39, this.incomeTaxEngine.CalculateTaxRate(65000));
			// 999999999 checks the top 39% rate on a large finite income rather than on
			// double.MaxValue.
			Assert.AreEqual(0.39, this.incomeTaxEngine.CalculateTaxRate(999999999));
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxLiability"/> returns
		/// the tax liability correctly for New Zealand tax bands.
		/// </summary>
		[Test()]
		public void TaxLiabilityCalculatedCorrectlyForNewZelandBands()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-NZ"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(0), 2);
			Assert.AreEqual(1852.50, this.incomeTaxEngine.CalculateTaxLiability(9500), 2);
			Assert.AreEqual(3802.5, this.incomeTaxEngine.CalculateTaxLiability(19500), 2);
			// 3802.69 is 19.5% of 19500.99. The value at 19501 adds nothing further, and the
			// tolerance lets it match 3802.7.
			Assert.AreEqual(3802.69, this.incomeTaxEngine.CalculateTaxLiability(19500.99), 2);
			Assert.AreEqual(3802.7, this.incomeTaxEngine.CalculateTaxLiability(19501), 2);
			// 28000 expects 3802.69 plus 33% of (28000 − 19501) = 2804.67, giving 6607.36.
			Assert.AreEqual(6607.36, this.incomeTaxEngine.CalculateTaxLiability(28000), 2);
			Assert.AreEqual(17167.36, this.incomeTaxEngine.CalculateTaxLiability(60000), 2);
			Assert.AreEqual(17167.69, this.incomeTaxEngine.CalculateTaxLiability(60000.99), 2);
			Assert.AreEqual(17167.69, this.incomeTaxEngine.CalculateTaxLiability(60001), 2);
			Assert.AreEqual(19117.30, this.incomeTaxEngine.CalculateTaxLiability(65000), 2);
			// 17167.69 for the first two bands plus 39% of (999999999 − 60001) = 389976599.22
			// gives 389993766.91.
			Assert.AreEqual(389993766.91, this.incomeTaxEngine.CalculateTaxLiability(999999999), 2);
			// The expectation equals 39% of double.MaxValue, checked exactly in practice for the
			// same reason as the other extreme cases.
			Assert.AreEqual(7.011003225963031E+307, this.incomeTaxEngine.CalculateTaxLiability(double.MaxValue), 2);

        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxRate"/> returns
		/// the marginal tax rate correctly for non exceptional behavior tax engine.
		/// </summary>
		[Test()]
		public void TaxRateCalculatedCorrectlyForNonExceptionalBehaviorTaxEngine()
		{
			// "en-ZA" serves as a culture with no bands defined. The engine is expected to return
			// zeros for it rather than fail.
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// Every income, from 0 up to 999999999, is expected to report a zero rate.
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(0));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(9500));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(19500));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(19500.99));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(19501));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(28000));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(60000));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(60000.99));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(60001));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(65000));
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxRate(999999999));
        }

		/// <summary>
		/// Tests that the method <see cref="IIncomeTaxEngine.CalculateTaxLiability"/> returns
		/// the tax liability correctly for non exceptional behavior tax engine.
		/// </summary>
		[Test()]
		public void TaxLiabilityCalculatedCorrectlyForNonExceptionalBehaviorTaxEngine()
		{
			Expect.Once.On(this.currentCulture)
                .GetProperty("CurrentCultureName").Will(Return.Value("en-ZA"));
			this.incomeTaxEngine = new IncomeTaxEngine(this.currentCulture);

			// Every liability is expected to be zero, across the same incomes as the rate test.
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(0), 2);
			Assert.AreEqual(0d, this.incomeTaxEngine.CalculateTaxLiability(9500), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(19500), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(19500.99), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(19501), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(28000), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(60000), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(60000.99), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(60001), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(65000), 2);
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(999999999), 2);
			// Zero is expected even for double.MaxValue, so the result must not become infinite or
			// NaN for the largest input.
			Assert.AreEqual(0, this.incomeTaxEngine.CalculateTaxLiability(double.MaxValue), 2);
        }

		/// <summary>
		/// Performs the common tear down operations that must be performed after each test execution.
		/// </summary>
		[TearDown()]
		public void Teardown()
		{
			// Fails the test if any registered expectation, here the single culture read, was
			// never met. It runs after every test, including tests whose assertions all passed.
			mocks.VerifyAllExpectationsHaveBeenMet();
		}
	}
}
