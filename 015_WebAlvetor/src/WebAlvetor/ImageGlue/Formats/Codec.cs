/*
 * Wraps a FontVariant value and passes its queries on to it. GetDisplayName returns displayName
 * when set and otherwise the FontName of nativeValue. The three Compare methods cast their operand
 * to FontStyle2 and return the result of GetUnitsPerEm, GetDescent or GetLineGap.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429

namespace WebAlvetor.ImageGlue.Formats
{
	using WebAlvetor.ImageGlue.Internal;

	internal sealed class Codec
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontVariant nativeValue;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string displayName;
	
		public Codec()
		{
		}
	
		public Codec(
			in FontVariant value)
		{
			this.nativeValue = value;
		}
	
		public Codec(
			ValueKind2 kind,
			string name)
		{
			// kind is applied to nativeValue through TrySetFontStyle.
			this.nativeValue.TrySetFontStyle(kind);
		}
	
		/// <summary>
		/// Primary, Secondary and Tertiary are created once, before the class is first used, with
		/// kinds 0, 1 and 2.
		/// </summary>
		public static Codec Primary = new Codec((ValueKind2)0, StringTable.adwg(1990274008));
		
		public static Codec Secondary = new Codec((ValueKind2)1, StringTable.adwg(1990274028));
		
		public static Codec Tertiary = new Codec((ValueKind2)2, StringTable.adwg(1990274039));
	
		public string GetDisplayName()
		{
			// A null displayName falls back to the name that nativeValue reports, so setting
			// displayName overrides that name.
			if (this.displayName != null)
			{
				return this.displayName;
			}
			return this.nativeValue.FontName();
		}
	
		public int CompareExact(
			CompareOperand operand)
		{
			return this.nativeValue.GetUnitsPerEm((FontStyle2)operand);
		}
	
		public int CompareLoose(
			CompareOperand operand)
		{
			return this.nativeValue.GetDescent((FontStyle2)operand);
		}
	
		public int CompareFolded(
			CompareOperand operand)
		{
			return this.nativeValue.GetLineGap((FontStyle2)operand);
		}
	}
}
