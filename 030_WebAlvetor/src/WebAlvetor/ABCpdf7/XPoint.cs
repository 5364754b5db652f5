using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// A 2d point.
	/// </summary>
	[Category("Component"),
	Description("XPoint class.")]
	internal class XPoint : IDisposable {
		internal NPoint mPoint;
		/// <summary>
		/// A non-null owner means another object owns the native point, and Dispose leaves it
		/// alone.
		/// </summary>
		private object mOwner;
		/// <summary>
		/// When set, its Height flips Y between a bottom-left origin and the top-left origin that
		/// System.Drawing uses.
		/// </summary>
		private XRect mContainer;

		/// <summary>
		/// Called by XDoc.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="inContainer">The container.</param>
		/// <param name="inOwner">The owner.</param>
		internal XPoint(NPoint point, XRect inContainer, object inOwner) {
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		/// <summary>
		/// Construct an XPoint.
		/// </summary>
		[Category("Settings"),
		Description("XPoint constructor.")]
		public XPoint() {
			mPoint = NPoint.New();
			if(mPoint.IsNull) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
		}

		/// <summary>
		/// Construct an XPoint from a (x y) string.
		/// </summary>
		[Category("Settings"),
		Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = NPoint.New();
			if(mPoint.IsNull) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
			// The native point parses the "x y" text.
			mPoint.String = value;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Allow points to be garbage collected.
		/// </summary>
		[Category("Settings"),
		Description("XPoint destructor.")]
		~XPoint() {
			Dispose(false);
		}


		/// <summary>
		/// Release the memory associated with XPoint.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XPoint.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Release the memory associated with XPoint.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			// Only an owned native point is deleted. The empty replacement stops a second delete
			// from a repeated Dispose or the finalizer.
			if(!mPoint.IsNull) {
				if(mOwner == null) mPoint.Delete();
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the point (x y).
		/// </summary>
		[Category("Settings"),
		Description("A string representation of the point.")]
		public override string ToString() {
			return String;
		}

		/// <summary>
		/// A string representation of the point (x y).
		/// </summary>
		[Category("Settings"),
		Description("A string representation of the point.")]
		public virtual string String {
			get {
				string result = mPoint.String;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mPoint.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The x offset from the bottom left.
		/// </summary>
		[Category("Settings"),
		Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get {
				double result = mPoint.X;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mPoint.X = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The y offset from the bottom left.
		/// </summary>
		[Category("Settings"),
		Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get {
				double result = mPoint.Y;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mPoint.Y = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The point as a System.Drawing Point.
		/// </summary>
		[Category("Settings"),
		Description("The point as a System.Drawing Point.")]
		public virtual Point Point {
			get {
				// With a container height of 792, a Y of 100 becomes 692. Convert.ToInt32 rounds
				// halves to even, so 2.5 gives 2.
				double y = mContainer != null? mContainer.Height-Y : Y;
				return new Point(Convert.ToInt32(X), Convert.ToInt32(y));
			}
			set {
				X = value.X;
				// This applies the same flip in reverse, so a Point read and written back keeps
				// its position up to rounding.
				Y = mContainer != null? mContainer.Height-value.Y : value.Y;
			}
		}

		/// <summary>
		/// Set the point.
		/// </summary>
		/// <param name="point">An XPoint to clone</param>
		[Category("Settings"),
		Description("Set the point.")]
		public virtual void SetPoint(XPoint point) {
			// Only coordinates are copied. Each point keeps its own native object, owner and
			// container.
			NPoint.CopyPoint(mPoint, point.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(point);
		}
		
	}
}
