/*
 * Tests that Investor.CreateInvestor picks the investor subtype from the culture name. Setup
 * builds a new NMock2 Mockery and mock ICurrentCultureInfo for each test. Each test expects the
 * CurrentCultureName getter once with a chosen name, and Teardown verifies that expectation. The
 * factory must therefore read the name exactly once: never reading it fails at Teardown, and a
 * second read fails as an unexpected call.
 */
using NMock2;
using NUnit.Framework;

namespace BusinessRules.Evolution_Two.Tests
{
  [TestFixture]
  public class InvestorCreationFixture
  {
    [SetUp]
    public void Setup()
    {
      mocks = new Mockery();
      currentCulture = mocks.NewMock<ICurrentCultureInfo>();
    }

    [Test]
    public void ShouldReturnNewZealandInvestor()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-NZ"));

      // The income 50000 is only passed through; the assertions check just the returned type.
      IInvestor investor = Investor.CreateInvestor(currentCulture, 50000);

      Assert.IsNotNull(investor);
      Assert.IsInstanceOf(typeof(NewZealandInvestor), investor);
    }

    [Test]
    public void ShouldReturnAustralianInvestor()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-AU"));

      IInvestor investor = Investor.CreateInvestor(currentCulture, 50000);

      Assert.IsNotNull(investor);
      Assert.IsInstanceOf(typeof(AustralianInvestor), investor);
    }

    [Test]
    public void ShouldReturnUsaInvestor()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-US"));

      IInvestor investor = Investor.CreateInvestor(currentCulture, 50000);

      Assert.IsNotNull(investor);
      Assert.IsInstanceOf(typeof(USAInvestor), investor);
    }

    [Test]
    public void ShouldReturnNullInvestor()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-ZA"));

      // An unlisted culture must still yield an object, of type NullInvestor, rather than a null
      // reference.
      IInvestor investor = Investor.CreateInvestor(currentCulture, 50000);

      Assert.IsNotNull(investor);
      Assert.IsInstanceOf(typeof(NullInvestor), investor);
    }

    [TearDown]
    public void Teardown()
    {
      mocks.VerifyAllExpectationsHaveBeenMet();
    }

    private Mockery mocks = null;
    private ICurrentCultureInfo currentCulture = null;
  }
}
