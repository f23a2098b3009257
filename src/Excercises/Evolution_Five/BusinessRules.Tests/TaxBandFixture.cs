/*
 * Checks a single TaxBand that Setup rebuilds before each test. The expectations treat it as 0 to
 * 20000 at 10%: CalculateTaxPortion returns 10% of the income up to 20000, so 20001 and 12021541
 * both cap at 2000.
 */
using BusinessRules.Evolution_Five;
using NUnit.Framework;

namespace BusinessRules.Evolution_Five.Tests
{
  [TestFixture]
  public class TaxBandFixture
  {
    [SetUp]
    public void Setup()
    {
      m_band = new TaxBand(0.0, 20000.0, 0.10);
    }

    [Test]
    public void ValidateTaxRateCorrectAfterCreatingNewTaxBand()
    {
      double expectedTaxRate = 0.10;
      Assert.AreEqual(expectedTaxRate, m_band.TaxRate);
    }

    [Test]
    public void ValidateCalculateTaxPortion()
    {
      Assert.AreEqual(0.0, m_band.CalculateTaxPortion(0.0));
      Assert.AreEqual(1000.0, m_band.CalculateTaxPortion(10000.0));
      Assert.AreEqual(500.0, m_band.CalculateTaxPortion(5000.0));
      Assert.AreEqual(2000.0, m_band.CalculateTaxPortion(20000));
      Assert.AreEqual(2000.0, m_band.CalculateTaxPortion(20001));
      // 12546 × 0.10 = 1254.6, compared with a tolerance of 2.
      Assert.AreEqual(1254.6, m_band.CalculateTaxPortion(12546), 2);
      Assert.AreEqual(2000.0, m_band.CalculateTaxPortion(12021541));
    }

    private TaxBand m_band = null;
  }
}
