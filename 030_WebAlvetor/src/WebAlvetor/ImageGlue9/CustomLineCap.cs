using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9
{
	/// <summary>
	/// Represents an uneditable cap drawn at the end of a line.
	/// </summary>
	/// <remarks>
	/// CustomLineCaps allow for two GraphicsPaths to be used, one with and one without a stroke. This matches more 
	/// closely the PDF line cap spec where caps can be filled or stroked, or both.
	/// </remarks>
	public sealed class CustomLineCap : IDisposable
	{
		#region METHODS

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomLineCap"/> class.
		/// </summary>
		/// <param name="fill">A GraphicsPath that defines a fill operation.</param>
		/// <param name="stroke">A GraphicsPath that defines a stroke operation.</param>
		public CustomLineCap(GraphicsPath fill, GraphicsPath stroke)
			: this(fill, stroke, LineCap.Flat, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomLineCap"/> class.
		/// </summary>
		/// <param name="fill">A GraphicsPath that defines a fill operation.</param>
		/// <param name="stroke">A GraphicsPath that defines a stroke operation.</param>
		/// <param name="cap">A base cap to use if the line is shorter than the cap.</param>
		public CustomLineCap(GraphicsPath fill, GraphicsPath stroke, LineCap cap)
			: this(fill, stroke, cap, 0)
		{
		}

		private CustomLineCap(GraphicsPath fill, GraphicsPath stroke, LineCap cap, double inset)
		{
			_cap = new CapSettings();
			_fill = fill;
			// A null fill or stroke leaves the matching CapSettings path unset, so a cap can be
			// fill-only or stroke-only.
			if (_fill != null)
				_cap._path = _fill._path;
			_stroke = stroke;
			if (_stroke != null)
				_cap._stroke = _stroke._path;
			this.BaseCap = cap;
			// The public constructors always pass 0 here. A different inset is set afterwards
			// through BaseInset.
			_cap.BaseInset = inset;
		}

		/// <summary>
		/// This method is not part of the API.  Calling this method has no effect.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets or sets the cap style to use if the line is shorter than the cap.
		/// </summary>
		/// <value>A LineCap object that is used if the line is shorter than the cap defined by the CustomLineCap object.</value>
		public LineCap BaseCap 
		{
			// BaseCap is held only on this object. Unlike the other settings, it is not copied
			// into CapSettings.
			get;
			set;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CapSettings _cap = new CapSettings();

		/// <summary>
		/// Gets or sets the GraphicsPath representing a fill operation to use as a cap.
		/// </summary>
		/// <value>GraphicsPath representing a fill operation that has a starting point at the origin and an ending point down the positive y-axis.</value>
		public GraphicsPath FillPath
		{
			get { return _fill; }
			set
			{
				_fill = value;
				// Keeps CapSettings in step with the fill path. Setting null clears the cap's fill
				// outline.
				_cap._path = _fill == null ? null : _fill._path;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GraphicsPath _fill;

		/// <summary>
		/// Gets or sets the GraphicsPath representing a stroke operation to use as a cap.
		/// </summary>
		/// <value>GraphicsPath representing a stroke operation that has a starting point at the origin and an ending point down the positive y-axis.</value>
		public GraphicsPath StrokePath
		{
			get { return _stroke; }
			set
			{
				_stroke = value;
				// Keeps CapSettings in step with the stroke path. Setting null clears the cap's
				// stroke outline.
				_cap._stroke = _stroke == null ? null : _stroke._path;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GraphicsPath _stroke;

		/// <summary>
		/// Gets or sets the width scale to use for the cap.
		/// </summary>
		public double WidthScale
		{
			// WidthScale is stored in CapSettings as DimensionScale.
			get { return _cap.DimensionScale; }
			set { _cap.DimensionScale = value; }
		}

		/// <summary>
		/// Gets or sets the aspect ratio (length:width) of the stroke path when used for a CustomLineCap.
		/// </summary>
		public double AspectRatio
		{
			get { return _cap.AspectRatio; }
			set { _cap.AspectRatio = value; }
		}

		/// <summary>
		/// Gets or sets the base inset.
		/// </summary>
		public double BaseInset
		{
			get { return _cap.BaseInset; }
			set { _cap.BaseInset = value; }
		}

		/// <summary>
		/// Gets or sets the join style for the stroke path when used for a CustomLineCap.
		/// </summary>
		public LineJoin? StrokeJoin
		{
			// Enum casts go by numeric value, so LineJoin and JoinStyle must keep the same
			// underlying numbers. A null value means no join is set on the cap.
			get { return _cap.StrokeJoin == null ? null : (LineJoin?)_cap.StrokeJoin.Value; }
			set { _cap.StrokeJoin = value == null ? (JoinStyle?)null : (JoinStyle)value.Value; }
		}

		/// <summary>
		/// Gets or sets the mitre limit.
		/// </summary>
		/// <value>The mitre limit, or null if none is set.</value>
		public double? MiterLimit
		{
			// A null value means no miter limit is set.
			get { return _cap.MiterLimit; }
			set { _cap.MiterLimit = value; }
		}

		#endregion
	}
}
