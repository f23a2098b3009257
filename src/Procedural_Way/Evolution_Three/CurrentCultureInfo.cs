/*
 * Captures the current culture when constructed and reports its name, so an instance keeps that
 * culture even if the thread's culture changes later.
 */
using System.Globalization;

namespace BusinessRules.Evolution_Three
{
    public class CurrentCultureInfo : ICurrentCultureInfo
    {
        private CultureInfo cultureInfo = null;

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
