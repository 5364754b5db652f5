using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// An affine transform.
	/// </summary>
	[Category("Component"),
	Description("XTransform class.")]
	internal class XTransform : IDisposable {
		/// <summary>
		/// Only Rotate reads these units. Skew passes its angles to the native transform unchanged.
		/// </summary>
		public enum AngleUnitType { Degrees, Radians };

		/// <summary>
		/// Every member calls GC.KeepAlive(this) after using mTrans. This stops the finalizer from
		/// deleting the native transform while a native call is still running.
		/// </summary>
		private WebAlvetor.ABCpdf8.Internal.NTransform mTrans;
		/// <summary>
		/// A non-null owner means another object owns the native transform, so this wrapper never
		/// deletes it.
		/// </summary>
		private object mOwner;
		/// <summary>
		/// This is never assigned in a constructor, so it starts as Degrees, the first enum member.
		/// </summary>
		private AngleUnitType mAngleUnit;

		// constructors

		/// <summary>
		/// Called by XDoc.
		/// </summary>
		/// <param name="inTrans">The object.</param>
		/// <param name="inOwner">The owner.</param>
		internal XTransform(WebAlvetor.ABCpdf8.Internal.NTransform inTrans, object inOwner) {
			// With an owner supplied, this wrapper only borrows the native transform.
			mTrans = inTrans;
			mOwner = inOwner;
		}

		/// <summary>
		/// Construct an XTransform.
		/// </summary>
		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform() {
			mTrans = WebAlvetor.ABCpdf8.Internal.NTransform.New();
			// A failed native allocation is reported here rather than on first use.
			if(mTrans.IsNull) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create XTransform object.");
			// With no owner, this wrapper owns the native transform and Dispose deletes it.
			mOwner = null;
		}

		/// <summary>
		/// Allow transform to be garbage collected.
		/// </summary>
		[Category("Settings"),
		Description("XTransform destructor.")]
		~XTransform() {
			Dispose(false);
		}


		/// <summary>
		/// Release the memory associated with XTransform.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XTransform.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Release the memory associated with XTransform.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing) {
			// Only an owned transform is deleted. The empty replacement means a repeated Dispose
			// or the later finalizer skips the delete. Both disposing values take the same path.
			if(!mTrans.IsNull) {
				if(mOwner == null) mTrans.Delete();
				mTrans = new WebAlvetor.ABCpdf8.Internal.NTransform();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"),
		Description("A string representation of the transform.")]
		public override string ToString() {
			return String;
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"),
		Description("A string representation of the transform.")]
		public virtual string String {
			get {
				string result = mTrans.String;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mTrans.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The x component.
		/// </summary>
		[Category("Settings"),
		Description("The x translation.")]
		public virtual double OffsetX {
			get {
				// Row 2, column 0 is tx, the horizontal translation, following the element order
				// of SetTransform.
				double result = mTrans.GetElement(2, 0);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The y component.
		/// </summary>
		[Category("Settings"),
		Description("The y translation.")]
		public virtual double OffsetY {
			get {
				double result = mTrans.GetElement(2, 1);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Reset the tranform to the identity.
		/// </summary>
		[Category("Settings"),
		Description("Reset to the identity.")]
		public virtual void Reset() {
			mTrans.Reset();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Invert the transform in place.
		/// </summary>
		[Category("Settings"),
		Description("Invert the transform.")]
		public virtual void Invert() {
			mTrans.Invert();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Translate the transform horizontally and vertically.
		/// </summary>
		/// <param name="x">The number of points to shift horizontally.</param>
		/// <param name="y">The number of points to shift vertically.</param>
		[Category("Settings"),
		Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y) {
			mTrans.Translate(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotate the transform about a locked anchor point.
		/// </summary>
		/// <param name="angle">The angle to rotate in the units set by the AngleUnit property (degrees or radians).</param>
		/// <param name="anchorX">The horizontal offset of the point about which to rotate.</param>
		/// <param name="anchorY">The vertical offset of the point about which to rotate.</param>
		[Category("Settings"),
		Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(double angle, double anchorX, double anchorY) {
			// The angle is read in the current AngleUnit. For example, 90 is a quarter turn in
			// Degrees but about 14.3 full turns in Radians.
			if(AngleUnit == AngleUnitType.Radians) {
				mTrans.RotateRadians(angle, anchorX, anchorY);
			} else mTrans.Rotate(angle, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale the transform about a locked anchor point.
		/// </summary>
		/// <param name="scaleX">The scale to apply horizontally.</param>
		/// <param name="scaleY">The scale to apply vertically.</param>
		/// <param name="anchorX">The horizontal offset of the point about which to scale.</param>
		/// <param name="anchorY">The vertical offset of the point about which to scale.</param>
		[Category("Settings"),
		Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) {
			mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Skew the transform horizontally and vertically about a locked anchor point.
		/// </summary>
		/// <param name="skewX">The angle to skew horizontally.</param>
		/// <param name="skewY">The angle to skew vertically.</param>
		/// <param name="anchorX">The horizontal offset of the point about which to skew.</param>
		/// <param name="anchorY">The vertical offset of the point about which to skew.</param>
		[Category("Settings"),
		Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) {
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the transform.
		/// </summary>
		/// <param name="m11">Element from the first row and first column of the matrix.</param>
		/// <param name="m12">Element from the first row and second column of the matrix.</param>
		/// <param name="m21">Element from the second row and first column of the matrix.</param>
		/// <param name="m22">Element from the second row and second column of the matrix.</param>
		/// <param name="tx">Element from the third row and first column of the matrix.</param>
		/// <param name="ty">Element from the third row and second column of the matrix.</param>
		[Category("Settings"),
		Description("Set the transform.")]
		public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the transform.
		/// </summary>
		/// <param name="transform">An XTransform to clone</param>
		[Category("Settings"),
		Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform) {
			// These start at identity values before the native read fills them. A null transform
			// throws NullReferenceException.
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			// This keeps the source alive until its read completes, since the two wrappers can be
			// finalized independently.
			GC.KeepAlive(transform);
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The transform as an array of floating-point values.
		/// </summary>
		[Category("Settings"),
		Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements {
			get {
				// The order is m11, m12, m21, m22, tx, ty, the same as SetTransform.
				double[] result = new double[6];
				mTrans.GetTransform(ref result[0], ref result[1], ref result[2], ref result[3], ref result[4], ref result[5]);
				GC.KeepAlive(this);
				return result;
			}
			set {
				// Missing trailing entries become 0.0, not identity values. {1, 0, 0, 1} gives
				// zero translation, but {2} also leaves m22 at 0. Entries past the sixth are
				// ignored.
				mTrans.SetTransform(
					value.Length<=0? 0.0 : value[0],
					value.Length<=1? 0.0 : value[1],
					value.Length<=2? 0.0 : value[2],
					value.Length<=3? 0.0 : value[3],
					value.Length<=4? 0.0 : value[4],
					value.Length<=5? 0.0 : value[5]
					);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The transform as a System.Drawing matrix.
		/// </summary>
		[Category("Settings"),
		Description("The point as a System.Drawing Matrix.")]
		public virtual Matrix Matrix {
			get {
				double m11 = 0.0, m12 = 0.0, m21 = 0.0, m22 = 0.0, dx = 0.0, dy = 0.0;
				mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
				GC.KeepAlive(this);
				// Each element is narrowed to float, so values beyond about seven significant
				// digits are rounded.
				return new Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
			}
			set {
				// Matrix.Elements returns six floats in m11, m12, m21, m22, dx, dy order, which
				// matches SetTransform.
				float[] e = value.Elements;
				mTrans.SetTransform(e[0], e[1], e[2], e[3], e[4], e[5]);
				GC.KeepAlive(this);
			}
		}


		/// <summary>
		/// The angle units, degrees or radians.
		/// </summary>
		[Category("Settings"),
		Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit {
			get { return mAngleUnit; }
			set { mAngleUnit = value; }
		}
	}
}
