/*
 * NUnit tests that pin the tax rate and tax liability of the USA, Australian, New Zealand and Null
 * investors through the IInvestor interface. Each test builds one investor and then reassigns
 * Income step by step, so it also checks that TaxRate and TaxLiability follow later Income changes
 * rather than the constructor value. Incomes come in pairs such as 7550.99 and 7551.00 to probe
 * both sides of each bracket edge. Rate checks compare doubles exactly, while liability checks
 * allow a delta of 2.0 to absorb rounding.
 */
using NUnit.Framework;
using BusinessRules;

namespace BusinessRules.Evolution_One.Tests
{
    [TestFixture]
    public class InvestorFixture
    {
        [Test]
        public void TaxRateCalculatedCorrectlyForUS()
        {
            // Income starts at zero, and the lowest bracket's 10% rate is still expected there.
            IInvestor investor = new UsaInvestor(0.0);
            Assert.AreEqual(0.10, investor.TaxRate);
            investor.Income = 1500.0;
            Assert.AreEqual(0.10, investor.TaxRate);
            investor.Income = 7550.99;
            Assert.AreEqual(0.10, investor.TaxRate);
            // One cent past 7550.99 moves the rate from 10% to 15%, so 7551.00 is the first income
            // in the second bracket.
            investor.Income = 7551.0;
            Assert.AreEqual(0.15, investor.TaxRate);
            investor.Income = 28000.0;
            Assert.AreEqual( 0.15, investor.TaxRate);
            investor.Income = 30650.99;
            Assert.AreEqual( 0.15, investor.TaxRate);
            investor.Income = 30651.00;
            Assert.AreEqual( 0.25, investor.TaxRate);
            investor.Income = 65000.00;
            Assert.AreEqual( 0.25, investor.TaxRate);
            investor.Income = 74200.99;
            Assert.AreEqual( 0.25, investor.TaxRate);
            investor.Income = 74201.00;
            Assert.AreEqual( 0.28, investor.TaxRate);
            investor.Income = 84526.00;
            Assert.AreEqual( 0.28, investor.TaxRate);
            investor.Income = 154800.99;
            Assert.AreEqual( 0.28, investor.TaxRate);
            investor.Income = 154801.00;
            Assert.AreEqual( 0.33, investor.TaxRate);
            investor.Income = 205456.44;
            Assert.AreEqual( 0.33, investor.TaxRate);
            investor.Income = 336550.99;
            Assert.AreEqual( 0.33, investor.TaxRate);
            investor.Income = 336551.00;
            Assert.AreEqual( 0.35, investor.TaxRate);
            investor.Income = 536551.00;
            Assert.AreEqual( 0.35, investor.TaxRate);
            // The highest bracket has no upper limit: even double.MaxValue gets 35%.
            investor.Income = double.MaxValue;
            Assert.AreEqual( 0.35, investor.TaxRate);
        }

        [Test]
        public void TaxLiabilityCalculatedCorrectlyForUS()
        {
            IInvestor investor = new UsaInvestor(0.0);
            // The third argument is a tolerance, so any liability within 2.0 of the expected value
            // passes.
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 1500.0;
            Assert.AreEqual(150.00, investor.TaxLiability, 2.0);
            investor.Income = 7550.99;
            Assert.AreEqual(755.10, investor.TaxLiability, 2.0);
            investor.Income = 7551.00;
            // The liability at 7551.00 equals the liability at 7550.99, so moving into a new
            // bracket does not raise the tax on income already taxed.
            Assert.AreEqual(755.10, investor.TaxLiability, 2.0);
            investor.Income = 28000.0;
            // The expected liabilities are cumulative: 755.10 for the first bracket plus 15% of
            // the income from 7551 upward, so (28000 - 7551) * 0.15 = 3067.35, giving 3822.45.
            Assert.AreEqual(3822.45, investor.TaxLiability, 2.0);
            investor.Income = 30650.99;
            Assert.AreEqual(4220.10, investor.TaxLiability, 2.0);
            investor.Income = 30651.00;
            Assert.AreEqual(4220.10, investor.TaxLiability, 2.0);
            investor.Income = 65000.00;
            // 4220.10 for the brackets below plus (65000 - 30651) * 0.25 = 8587.25 gives 12807.35.
            Assert.AreEqual(12807.35, investor.TaxLiability, 2.0);
            investor.Income = 74200.99;
            Assert.AreEqual(15107.60, investor.TaxLiability, 2.0);
            investor.Income = 74201.00;
            Assert.AreEqual(15107.60, investor.TaxLiability, 2.0);
            investor.Income = 84526.00;
            Assert.AreEqual(17998.60, investor.TaxLiability, 2.0);
            investor.Income = 154800.99;
            Assert.AreEqual(37675.60, investor.TaxLiability, 2.0);
            investor.Income = 154801.00;
            Assert.AreEqual(37675.60, investor.TaxLiability, 2.0);
            investor.Income = 205456.44;
            // 37675.60 plus (205456.44 - 154801) * 0.33 = 16716.30 gives about 54391.89.
            Assert.AreEqual(54391.89, investor.TaxLiability, 2.0);
            investor.Income = 336550.99;
            Assert.AreEqual(97653.09, investor.TaxLiability, 2.0);
            investor.Income = 336551.00;
            Assert.AreEqual(97653.09, investor.TaxLiability, 2.0);
            investor.Income = 536551.00;
            // 97653.09 plus (536551 - 336551) * 0.35 = 70000 gives 167653.09.
            Assert.AreEqual(167653.09, investor.TaxLiability, 2.0);
            investor.Income = double.MaxValue;
            // At this size the 2.0 tolerance is much smaller than the gap between neighbouring
            // doubles, so the result must be exactly this value. That value is 0.35 *
            // double.MaxValue; the amounts from the lower brackets are too small to change it.
            Assert.AreEqual(6.291925972018104E+307, investor.TaxLiability, 2.0);
        }

        [Test]
        public void TaxRateCalculatedCorrectlyForAustralia()
        {
            IInvestor investor = new AustralianInvestor(0.0);
            // Unlike the US case, the lowest Australian bracket carries a 0% rate, so zero and
            // small incomes give a zero rate.
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 1500.0;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 6000.99;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 6001.00;
            Assert.AreEqual(0.15, investor.TaxRate);
            investor.Income = 22258.32;
            Assert.AreEqual(0.15, investor.TaxRate);
            investor.Income = 25000.99;
            Assert.AreEqual(0.15, investor.TaxRate);
            investor.Income = 25001.00;
            Assert.AreEqual(0.30, investor.TaxRate);
            investor.Income = 65000.00;
            Assert.AreEqual(0.30, investor.TaxRate);
            investor.Income = 75000.99;
            Assert.AreEqual( 0.30, investor.TaxRate);
            investor.Income = 75001.00;
            Assert.AreEqual( 0.40, investor.TaxRate);
            investor.Income = 84526.00;
            Assert.AreEqual( 0.40, investor.TaxRate);
            investor.Income = 150000.99;
            Assert.AreEqual( 0.40, investor.TaxRate);
            investor.Income = 150001.00;
            Assert.AreEqual( 0.45, investor.TaxRate);
            investor.Income = 205456.44;
            Assert.AreEqual( 0.45, investor.TaxRate);
            investor.Income = double.MaxValue;
            Assert.AreEqual( 0.45, investor.TaxRate);
        }

        [Test]
        public void TaxLiabilityCalculatedCorrectlyForAustralia()
        {
            IInvestor investor = new AustralianInvestor(0.0);
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 1500.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 6000.99;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 6001.00;
            // 0.15 is within the 2.0 tolerance of zero, so this check holds whether the bracket
            // starts at 6000 or 6001.
            Assert.AreEqual(0.15, investor.TaxLiability, 2.0);
            investor.Income = 22258.32;
            // (22258.32 - 6001) * 0.15 = 2438.60, which is 15% of the income above the tax-free
            // bracket.
            Assert.AreEqual(2438.60, investor.TaxLiability, 2.0);
            investor.Income = 25000.99;
            Assert.AreEqual(2850.00, investor.TaxLiability, 2.0);
            investor.Income = 25001.00;
            Assert.AreEqual(2850.00, investor.TaxLiability, 2.0);
            investor.Income = 65000.00;
            // 2850.00 for the brackets below plus (65000 - 25001) * 0.30 = 11999.70 gives
            // 14849.70.
            Assert.AreEqual(14849.70, investor.TaxLiability, 2.0);
            investor.Income = 75000.99;
            Assert.AreEqual(17850.00, investor.TaxLiability, 2.0);
            investor.Income = 75001.00;
            Assert.AreEqual(17850.00, investor.TaxLiability, 2.0);
            investor.Income = 84526.00;
            // 17850.00 plus (84526 - 75001) * 0.40 = 3810 gives 21660.00.
            Assert.AreEqual(21660.00, investor.TaxLiability, 2.0);
            investor.Income = 150000.99;
            Assert.AreEqual(47850.00, investor.TaxLiability, 2.0);
            investor.Income = 150001.00;
            Assert.AreEqual(47850.00, investor.TaxLiability, 2.0);
            investor.Income = 205456.44;
            Assert.AreEqual(72804.94, investor.TaxLiability, 2.0);
            investor.Income = double.MaxValue;
            // 0.45 * double.MaxValue; as in the US test, the tolerance cannot absorb any
            // difference at this magnitude.
            Assert.AreEqual(8.0896191068804211E+307, investor.TaxLiability, 2.0);
        }

        [Test]
        public void TaxRateCalculatedCorrectlyForNewZealand()
        {
            IInvestor investor = new NewZealandInvestor(0.0);
            // New Zealand's lowest bracket is 19.5%, and that rate is expected even at zero
            // income.
            Assert.AreEqual(0.195, investor.TaxRate);
            investor.Income = 9500.0;
            Assert.AreEqual(0.195, investor.TaxRate);
            investor.Income = 19500.0;
            Assert.AreEqual(0.195, investor.TaxRate);
            investor.Income = 19500.99;
            Assert.AreEqual(0.195, investor.TaxRate);
            investor.Income = 19501.00;
            Assert.AreEqual(0.33, investor.TaxRate);
            investor.Income = 28000.0;
            Assert.AreEqual(0.33, investor.TaxRate);
            investor.Income = 60000.0;
            Assert.AreEqual( 0.33, investor.TaxRate);
            investor.Income = 60000.99;
            Assert.AreEqual( 0.33, investor.TaxRate);
            investor.Income = 60001.00;
            Assert.AreEqual( 0.39, investor.TaxRate);
            investor.Income = 65000.00;
            Assert.AreEqual( 0.39, investor.TaxRate);
            // There is no double.MaxValue check here; a very large finite income stands in for the
            // top of the open-ended 39% bracket.
            investor.Income = 999999999.0;
            Assert.AreEqual( 0.39, investor.TaxRate);
        }

        [Test]
        public void TaxLiabilityCalculatedCorrectlyForNewZealand()
        {
            IInvestor investor = new NewZealandInvestor(0.0);
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 9500.0;
            // 9500 * 0.195 = 1852.50, so the first bracket taxes every dollar, starting at zero.
            Assert.AreEqual(1852.50, investor.TaxLiability, 2.0);
            investor.Income = 19500.0;
            Assert.AreEqual(3802.50, investor.TaxLiability, 2.0);
            investor.Income = 19500.99;
            Assert.AreEqual(3802.69, investor.TaxLiability, 2.0);
            investor.Income = 19501.00;
            Assert.AreEqual(3802.70, investor.TaxLiability, 2.0);
            investor.Income = 28000.0;
            // 3802.70 plus (28000 - 19501) * 0.33 = 2804.67 is 6607.37; the expected 6607.36 lies
            // within the tolerance.
            Assert.AreEqual(6607.36, investor.TaxLiability, 2.0);
            investor.Income = 60000.0;
            Assert.AreEqual(17167.36, investor.TaxLiability, 2.0);
            investor.Income = 60000.99;
            Assert.AreEqual(17167.69, investor.TaxLiability, 2.0);
            investor.Income = 60001.00;
            Assert.AreEqual(17167.69, investor.TaxLiability, 2.0);
            investor.Income = 65000.00;
            // 17167.69 plus (65000 - 60001) * 0.39 = 1949.61 gives 19117.30.
            Assert.AreEqual(19117.30, investor.TaxLiability, 2.0);
            investor.Income = 999999999.0;
            Assert.AreEqual(389993766.91, investor.TaxLiability, 2.0);
            investor.Income = double.MaxValue;
            // This equals 0.39 * double.MaxValue, the top New Zealand rate applied to the largest
            // double.
            Assert.AreEqual(7.0110032259630308E+307, investor.TaxLiability, 2.0);
        }

        [Test]
        public void TaxRateCalculatedCorrectlyForNonExceptionalBehavior()
        {
            // NullInvestor is built with no income and is expected to give a zero rate for every
            // income assigned below.
            IInvestor investor = new NullInvestor();
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 9500.0;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 19500.0;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 19500.99;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 19501.00;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 28000.0;
            Assert.AreEqual(0.0, investor.TaxRate);
            investor.Income = 60000.0;
            Assert.AreEqual( 0.0, investor.TaxRate);
            investor.Income = 60000.99;
            Assert.AreEqual( 0.0, investor.TaxRate);
            investor.Income = 60001.00;
            Assert.AreEqual( 0.0, investor.TaxRate);
            investor.Income = 65000.00;
            Assert.AreEqual( 0.0, investor.TaxRate);
            investor.Income = 999999999.0;
            Assert.AreEqual( 0.0, investor.TaxRate);
        }

        [Test]
        public void TaxLiabilityCalculatedCorrectlyForNonExceptionalBehavior()
        {
            IInvestor investor = new NullInvestor();
            // The liability must stay zero across the same incomes, and also at double.MaxValue,
            // which the rate test above does not use.
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 9500.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 19500.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 19500.99;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 19501.00;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 28000.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 60000.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 60000.99;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 60001.00;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 65000.00;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = 999999999.0;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
            investor.Income = double.MaxValue;
            Assert.AreEqual(0.0, investor.TaxLiability, 2.0);
        }
    }
}
