using System;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5 {

	/// <summary>
	/// The <c>XPoint</c> class.
	/// </summary>
	[Category("Component")]
	[Description("XPoint class.")]
	internal class XPoint: IDisposable { // Native Handle: NPoint

		/// <summary>
		/// This is the native point handle. It is reset to a default NPoint once disposed, so
		/// IsNull marks it as released.
		/// </summary>
		NPoint mPoint;
		/// <summary>
		/// A non-null owner means the native point belongs to another object, so this wrapper must
		/// not delete it.
		/// </summary>
		object mOwner;
		/// <summary>
		/// The container is used only to flip Y between the PDF bottom-left origin and the top-left
		/// origin of System.Drawing.
		/// </summary>
		XRect mContainer;

		#region constructors / destructors

		// unmanaged
		internal XPoint(NPoint point, XRect inContainer, object inOwner) {
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		//-------------------------------------
		/// <summary>
		/// Constructs an instance of a <c>XPoint</c>.
		/// </summary>
		[Description("XPoint constructor.")]
		[Category("Settings")]
		public XPoint() {
			mPoint = NPoint.New();
			// NPoint.New can fail, and the null handle is turned into an exception here rather
			// than being kept.
			if (mPoint.IsNull) throw PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
		}

		//-------------------------------------
		/// <summary>
		/// Constructs an instance of a <c>XPoint</c> from a string.
		/// </summary>
		/// <param name="value">The string from which to construct the <c>XPoint</c>.</param>
		[Category("Settings")]
		[Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
			// The text is parsed by the native point, in the same format that String returns, for
			// example "50.000000 50.000000".
			mPoint.String = value;
			GC.KeepAlive(this);
		}
	
		//-------------------------------------
		/// <summary>
		/// Finalizes an instance of a <c>XPoint</c>.
		/// </summary>
		[Description("XPoint destructor.")]
		[Category("Settings")]
		~XPoint() { Dispose(false); }
		//-------------------------------------
		/// <summary>
		/// Disposes an instance of a <c>XPoint</c>.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XPoint.")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		//-------------------------------------
		/// <summary>
		/// Disposes an instance of a <c>XPoint</c>.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			// unmanaged
			if (!mPoint.IsNull) {
				// Only a point this wrapper created itself, with no owner, is deleted; a borrowed
				// point is only detached.
				if (mOwner == null) mPoint.Delete();
				// Replacing the handle makes a second Dispose, or the finalizer after Dispose, do
				// nothing.
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		#endregion

		#region methods

		//-------------------------------------
		/// <summary>
		/// Returns a string representation of the current point.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the point.")]
		public override string ToString() { return String; }

		#endregion

		#region read/write properties
		//-------------------------------------
		/// <summary>
		/// Gets and sets a string containing the horizontal pt and vertical pt.
		/// </summary>
		/// <remarks>ex: X = 50, Y = 50 would return "50.000000 50.000000"</remarks>
		[Description("A string representation of the point.")]
		[Category("Settings")]
		public virtual string String {
			get { string str = mPoint.String; GC.KeepAlive(this); return str; }
			set { mPoint.String = value; GC.KeepAlive(this); }
		}
		//-------------------------------------
		/// <summary>
		/// Gets and sets the horizontal offset (in pts) from the bottom left corner.
		/// </summary>
		[Description("The horizontal offset of the point from the bottom left.")]
		[Category("Settings")]
		public virtual double X {
			get { double x = mPoint.X; GC.KeepAlive(this); return x; }
			set { mPoint.X = value; GC.KeepAlive(this); }
		}
		//-------------------------------------
		/// <summary>
		/// Gets and sets the vertical offset (in pts) from the bottom left corner.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get { double y = mPoint.Y; GC.KeepAlive(this); return y; }
			set { mPoint.Y = value; GC.KeepAlive(this); }
		}
		//-------------------------------------
		/// <summary>
		/// Gets and sets a <see cref="System.Drawing.Point">System.Drawing.Point</see> from the XPoint.
		/// </summary>
		/// <remarks>Useful GDI+ interoperability methods.</remarks>
		[Category("Settings")]
		[Description("The point as a System.Drawing Point.")]
		public virtual Point Point {
			get {
				// For example, with a container height of 792 and Y = 100, the screen Y is 692.
				// Without a container, Y is used as it is.
				double flippedY = mContainer != null ? mContainer.Height - Y : Y;
				// Convert.ToInt32 rounds half values to the nearest even number, so 2.5 becomes 2
				// and 3.5 becomes 4.
				return new Point(Convert.ToInt32(X), Convert.ToInt32(flippedY));
			}
			set {
				X = value.X;
				// This is the inverse of the getter's flip, so setting Point and then reading it
				// gives back the same whole numbers.
				Y = mContainer != null ? mContainer.Height - value.Y : value.Y;
			}
		}
		#endregion

	}

}
