using System;

namespace Renraro.Lib.Utils
{
	/// <summary>
	/// Base64 conversions; null stays null.
	/// </summary>
	public static class Base64Util
	{
		public static string ByteArrayToBase64(byte[] bytes)
		{
			return bytes == null ? null : Convert.ToBase64String(bytes);
		}

		public static byte[] Base64StringToByteArray(string base64)
		{
			return string.IsNullOrEmpty(base64) ? null : Convert.FromBase64String(base64);
		}
	}
}
