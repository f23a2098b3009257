/*
 * Exposes one read-only culture name string, such as "en-US".
 */
namespace BusinessRules.Evolution_Four
{
  public interface ICurrentCultureInfo
  {
    string CurrentCultureName { get; }
  }
}
