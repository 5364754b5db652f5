/*
 * Wraps a native point handle (NPoint) whose coordinates are measured from the bottom left. It
 * exposes X, Y, a string form and a System.Drawing Point whose vertical axis is flipped against an
 * optional container rectangle. Ownership decides cleanup: a point built by the public
 * constructors has no owner, and its native point is deleted on Dispose or finalization. A point
 * built with an owner is only released, not deleted. Each member calls GC.KeepAlive after the
 * native call so the finalizer cannot run while that call is in progress.
 */
namespace WebAlvetor.ABCpdf4
{
	using System;
	using System.Drawing;

	using WebAlvetor.ABCpdf8.Internal;

	/// <summary>
	/// Summary description for XPoint.
	/// </summary>
	[System.ComponentModel.Description("XPoint class.")]
	[System.ComponentModel.Category("Component")]
	internal class XPoint : IDisposable
	{
		private NPoint mPoint;
		private object mOwner;
		/// <summary>
		/// When set, Point flips Y against this container's Height as read at the time of each
		/// call. When null, Y passes through unchanged.
		/// </summary>
		private XRect mContainer;


		internal XPoint(NPoint point, XRect inContainer, object inOwner)
		{
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		/// <summary>
		/// Construct a XPoint using the default NPoint constructor
		/// </summary>
		[System.ComponentModel.Description("XPoint constructor.")]
		[System.ComponentModel.Category("Settings")]
		public XPoint()
		{
			mPoint = NPoint.New();
			mOwner = null;
			mContainer = null;
		}

		/// <summary>
		/// Construct a XPoint from a string
		/// </summary>
		[System.ComponentModel.Description("XPoint constructor.")]
		[System.ComponentModel.Category("Settings")]
		public XPoint(string value)
		{
			mPoint = NPoint.New();
			mOwner = null;
			mContainer = null;
			// The string is handed to the String setter of the newly created native point.
			mPoint.String = value;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// XPoint destructor
		/// </summary>
		[System.ComponentModel.Description("XPoint destructor.")]
		[System.ComponentModel.Category("Settings")]
		~XPoint()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Free internal resources
		/// </summary>
		#region IDisposable
		[System.ComponentModel.Description("Dispose of the XPoint.")]
		[System.ComponentModel.Category("Settings")]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		[System.ComponentModel.Description("Dispose of the XPoint.")]
		[System.ComponentModel.Category("Settings")]
		protected virtual void Dispose(bool disposing)
		{
			// The disposing flag is not consulted, so explicit disposal and finalization take the
			// same path. The native point is deleted only when it has no owner, while the owner
			// reference is cleared in every case.
			if (!mPoint.IsNull)
			{
				if (mOwner == null) mPoint.Delete();
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Return a string representation of the point
		/// </summary>
		[System.ComponentModel.Description("A string representation of the point.")]
		[System.ComponentModel.Category("Settings")]
		public override string ToString()
		{
			return this.String;
		}

		/// <summary>
		/// Set or get the string for this object.
		/// </summary>
		[System.ComponentModel.Description("A string representation of the point.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string String
		{
			get 
			{ 
				string value = this.mPoint.String;
				GC.KeepAlive(this);
				return value;
			}
			set 
			{
				this.mPoint.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Horizontal position of point
		/// </summary>
		[System.ComponentModel.Description("The horizontal offset of the point from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double X
		{
			get 
			{ 
				double returnDouble = this.mPoint.X;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mPoint.X = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Vertical position of point
		/// </summary>
		[System.ComponentModel.Description("The vertical offset of the point from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Y
		{
			get 
			{ 
				double returnDouble = this.mPoint.Y;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mPoint.Y = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Point as a Point
		/// </summary>
		[System.ComponentModel.Description("The point as a System.Drawing Point.")]
		[System.ComponentModel.Category("Settings")]
		public virtual Point Point
		{
			get 
			{ 
				// Flips to a top-left origin: a container height of 792 and Y of 700 give 92. Both
				// coordinates are rounded to the nearest integer by Convert.ToInt32.
				double mapY = (mContainer != null) ? mContainer.Height - this.Y : this.Y;
				return new Point(Convert.ToInt32(this.X), Convert.ToInt32(mapY));
			}
			set 
			{
				this.X = value.X;
				// Applies the same flip in reverse, so a Point Y of 92 in a 792-high container
				// stores Y as 700.
				this.Y = (mContainer != null) ? mContainer.Height - value.Y : value.Y;
			}
		}
	}
}
