/*
 * Integer width and height value type with arithmetic, equality and conversions to and from SizeF.
 * Operators and methods that take a double compute in double and convert back with Math.Round,
 * which rounds halves to even, so 2.5 becomes 2. Ceiling, Round and Truncate convert a SizeF one
 * axis at a time. Because Size is a struct, Scale called on a copy, such as a property result,
 * changes only that copy.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8 {
	[StructLayout(LayoutKind.Auto)]
	public struct Size {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _w;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _h;

		/// <summary>
		/// Never assigned, so it holds the default value 0 x 0, for which IsEmpty is true.
		/// </summary>
		public static readonly Size Empty;

		public Size(int width, int height) {
			_w = width;
			_h = height;
		}

		public Size(Point pt) {
			_w = pt.X;
			_h = pt.Y;
		}

		public int Width {
			get {
				return _w;
			}
			set {
				_w = value;
			}
		}

		public int Height {
			get {
				return _h;
			}
			set {
				_h = value;
			}
		}

		public bool IsEmpty {
			get {
				return _w == 0 && _h == 0;
			}
		}

		public override bool Equals(object obj) {
			return obj is Size && (Size)obj == this;
		}

		/// <summary>
		/// The test is strict: with epsilon 1 only equal sizes pass, and with epsilon 0 or less
		/// nothing passes.
		/// </summary>
		public bool Equals(Size s, int epsilon) {
			return Math.Abs(Width - s.Width) < epsilon && Math.Abs(Height - s.Height) < epsilon;
		}

		/// <summary>
		/// Mixes width and height so that swapped sizes usually differ: 2 x 3 gives (437 + 2) * 23
		/// + 3 = 10100, while 3 x 2 gives 10passes21.
		/// </summary>
		public override int GetHashCode() {
			return (437 + _w.GetHashCode()) * 23 + _h.GetHashCode();
		}

		/// <summary>
		/// Joins two table strings with Width and Height, in that order.
		/// </summary>
		public override string ToString() {
			return StringTable.ResolveString(-42378972) + Width + StringTable.ResolveString(-42349967) + Height;
		}

		public static Size Ceiling(SizeF sz) {
			// Each axis rounds up on its own: 2.1 x -2.1 gives 3 x -2.
			return new Size((int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
		}

		public static Size Round(SizeF sz) {
			return new Size((int)Math.Round(sz.Width), (int)Math.Round(sz.Height));
		}

		public static Size Truncate(SizeF sz) {
			return new Size((int)Math.Truncate(sz.Width), (int)Math.Truncate(sz.Height));
		}

		public static Size Add(Size sz1, Size sz2) {
			return sz1 + sz2;
		}

		public static Size Subtract(Size sz1, Size sz2) {
			return sz1 - sz2;
		}

		public static Size operator +(Size sz1, Size sz2) {
			return new Size(sz1._w + sz2._w, sz1._h + sz2._h);
		}

		public static Size operator -(Size sz1, Size sz2) {
			return new Size(sz1._w - sz2._w, sz1._h - sz2._h);
		}

		public static bool operator ==(Size sz1, Size sz2) {
			return sz1._w == sz2._w && sz1._h == sz2._h;
		}

		public static bool operator !=(Size sz1, Size sz2) {
			return !(sz1 == sz2);
		}

		public static explicit operator Point(Size size) {
			return new Point(size._w, size._h);
		}

		public static implicit operator SizeF(Size size) {
			return new SizeF(size._w, size._h);
		}

		/// <summary>
		/// Each axis rounds separately: 3 x 5 scaled by 0.5 gives 1.5 and 2.5, which both become 2,
		/// so 2 x 2.
		/// </summary>
		public void Scale(double sx, double sy) {
			Width = (int)Math.Round(Width * sx);
			Height = (int)Math.Round(Height * sy);
		}

		/// <summary>
		/// The exact blend is rounded once. From 1 x 1 to 2 x 2 at t = 0.5 this gives 1.5, so
		/// 2 x 2. A t outside 0..1 extrapolates.
		/// </summary>
		public static Size Tween(Size first, Size last, double t) {
			return Round(SizeF.Tween(first, last, t));
		}

        // -- Unary --

        public static Size operator -(Size a) => new Size(-a.Width, -a.Height);

        // -- This=Size, Arg=Number --

        public static Size operator *(Size a, double b) => new Size((int)Math.Round(a.Width * b), (int)Math.Round(a.Height * b));
        public static Size operator *(double b, Size a) => new Size((int)Math.Round(a.Width * b), (int)Math.Round(a.Height * b));

        /// <summary>
        /// 5 x 3 divided by 2 gives 2.5 and 1.5, which round to 2 and 2.
        /// </summary>
        public static Size operator /(Size a, double b) => new Size((int)Math.Round(a.Width / b), (int)Math.Round(a.Height / b));
    }
}
