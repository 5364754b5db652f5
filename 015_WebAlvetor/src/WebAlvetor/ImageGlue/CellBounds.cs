/*
 * Holds an integer rectangle as left, top, width and height inside one Item and works out its
 * right and bottom edges on each call. It converts implicitly to DoubleRect with the same four
 * values in the same order.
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
using WebAlvetor.ImageGlue.Utf8Strings;
using System.Runtime.CompilerServices;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue
{
	using WebAlvetor.ImageGlue.Internal;

	internal struct CellBounds
	{
		/// <summary>
		/// The accessors below read ahvc, ahvd, ahve and ahvf as left, top, width and height.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Item Data;
	
		public CellBounds(
			int left,
			int top,
			int width,
			int height)
		{
			this.Data = new Item(left, top, width, height);
		}
		
		/// <summary>
		/// Takes left and top from the X and Y of origin, and width and height from the X and Y of
		/// size.
		/// </summary>
		public CellBounds(
			Position origin,
			PointPair size)
		{
			this.Data = new Item(origin.GetX(), origin.GetY(), size.GetX(), size.GetY());
		}
	
		public int Left()
		{
			return this.Data.ahvc;
		}
	
		public int Top()
		{
			return this.Data.ahvd;
		}
	
		/// <summary>
		/// Right is Left plus Width, so left 10 and width 30 give 40; Bottom is worked out the same
		/// way from top and height.
		/// </summary>
		public int Right()
		{
			return this.Data.ahvc + this.Data.ahve;
		}
	
		public int Bottom()
		{
			return this.Data.ahvd + this.Data.ahvf;
		}
	
		public int Width()
		{
			return this.Data.ahve;
		}
	
		public int Height()
		{
			return this.Data.ahvf;
		}
	
		public static implicit operator DoubleRect(CellBounds bounds)
		{
			return new DoubleRect(bounds.Data.ahvc, bounds.Data.ahvd, bounds.Data.ahve, bounds.Data.ahvf);
		}
	}
}
