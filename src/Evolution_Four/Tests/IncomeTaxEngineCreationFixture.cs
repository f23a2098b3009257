/*
 * Checks that IncomeTaxEngine.CreateInstance returns the engine type matching the culture name it
 * reads. A mocked culture source is used so that no test depends on the machine's culture. Each
 * test scripts one culture name, calls the factory and asserts the concrete type. Teardown then
 * confirms that the name was actually read.
 */
using NUnit.Framework;
using NMock2;

namespace BusinessRules.Evolution_Four.Tests
{
    [TestFixture]
    public class IncomeTaxEngineCreationFixture
    {
        [SetUp]
        public void Setup()
        {
            // A new Mockery and mock for each test keep one test's expectations from leaking into
            // the next.
            this.mocks = new Mockery();
            this.currentCulture = mocks.NewMock<ICurrentCultureInfo>();
        }

        [Test]
        public void ShouldReturnNewZealandIncomeTaxEngine()
        {
            // Expect.Once makes the mock answer exactly one read of CurrentCultureName. A second
            // read fails at once, and a missing read fails at teardown.
            Expect.Once.On( this.currentCulture ).GetProperty( "CurrentCultureName" ).Will( Return.Value( "en-NZ" ) );
            IIncomeTaxEngine newZealandIncomeTaxEngine = IncomeTaxEngine.CreateInstance( currentCulture );
            Assert.IsNotNull( newZealandIncomeTaxEngine );
            Assert.IsInstanceOf( typeof( NewZealandIncomeTaxEngine ), newZealandIncomeTaxEngine );
        }

        [Test]
        public void ShouldReturnAustralianIncomeTaxEngine()
        {
            Expect.Once.On( this.currentCulture ).GetProperty( "CurrentCultureName" ).Will( Return.Value( "en-AU" ) );
            IIncomeTaxEngine australianIncomeTaxEngine = IncomeTaxEngine.CreateInstance( currentCulture );
            Assert.IsNotNull( australianIncomeTaxEngine );
            Assert.IsInstanceOf( typeof( AustralianIncomeTaxEngine ), australianIncomeTaxEngine );
        }

        [Test]
        public void ShouldReturnUsaTaxIncomeTaxEngine()
        {
            Expect.Once.On( this.currentCulture ).GetProperty( "CurrentCultureName" ).Will( Return.Value( "en-US" ) );
            IIncomeTaxEngine usaIncomeTaxEngine = IncomeTaxEngine.CreateInstance( currentCulture );
            Assert.IsNotNull( usaIncomeTaxEngine );
            Assert.IsInstanceOf( typeof( UsaIncomeTaxEngine ), usaIncomeTaxEngine );
        }

        [Test]
        public void ShouldReturnNullIncomeTaxEngine()
        {
            // en-ZA is not one of the handled names, so the factory must fall back to its null
            // engine.
            Expect.Once.On( this.currentCulture ).GetProperty( "CurrentCultureName" ).Will( Return.Value( "en-ZA" ) );
            IIncomeTaxEngine nullIncomeTaxEngine = IncomeTaxEngine.CreateInstance( currentCulture );
            Assert.IsNotNull( nullIncomeTaxEngine );
            Assert.IsInstanceOf( typeof( NullIncomeTaxEngine ), nullIncomeTaxEngine );
        }
    

        [TearDown]
        public void Teardown()
        {
            this.mocks.VerifyAllExpectationsHaveBeenMet();
        }


        Mockery mocks = null;
        ICurrentCultureInfo currentCulture = null;
    }
}
