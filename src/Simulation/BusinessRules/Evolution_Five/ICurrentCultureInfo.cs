/*
 * Exposes one read-only culture name string, such as "en-AU".
 */
namespace BusinessRules.Evolution_Five
{
  public interface ICurrentCultureInfo
  {
    string CurrentCultureName { get; }
  }
}
