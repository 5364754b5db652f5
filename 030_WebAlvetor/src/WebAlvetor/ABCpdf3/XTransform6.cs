using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;

namespace WebAlvetor.ABCpdf3
{
	/// <summary>
	/// XTransform class.
	/// </summary>
	[
		Category("Component"),
			Description("XTransform class."),
	]
    internal class XTransform
	{
		//-------------------------------------------------------------------

		#region Fields
		private NTransform     mTrans;
		/// <summary>
		/// A non-null owner marks mTrans as borrowed; the finalizer then leaves it for the owner to
		/// delete.
		/// </summary>
		private object         mOwner;
		#endregion

		//-------------------------------------------------------------------

		#region Construction

		// make a reference, disposed by owner
		internal XTransform(NTransform inTrans, object inOwner)
		{
			mTrans = inTrans;
			mOwner = inOwner;
		}
		
		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[
			Category("Settings"),
				Description("XTransform constructor."),
		]
		public XTransform()
		{
			// Allocates its own native transform, which this object owns and the finalizer
			// deletes.
			mTrans = NTransform.New();
			mOwner = null;
		}
		
		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[
			Category("Settings"),
				Description("XTransform destructor."),
		]
		~XTransform()
		{
			// Only an owned, still live handle is deleted; it is then replaced by an empty
			// NTransform so a second pass cannot delete it again.
			if (!mTrans.IsNull)
				if (mOwner == null)
				{
					mTrans.Delete();
					mTrans = new NTransform();
				}
			GC.KeepAlive(this);
		}
		#endregion
		
		//-------------------------------------------------------------------

		#region Methods

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("A string representation of the transform.")
		]
        public override string ToString()
        {
            return String;
        }

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("A string representation of the transform.")
		]
		public virtual string String
		{
			get
			{
				string text = mTrans.String;
				// Keeps this object reachable until the native call returns, so the finalizer
				// cannot delete mTrans while it is still in use.
				GC.KeepAlive(this);
				return text;
			}

			set
			{
				mTrans.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reset to the identity.
		/// </summary>
		[
			Category("Settings"),
				Description("Reset to the identity.")
		]
		public virtual void Reset()
		{
			mTrans.Reset();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Invert the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("Invert the transform.")
		]
		public virtual void Invert()
		{
			mTrans.Invert();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		[
			Category("Settings"),
				Description("Translate horizontally and vertically.")
		]
		public virtual void Translate(double x, double y)
		{
			mTrans.Translate(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotate about a locked anchor point (angle in degrees).
		/// </summary>
		[
			Category("Settings"),
				Description("Rotate about a locked anchor point (angle in degrees).")
		]
		public virtual void Rotate(double degrees, double anchorX, double anchorY)
		{
			mTrans.Rotate(degrees, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		[
			Category("Settings"),
				Description("Scale about a locked anchor point.")
		]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
			mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		[
			Category("Settings"),
				Description("Skew horizontally and vertically about a locked anchor point.")
		]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The point as a System.Drawing Matrix.
		/// </summary>
		[
			Category("Settings"),
				Description("The point as a System.Drawing Matrix.")
		]
		public virtual System.Drawing.Drawing2D.Matrix Matrix
		{
			get
			{
				double m11 = 0, m12 = 0, m21 = 0, m22 = 0, dx = 0, dy = 0;
				mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
				GC.KeepAlive(this);
				// Values are narrowed from double to float, so very large or very precise
				// components lose precision.
				return new System.Drawing.Drawing2D.Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
			}

			set
			{
				// Elements holds m11, m12, m21, m22, dx, dy in that order, matching the
				// SetTransform argument order.
				float[] values = value.Elements;
				mTrans.SetTransform(values[0], values[1], values[2], values[3], values[4], values[5]);
				GC.KeepAlive(this);
			}
		}
        #endregion
    }
}

namespace WebAlvetor.ABCpdf
{
	/// <summary>
	/// XTransform class.
	/// </summary>
	[
		Category("Component"),
			Description("XTransform class."),
	]
    internal class XTransform
	{
		//-------------------------------------------------------------------

		#region Fields
		private NTransform     mTrans;
		/// <summary>
		/// A non-null owner marks mTrans as borrowed; the finalizer then leaves it for the owner to
		/// delete.
		/// </summary>
		private object         mOwner;
		#endregion

		//-------------------------------------------------------------------

		#region Construction

		// make a reference, disposed by owner
		internal XTransform(NTransform inTrans, object inOwner)
		{
			mTrans = inTrans;
			mOwner = inOwner;
		}
		
		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[
			Category("Settings"),
				Description("XTransform constructor."),
		]
		public XTransform()
		{
			mTrans = NTransform.New();
			mOwner = null;
		}
		
		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[
			Category("Settings"),
				Description("XTransform destructor."),
		]
		~XTransform()
		{
			// Only an owned, still live handle is deleted; it is then replaced by an empty
			// NTransform so a second pass cannot delete it again.
			if (!mTrans.IsNull)
				if (mOwner == null)
				{
					mTrans.Delete();
					mTrans = new NTransform();
				}
			GC.KeepAlive(this);
		}
		#endregion
		
		//-------------------------------------------------------------------

		#region Methods

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("A string representation of the transform.")
		]
        public override string ToString()
        {
            return String;
        }

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("A string representation of the transform.")
		]
		public virtual string String
        {
			get
			{
				string str = mTrans.String;
				// Keeps this object reachable until the native call returns, so the finalizer
				// cannot delete mTrans while it is still in use.
				GC.KeepAlive(this);
                return str;
            }

			set
			{
				mTrans.String = value;
				GC.KeepAlive(this);
            }
        }

        /// <summary>
		/// Reset to the identity.
		/// </summary>
		[
			Category("Settings"),
				Description("Reset to the identity.")
		]
		public virtual void Reset()
		{
			mTrans.Reset();
			GC.KeepAlive(this);
        }

		/// <summary>
		/// Invert the transform.
		/// </summary>
		[
			Category("Settings"),
				Description("Invert the transform.")
		]
		public virtual void Invert()
		{
			mTrans.Invert();
			GC.KeepAlive(this);
        }

		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		[
			Category("Settings"),
				Description("Translate horizontally and vertically.")
		]
		public virtual void Translate(double x, double y)
		{
			mTrans.Translate(x, y);
			GC.KeepAlive(this);
        }

		/// <summary>
		/// Rotate about a locked anchor point (angle in degrees).
		/// </summary>
		[
			Category("Settings"),
				Description("Rotate about a locked anchor point (angle in degrees).")
		]
		public virtual void Rotate(double degrees, double anchorX, double anchorY)
		{
			mTrans.Rotate(degrees, anchorX, anchorY);
			GC.KeepAlive(this);
        }

		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		[
			Category("Settings"),
				Description("Scale about a locked anchor point.")
		]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
			mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
        }

		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		[
			Category("Settings"),
				Description("Skew horizontally and vertically about a locked anchor point.")
		]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
        }

		/// <summary>
		/// The point as a System.Drawing Matrix.
		/// </summary>
		[
			Category("Settings"),
				Description("The point as a System.Drawing Matrix.")
		]
		public virtual System.Drawing.Drawing2D.Matrix Matrix
		{
			get
			{
				double a=0, b=0, c=0, d=0, e=0, f=0;
				mTrans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
				GC.KeepAlive(this);
				// Values are narrowed from double to float, so very large or very precise
				// components lose precision.
				return new System.Drawing.Drawing2D.Matrix((float)a, (float)b, (float)c, (float)d, (float)e, (float)f);
			}

			set
			{
				// Elements holds m11, m12, m21, m22, dx, dy in that order, matching the
				// SetTransform argument order.
				float[] elements = value.Elements;
				mTrans.SetTransform(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
				GC.KeepAlive(this);
			}
		}

		#endregion
	}

}
