using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;

namespace WebAlvetor.ImageGlue8
{
    /// <summary>
    /// Encapsulates a GDI+ drawing surface.
    /// </summary>
    public sealed class Graphics : IDisposable
    {
        /// <summary>
        /// Hidden from debugger variable windows. Every member of this class forwards to this one
        /// context, so it holds all of the drawing state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IGraphicsContext<Surface> NativeGraphics;

        /// <summary>
        /// This constructor is private, so FromImage is the only way to get an instance. The
        /// renderer always wraps the canvas it is handed.
        /// </summary>
        private Graphics(Canvas2 canvas)
        {
            NativeGraphics = new CanvasRenderer(canvas);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="WebAlvetor.ImageGlue8.Graphics"/> class.
        /// </summary>
        /// <param name="image">An <see cref="WebAlvetor.ImageGlue8.Image"/> that specifies the <see cref="WebAlvetor.ImageGlue8.Graphics"/> drawing surface.</param>
        public static Graphics FromImage(Image image)
        {
            // The drawing surface is whatever canvas the image hands back here; drawing through
            // this instance targets that canvas.
            return new Graphics(image.ToCanvas());
        }

        /// <summary>
        /// Releases all resources used by this <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </summary>
        public void Dispose()
        {
            // The field is never cleared after disposal, so each further Dispose call reaches the
            // context's own Dispose again.
            if (NativeGraphics != null)
            {
                NativeGraphics.Dispose();
            }
        }

        /// <summary>
        /// Gets the horizontal resolution of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </summary>
        /// <value>
        /// A <see cref="System.Double">double</see> representing the horizontal resolution of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </value>
        public double DpiX
        {
            get { return NativeGraphics.GetLineWidth(); }
        }

        /// <summary>
        /// Gets the vertical resolution of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </summary>
        /// <value>
        /// A <see cref="System.Double">double</see> representing the vertical resolution of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </value>
        public double DpiY
        {
            get { return NativeGraphics.GetMiterLimit(); }
        }

        /// <summary>
        /// Gets or sets the unit of measure for the <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </summary>
        /// <value>
        /// A member of the <see cref="WebAlvetor.ImageGlue8.GraphicsUnit"/> enumeration that specifies the unit of measure for the <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </value>
        public GraphicsUnit PageUnit
        {
            // The casts keep the numeric value, so each GraphicsUnit member must have the same
            // number as its NativeUnit counterpart, in both directions.
            get { return (GraphicsUnit)NativeGraphics.GetStrokePaint(); }
            // Any int can be cast to the enum, so values outside GraphicsUnit reach the context
            // without being checked here.
            set { NativeGraphics.SetStrokePaint((NativeUnit)value); }
        }

        /// <summary>
        /// Gets or sets the scaling between world units and page units for the <see cref="WebAlvetor.ImageGlue8.Graphics"/> instance.
        /// </summary>
        /// <value>
        /// A <see cref="System.Double">double</see> representing the scaling between world units and page units for this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </value>
        public double PageScale
        {
            get { return NativeGraphics.GetAlpha(); }
            set { NativeGraphics.SetAlpha(value); }
        }

        /// <summary>
        /// Gets a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that bounds the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </summary>
        /// <value>
        /// A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that bounds the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </value>
        public RectangleF ClipBounds
        {
            get { return new RectangleF(NativeGraphics.GetFillColor()); }
        }

        /// <summary>
        /// Gets a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that bounds the portion of the visible clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> that is visible.
        /// </summary>
        /// <value>
        /// A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that bounds the portion of the visible clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> that is visible.
        /// </value>
        public RectangleF VisibleClipBounds
        {
            get { return new RectangleF(NativeGraphics.GetStrokeColor()); }
        }

        /// <summary>
        /// Gets a value indicating whether the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> is empty.
        /// </summary>
        /// <value>
        /// True if the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> is empty; otherwise, False.
        /// </value>
        public bool IsClipEmpty
        {
            get { return NativeGraphics.GetAntialias(); }
        }

        /// <summary>
        /// Gets a value indicating whether the visible clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> is empty.
        /// </summary>
        /// <value>
        /// True if the visible clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> is empty; otherwise, False.
        /// </value>
        public bool IsVisibleClipEmpty
        {
            get { return NativeGraphics.GetDither(); }
        }

        /// <summary>
        /// Gets or sets the interpolation mode associated with this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </summary>
        /// <value>
        /// One of the <see cref="WebAlvetor.ImageGlue8.InterpolationMode"/> values.
        /// </value>
        public InterpolationMode InterpolationMode
        {
            // The casts keep the numeric value, so InterpolationMode and InterpolationKind must
            // number their members the same way.
            get { return (InterpolationMode)NativeGraphics.GetBlendMode(); }
            set { NativeGraphics.SetBlendMode((InterpolationKind)value); }
        }

        internal NativeSmoothing SmoothingMode
        {
            // Same rule for the internal smoothing enums: NativeSmoothing and NativeSmoothingValue
            // must share numbers.
            get { return (NativeSmoothing)NativeGraphics.GetPattern(); }
            set { NativeGraphics.SetPattern((NativeSmoothingValue)value); }
        }

        internal NativeTextHint TextRenderingHint
        {
            // NativeTextHint and NativeTextHintValue must share numbers, because the cast keeps
            // the value.
            get { return (NativeTextHint)NativeGraphics.GetSmoothing(); }
            set { NativeGraphics.SetSmoothing((NativeTextHintValue)value); }
        }

        internal int TextContrast
        {
            get { return NativeGraphics.TextContrast; }
            set { NativeGraphics.TextContrast = value; }
        }

        internal NativeCompositing CompositingQuality
        {
            // NativeCompositing and CompositingValue must share numbers, because the cast keeps
            // the value.
            get { return (NativeCompositing)NativeGraphics.CompositingQuality; }
            set { NativeGraphics.CompositingQuality = (CompositingValue)value; }
        }

        /// <summary>
        /// Gets or sets the world transformation for this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </summary>
        /// <value>
        /// The <see cref="WebAlvetor.ImageGlue8.Matrix"/> structure that represents the world transformation for this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </value>
        public Matrix Transform
        {
            get { return new Matrix(ref NativeGraphics.GetTransformMatrix()); }
            set { NativeGraphics.SetTransformMatrix(ref value._m); }
        }

        /// <summary>
        /// Gets or sets the <see cref="WebAlvetor.ImageGlue8.Region">Region</see> object that limits the drawing region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/>.
        /// </summary>
        /// <value>
        /// The <see cref="WebAlvetor.ImageGlue8.Region">Region</see> object that limits the portion of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> that is currently available for drawing.
        /// </value>
        public Region Clip
        {
            get
            {
                // Each read builds a new Region and fills its inner state through the out
                // parameter, so separate reads never share one Region instance.
                Region region = new Region();
                NativeGraphics.GetClipBounds(out region._region, false);
                return region;
            }
            set
            {
                // The setter reads value._region directly, so assigning null throws
                // NullReferenceException rather than ArgumentNullException.
                NativeGraphics.SetClipRegion(ref value._region, false);
            }
        }

        /// <summary>
        /// Forces the specified operations to execute immediately.
        /// </summary>
        public void Flush()
        {
            // The public overload always uses the plain Flush intention. Only internal callers can
            // choose another intention, through the overload below.
            NativeGraphics.Flush(FlushIntention.Flush);
        }

        /// <summary>
        /// Forces the specified operations to execute immediately.
        /// </summary>
        /// <param name="intention">Specifies when to complete the pending operations.</param>
        internal void Flush(FlushIntention2 intention)
        {
            // FlushIntention2 is cast by number, so its members must keep the same values as
            // FlushIntention.
            NativeGraphics.Flush((FlushIntention)intention);
        }

        /// <summary>
        /// Translates the clipping region by specified amounts in the horizontal and vertical directions.
        /// </summary>
        /// <param name="dx">The <see cref="System.Double">double</see> value by which to translate the clipping region in the x direction.</param>
        /// <param name="dy">The <see cref="System.Double">double</see> value by which to translate the clipping region in the y direction.</param>
        public void TranslateClip(double dx, double dy)
        {
            NativeGraphics.Translate(dx, dy);
        }

        /// <summary>
        /// Resets the clip region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to an infinite region.
        /// </summary>
        public void ResetClip()
        {
            NativeGraphics.ResetTransform();
        }

        /// <summary>
        /// Sets the clip region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the specified <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure to which to set the clip region.</param>
        public void SetClip(RectangleF rect)
        {
            // The converted rectangle is held in a local because a ref argument must be a
            // variable.
            RectF bounds = rect.ToRectV();
            NativeGraphics.SetClip(ref bounds);
        }

        /// <summary>
        /// Sets the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/> specified.
        /// </summary>
        /// <param name="path">The <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/> object to which to set the clip region.</param>
        public void SetClip(GraphicsPath path)
        {
            NativeGraphics.SetClipRegion(ref path._path);
        }

        /// <summary>
        /// Sets the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the clipping region of another <see cref="Graphics"/>.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object from which to take the new clip region.</param>
        internal void SetClip(Graphics g)
        {
            // Copies the other instance's clip into a local, applies it here, then releases the
            // copy. Both calls pass true, while the public Clip property passes false.
            ClipState clip;
            // A null g throws NullReferenceException here, before any clip state is read.
            g.NativeGraphics.GetClipBounds(out clip, true);
            NativeGraphics.SetClipRegion(ref clip, true);
            // The release runs only after the clip has been applied. There is no try/finally, so
            // an exception from SetClipRegion skips it.
            clip.Release();
        }

        /// <summary>
        /// Updates the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the intersection of the current clip region and the specified <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure to intersect with the current clip region.</param>
        public void IntersectClip(RectangleF rect)
        {
            RectF bounds = rect.ToRectV();
            NativeGraphics.IntersectClip(ref bounds);
        }

        /// <summary>
        /// Updates the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the intersection of the current clip region and the specified <see cref="WebAlvetor.ImageGlue8.Region">Region</see>.
        /// </summary>
        /// <param name="region">The <see cref="WebAlvetor.ImageGlue8.Region">Region</see> object to intersect with the current clip region.</param>
        public void IntersectClip(Region region)
        {
            NativeGraphics.IntersectClipRegion(ref region._region);
        }

        /// <summary>
        /// Updates the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the result of the specified operation combining the current clip region and the specified <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure to combine with the current clip region.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.CombineMode"/> enumeration that specifies the combining operation to use.</param>
        public void SetClip(RectangleF rect, CombineMode mode)
        {
            // The rectangle is converted before the mode is checked, so an unsupported mode still
            // fails only after the conversion.
            RectF bounds = rect.ToRectV();
            // Only Replace, Intersect and Union are handled. Xor, Exclude and Complement throw
            // NotSupportedException. Any other number cast to CombineMode throws
            // InvalidEnumArgumentException.
            switch (mode)
            {
                case CombineMode.Replace:
                    NativeGraphics.SetClip(ref bounds);
                    break;
                case CombineMode.Intersect:
                    NativeGraphics.IntersectClip(ref bounds);
                    break;
                case CombineMode.Union:
                    NativeGraphics.UnionClip(ref bounds);
                    break;
                case CombineMode.Xor:
                case CombineMode.Exclude:
                case CombineMode.Complement:
                    // Every unsupported mode throws before the clip is touched, so the existing
                    // clip is left unchanged.
                    throw new NotSupportedException();
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Updates the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the result of the specified operation combining the current clip region and the specified <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/>.
        /// </summary>
        /// <param name="path">The <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/> to combine with the current clip region.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.CombineMode"/> enumeration that specifies the combining operation to use.</param>
        public void SetClip(GraphicsPath path, CombineMode mode)
        {
            // Same three supported modes as the rectangle overload. A null path throws
            // NullReferenceException in every supported branch, because path._path is read by ref.
            switch (mode)
            {
                case CombineMode.Replace:
                    NativeGraphics.SetClipRegion(ref path._path);
                    break;
                case CombineMode.Intersect:
                    NativeGraphics.IntersectClipRegion(ref path._path);
                    break;
                case CombineMode.Union:
                    NativeGraphics.UnionClipRegion(ref path._path);
                    break;
                case CombineMode.Xor:
                case CombineMode.Exclude:
                case CombineMode.Complement:
                    throw new NotSupportedException();
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Updates the clipping region of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> to the result of the specified operation combining the current clip region and the specified <see cref="WebAlvetor.ImageGlue8.Region">Region</see>.
        /// </summary>
        /// <param name="region">The <see cref="WebAlvetor.ImageGlue8.Region">Region</see> to combine with the current clip region.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.CombineMode"/> enumeration that specifies the combining operation to use.</param>
        public void SetClip(Region region, CombineMode mode)
        {
            // Same mode rules as the other overloads. Replace passes false, matching the Clip
            // setter, so the two ways of replacing a clip with a Region take one native path.
            switch (mode)
            {
                case CombineMode.Replace:
                    // Keep this flag the same as in the Clip setter; otherwise SetClip(region,
                    // Replace) and Clip = region would stop behaving alike.
                    NativeGraphics.SetClipRegion(ref region._region, false);
                    break;
                case CombineMode.Intersect:
                    NativeGraphics.IntersectClipRegion(ref region._region);
                    break;
                case CombineMode.Union:
                    NativeGraphics.UnionClipRegion(ref region._region);
                    break;
                case CombineMode.Xor:
                case CombineMode.Exclude:
                case CombineMode.Complement:
                    throw new NotSupportedException();
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Resets the transform to identity.
        /// </summary>
        public void ResetTransform()
        {
            NativeGraphics.Save();
        }

        /// <summary>
        /// Translates the world transformation by the specified dimensions.
        /// </summary>
        /// <param name="dx">The value of the translation in x.</param>
        /// <param name="dy">The value of the translation in y.</param>
        public void TranslateTransform(double dx, double dy)
        {
            NativeGraphics.Scale(dx, dy);
        }

        /// <summary>
        /// Translates the world transformation by the specified dimensions in the specified order.
        /// </summary>
        /// <param name="dx">The dimension by which to translate the transformation in the x direction.</param>
        /// <param name="dy">The dimension by which to translate the transformation in the y direction.</param>
        /// <param name="order">The <see cref="WebAlvetor.ImageGlue8.MatrixOrder"/> that specifies whether to append or prepend the translation matrix.</param>
        public void TranslateTransform(double dx, double dy, MatrixOrder order)
        {
            switch (order)
            {
                case MatrixOrder.Prepend: NativeGraphics.Scale(dx, dy); break;
                case MatrixOrder.Append: NativeGraphics.Skew(dx, dy); break;
                // Only Prepend and Append are accepted. Any other number cast to MatrixOrder is
                // rejected before the transform changes.
                default: throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Scales the local world transformation by the specified dimensions.
        /// </summary>
        /// <param name="sx">Scale factor in the x dimension.</param>
        /// <param name="sy">Scale factor in the y dimension.</param>
        public void ScaleTransform(double sx, double sy)
        {
            NativeGraphics.MoveTo(sx, sy);
        }

        /// <summary>
        /// Scales the local world transformation by the specified dimensions in the specified order.
        /// </summary>
        /// <param name="sx">Scale factor in the x dimension.</param>
        /// <param name="sy">Scale factor in the y dimension.</param>
        /// <param name="order">The <see cref="WebAlvetor.ImageGlue8.MatrixOrder"/> that specifies whether to append or prepend the scaling matrix.</param>
        public void ScaleTransform(double sx, double sy, MatrixOrder order)
        {
            switch (order)
            {
                case MatrixOrder.Prepend: NativeGraphics.MoveTo(sx, sy); break;
                case MatrixOrder.Append: NativeGraphics.LineTo(sx, sy); break;
                // Values outside Prepend and Append throw, so the transform is untouched on bad
                // input.
                default: throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Rotates the local world transformation by the specified amount.
        /// </summary>
        /// <param name="angle">The <see cref="System.Double">double</see> value by which to rotate transformation.</param>
        public void RotateTransform(double angle)
        {
            // Callers pass degrees, as the public documentation says. The value goes through
            // MathUtil.ToRadians before it reaches the context.
            NativeGraphics.Rotate(MathUtil.ToRadians(angle));
        }

        /// <summary>
        /// Rotates the local world transform by the specified angle in degrees.
        /// </summary>
        public void RotateTransform(double angle, MatrixOrder order)
        {
            switch (order)
            {
                case MatrixOrder.Prepend: NativeGraphics.Rotate(MathUtil.ToRadians(angle)); break;
                case MatrixOrder.Append: NativeGraphics.Flip(MathUtil.ToRadians(angle)); break;
                // An unrecognised order throws before either rotation call runs.
                default: throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Multiplies the world transformation matrix of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> by the specified <see cref="WebAlvetor.ImageGlue8.Matrix"/>.
        /// </summary>
        public void MultiplyTransform(Matrix matrix)
        {
            // The Matrix wrapper's inner value is passed by ref; the wrapper itself is never
            // handed to the context.
            NativeGraphics.ConcatTransform(ref matrix._m);
        }

        /// <summary>
        /// Multiplies the world transformation matrix of this <see cref="WebAlvetor.ImageGlue8.Graphics"/> by the specified <see cref="WebAlvetor.ImageGlue8.Matrix"/> in the specified order.
        /// </summary>
        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
            switch (order)
            {
                case MatrixOrder.Prepend: NativeGraphics.ConcatTransform(ref matrix._m); break;
                case MatrixOrder.Append: NativeGraphics.SetTransform(ref matrix._m); break;
                // An unrecognised order throws before the current transform is changed.
                default: throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Builds the exception but does not throw it; the caller throws. A null pen gives
        /// ArgumentNullException named by paramName. A non-null pen gives InvalidCastException with
        /// a message from the string table.
        /// </summary>
        private static Exception NewPenException(Pen pen, string paramName)
        {
            if (pen == null)
            {
                // The caller passes in the parameter name, so callers decide what name appears in
                // the exception.
                return new ArgumentNullException(paramName);
            }
            else
            {
                return new InvalidCastException(StringTable.Get(1402490080));
            }
        }

        /// <summary>
        /// Same pattern as the pen helper: the exception is returned for the caller to throw. It
        /// distinguishes a null image from one of the wrong kind.
        /// </summary>
        private static Exception NewImageException(Image image, string paramName)
        {
            if (image == null)
            {
                return new ArgumentNullException(paramName);
            }
            else
            {
                // Reached when the image exists but cannot be used, for example when it is not a
                // Bitmap or has no native handle.
                return new InvalidCastException(StringTable.Get(1402490050));
            }
        }

        /// <summary>
        /// Clears the entire drawing surface and fills it with the specified background color.
        /// </summary>
        /// <param name="color">The <see cref="WebAlvetor.ImageGlue8.Color"/> structure that represents the background color of the drawing surface.</param>
        public void Clear(Color color)
        {
            NativeGraphics.ApplyClipRegion(ref color._color);
        }

        /// <summary>
        /// Fills the interior of a rectangle with a specified brush.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the rectangle to fill.</param>
        /// <param name="cornerRadius">A <see cref="WebAlvetor.ImageGlue8.SizeF">SizeF</see> structure that represents the width and height of ellipse; one half of the ellipse defines the rounding of the rectangle's corners.</param>
        public void FillRoundRectangle(Brush brush, RectangleF rect, SizeF cornerRadius)
        {
            // The corner size goes to the context as its own native size value, next to the
            // converted bounds.
            RectF bounds = rect.ToRectV();
            NativeGraphics.FillRect(brush._root, ref bounds, cornerRadius.ToSizeV());
        }

        /// <summary>
        /// Fills the interior of a rectangle with a specified brush.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the rectangle to fill.</param>
        public void FillRectangle(Brush brush, RectangleF rect)
        {
            RectF bounds = rect.ToRectV();
            // brush._root is read directly, so a null brush throws NullReferenceException here. No
            // fill method checks the brush first.
            NativeGraphics.FillRect(brush._root, ref bounds);
        }

        /// <summary>
        /// Fills the interior of a rectangle with a specified brush.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        public void FillRectangle(Brush brush, double x, double y, double width, double height)
        {
            // Builds the rectangle and reuses the RectangleF overload, so both overloads share one
            // conversion path.
            FillRectangle(brush, new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// Fills the interior of a polygon defined by an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures 
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="pts">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that represent the vertices of the polygon to fill.</param>
        public void FillPolygon(Brush brush, PointF[] pts)
        {
            // Defaults to Alternate fill when the caller gives no mode.
            FillPolygon(brush, pts, FillMode.Alternate);
        }

        /// <summary>
        /// Fills the interior of a polygon defined by an array of points specified by <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures using the specified fill mode.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="pts">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that represent the vertices of the polygon to fill. </param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> that determines the style of filling to use. </param>
        public void FillPolygon(Brush brush, PointF[] pts, FillMode mode)
        {
            // Throws ArgumentNullException with no parameter name.
            if (pts == null)
            {
                throw new ArgumentNullException();
            }
            // A polygon needs at least two points. An empty or one-point array throws
            // ArgumentException, while two points are accepted.
            if (pts.Length <= 1)
            {
                throw new ArgumentException();
            }
            // FillMode is cast to PieceKind by number, so the two enums must keep matching values.
            NativeGraphics.FillPolygon(brush._root, NativePointList.FromList(pts), (PieceKind)mode);
        }

        /// <summary>
        /// Fills the interior of a polygon defined by an array of points specified by <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="pts">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that represent the vertices of the polygon to fill.</param>
        public void FillPolygon(Brush brush, Point[] pts)
        {
            // Calls the Point[] overload with an explicit mode, which converts to PointF and
            // reaches the same validation.
            FillPolygon(brush, pts, FillMode.Alternate);
        }

        /// <summary>
        /// Fills the interior of a polygon defined by an array of points specified by <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures using the specified fill mode.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="pts">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that represent the vertices of the polygon to fill.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> that determines the style of filling to use.</param>
        public void FillPolygon(Brush brush, Point[] pts, FillMode mode)
        {
            // The Point array is converted to PointF first, so the count checks run on the
            // converted array.
            FillPolygon(brush, PointF.FromArray(pts), mode);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding <see cref="WebAlvetor.ImageGlue8.RectangleF"/>structure.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> that bounds the ellipse.</param>
        public void FillEllipse(Brush brush, RectangleF rect)
        {
            RectF bounds = rect.ToRectV();
            // The brush is dereferenced when the call is made, so a null brush throws
            // NullReferenceException.
            NativeGraphics.FillEllipse(brush._root, ref bounds);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
        public void FillEllipse(Brush brush, double x, double y, double width, double height)
        {
            // Delegates through a RectangleF so that both ellipse overloads convert the same way.
            FillEllipse(brush, new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// Fills the interior of the pie section defined by an ellipse and two radial lines.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> that represents the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the startAngle parameter to the second side of the pie section.</param>
        public void FillPie(Brush brush, RectangleF rect, double startAngle, double sweepAngle)
        {
            RectF bounds = rect.ToRectV();
            // Both angles are given in degrees by callers and go through MathUtil.ToRadians before
            // reaching the context.
            NativeGraphics.FillPie(brush._root, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
        }

        /// <summary>
        /// Fills the interior of a pie section defined by an ellipse and two radial lines.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the startAngle parameter to the second side of the pie section.</param>
        public void FillPie(Brush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the <see cref="WebAlvetor.ImageGlue8.FillMode.Alternate"/> fill mode.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline. </param>
        public void FillClosedCurve(Brush brush, PointF[] points)
        {
            // The defaults are Alternate fill and a tension of 0.5. The overload below uses the
            // same tension.
            FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the specified fill mode and a default tension of 0.5F.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that determines how the curve is filled. It must be a member of FillMode.</param>
        public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode)
        {
            FillClosedCurve(brush, points, mode, 0.5);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the specified fill mode and tension.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that governs how the curve is filled. It must be a member of FillMode.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, double tension)
        {
            if (points == null)
            {
                throw new ArgumentNullException();
            }
            // A closed curve needs at least three points. Two points throw ArgumentException here,
            // although FillPolygon accepts two.
            if (points.Length <= 2)
            {
                throw new ArgumentException();
            }
            // FillMode is cast to PieceKind by number, as in FillPolygon, and tension is passed
            // through without a range check.
            NativeGraphics.FillCurve(brush._root, NativePointList.FromList(points), (PieceKind)mode, tension);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the <see cref="WebAlvetor.ImageGlue8.FillMode.Alternate"/> fill mode.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        public void FillClosedCurve(Brush brush, Point[] points)
        {
            // points is a Point[], so this call resolves to the Point[] overload with tension,
            // which converts to PointF.
            FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the specified fill mode and a default tension of 0.5.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that determines how the curve is filled. It must be a member of FillMode.</param>
        public void FillClosedCurve(Brush brush, Point[] points, FillMode mode)
        {
            FillClosedCurve(brush, points, mode, 0.5);
        }

        /// <summary>
        /// Fills the interior of a closed cardinal spline curve defined by an array of points using the specified fill mode and tension.
        /// </summary>
        /// <param name="brush">A <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="mode">The <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that governs how the curve is filled. It must be a member of FillMode.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void FillClosedCurve(Brush brush, Point[] points, FillMode mode, double tension)
        {
            // After conversion, the PointF overload applies the three-point minimum.
            FillClosedCurve(brush, PointF.FromArray(points), mode, tension);
        }

        /// <summary>
        /// Fills the interior of a <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/>.
        /// </summary>
        /// <param name="brush">The <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="path">The <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/> to fill.</param>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            // path._path is read by ref, so a null path throws NullReferenceException rather than
            // ArgumentNullException.
            NativeGraphics.FillPath(brush._root, ref path._path);
        }

        /// <summary>
        /// Fills the interior of a <see cref="WebAlvetor.ImageGlue8.Region">Region</see>.
        /// </summary>
        /// <param name="brush"> <see cref="WebAlvetor.ImageGlue8.Brush"/> that determines the characteristics of the fill.</param>
        /// <param name="region"><see cref="WebAlvetor.ImageGlue8.Region">Region</see> to fill. </param>
        public void FillRegion(Brush brush, Region region)
        {
            // A null region throws NullReferenceException when region._region is read.
            NativeGraphics.FillRegion(brush._root, ref region._region);
        }

        /// <summary>
        /// Draws a line connecting two <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the line. </param>
        /// <param name="pt1">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the first point to connect.</param>
        /// <param name="pt2">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the second point to connect.</param>
        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            // Checked explicitly so that a null pen throws ArgumentNullException before pen._pen
            // is read by ref.
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            NativeGraphics.DrawLine(ref pen._pen, pt1.ToPointV(), pt2.ToPointV());
        }

        /// <summary>
        /// Draws a line connecting two points specified by pairs of coordinates.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the line. </param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            // global:: selects the Point type in the global namespace, not this namespace's Point,
            // which has a different layout and purpose.
            NativeGraphics.DrawLine(ref pen._pen, new global::Point(x1, y1), new global::Point(x2, y2));
        }

        /// <summary>
        /// Draws a cubic Bézier curve defined by four points.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the line.</param>
        /// <param name="pt1">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the starting point of the curve.</param>
        /// <param name="pt2">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the first control point for the curve.</param>
        /// <param name="pt3">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the second control point for the curve.</param>
        /// <param name="pt4">A <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structure that represents the endpoint of the curve.</param>
        public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            // Declared without an initialiser. C# requires every field of a struct local to be
            // assigned before it is passed by ref, so these three assignments must cover all of
            // its fields.
            BezierPoints bezier;
            bezier.Control1 = pt2.ToPointV();
            bezier.Control2 = pt3.ToPointV();
            bezier.End = pt4.ToPointV();
            // The start point goes as a separate argument; the struct holds only the two control
            // points and the end point.
            NativeGraphics.DrawBezier(ref pen._pen, pt1.ToPointV(), ref bezier);
        }

        /// <summary>
        /// Draws a cubic Bézier curve defined by four points.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the line.</param>
        /// <param name="x1">The x-coordinate of the starting point of the curve.</param>
        /// <param name="y1">The y-coordinate of the starting point of the curve.</param>
        /// <param name="x2">The x-coordinate of the first control point for the curve.</param>
        /// <param name="y2">The y-coordinate of the first control point for the curve.</param>
        /// <param name="x3">The x-coordinate of the second control point for the curve.</param>
        /// <param name="y3">The y-coordinate of the second control point for the curve.</param>
        /// <param name="x4">The x-coordinate of the endpoint of the curve.</param>
        /// <param name="y4">The y-coordinate of the endpoint of the curve.</param>
        public void DrawBezier(Pen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            // Zero-initialised with new, so the nested X and Y fields can be assigned one by one
            // without tripping definite-assignment rules.
            BezierPoints bezier = new BezierPoints();
            bezier.Control1.X = x2;
            bezier.Control1.Y = y2;
            bezier.Control2.X = x3;
            bezier.Control2.Y = y3;
            bezier.End.X = x4;
            bezier.End.Y = y4;
            // The start point is built from x1 and y1 directly as the global Point type.
            NativeGraphics.DrawBezier(ref pen._pen, new global::Point(x1, y1), ref bezier);
        }

        /// <summary>
        /// Draws a rectangle specified by a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the rectangle.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the rectangle to draw.</param>
        public void DrawRectangle(Pen pen, RectangleF rect)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = rect.ToRectV();
            NativeGraphics.DrawRect(ref pen._pen, ref bounds);
        }

        /// <summary>
        /// Draws a round-cornered rectangle specified by a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the rectangle.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the rectangle to draw.</param>
        /// <param name="cornerRadius">A <see cref="WebAlvetor.ImageGlue8.SizeF">SizeF</see> structure that represents the width and height of ellipse; one half of the ellipse defines the rounding of the rectangle's corners.</param>
        public void FillRoundRectangle(Pen pen, RectangleF rect, SizeF cornerRadius)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = rect.ToRectV();
            // The corner size is converted to the native size type and passed after the bounds.
            NativeGraphics.DrawRect(ref pen._pen, ref bounds, cornerRadius.ToSizeV());
        }

        /// <summary>
        /// Draws a rectangle specified by coordinates and dimensions.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="width">The width of the rectangle to draw.</param>
        /// <param name="height">The height of the rectangle to draw.</param>
        public void DrawRectangle(Pen pen, double x, double y, double width, double height)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            // Builds the native rectangle straight from the doubles, skipping the RectangleF
            // conversion used by the other overload.
            RectF bounds = new RectF(x, y, width, height);
            NativeGraphics.DrawRect(ref pen._pen, ref bounds);
        }

        /// <summary>
        /// Draws an ellipse defined by a bounding rectangle specified by a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the ellipse.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the bounding rectangle that defines the ellipse.</param>
        public void DrawEllipse(Pen pen, RectangleF rect)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = rect.ToRectV();
            NativeGraphics.DrawEllipse(ref pen._pen, ref bounds);
        }

        /// <summary>
        /// Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the ellipse.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
        public void DrawEllipse(Pen pen, double x, double y, double width, double height)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            // Built directly from the coordinates, so this overload never goes through RectangleF.
            RectF bounds = new RectF(x, y, width, height);
            NativeGraphics.DrawEllipse(ref pen._pen, ref bounds);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the arc.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the <parmref name="startAngle">startAngle</parmref> parameter to ending point of the arc.</param>
        public void DrawArc(Pen pen, RectangleF rect, double startAngle, double sweepAngle)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = rect.ToRectV();
            // Both angles are converted from degrees with MathUtil.ToRadians, in the same order
            // they were given.
            NativeGraphics.DrawArc(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the <parmref name="startAngle">startAngle</parmref> parameter to ending point of the arc.</param>
        public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = new RectF(x, y, width, height);
            NativeGraphics.DrawArc(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
        }

        /// <summary>
        /// Draws a pie section defined by an ellipse and two radial lines.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the pie section.</param>
        /// <param name="rect">The <see cref="WebAlvetor.ImageGlue8.RectangleF"/> structure that represents the rectangle bounds of the ellipse from which the pie section comes.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the startAngle parameter to the second side of the pie section.</param>
        public void DrawPie(Pen pen, RectangleF rect, double startAngle, double sweepAngle)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = rect.ToRectV();
            // Degrees in, radians to the context, in the same way as DrawArc and FillPie.
            NativeGraphics.DrawPie(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
        }

        /// <summary>
        /// Draws a pie section defined by an ellipse and two radial lines.
        /// </summary>
        /// <param name="pen">A <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the pie section.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
        /// <param name="startAngle">The angle in degrees measured clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">The angle in degrees measured clockwise from the startAngle parameter to the second side of the pie section.</param>
        public void DrawPie(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            if (pen == null)
            {
                throw new ArgumentNullException();
            }
            RectF bounds = new RectF(x, y, width, height);
            NativeGraphics.DrawPie(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures. The drawing begins offset from the beginning of the array.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve. </param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF"/> structures that define the spline. </param>
        public void DrawCurve(Pen pen, PointF[] points)
        {
            // Both arguments are checked together, so the exception does not say which one was
            // null.
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // A curve needs at least two points; zero or one point throws ArgumentException.
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            // Draws from index 0 over Length - 1 segments, using the default tension of 0.5. For
            // example, 5 points give 4 segments.
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), 0, points.Length - 1, 0.5);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures using a specified tension. 
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void DrawCurve(Pen pen, PointF[] points, double tension)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            // The same span as the default overload, but with the caller's tension, which is not
            // range-checked here.
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), 0, points.Length - 1, tension);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures. The drawing begins offset from the beginning of the array.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="offset">The index into the points array where the drawing should start.</param>
        /// <param name="count">The number of segments after the starting point to include in the curve.</param>
        public void DrawCurve(Pen pen, PointF[] points, int offset, int count)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // count segments from offset use points offset through offset + count, so that last
            // index must be below Length. With 5 points, offset 1 and count 3 use points 1 to 4
            // and pass; offset 2 and count 3 would need index 5 and are rejected. A count of zero
            // is rejected too.
            if (count <= 0 || points.Length <= offset + count)
            {
                throw new ArgumentException();
            }
            // offset and count are passed unchanged after validation, with the default tension of
            // 0.5.
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), offset, count, 0.5);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures. The drawing begins offset from the beginning of the array, uses a specified tension, and draws a specified number of segments after the starting point.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve. </param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="offset">The index into the points array where the drawing should start.</param>
        /// <param name="count">The number of segments after the starting point to include in the curve.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void DrawCurve(Pen pen, PointF[] points, int offset, int count, double tension)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (count <= 0 || points.Length <= offset + count)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), offset, count, tension);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve. </param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        public void DrawCurve(Pen pen, Point[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            // Same rules as the PointF overload: at least two points and Length - 1 segments, with
            // the list built from the Point array.
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), 0, points.Length - 1, 0.5);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures using a specified tension.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void DrawCurve(Pen pen, Point[] points, double tension)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), 0, points.Length - 1, tension);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures. The drawing begins offset from the beginning of the array.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="offset">The index into the points array where the drawing should start.</param>
        /// <param name="count">The number of segments after the starting point to include in the curve.</param>
        public void DrawCurve(Pen pen, Point[] points, int offset, int count)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // The same segment-range rule as the PointF overload. The last point used, at offset +
            // count, must exist.
            if (count <= 0 || points.Length <= offset + count)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), offset, count, 0.5);
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures. The drawing begins offset from the beginning of the array, uses a specified tension, and draws a specified number of segments after the starting point.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve. </param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="offset">The index into the points array where the drawing should start.</param>
        /// <param name="count">The number of segments after the starting point to include in the curve.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        public void DrawCurve(Pen pen, Point[] points, int offset, int count, double tension)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (count <= 0 || points.Length <= offset + count)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolygon(ref pen._pen, NativePointList.FromList(points), offset, count, tension);
        }

        /// <summary>
        /// Draws a closed cardinal spline defined by an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        public void DrawClosedCurve(Pen pen, PointF[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // A closed curve needs at least three points, the same minimum as FillClosedCurve.
            if (points.Length <= 2)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawCurve(ref pen._pen, NativePointList.FromList(points), 0.5);
        }

        /// <summary>
        /// Draws a closed cardinal spline defined by an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures using a specified tension and fill mode.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that define the spline.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        /// <param name="fillMode">A member of the <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that determines how the curve is filled. This parameter is required but is ignored.</param>
        public void DrawClosedCurve(Pen pen, PointF[] points, double tension, FillMode fillMode)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 2)
            {
                throw new ArgumentException();
            }
            // Only the tension reaches the context; fillMode is accepted for the signature and not
            // passed on.
            NativeGraphics.DrawCurve(ref pen._pen, NativePointList.FromList(points), tension);
        }

        /// <summary>
        /// Draws a closed cardinal spline defined by an array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        public void DrawClosedCurve(Pen pen, Point[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 2)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawCurve(ref pen._pen, NativePointList.FromList(points), 0.5);
        }

        /// <summary>
        /// Draws a closed cardinal spline defined by an array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures using a specified tension and fill mode.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that define the spline.</param>
        /// <param name="tension">A value greater than or equal to 0.0F that specifies the tightness or looseness of the curve.</param>
        /// <param name="fillMode">A member of the <see cref="WebAlvetor.ImageGlue8.FillMode"/> enumeration that determines how the curve is filled. This parameter is required but is ignored.</param>
        public void DrawClosedCurve(Pen pen, Point[] points, double tension, FillMode fillMode)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 2)
            {
                throw new ArgumentException();
            }
            // fillMode is not forwarded, just as in the PointF overload.
            NativeGraphics.DrawCurve(ref pen._pen, NativePointList.FromList(points), tension);
        }

        /// <summary>
        /// Draws a series of line segments that connect an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color and width of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that represent the points to connect.</param>
        public void DrawLines(Pen pen, PointF[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // At least two points are needed to form one segment.
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawClosedCurve(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a series of line segments that connect an array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color and width of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that represent the points to connect.</param>
        public void DrawLines(Pen pen, Point[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawClosedCurve(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a polygon defined by an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and height of the polygon.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures that represent the vertices of the polygon.</param>
        public void DrawPolygon(Pen pen, PointF[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // At least two points are accepted here, which is lower than the three-point minimum
            // for closed curves.
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawLines(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a polygon defined by an array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color and width of the curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures that represent the vertices of the polygon.</param>
        public void DrawPolygon(Pen pen, Point[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawLines(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a series of Bézier curves from an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the Bézier curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures representing points on the curve.</param>
        public void DrawBeziers(Pen pen, PointF[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            // A Bezier series has one start point plus three points per curve, so valid lengths
            // are 4, 7, 10 and so on. For example, 7 points give two curves, while 6 is rejected
            // because 6 % 3 == 0.
            if (points.Length <= 3 || points.Length % 3 != 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolyline(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a series of Bézier curves from an array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the Bézier curve.</param>
        /// <param name="points">An array of <see cref="WebAlvetor.ImageGlue8.Point">Point</see> structures representing points on the curve.</param>
        public void DrawBeziers(Pen pen, Point[] points)
        {
            if (pen == null || points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length <= 3 || points.Length % 3 != 1)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawPolyline(ref pen._pen, NativePointList.FromList(points));
        }

        /// <summary>
        /// Draws a series of rectangles from an array of <see cref="WebAlvetor.ImageGlue8.RectangleF">RectangleF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the rectangle.</param>
        /// <param name="rects">An array of <see cref="WebAlvetor.ImageGlue8.RectangleF">RectangleF</see> structures that represents the rectangles to draw.</param>
        public void DrawRectangles(Pen pen, RectangleF[] rects)
        {
            if (pen == null || rects == null)
            {
                throw new ArgumentNullException();
            }
            // An empty array throws ArgumentException rather than drawing nothing.
            if (rects.Length == 0)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawRects(ref pen._pen, NativePointList.FromList(rects));
        }

        /// <summary>
        /// Draws a series of rectangles from an array of <see cref="WebAlvetor.ImageGlue8.Rectangle">Rectangle</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color, width, and style of the rectangle.</param>
        /// <param name="rects">An array of <see cref="WebAlvetor.ImageGlue8.Rectangle">Rectangle</see> structures that represents the rectangles to draw.</param>
        public void DrawRectangles(Pen pen, Rectangle[] rects)
        {
            if (pen == null || rects == null)
            {
                throw new ArgumentNullException();
            }
            if (rects.Length == 0)
            {
                throw new ArgumentException();
            }
            NativeGraphics.DrawRects(ref pen._pen, NativePointList.FromList(rects));
        }

        /// <summary>
        /// Draws a series of line segments that connect an array of <see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> structures.
        /// </summary>
        /// <param name="pen">The <see cref="WebAlvetor.ImageGlue8.Pen"/> that determines the color and width of the curve.</param>
        /// <param name="path">A <see cref="WebAlvetor.ImageGlue8.GraphicsPath"/> that represents the path to draw.</param>
        public void DrawPath(Pen pen, GraphicsPath path)
        {
            // The path is checked explicitly here, unlike FillPath, so a null path gives
            // ArgumentNullException.
            if (pen == null || path == null)
            {
                throw new ArgumentNullException();
            }
            NativeGraphics.DrawPath(ref pen._pen, ref path._path);
        }

        /// <summary>
        /// Draws the specified text at the specified location using the specified <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see>, <see cref="WebAlvetor.ImageGlue8.Font">Font</see>, and <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see>.
        /// </summary>
        /// <param name="text">The string to draw.</param>
        /// <param name="font">The <see cref="WebAlvetor.ImageGlue8.Font">Font</see> used to draw the text.</param>
        /// <param name="brush">The <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> used to draw the text.</param>
        /// <param name="rect">A <see cref="WebAlvetor.ImageGlue8.RectangleF">RectangleF</see> structure that specifies the position of the text.</param>
        /// <param name="format">A <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> structure that specifies formatting attributes of the text.</param>
        public void DrawString(string text, Font font, Brush brush, RectangleF rect, StringFormat format)
        {
            // This overload passes no pen, using a null Nullable, and does not replace a null
            // format. A null format or font throws NullReferenceException when its field is read.
            RectF bounds = rect.ToRectV();
            NativeGraphics.DrawString(text, ref font._font, brush._root, default(Nullable<NativePen>), ref bounds, ref format._format);
        }

        /// <summary>
        /// Draws the specified text at the specified location using the specified <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see>, <see cref="WebAlvetor.ImageGlue8.Font">Font</see> and <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see>.
        /// </summary>
        /// <param name="text">The string to draw.</param>
        /// <param name="font">The <see cref="WebAlvetor.ImageGlue8.Font">Font</see> used to draw the text.</param>
        /// <param name="brush">The <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> used to draw the text.</param>
        /// <param name="pt">The point at which to draw the text.</param>
        /// <param name="format">A <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> structure that specifies formatting attributes of the text.</param>
        public void DrawString(string text, Font font, Brush brush, PointF pt, StringFormat format)
        {
            // The point is widened into a rectangle of SizeF.Infinite size so that the rectangle
            // overload does the drawing.
            DrawString(text, font, brush, new RectangleF(pt, SizeF.Infinite), format);
        }

        /// <summary>
        /// Draws the specified text at the specified location using the specified <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see>, <see cref="WebAlvetor.ImageGlue8.Font">Font</see>, and <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see>.
        /// </summary>
        /// <param name="text">The string to draw.</param>
        /// <param name="font">The <see cref="WebAlvetor.ImageGlue8.Font">Font</see> used to draw the text.</param>
        /// <param name="brush">The <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> used to draw the text.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="format">A <see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> structure that specifies formatting attributes of the text.</param>
        public void DrawString(string text, Font font, Brush brush, double x, double y, StringFormat format)
        {
            DrawString(text, font, brush, new PointF(x, y), format);
        }

        /// <summary>
        /// Draws the specified text at the specified location using the specified <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> and <see cref="WebAlvetor.ImageGlue8.Font">Font</see>.
        /// </summary>
        /// <param name="text">The string to draw.</param>
        /// <param name="font">The <see cref="WebAlvetor.ImageGlue8.Font">Font</see> used to draw the text.</param>
        /// <param name="brush">The <see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> used to draw the text.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>
        public void DrawString(string text, Font font, Brush brush, double x, double y)
        {
            // With no format given, a new default StringFormat is created for each call.
            DrawString(text, font, brush, new PointF(x, y), new StringFormat());
        }

        /// <summary>
        /// Draws the specified text, with a specific <see cref="WebAlvetor.ImageGlue8.Pen"/> and <see cref="WebAlvetor.ImageGlue8.StringFormat"/>.
        /// </summary>
        /// <param name="text">String that represents the string to draw.</param>
        /// <param name="font"><see cref="WebAlvetor.ImageGlue8.Font">Font</see> object that defines the text format of the string.</param>
        /// <param name="brush"><see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> object that determines the color and texture of the drawn text.</param>
        /// <param name="pen"><see cref="WebAlvetor.ImageGlue8.Pen">Pen</see> object that determines the color and texture of the drawn text.</param>
        /// <param name="rect"><see cref="WebAlvetor.ImageGlue8.RectangleF">RectangleF</see> structure that specifies the location of the drawn text.</param>
        /// <param name="format"><see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> object that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        public void DrawString(string text, Font font, Brush brush, Pen pen, RectangleF rect, StringFormat format)
        {
            // Outlining accepts only solid-colour pens, while a null pen means no outline. Because
            // this pen is non-null, the helper returns InvalidCastException.
            if (pen != null && pen.PenType != PenType.SolidColor)
            {
                throw NewPenException(pen, StringTable.Get(1402490022));
            }
            // Here a null format is replaced with a default one, so the pen overloads accept null
            // while the pen-less rectangle overload does not.
            if (format == null)
            {
                format = new StringFormat();
            }
            RectF bounds = rect.ToRectV();
            // Both brush and pen may be null. A null brush passes a null root and a null pen
            // passes an empty Nullable, so the context gets neither fill nor outline for the
            // missing one.
            NativeGraphics.DrawString(text, ref font._font, brush == null ? null : brush._root, pen == null ? default(Nullable<NativePen>) : pen._pen, ref bounds, ref format._format);
        }

        /// <summary>
        /// Draws the specified text, with a specific <see cref="WebAlvetor.ImageGlue8.Pen"/> and <see cref="WebAlvetor.ImageGlue8.StringFormat"/>.
        /// </summary>
        /// <param name="text">String that represents the string to draw.</param>
        /// <param name="font"><see cref="WebAlvetor.ImageGlue8.Font">Font</see> object that defines the text format of the string.</param>
        /// <param name="brush"><see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> object that determines the color and texture of the drawn text.</param>
        /// <param name="pen"><see cref="WebAlvetor.ImageGlue8.Pen">Pen</see> object that determines the color and texture of the drawn text.</param>
        /// <param name="pt"><see cref="WebAlvetor.ImageGlue8.PointF">PointF</see> object that specifies the upper-left corner of the drawn text.</param>
        /// <param name="format"><see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> object that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        public void DrawString(string text, Font font, Brush brush, Pen pen, PointF pt, StringFormat format)
        {
            // Widens the point to an infinite-size rectangle and reuses the pen overload,
            // including its pen check and default format.
            DrawString(text, font, brush, pen, new RectangleF(pt, SizeF.Infinite), format);
        }

        /// <summary>
        /// Draws the specified text, with a specific <see cref="WebAlvetor.ImageGlue8.Pen"/> and <see cref="WebAlvetor.ImageGlue8.StringFormat"/>.
        /// </summary>
        /// <param name="text">String that represents the string to draw.</param>
        /// <param name="font"><see cref="WebAlvetor.ImageGlue8.Font">Font</see> object that defines the text format of the string.</param>
        /// <param name="brush"><see cref="WebAlvetor.ImageGlue8.Brush">Brush</see> that determines the color and texture of the drawn text.</param>
        /// <param name="pen"><see cref="WebAlvetor.ImageGlue8.Pen">Pen</see> object that determines the color and texture of the drawn text.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="format"><see cref="WebAlvetor.ImageGlue8.StringFormat">StringFormat</see> object that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        public void DrawString(string text, Font font, Brush brush, Pen pen, double x, double y, StringFormat format)
        {
            DrawString(text, font, brush, pen, new RectangleF(new PointF(x, y), SizeF.Infinite), format);
        }

        /// <summary>
        /// Draws the specified text string along the specified path, using the specified pen, brush, and string format.
        /// </summary>
        /// <param name="text">String that represents the text string to draw.</param>
        /// <param name="font">Font object that defines the text format of the string.</param>
        /// <param name="brush">Brush object that determines the color and texture of the drawn text.</param>
        /// <param name="pen">Optional pen object that is used for text outlining.</param>
        /// <param name="path">GraphicsPath object that specifies the path along which the string is drawn.</param>
        /// <param name="format">StringFormat object that specifies formatting attributes, such as line spacing and text alignment, that are applied to the drawn text.</param>
        public void DrawString(string text, Font font, Brush brush, Pen pen, GraphicsPath path, StringFormat format)
        {
            // The same solid-colour pen rule as the rectangle overload, checked before the format
            // is defaulted.
            if (pen != null && pen.PenType != PenType.SolidColor)
            {
                throw NewPenException(pen, StringTable.Get(1402490022));
            }
            if (format == null)
            {
                format = new StringFormat();
            }
            // path._path is passed by value, not by ref, and a null path throws
            // NullReferenceException when the field is read.
            NativeGraphics.DrawStringOnPath(text, ref font._font, brush == null ? null : brush._root, pen == null ? default(Nullable<NativePen>) : pen._pen, path._path, ref format._format);
        }


        /// <summary>
        /// Takes an input string and returns the region covered by each character as measured in the provided format.
        /// </summary>
        /// <param name="text">Input string.</param>
        /// <param name="font">Font to measure text in.</param>
        /// <param name="rect">Bounding rectangle within which text should be measured.</param>
        /// <param name="format">StringFormat that can be used to adjust how text is measured.</param>
        /// <returns>Returns an array of Region elements.</returns>
        public Region[] MeasureCharacterRanges(string text, Font font, RectangleF rect, StringFormat format)
        {
            // The format is required here, unlike in the pen overloads of DrawString. The
            // parameter name comes from the string table.
            if (format == null)
            {
                throw new ArgumentNullException(StringTable.Get(1402490032));
            }
            List<Region> regions = new List<Region>();
            RectF bounds = rect.ToRectV();
            // The context returns one list of rectangles for each measured range. Each list
            // becomes one Region, so the output keeps the context's order and count.
            List<List<RectF>> rect_list = NativeGraphics.MeasureCharacterRanges(text, ref font._font, ref bounds, ref format._format);
            // An empty outer list gives an empty array, not null.
            foreach (List<RectF> rect_single in rect_list)
            {
                regions.Add(new Region(RegionConverter.ToRectangles(rect_single)));
            }
            return regions.ToArray();
        }

        /// <summary>
        /// Measures the size of the string using the provided font.
        /// </summary>
        /// <param name="text">Input string to measure.</param>
        /// <param name="font">Font to measure string in.</param>
        /// <returns>Returns a SizeF value indicating the dimensions of the measured text.</returns>
        public SizeF MeasureString(string text, Font font)
        {
            // With no format, a native layout struct is set to its defaults rather than creating a
            // StringFormat. It is a local because it is passed by ref.
            NativeStringLayout default_format;
            default_format = new NativeStringLayout();
            default_format.SetDefaults();
            return new SizeF(NativeGraphics.MeasureString(text, ref font._font, ref default_format));
        }

        /// <summary>
        /// Measures the size of the string using the provided font and format.
        /// </summary>
        /// <param name="text">Input string to measure.</param>
        /// <param name="font">Font to measure string in.</param>
        /// <param name="format">StringFormat that can be used to adjust how text is measured.</param>
        /// <returns>Returns a SizeF value indicating the dimensions of the measured text.</returns>
        public SizeF MeasureString(string text, Font font, StringFormat format)
        {
            // The format's inner layout is read by ref, so a null format throws
            // NullReferenceException.
            return new SizeF(NativeGraphics.MeasureString(text, ref font._font, ref format._format));
        }

        /// <summary>
        /// Draws an image at the specified location.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="pt">The point at which to draw the image.</param>
        /// <remarks>This functions always uses the image's physical dimensions and document resolution.</remarks>
        public void DrawImageUnscaled(Image image, PointF pt)
        {
            // The physical size is treated as points: the conversion below starts from
            // NativeUnit.Point.
            SizeF dim = image.PhysicalDimension;
            // Converts points into the current page unit. The unit and resolution arguments are
            // the same values that PageUnit, DpiX and DpiY read, so this follows those properties.
            double w = (double)ImageScaling.ConvertUnits(NativeUnit.Point, NativeGraphics.GetStrokePaint(), NativeGraphics.GetLineWidth(), dim.Width);
            double h = (double)ImageScaling.ConvertUnits(NativeUnit.Point, NativeGraphics.GetStrokePaint(), NativeGraphics.GetMiterLimit(), dim.Height);
            // The converted size goes to the rectangle overload, which maps the image through
            // three corner points.
            DrawImage(image, new RectangleF(pt.X, pt.Y, w, h));
        }

        /// <summary>
        /// Draws an image at the specified location.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
        /// <remarks>This functions always uses the image's physical dimensions and document resolution.</remarks>
        public void DrawImageUnscaled(Image image, double x, double y)
        {
            DrawImageUnscaled(image, new PointF(x, y));
        }

        /// <summary>
        /// Draws the specified image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
        /// <param name="width">The width of the drawn image.</param>
        /// <param name="height">The height of the drawn image.</param>
        public void DrawImage(Image image, double x, double y, double width, double height)
        {
            // image._image is read before any check, so a null image throws NullReferenceException
            // here. The check below catches only a missing native handle.
            ImageHandle2 image2 = image._image;
            if (image2 == null)
            {
                // The image is not null at this point, so the helper returns InvalidCastException.
                throw NewImageException(image, StringTable.Get(1402988800));
            }
            // Pixel size becomes points at 72 per inch: 300 px at 150 dpi gives 300 * 72 / 150 =
            // 144. With a resolution of zero, the double division gives infinity.
            double physical_width = (double)image2.Width * (72d / (double)image2.ResolutionX);
            double physical_height = (double)image2.Height * (72d / (double)image2.ResolutionY);
            // NaN marks a dimension as unspecified. When both are NaN, the natural size is used in
            // page units. When only one is NaN, it is derived from the other so the aspect ratio
            // is kept.
            if (double.IsNaN(width))
            {
                if (double.IsNaN(height))
                {
                    // The same point-to-page-unit conversion as DrawImageUnscaled, applied to the
                    // physical size computed above.
                    width = (double)ImageScaling.ConvertUnits(NativeUnit.Point, NativeGraphics.GetStrokePaint(), NativeGraphics.GetLineWidth(), physical_width);
                    height = (double)ImageScaling.ConvertUnits(NativeUnit.Point, NativeGraphics.GetStrokePaint(), NativeGraphics.GetMiterLimit(), physical_height);
                }
                else
                {
                    // Keeps the aspect ratio: with a physical size of 144 x 96 and a height of 48,
                    // the width is 48 * 144 / 96 = 72.
                    width = height * physical_width / physical_height;
                }
            }
            else if (double.IsNaN(height))
            {
                // Keeps the aspect ratio: with a physical size of 144 x 96 and a width of 72, the
                // height is 72 * 96 / 144 = 48.
                height = width * physical_height / physical_width;
            }

            // Width and height are now real numbers unless the physical size itself gave NaN or
            // infinity. Both are passed on as given.
            DrawImage(image, new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// Draws the specified image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        public void DrawImage(Image image, Point[] pts)
        {
            // pts.Length is read first, so a null array throws NullReferenceException. Each Point
            // converts implicitly to PointF.
            PointF[] newpts = new PointF[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                newpts[i] = pts[i];
            }
            DrawImage(image, newpts);
        }

        /// <summary>
        /// Draws the specified image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="rect">The region into which to draw the image.</param>
        public void DrawImage(Image image, RectangleF rect)
        {
            // Three points are passed: upper-left, upper-right and lower-left. The fourth corner
            // is implied by them, so the overload below can take any parallelogram.
            PointF[] points = new PointF[3];
            points[0] = new PointF(rect.Left, rect.Top);
            points[1] = new PointF(rect.Right, rect.Top);
            points[2] = new PointF(rect.Left, rect.Bottom);
            DrawImage(image, points);
        }

        /// <summary>
        /// Draws the specified image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        public void DrawImage(Image image, PointF[] pts)
        {
            // A null image throws NullReferenceException with a table message, not
            // ArgumentNullException.
            if (image == null)
            {
                throw new NullReferenceException(StringTable.Get(1402988800));
            }
            // Only Bitmap images can be drawn. Any other Image subtype gets InvalidCastException
            // through the helper.
            Bitmap bitmap = image as Bitmap;
            if (bitmap == null)
            {
                throw NewImageException(image, StringTable.Get(1402988800));
            }
            global::Matrix m = default(global::Matrix);
            // InitMatrix is given the unit rectangle and the destination points and fills m. It
            // reports failure by returning an exception instead of throwing, so the result must be
            // checked.
            var ex = Matrix.InitMatrix(new RectF(0d, 0d, 1d, 1d), pts, StringTable.Get(1402489995), ref m);
            if (ex != null)
            {
                // Thrown before anything is drawn, so an invalid set of points leaves the surface
                // unchanged.
                throw ex;
            }
            // The pixel source is passed as a delegate, so GetXImage runs only when the context
            // invokes it. The bitmap's unique ID is passed with it.
            NativeGraphics.RenderText(bitmap.GetUniqueID(), () => bitmap.GetXImage(), ref m);
        }
    }
}
