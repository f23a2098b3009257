/*
 * Tests IncomeTaxEngine.CreateInstance end to end with a mocked ICurrentCultureInfo. Each test
 * scripts one culture name, builds an engine through the factory, and calls the returned rate or
 * liability delegate on Investor instances at band edges. US, Australian and New Zealand cultures
 * are checked against fixed expected values. en-ZA, which is none of those three, must give zero
 * for every income. Setup creates a fresh Mockery before each test and Teardown verifies the
 * scripted culture read happened, so each test relies on that pairing.
 */
using System;
using NMock2;
using NUnit.Framework;

namespace BusinessRules.Evolution_Four.Tests
{
   [TestFixture]
   public class IncomeTaxEngineFixture
   {
      /// <summary>
      /// Recreated in Setup for every test; Teardown checks its expectations, so it must be set by
      /// then.
      /// </summary>
      private Mockery mocks = null;
      /// <summary>
      /// Mock for the culture source; tests script its CurrentCultureName so the factory's choice
      /// does not depend on the machine's real culture.
      /// </summary>
      private ICurrentCultureInfo currentCulture = null;
      /// <summary>
      /// Holds the engine built by the current test; each test overwrites it before use.
      /// </summary>
      private IIncomeTaxEngine incomeTaxEngine = null;

      [SetUp]
      public void Setup()
      {
         // A new Mockery per test discards any expectations left over from the previous test.
         mocks = new Mockery();
         // Created unscripted; each test adds its own CurrentCultureName expectation before
         // calling the factory.
         currentCulture = mocks.NewMock<ICurrentCultureInfo>();
      }

      [Test]
      public void ValidateTaxRateCalculatedCorrectlyForForUSATaxEngine()
      {
         // Expect.Once means the factory must read CurrentCultureName exactly one time: NMock2
         // rejects a second read as an unexpected call, and no read at all fails the check in
         // Teardown.
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-US"));
         // Passing the mock to the factory picks the US engine whatever the machine's culture is.
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         // Rates are compared exactly, with no tolerance. Each band is probed at its lower edge, a
         // middle value and its .99 upper edge, so 7550.99 still gives 0.10 while 7551 gives 0.15.
         Assert.AreEqual(0.10, incomeTaxEngine.CalculateTaxRate()(new Investor(0)));
         Assert.AreEqual(0.10, incomeTaxEngine.CalculateTaxRate()(new Investor(1500)));
         Assert.AreEqual(0.10, incomeTaxEngine.CalculateTaxRate()(new Investor(7550.99)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(7551)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(28000)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(30650.99)));
         Assert.AreEqual(0.25, incomeTaxEngine.CalculateTaxRate()(new Investor(30651)));
         Assert.AreEqual(0.25, incomeTaxEngine.CalculateTaxRate()(new Investor(65000)));
         Assert.AreEqual(0.25, incomeTaxEngine.CalculateTaxRate()(new Investor(74200.99)));
         Assert.AreEqual(0.28, incomeTaxEngine.CalculateTaxRate()(new Investor(74201)));
         Assert.AreEqual(0.28, incomeTaxEngine.CalculateTaxRate()(new Investor(84526)));
         Assert.AreEqual(0.28, incomeTaxEngine.CalculateTaxRate()(new Investor(154800.99)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(154801)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(205456.44)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(336550.99)));
         Assert.AreEqual(0.35, incomeTaxEngine.CalculateTaxRate()(new Investor(336551)));
         Assert.AreEqual(0.35, incomeTaxEngine.CalculateTaxRate()(new Investor(536551)));
         // double.MaxValue lands in the open top band at 0.35.
         Assert.AreEqual(0.35, incomeTaxEngine.CalculateTaxRate()(new Investor(Double.MaxValue)));
      }

      [Test]
      public void ValidateTaxLiabilityCalculatedCorrectlyForUSATaxEngine()
      {
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-US"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         // The third argument is NUnit's absolute tolerance, not a number of decimal places: any
         // result within ±2 of the expected value passes.
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(0)), 2);
         Assert.AreEqual(150, incomeTaxEngine.CalculateTaxLiability()(new Investor(1500)), 2);
         // 7550.99 and 7551 expect the same liability: 7550.99 × 0.10 ≈ 755.10, and the first
         // dollar of the next band adds (7551 − 7551) × 0.15 = 0.
         Assert.AreEqual(755.10, incomeTaxEngine.CalculateTaxLiability()(new Investor(7550.99)), 2);
         Assert.AreEqual(755.10, incomeTaxEngine.CalculateTaxLiability()(new Investor(7551)), 2);
         // Worked: 755.10 + (28000 − 7551) × 0.15 = 755.10 + 3067.35 = 3822.45.
         Assert.AreEqual(3822.45, incomeTaxEngine.CalculateTaxLiability()(new Investor(28000)), 2);
         Assert.AreEqual(4220.10, incomeTaxEngine.CalculateTaxLiability()(new Investor(30650.99)), 2);
         Assert.AreEqual(4220.10, incomeTaxEngine.CalculateTaxLiability()(new Investor(30651)), 2);
         // Worked: 755.10 for the first band, plus 0.15 × (30650.99 − 7551) ≈ 3465.00 for the
         // second, plus (65000 − 30651) × 0.25 = 8587.25, for 12807.35 in all.
         Assert.AreEqual(12807.35, incomeTaxEngine.CalculateTaxLiability()(new Investor(65000)), 2);
         Assert.AreEqual(15107.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(74200.99)), 2);
         Assert.AreEqual(15107.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(74201)), 2);
         Assert.AreEqual(17998.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(84526)), 2);
         Assert.AreEqual(37675.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(154800.99)), 2);
         Assert.AreEqual(37675.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(154801)), 2);
         Assert.AreEqual(54391.89, incomeTaxEngine.CalculateTaxLiability()(new Investor(205456.44)), 2);
         Assert.AreEqual(97653.09, incomeTaxEngine.CalculateTaxLiability()(new Investor(336550.99)), 2);
         Assert.AreEqual(97653.09, incomeTaxEngine.CalculateTaxLiability()(new Investor(336551)), 2);
         // Above 336551 each extra unit adds 0.35: 97653.09 + 200000 × 0.35 = 167653.09.
         Assert.AreEqual(167653.09, incomeTaxEngine.CalculateTaxLiability()(new Investor(536551)), 2);
         // At double.MaxValue the lower bands are lost to rounding, leaving about 0.35 ×
         // 1.797693e308 ≈ 6.2919e307. At that size ±2 is far below one unit of double precision,
         // so only an exact match passes.
         Assert.AreEqual(6.291925972018104e+307, incomeTaxEngine.CalculateTaxLiability()(new Investor(double.MaxValue)), 2);
      }

      [Test]
      public void ValidateTaxRateCalculatedCorrectlyForForAustralianTaxEngine()
      {
         // Same pattern for en-AU; its lowest band has a 0.00 rate, so small incomes owe nothing.
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-AU"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         Assert.AreEqual(0.00, incomeTaxEngine.CalculateTaxRate()(new Investor(0)));
         Assert.AreEqual(0.00, incomeTaxEngine.CalculateTaxRate()(new Investor(1500)));
         Assert.AreEqual(0.00, incomeTaxEngine.CalculateTaxRate()(new Investor(6000.99)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(6001)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(22258.32)));
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxRate()(new Investor(25000.99)));
         Assert.AreEqual(0.30, incomeTaxEngine.CalculateTaxRate()(new Investor(25001)));
         Assert.AreEqual(0.30, incomeTaxEngine.CalculateTaxRate()(new Investor(65000)));
         Assert.AreEqual(0.30, incomeTaxEngine.CalculateTaxRate()(new Investor(75000.99)));
         Assert.AreEqual(0.40, incomeTaxEngine.CalculateTaxRate()(new Investor(75001)));
         Assert.AreEqual(0.40, incomeTaxEngine.CalculateTaxRate()(new Investor(84526)));
         Assert.AreEqual(0.40, incomeTaxEngine.CalculateTaxRate()(new Investor(150000.99)));
         Assert.AreEqual(0.45, incomeTaxEngine.CalculateTaxRate()(new Investor(150001)));
         Assert.AreEqual(0.45, incomeTaxEngine.CalculateTaxRate()(new Investor(205456.44)));
         // The top band, 0.45, is open-ended and reaches double.MaxValue.
         Assert.AreEqual(0.45, incomeTaxEngine.CalculateTaxRate()(new Investor(Double.MaxValue)));
      }

      [Test]
      public void ValidateTaxLiabilityCalculatedCorrectlyForAustralianTaxEngine()
      {
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-AU"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(0)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(1500)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(6000.99)), 2);
         // 6001 is just past the zero-rate band, so the expected liability is only 0.15, one unit
         // taxed at 0.15.
         Assert.AreEqual(0.15, incomeTaxEngine.CalculateTaxLiability()(new Investor(6001)), 2);
         Assert.AreEqual(2438.60, incomeTaxEngine.CalculateTaxLiability()(new Investor(22258.32)), 2);
         Assert.AreEqual(2850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(25000.99)), 2);
         Assert.AreEqual(2850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(25001)), 2);
         Assert.AreEqual(14849.70, incomeTaxEngine.CalculateTaxLiability()(new Investor(65000)), 2);
         Assert.AreEqual(17850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(75000.99)), 2);
         Assert.AreEqual(17850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(75001)), 2);
         // Worked: 17850 for the bands below, plus (84526 − 75001) × 0.40 = 3810, for 21660.
         Assert.AreEqual(21660.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(84526)), 2);
         Assert.AreEqual(47850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(150000.99)),2);
         Assert.AreEqual(47850.00, incomeTaxEngine.CalculateTaxLiability()(new Investor(150001)), 2);
         Assert.AreEqual(72804.94, incomeTaxEngine.CalculateTaxLiability()(new Investor(205456.44)), 2);
         // 0.45 × double.MaxValue ≈ 8.0896e307; as in the US case, the lower bands vanish in
         // rounding.
         Assert.AreEqual(8.089619106880421e+307, incomeTaxEngine.CalculateTaxLiability()(new Investor(double.MaxValue)), 2);
      }

      [Test]
      public void ValidateTaxRateCalculatedCorrectlyForForNewZealandTaxEngine()
      {
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-NZ"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         // Even zero income reports 0.195, since the first New Zealand band starts at 0 with that
         // rate.
         Assert.AreEqual(0.195, incomeTaxEngine.CalculateTaxRate()(new Investor(0)));
         Assert.AreEqual(0.195, incomeTaxEngine.CalculateTaxRate()(new Investor(9500)));
         Assert.AreEqual(0.195, incomeTaxEngine.CalculateTaxRate()(new Investor(19500)));
         Assert.AreEqual(0.195, incomeTaxEngine.CalculateTaxRate()(new Investor(19500.99)));
         // 19501 is the first income in the 0.33 band.
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(19501)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(28000)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(60000)));
         Assert.AreEqual(0.33, incomeTaxEngine.CalculateTaxRate()(new Investor(60000.99)));
         Assert.AreEqual(0.39, incomeTaxEngine.CalculateTaxRate()(new Investor(60001)));
         Assert.AreEqual(0.39, incomeTaxEngine.CalculateTaxRate()(new Investor(65000)));
         // The top probe here is 999999999 rather than double.MaxValue as in the other rate tests;
         // it still falls in the 0.39 band.
         Assert.AreEqual(0.39, incomeTaxEngine.CalculateTaxRate()(new Investor(999999999)));
      }

      [Test]
      public void ValidateTaxLiabilityCalculatedCorrectlyForNewZealandTaxEngine()
      {
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-NZ"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(0)), 2);
         Assert.AreEqual(1852.50, incomeTaxEngine.CalculateTaxLiability()(new Investor(9500)), 2);
         Assert.AreEqual(3802.50, incomeTaxEngine.CalculateTaxLiability()(new Investor(19500)), 2);
         // 19500.99 × 0.195 = 3802.69305, so 3802.69 here and 3802.70 for 19501 both lie within
         // the ±2 tolerance of that value.
         Assert.AreEqual(3802.69, incomeTaxEngine.CalculateTaxLiability()(new Investor(19500.99)), 2);
         Assert.AreEqual(3802.70, incomeTaxEngine.CalculateTaxLiability()(new Investor(19501)), 2);
         // Worked: 3802.69 + (28000 − 19501) × 0.33 = 3802.69 + 2804.67 = 6607.36.
         Assert.AreEqual(6607.36, incomeTaxEngine.CalculateTaxLiability()(new Investor(28000)), 2);
         Assert.AreEqual(17167.36, incomeTaxEngine.CalculateTaxLiability()(new Investor(60000)), 2);
         Assert.AreEqual(17167.69, incomeTaxEngine.CalculateTaxLiability()(new Investor(60000.99)), 2);
         Assert.AreEqual(17167.69, incomeTaxEngine.CalculateTaxLiability()(new Investor(60001)), 2);
         // Worked: 3802.69, plus 0.33 × (60000.99 − 19501) ≈ 13365.00, plus (65000 − 60000.99) ×
         // 0.39 ≈ 1949.61, for 19117.30 in all.
         Assert.AreEqual(19117.30, incomeTaxEngine.CalculateTaxLiability()(new Investor(65000)), 2);
         // 17167.69 + (999999999 − 60000.99) × 0.39 = 17167.69 + 389976599.22 = 389993766.91.
         Assert.AreEqual(389993766.91, incomeTaxEngine.CalculateTaxLiability()(new Investor(999999999)), 2);
         // 0.39 × double.MaxValue ≈ 7.0110e307, with the lower bands lost to rounding.
         Assert.AreEqual(7.011003225963031e+307, incomeTaxEngine.CalculateTaxLiability()(new Investor(double.MaxValue)), 2);
      }

      [Test]
      public void ValidateTaxRateCalculatedCorrectlyForNonExceptionalBehaviorTaxEngine()
      {
         // en-ZA is none of the three cultures tested above, and every probe here expects a rate
         // of exactly 0.0.
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-ZA"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(0)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(9500)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(19500)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(19500.99)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(19501)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(28000)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(60000)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(60000.99)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(60001)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(65000)));
         Assert.AreEqual(0.0, incomeTaxEngine.CalculateTaxRate()(new Investor(999999999)));
      }

      [Test]
      public void ValidateTaxLiabilityCalculatedCorrectlyForNonExceptionalBehaviorTaxEngine()
      {
         // Same culture; the liability must be 0 for every income, including double.MaxValue.
         Expect.Once.On(currentCulture).GetProperty("CurrentCultureName").Will(NMock2.Return.Value("en-ZA"));
         incomeTaxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(0)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(9500)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(19500)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(19500.99)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(19501)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(28000)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(60000)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(60000.99)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(60001)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(65000)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(999999999)), 2);
         Assert.AreEqual(0, incomeTaxEngine.CalculateTaxLiability()(new Investor(double.MaxValue)), 2);
      }

      [TearDown]
      public void Teardown()
      {
         // Fails the test if any Expect.Once in its body went unmet, for example if CreateInstance
         // never read CurrentCultureName.
         mocks.VerifyAllExpectationsHaveBeenMet();
      }
   }
}
