/*
 * Captures the current culture at construction and reports its name, so an existing instance keeps
 * that culture even if the thread's culture later changes.
 */
using System.Globalization;

namespace BusinessRules.Evolution_Four
{
    public class CurrentCultureInfo : ICurrentCultureInfo
    {
        CultureInfo cultureInfo;

        public CurrentCultureInfo()
        {
            cultureInfo = CultureInfo.CurrentCulture;
        }

        public string CurrentCultureName
        {
            get { return cultureInfo.Name; }
        }
    }
}
