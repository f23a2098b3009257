/*
 * Tests that IncomeTaxEngine.CreateInstance picks the engine subtype from the culture name alone,
 * with no income involved. A fresh Mockery and mock ICurrentCultureInfo are built before each
 * test. Every test expects one read of CurrentCultureName returning a fixed name, and Teardown
 * calls VerifyAllExpectationsHaveBeenMet. CreateInstance must therefore read the name exactly
 * once: skipping the read fails at Teardown, and a second read is an unexpected call.
 */
using NMock2;
using NUnit.Framework;

namespace BusinessRules.Evolution_Three.Tests
{
  [TestFixture]
  public class IncomeTaxEngineCreationFixture
  {
    [SetUp]
    public void Setup()
    {
      mocks = new Mockery();
      currentCulture = mocks.NewMock<ICurrentCultureInfo>();
    }

    [Test]
    public void ShouldReturnNewZealandIncomeTaxEngine()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-NZ"));

      IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

      Assert.IsNotNull(taxEngine);
      Assert.IsInstanceOf(typeof(NewZealandIncomeTaxEngine), taxEngine);
    }

    [Test]
    public void ShouldReturnAustralianIncomeTaxEngine()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-AU"));

      IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

      Assert.IsNotNull(taxEngine);
      Assert.IsInstanceOf(typeof(AustralianIncomeTaxEngine), taxEngine);
    }

    [Test]
    public void ShouldReturnUsaTaxIncomeTaxEngine()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-US"));

      IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

      Assert.IsNotNull(taxEngine);
      Assert.IsInstanceOf(typeof(UsaIncomeTaxEngine), taxEngine);
    }

    [Test]
    public void ShouldReturnNullIncomeTaxEngine()
    {
      Expect.Once.On(currentCulture)
        .GetProperty("CurrentCultureName")
        .Will(Return.Value("en-ZA"));

      // For en-ZA the test requires a NullIncomeTaxEngine object, not a null reference.
      IIncomeTaxEngine taxEngine = IncomeTaxEngine.CreateInstance(currentCulture);

      Assert.IsNotNull(taxEngine);
      Assert.IsInstanceOf(typeof(NullIncomeTaxEngine), taxEngine);
    }

    [TearDown]
    public void Teardown()
    {
      // Runs after each test, so an expected but unread CurrentCultureName fails that test.
      mocks.VerifyAllExpectationsHaveBeenMet();
    }

    #region Private members
    private Mockery mocks = null;
    private ICurrentCultureInfo currentCulture = null;
    #endregion
  }
}
