/*
 * Captures the culture current at construction and reports its name, such as "en-NZ"; later
 * changes to the thread's culture are not seen.
 */
using System.Globalization;

namespace BusinessRules.Evolution_Five
{
  public class CurrentCultureInfo : ICurrentCultureInfo
  {
    public CurrentCultureInfo()
    {
      cultureInfo = CultureInfo.CurrentCulture;
    }

    public string CurrentCultureName
    {
      get
      {
        return cultureInfo.Name;
      }
    }

    #region Private members
    private CultureInfo cultureInfo = null;
    #endregion
  }
}
