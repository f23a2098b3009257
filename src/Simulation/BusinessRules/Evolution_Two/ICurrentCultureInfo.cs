/*
 * Exposes a read-only culture name string; the investor creation tests mock it.
 */
namespace BusinessRules.Evolution_Two
{
  public interface ICurrentCultureInfo
  {
    string CurrentCultureName { get; }
  }
}
