/*
 * Double width and height value type that keeps fractions in all its arithmetic. It converts to
 * Point2D3, PointF and Size. ToSize truncates by cast while the explicit Size conversion rounds,
 * so 2.7 x -2.7 gives 2 x -2 from ToSize and 3 x -3 from the cast. Tween blends two sizes
 * linearly, and Size.Tween rounds its result.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8 {
	[StructLayout(LayoutKind.Auto)]
	public struct SizeF {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _w;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _h;

		internal SizeF(Point2D3 v) {
			_w = v.X;
			_h = v.Y;
		}

		public SizeF(double width, double height) {
			_w = width;
			_h = height;
		}

		public SizeF(PointF pt) {
			_w = pt.X;
			_h = pt.Y;
		}

		public SizeF(SizeF sz) {
			_w = sz._w;
			_h = sz._h;
		}

		/// <summary>
		/// Empty and Infinite build a new value on every get; Infinite has both axes positive
		/// infinity, so IsEmpty is false for it.
		/// </summary>
		public static SizeF Empty {
			get {
				return new SizeF();
			}
		}

		public static SizeF Infinite {
			get {
				return new SizeF(double.PositiveInfinity, double.PositiveInfinity);
			}
		}

		public double Width {
			get {
				return _w;
			}
			set {
				_w = value;
			}
		}

		public double Height {
			get {
				return _h;
			}
			set {
				_h = value;
			}
		}

		/// <summary>
		/// Uses ==, so a width or height of -0.0 still counts as zero.
		/// </summary>
		public bool IsEmpty {
			get {
				return _w == 0 && _h == 0;
			}
		}

		public override bool Equals(object obj) {
			return obj is SizeF && (SizeF)obj == this;
		}

		/// <summary>
		/// The test is strict: 1.0 against 1.5 passes with epsilon 0.6 but fails with epsilon 0.5.
		/// </summary>
		public bool Equals(SizeF s, double epsilon) {
			return Math.Abs(Width - s.Width) < epsilon && Math.Abs(Height - s.Height) < epsilon;
		}

		/// <summary>
		/// Combines the two double hash codes in the same way as Size.
		/// </summary>
		public override int GetHashCode() {
			return (437 + _w.GetHashCode()) * 23 + _h.GetHashCode();
		}

		public override string ToString() {
			return StringTable.ResolveString(-42378972) + Width + StringTable.ResolveString(-42349967) + Height;
		}

		internal Point2D3 ToSizeV() {
			return new Point2D3(this._w, this._h);
		}

		public PointF ToPointF() {
			return new PointF(this._w, this._h);
		}

		public Size ToSize() {
			return new Size((int)this._w, (int)this._h);
		}

		public static SizeF Add(SizeF sz1, SizeF sz2) {
			return sz1 + sz2;
		}

		public static SizeF Subtract(SizeF sz1, SizeF sz2) {
			return sz1 - sz2;
		}

		public static SizeF operator +(SizeF sz1, SizeF sz2) {
			return new SizeF(sz1._w + sz2._w, sz1._h + sz2._h);
		}

		public static SizeF operator -(SizeF sz1, SizeF sz2) {
			return new SizeF(sz1._w - sz2._w, sz1._h - sz2._h);
		}

		public static bool operator ==(SizeF sz1, SizeF sz2) {
			return sz1._w == sz2._w && sz1._h == sz2._h;
		}

		public static bool operator !=(SizeF sz1, SizeF sz2) {
			return !(sz1 == sz2);
		}

		public static explicit operator PointF(SizeF size) {
			return new PointF(size._w, size._h);
		}

		public static explicit operator Size(SizeF size) {
			return new Size((int)Math.Round(size._w), (int)Math.Round(size._h));
		}

        /// <summary>
        /// Multiplies in place; a copy, such as a property result, is changed only in that copy.
        /// </summary>
        public void Scale(double sx, double sy) {
            Width *= sx;
            Height *= sy;
        }

        /// <summary>
        /// Weights first by 1 - t and last by t: from 1 x 1 to 2 x 2 at t = 0.25 each axis is 0.75
        /// + 0.5 = 1.25, while t = 0 returns first.
        /// </summary>
        public static SizeF Tween(SizeF first, SizeF last, double t) {
            return first * (1 - t) + last * t;
        }

        // -- Unary --

        public static SizeF operator -(SizeF a) => new SizeF(-a.Width, -a.Height);

        // -- This=Size, Arg=Number --

        public static SizeF operator *(SizeF a, double b) => new SizeF(a.Width * b, a.Height * b);
        public static SizeF operator *(double b, SizeF a) => new SizeF(a.Width * b, a.Height * b);

        public static SizeF operator /(SizeF a, double b) => new SizeF(a.Width / b, a.Height / b);
    }
}
