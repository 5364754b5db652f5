/*
 * A Layer that reads sizing attributes and writes its children into the resulting box. Load reads
 * the attributes against the context's default width and height, sets the context viewport if none
 * exists, reads the children, and pops the scope that ReadScope pushed. Write fills a missing
 * width or height from the parent ContextHolder and paints an optional rectangle. Before the first
 * eligible child it appends the box rectangle, calls Save and applies the viewBox fit transform,
 * then resets the matrix after the children.
 */
using WebAlvetor.IG.Atoms;
internal sealed class ViewportElement :
  Layer
{
  AttributeReader2 scope;
  CssLength width;
  CssLength height;
  XRect2 viewBox;
  ColorParser fillColor;
  ViewBoxTransformer fitTransformer = new ViewBoxTransformer();
  /// <summary>
  /// A value of -1 means unset; Write applies a line width only when the value is at least 0.
  /// </summary>
  double strokeWidth = -1d;
  public ViewportElement(
    ElementNode2 a) :
    base(a, new Layer.LayerOptions())
  {
    Load();
  }
  public ViewportElement(
    XmlSceneLoader a) :
    base(a, new Layer.LayerOptions())
  {
    Load();
  }
  public CssLength GetWidthLength(
    ) {
    return width;
  }
  public CssLength GetHeightLength(
    ) {
    return height;
  }
  public XRect2 GetViewBox(
    ) {
    return viewBox;
  }
  /// <summary>
  /// a and b are the reference width and height. Horizontal values are converted with ToPoints(a)
  /// and vertical values with ToPoints(b).
  /// </summary>
  void ReadAttributes(
    double a,
    double b) {
    ExportSettings2 c = GetContext().GetSettings();
    var d = Reader.GetAttribute(ManifestStrings.ResolveString(-42218290));
    if (d != null) {
      fitTransformer.SelectFitMode(d);
    }
    var e = Reader.GetAttribute(ManifestStrings.ResolveString(-42042339));
    if (e != null) {
      width = CssLength.Parse(e, c);
    }
    var f = Reader.GetAttribute(ManifestStrings.ResolveString(-42042263));
    if (f != null) {
      height = CssLength.Parse(f, c);
    }
    var g = false;
    var h = Reader.GetAttribute(ManifestStrings.ResolveString(-42218284));
    if ((h != null)) {
      var i = ValueParser.ParseMeasurements(h, c);
      viewBox = new XRect2();
      // Only exactly four measurements are accepted; any other count falls back to the box built
      // from width and height.
      if ((i.Length == 4)) {
        viewBox.SetBounds(i[0].ToPoints(a), i[1].ToPoints(b), i[2].ToPoints(a), i[3].ToPoints(b));
        g = true;
      }
    }
    // Both branches assign viewBox, so it is never null after this method. For example, with
    // a=800, b=600 and no width, height or box attributes, the bounds are 0, 0, 800, 600.
    if (!((g))) {
      viewBox = new XRect2();
      viewBox.SetBounds(0d, 0d, ((e != null) ? width.ToPoints(a) : a), ((f != null) ? height.ToPoints(b) : b));
    }
    var j = Reader.GetAttribute(ManifestStrings.ResolveString(-42218202));
    if ((j != null)) {
      fillColor = new ColorParser(this, null, j, ManifestStrings.ResolveString(-42218202));
    }
    var k = Reader.GetAttribute(ManifestStrings.ResolveString(-42218230));
    if ((k != null)) {
      strokeWidth = ValueParser.ParsePercent(k);
    }
  }
  public override void Load() {
    scope = Context.GetLoadContext().ReadScope(Reader);
    var a = Context.GetSettings().GetContext().Width;
    var b = Context.GetSettings().GetContext().Height;
    ReadAttributes(a, b);
    // When settings are active, no viewport exists yet, and neither width nor height was given,
    // the viewport is taken from the viewBox through its string form.
    if (((Context.GetViewport() == null) && Context.GetSettings().IsActive() && ((width == null) && (height == null)) && ((GetViewBox() != null)))) {
      Context.SetViewport(new XRect2(GetViewBox().ToString()));
    }
    // Otherwise each viewport side is the length converted against the matching viewBox side, or
    // the context default when the length is absent.
    if ((Context.GetViewport() == null)) {
      Context.GetSettings().GetContext();
      var c = new XRect2();
      c.Width = ((GetWidthLength() == null) ? a : GetWidthLength().ToPoints(((GetViewBox() != null) ? GetViewBox().Width : a)));
      c.Height = ((GetHeightLength() == null) ? b : GetHeightLength().ToPoints(((GetViewBox() != null) ? GetViewBox().Height : b)));
      Context.SetViewport(c);
    }
    Context.ReadChildren(ManifestStrings.ResolveString(-42218218), this, Children);
    // Balances the ReadScope call at the start of Load.
    Context.GetLoadContext().PopScope();
  }
  protected override void OnAdvance(
    SessionState a,
    ElementNode2.PendingState b) {
    // Apply and Reset bracket the base advance, so the scope is in effect only during that call.
    if ((scope != null)) {
      a.Apply(scope);
    }
    OnAdvance(a, b, false);
    if ((scope != null)) {
      a.Reset();
    }
  }
  public override void SetPending(
    ElementNode2.PendingState a) {
    SetPending(a, false);
  }
  public sealed override void Write(
    ContentWriter a,
    ContextHolder b,
    ScopeStack e) {
    if (((e != null) && (scope != null))) {
      e.PushScope(scope);
    }
    var f = ((e == null) ? null : AdvanceState(e));
    // The parent size is stored into the field, so later writes reuse it even if the parent size
    // has changed.
    if ((width == null)) {
      width = new CssLength(b.Store.Width);
    }
    if ((height == null)) {
      height = new CssLength(b.Store.Height);
    }
    var g = new ContextHolder();
    g.Store.Width = width.ToPoints(((viewBox != null) ? viewBox.Width : b.Store.Width));
    g.Store.Height = height.ToPoints(((viewBox != null) ? viewBox.Height : b.Store.Height));
    // Concatenate, colour, optional line width, rectangle, FillAndStroke, then ResetMatrix, all in
    // that order.
    if ((fillColor != null)) {
      a.Concatenate();
      a.SetStrokeColor(fillColor.GetComponents());
      if ((strokeWidth >= 0d)) {
        a.UseLineWidth(strokeWidth);
      }
      a.AppendRectangle(0d, 0d, g.Store.Width, g.Store.Height);
      a.FillAndStroke();
      a.ResetMatrix();
    }
    var h = false;
    for (var i = 0; (i < Children.Count); i++) {
      ElementNode2 j = Children[i];
      // A child is written if it is not a StyledElementBase, if it is enabled, or if the settings
      // are enabled.
      if (((!(j is StyledElementBase) || j.IsEnabled() || Context.GetSettings().IsEnabled()))) {
        // The setup runs once and lazily, so when no child qualifies, no rectangle, transform or
        // ResetMatrix is emitted.
        if (!(h)) {
          h = true;
          a.Concatenate();
          a.AppendRectangle(0d, 0d, g.Store.Width, g.Store.Height);
          a.Save();
          if ((viewBox != null)) {
            var k = fitTransformer.ComputeTransform(g.Store, viewBox);
            a.AppendMatrix(k);
          }
          // Only a root element, one with no Parent, sets the miter limit.
          if ((Parent == null)) {
            a.SetMiterLimit(4d);
          }
        }
        j.Write(a, g, e);
      }
    }
    if ((h)) {
      a.ResetMatrix();
    }
    // The state captured by AdvanceState before the children is restored once they have been
    // written.
    if ((f != null)) {
      SetPending(f);
    }
    if (((e != null) && (scope != null))) {
      e.PopScope();
    }
  }
}
