/*
 * Enumerates the encryption methods as ints, with Category and Description attributes for
 * component-model display.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf9 {
	#region CryptMethodType Enumeration
	[Category("Settings")]
	[Description("EncryptionMethodType Enumeration.")]
	internal enum CryptMethodType {
		/// <summary>
		/// Zero is the default; Identity follows at 1 and AESV3 at 4.
		/// </summary>
		[Category("Settings")]
		[Description("(Not supported.)")]
		None=0,
		[Category("Settings")]
		[Description("No encryption.")]
		Identity,
		[Category("Settings")]
		[Description("Uses the RC4 algorithm.")]
		V2,
		[Category("Settings")]
		[Description("Uses the 128-bit AES algorithm.")]
		AESV2,
		[Category("Settings")]
		[Description("Uses the 256-bit AES algorithm.")]
		AESV3,
	}
	#endregion
}
