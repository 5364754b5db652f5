using System;

namespace Renraro.Utils
{
	/// <summary>
	/// Enum helpers.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>True when every bit of flag is set in value (no boxing of the operands).</summary>
		public static bool HasFlagFast<T>(this T value, T flag) where T : struct, Enum
		{
			ulong f = Convert.ToUInt64(flag);
			return (Convert.ToUInt64(value) & f) == f;
		}
	}
}
