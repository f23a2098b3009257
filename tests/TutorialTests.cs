/*
 * Checks that an investor with income 50000 gets its tax rate and liability from the engine the
 * factory picks for a mocked culture name. The en-ZA case expects zero for both.
 */
using NMock2;
using NUnit.Framework;

namespace BusinessRules.Evolution_Three.Tests
{
    [TestFixture]
    public class InvestorTaxTests
    {
        [TestCase("en-US", 0.25, 9057.35)]
        [TestCase("en-AU", 0.30, 10349.70)]
        [TestCase("en-NZ", 0.33, 13867.36)]
        [TestCase("en-ZA", 0.0, 0.0)]
        public void InvestorIsTaxedByTheEngineOfTheCulture(string culture, double rate, double liability)
        {
            Mockery mocks = new Mockery();
            ICurrentCultureInfo cultureInfo = mocks.NewMock<ICurrentCultureInfo>();
            // Once makes the final verification fail unless the culture name is read exactly one
            // time.
            Expect.Once.On(cultureInfo).GetProperty("CurrentCultureName").Will(Return.Value(culture));
            Investor investor = new Investor(50000);
            investor.TaxEngine = IncomeTaxEngine.CreateInstance(cultureInfo);
            Assert.AreEqual(rate, investor.TaxRate);
            Assert.AreEqual(liability, investor.TaxLiability, 0.01);
            mocks.VerifyAllExpectationsHaveBeenMet();
        }
    }
}
