/*
 * Prepares per-item drawing state for a resolved item. The constructor records the item, a base
 * matrix and a style id; Prepare then runs a native content-to-raster job, combines the caller's,
 * base and metrics transforms, maps the job's box to device bounds, and widens them by the stroke
 * width when a stroke box exists. It builds a draw context shifted to the bounds' origin and
 * resolves fill and stroke as either solid colors or pattern paints. The getters return those
 * results and hold default values until Prepare has run.
 */
using System;

  internal sealed partial class ElementRenderer<TBuilder, TValue> : RendererBase where TBuilder : Codecs.Builder<TBuilder, TValue>, new()
  {
    private ResolvedItem<TBuilder, TValue> source;
    private Matrix2 baseMatrix;
    private Matrix2 secondMatrix;
    /// <summary>
    /// Set from job.IsShared() during Prepare.
    /// </summary>
    private bool reversed;
    private Codecs.CodecItem<TBuilder, TValue> drawContext;
    private BoundingBox2 bounds;
    private Matrix2 workingMatrix;
    private ColorValue2? fillColor;
    private IDrawSession fillPaint;
    private ColorValue2? strokeColor;
    private IDrawSession strokePaint;
    private ProjectionParameters shadowStyle;
    /// <summary>
    /// Average of the absolute mapped stroke width along x and y, computed in Prepare.
    /// </summary>
    private double halfExtent;
    private double lineWidth;
    private uint styleId;
    private CallbackHelpers callbacks;

    public ElementRenderer(ResolvedItem<TBuilder, TValue> item, Matrix2 matrix, Matrix2 second, uint id, CallbackHelpers helpers)
    {
      this.source = item;
      this.baseMatrix = matrix;
      this.secondMatrix = second;
      this.styleId = id;
      this.SetStyleId(this.styleId);
      this.callbacks = helpers;
    }

    public double GetHalfExtent() => this.halfExtent;

    /// <summary>
    /// A stroke counts as present when either a solid color or a pattern paint was set; HasFill
    /// follows the same rule.
    /// </summary>
    public bool HasStroke() => this.strokeColor.HasValue || this.strokePaint != null;

    public bool HasFill() => this.fillColor.HasValue || this.fillPaint != null;

    public string FormatEmptyLabel(int x, int y) => StringTable.Get(1990318415);

    /// <summary>
    /// Scales the bounds' width by x and height by y and joins the two formatted numbers with a
    /// StringTable separator; a 200-by-100 bounds with x=1 and y=2 gives the formatted 200, the
    /// separator, then the formatted 200.
    /// </summary>
    public string FormatCoordinates(int x, int y) => NumberText.FormatNumber(this.bounds.Width * (double) x) + StringTable.Get(1990522412) + NumberText.FormatNumber(this.bounds.Height * (double) y);

    /// <summary>
    /// Returns string.Empty when the native job has no context, and null otherwise: both when the
    /// hit test says Outside, which leaves fill and stroke unset, and after a full preparation.
    /// </summary>
    public string Prepare(
      NativeInvoker2 invoker,
      Matrix2 matrix,
      in FieldSpec.FieldValue field,
      CallbackHelpers.GlyphFactory factory)
    {
      RenderJob job = invoker.InvokeNative(new NativeInvoker2.InvokeArgs(NativeInvoker2.Source.Content, NativeInvoker2.Destination.Raster, 0));
      if (job.GetContext() == default)
        return string.Empty;
      // A null matrix means the base matrix alone; otherwise a non-identity base is multiplied
      // into a clone, so Multiply works on the clone and not on the caller's instance.
      if (matrix == null)
        matrix = this.baseMatrix;
      else if (!this.baseMatrix.IsIdentity())
      {
        matrix = matrix.Clone();
        matrix.Multiply(this.baseMatrix);
      }
      this.workingMatrix = matrix;
      // With a non-empty metrics source, its transform is applied to a clone; otherwise the matrix
      // is still cloned when it is the base-matrix instance itself, so workingMatrix never refers
      // to the same object as baseMatrix.
      if (invoker.GetMetrics() != null && !invoker.GetMetrics().GetSource().IsEmpty())
      {
        this.workingMatrix = this.workingMatrix.Clone();
        this.workingMatrix.Multiply(invoker.GetMetrics().GetSource().Transform, (IDisposable) invoker.GetMetrics().GetSource());
      }
      else if ((object) this.workingMatrix == (object) this.baseMatrix)
        this.workingMatrix = this.workingMatrix.Clone();
      this.reversed = job.IsShared();
      double num1 = 0.0;
      double num2 = 0.0;
      double num3 = 0.0;
      double num4 = 0.0;
      // The job's box rectangle is read into four locals and mapped through the working matrix
      // into bounds.
      job.GetDisposable().GetBox().GetRect(ref num1, ref num2, ref num3, ref num4);
      this.workingMatrix.TransformBounds(num1, num2, num3, num4, out this.bounds.X, out this.bounds.Y, out this.bounds.Width, out this.bounds.Height);
      // With a stroke box, the bounds grow by the metrics width on every side: a width of 2 turns
      // X=10, Width=50 into X=8, Width=54.
      if (invoker.GetSecondaryBox() != null)
      {
        double num5 = invoker.GetMetrics().GetWidth();
        this.bounds.X -= num5;
        this.bounds.Y -= num5;
        this.bounds.Width += 2.0 * num5;
        this.bounds.Height += 2.0 * num5;
      }
      if (this.source.GetItemList() != null)
      {
        TValue value = this.source.GetItemList().Resolve(matrix);
        TBuilder builder = new TBuilder();
        Codecs.CodecItem<TBuilder, TValue> item = new Codecs.CodecItem<TBuilder, TValue>(job, this.workingMatrix);
        HitTestResult result = builder.HitTest(value, item.GetArea());
        // Outside stops before any fill or stroke is resolved; Inside skips clipping, and any
        // other result clips the builder to the value first. Both of those paths then translate
        // the draw context by the negated bounds origin.
        if (result == HitTestResult.Outside)
          return null;
        if (result == HitTestResult.Inside)
        {
          this.drawContext = new Codecs.CodecItem<TBuilder, TValue>(item, new Matrix2(1.0, 0.0, 0.0, 1.0, -this.bounds.X, -this.bounds.Y));
        }
        else
        {
          builder.Clip(item, value);
          this.drawContext = new Codecs.CodecItem<TBuilder, TValue>(item, new Matrix2(1.0, 0.0, 0.0, 1.0, -this.bounds.X, -this.bounds.Y));
        }
      }
      else
        this.drawContext = new Codecs.CodecItem<TBuilder, TValue>(job, this.workingMatrix, new Codecs.RenderingFactories.CoordinateMapper(this.MapPoint));
      if (invoker.GetPrimaryBox() != null)
      {
        if (invoker.GetPrimaryBox().GetFlag() == Appearance.AppearanceFlag.Pattern)
          this.fillPaint = this.CreatePaint(invoker.GetPrimaryBox().GetPattern(), in field, factory);
        else
          this.fillColor = new ColorValue2?(this.source.GetPrimaryType());
        this.lineWidth = invoker.GetZoomFactor();
      }
      if (invoker.GetSecondaryBox() != null)
      {
        if (invoker.GetSecondaryBox().GetFlag() == Appearance.AppearanceFlag.Pattern)
          this.strokePaint = this.CreatePaint(invoker.GetSecondaryBox().GetPattern(), in field, factory);
        else
          this.strokeColor = new ColorValue2?(this.source.GetOtherType());
        this.lineWidth = invoker.GetZoomFactor();
        this.shadowStyle = invoker.GetMetrics();
        BoundingBox2 extent = default;
        // The stroke width is mapped as a width-by-width box; mapped sizes of 3 and 5 give a
        // halfExtent of 4.
        this.workingMatrix.TransformBounds(0.0, 0.0, this.shadowStyle.GetWidth(), this.shadowStyle.GetWidth(), out extent.X, out extent.Y, out extent.Width, out extent.Height);
        this.halfExtent = (Math.Abs(extent.Width) + Math.Abs(extent.Height)) / 2.0;
      }
      return null;
    }

    /// <summary>
    /// Applies the matrix, then subtracts the bounds origin, the same shift the item-list draw
    /// contexts get from their translation matrix.
    /// </summary>
    private Point2D MapPoint(Point2D point, Matrix2 matrix)
    {
      double x;
      double y;
      matrix.TransformPoint(point.X, point.Y, out x, out y);
      x -= this.bounds.X;
      y -= this.bounds.Y;
      return new Point2D(x, y);
    }

    public override string ToString() => this.GetDescription();

    public ResolvedItem<TBuilder, TValue> GetSource() => this.source;

    public bool GetReversed() => this.reversed;

    public Codecs.CodecItem<TBuilder, TValue> GetDrawContext() => this.drawContext;

    public BoundingBox2 GetBounds() => this.bounds;

    public Matrix2 GetWorkingMatrix() => this.workingMatrix;

    public ColorValue2? GetFillColor() => this.fillColor;

    public IDrawSession GetFillPaint() => this.fillPaint;

    public ColorValue2? GetStrokeColor() => this.strokeColor;

    public IDrawSession GetStrokePaint() => this.strokePaint;

    public ProjectionParameters GetShadowStyle() => this.shadowStyle;

    public double GetLineWidth() => this.lineWidth;

    public uint GetStyleId() => this.styleId;
  }
