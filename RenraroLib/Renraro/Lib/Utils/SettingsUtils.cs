using System.Collections.Specialized;

namespace Renraro.Lib.Utils
{
	/// <summary>
	/// Reads typed values from application settings.
	/// </summary>
	public static class SettingsUtils
	{
		public static int GetIntegerSettingOrDefault(NameValueCollection settings, string key, int defaultValue)
		{
			string value = settings?[key];
			return int.TryParse(value, out int result) ? result : defaultValue;
		}
	}
}
