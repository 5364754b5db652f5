using System;
using System.Globalization;
using System.Linq;

namespace Renraro.Localization
{
	/// <summary>
	/// Text lookup by id: a text is built from the id's own name (plus the arguments), in the invariant
	/// form for every language.
	/// </summary>
	public static partial class LOC
	{
		public static string TEXT(Enum id, params object[] args)
		{
			return Format(id, args);
		}

		public static string TEXT(string language, Enum id, params object[] args)
		{
			return Format(id, args);
		}

		private static string Format(Enum id, object[] args)
		{
			string text = id.ToString().Trim('_').Replace("__", ": ").Replace('_', ' ');
			if (args == null || args.Length == 0)
				return text;
			return text + " (" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
		}
	}
}
