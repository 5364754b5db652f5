/*
 * Reads an image's placement, size, source and opacity from its attributes and draws the image
 * onto the current page. The constructor runs Load, which parses measurements with the context's
 * export settings and folds any opacity into the pending style's fill opacity. Write resolves the
 * source either as inline base64 data or as a file path, then sets the host's drawing rectangle
 * and renders the fill. When that succeeds, it adds and places the image, then restores the
 * rectangle and the pending state.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ImageSourcePlugin : StyledElementBase {

    private CssLength width,height;
    private string source;
    private CssLength left = new CssLength(0.0d);
    private CssLength top = new CssLength(0.0d);

    public ImageSourcePlugin(ElementNode2 a):base(a,new StyledElementBase.StyleData()) {
      TagName = ManifestStrings.ResolveString(-42050199);
      Load();
    }

    public override void Load() {
      base.Load();
      ExportSettings2 a=GetContext().GetSettings();
      left=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42041456)),a);
      top=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42041368)),a);
      width=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42042339)),a);
      height=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42042263)),a);
      source=Reader.GetAttribute(ManifestStrings.ResolveString(-42217696));
      string b=Reader.GetAttribute(ManifestStrings.ResolveString(-42242600));
      // A missing attribute gives -1, which skips the opacity step. With an existing fill opacity
      // of 0.5 and a parsed value of 0.4, the result is 0.2. A negative existing value is replaced
      // outright.
      double c=(b==null)?-1:ValueParser.ParsePercent(b);
      if (c>=0) {
        StyledElementBase.StyleData style=(StyledElementBase.StyleData)(object)Pending;
        if (style.FillOpacity>=0)
          style.FillOpacity*=c;
        else
          style.FillOpacity=c;
      }
    }

    public sealed override void Write(ContentWriter a,ContextHolder b,ScopeStack e) {
      if (source==null) return;
      ManagedImage image=null;
      // For inline data, the index moves seven characters past the start of the found marker
      // before decoding. If the marker is absent, the image stays null and nothing is drawn.
      // Malformed base64 makes FromBase64String throw FormatException out of Write.
      if (source.StartsWith(ManifestStrings.ResolveString(-42027663), StringComparison.Ordinal)) {
        int start=source.IndexOf(ManifestStrings.ResolveString(-42217537), StringComparison.Ordinal);
        if (start!=-1) {
          start+=7;
          byte[] data=System.Convert.FromBase64String(source.Substring(start));
          image=new ManagedImage();
          image.LoadBytes(data);
        }
      }
      else {
        image=new ManagedImage();
        if (ValueParser.IsExistingFile(source))
          image.LoadFile(source);
        else {
          System.IO.FileInfo f=new System.IO.FileInfo(Context.GetSourcePath());
          string g=f.DirectoryName+ManifestStrings.ResolveString(-42292584)+source;
          if (ValueParser.IsExistingFile(g))
            image.LoadFile(g);
        }
      }
      if (image!=null && image.FrameCount>0) {
        ElementNode2.PendingState pending=(e==null)?null:AdvanceState(e);
        Document2 k=a.GetHost();
        a.Concatenate();
        Bounds=new XRect2();
        // The host rectangle's text is saved here and restored after drawing, so later elements
        // see the rectangle unchanged.
        string m=k.DrawRectangle.Text;
        k.DrawRectangle.Left=left.ToPoints(b.Store.Width);
        // Top is measured down from the page height: a top of 72 points on a 792-point page gives
        // 720.
        k.DrawRectangle.Top=k.PageSize.Height-top.ToPoints(b.Store.Height);
        k.DrawRectangle.PinnedCorner=XRect2.RectCorner.TopLeft;
        k.DrawRectangle.Width=width.ToPoints(b.Store.Width);
        k.DrawRectangle.Height=height.ToPoints(b.Store.Height);
        Bounds.Text=k.DrawRectangle.Text;
        // The image is added and placed only when Render applied something. The matrix 1,0,0,-1
        // flips the y-axis and offsets by the store's left and height. ResetMatrix runs in either
        // case.
        if (Render(a,StyleApplyFlags.Fill,StyleApplyFlags.None)!=StyleApplyFlags.None) {
          a.AppendMatrix(1,0,0,-1,b.Store.Left,b.Store.Height);
          int n=a.GetHost().AddImage(image);
          string content=k.GetInfo(n, ManifestStrings.ResolveString(-42029047));
          a.AppendContent(content);
          k.SetInfo(a.GetHost().CurrentPage, ManifestStrings.ResolveString(-42217736), n);
        }
        a.ResetMatrix();
        k.DrawRectangle.Text=m;
        if (pending!=null)
          SetPending(pending);
      }
    }

}
