/*
 * Orders ushort values by their difference and moves a ushort by an offset with 16-bit wraparound,
 * for use through NumericComparer<ushort>.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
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

namespace WebAlvetor.ImageGlue
{
	using WebAlvetor.ImageGlue.Internal;
	using WebAlvetor.Utilities;

	internal sealed class UShortComparer : NumericComparer<ushort>
	{
		public UShortComparer() : base()
		{
		}

		public override int Compare(
			ushort a,
			ushort b)
		{
			// Widening both values to int keeps the difference between -65535 and 65535, so the
			// subtraction cannot overflow; 3 and 10 give -7.
			return (int)a - (int)b;
		}

		public override int __n914ddacca58178b0375f7225(
			ushort a,
			ushort b)
		{
			return (int)a - (int)b;
		}

		public override int CompareDescending(
			ushort a,
			ushort b)
		{
			return (int)a - (int)b;
		}

		public override ushort ElementAt(
			ushort value,
			int offset)
		{
			// The sum is worked out as an int, and the cast keeps its low 16 bits: 65535 plus 1
			// gives 0, and 0 plus -1 gives 65535.
			return unchecked((ushort)(value + offset));
		}
	}
}
