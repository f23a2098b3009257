/*
 * Snapshots the current thread culture once, at construction, and reports its name, so later
 * culture changes are not seen.
 */
using System.Globalization;

namespace BusinessRules.Evolution_Two
{
	public class CurrentCultureInfo : ICurrentCultureInfo
	{
		public CurrentCultureInfo()
		{
			cultureInfo = CultureInfo.CurrentCulture;
		}

		public string CurrentCultureName
		{
			get { return cultureInfo.Name; }
		}

		private CultureInfo cultureInfo = null;
	}
}
