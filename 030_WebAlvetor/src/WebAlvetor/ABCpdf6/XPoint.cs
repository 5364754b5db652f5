using  System;
using  WebAlvetor.ABCpdf8.Internal;
using  System.ComponentModel;

namespace WebAlvetor.ABCpdf6
{
	/// <summary>
	/// <para>XPoint class.</para>
	/// </summary>
	[Description("XPoint class."), Category("Component")]
	internal class XPoint : IDisposable
	{
		#region public and/or internal members

		/// <summary>
		/// <para>A string representation of the point.</para>
		/// </summary>
		[Description("A string representation of the point."), Category("Settings")]
		public override string ToString()
		{
			return String;
		}

		#endregion

		#region protected and cached members

		private NPoint mPoint;
		private object mOwner;
		private XRect   mContainer;

		#endregion

		#region member factory methods

		/// <summary>
		/// A non-null owner marks the native point as borrowed: Dispose will then leave it for the
		/// owner to delete.
		/// </summary>
		internal XPoint(NPoint point, XRect inContainer, object inOwner)
		{
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		#endregion

		#region constructors

		/// <summary>
		/// <para>XPoint constructor.</para>
		/// </summary>
		[Description("XPoint constructor."), Category("Settings")]
		public XPoint()
		{
			mPoint = NPoint.New();
			// Allocation failure is reported here so that later members never run against a null
			// native point.
			if (mPoint.IsNull) throw PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
		}

		/// <summary>
		/// <para>XPoint constructor.</para>
		/// </summary>
		[Description("XPoint constructor."), Category("Settings")]
		public XPoint(string value)
		{
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create("Unable to create XPoint object.");
			mOwner = null;
			mContainer = null;
			// The parsing of the string is done natively; the format is whatever NPoint.String
			// accepts.
			mPoint.String = value;
			GC.KeepAlive(this);
		}

		#endregion

		#region destructors

		/// <summary>
		/// <para>XPoint destructor.</para>
		/// </summary>
		[Description("XPoint destructor."), Category("Settings")]
		~XPoint()
		{
			Dispose(false);
		}

		/// <summary>
		/// <para>Dispose of the XPoint.</para>
		/// </summary>
		[Description("Dispose of the XPoint."), Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// <para>Dispose of the XPoint.</para>
		/// </summary>
		[Description("Dispose of the XPoint."), Category("Settings")]
		protected virtual void Dispose(bool disposing)
		{
			// Checking IsNull and resetting afterwards makes a second Dispose, or the finalizer
			// after Dispose, a no-op.
			if (!mPoint.IsNull)
			{
				// Only points this object created are deleted; points owned elsewhere are left to
				// their owner.
				if (mOwner == null) mPoint.Delete();
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		#endregion

		#region properties

		/// <summary>
		/// <para>A string representation of the point.</para>
		/// </summary>
		[Description("A string representation of the point."), Category("Settings")]
		public virtual string String
		{
			get
			{
				string v = mPoint.String;
				GC.KeepAlive(this);
				return v;
			}
			set
			{
				mPoint.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// <para>The horizontal offset of the point from the bottom left.</para>
		/// </summary>
		[Description("The horizontal offset of the point from the bottom left."), Category("Settings")]
		public virtual double X
		{
			get
			{
				double v = mPoint.X;
				GC.KeepAlive(this);
				return v;
			}
			set
			{
				mPoint.X = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// <para>The vertical offset of the point from the bottom left.</para>
		/// </summary>
		[Description("The vertical offset of the point from the bottom left."), Category("Settings")]
		public virtual double Y
		{
			get
			{
				double v = mPoint.Y;
				GC.KeepAlive(this);
				return v;
			}
			set
			{
				mPoint.Y = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// <para>The point as a System.Drawing Point.</para>
		/// </summary>
		[Description("The point as a System.Drawing Point."), Category("Settings")]
		public virtual System.Drawing.Point Point
		{
			get
			{
				// Native Y runs up from the bottom left, while System.Drawing runs down. With a
				// container of height 792, Y=700 maps to 92.
				double y = (mContainer != null ? mContainer.Height - Y: Y);
				// Convert.ToInt32 rounds to the nearest integer, with halves going to even, so 2.5
				// becomes 2.
				return new System.Drawing.Point(System.Convert.ToInt32(X), System.Convert.ToInt32(y));
			}
			set { 
				X = value.X;
				// Applies the same flip in reverse. Without a container the Y value is passed
				// through unchanged.
				Y = (mContainer != null ? mContainer.Height - value.Y: value.Y);
			}
		}

		#endregion

		#region methods

		#endregion

	}

}
