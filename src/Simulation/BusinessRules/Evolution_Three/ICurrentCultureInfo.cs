/*
 * Exposes a read-only culture name string, mocked in the engine creation tests.
 */
namespace BusinessRules.Evolution_Three
{
  public interface ICurrentCultureInfo
  {
    string CurrentCultureName { get; }
  }
}
