/*
 * Creates a page area in a Document3 from a rectangle and later turns that page into a form
 * XObject. The constructor gets an index from the document by passing a string built from the
 * rectangle. It stores that index here and in document.anrm, and passes the rectangle to anru.
 * BuildImage reads the page at that index, copies its content data and media box into a new
 * FormXObject, and copies one entry from the page's atom to the form's before calling qkj.
 */
using System.Security.Cryptography;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class ShapeAppearance
{
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private Document3 document;
  private int index;
  private ShapeAppearance()
  {
  }

  public ShapeAppearance(Document3 a) : this(a, a.anrv)
  {
  }

  /// <summary>
  /// Width and height become a rectangle that starts at the origin.
  /// </summary>
  public ShapeAppearance(Document3 a, double b, double e) : this(a, Rectangle2.vlw(0, 0, b, e))
  {
  }

  public ShapeAppearance(Document3 a, Rectangle2 b)
  {
    document = a;
    SetIndex(document.__n371444ea244a82b1ad2c9efe(StringTable.adwg(1990440387) + b.vme().ukh() + StringTable.adwg(1990440419)));
    document.anrm = GetIndex();
    document.anru.__n8c8d4b069fad1034a95bc1d2(b);
  }

  public int GetIndex()
  {
    return index;
  }

  private void SetIndex(int a)
  {
    index = a;
  }

  public FormXObject BuildImage()
  {
    var a = document.ansl[GetIndex()] as Page2;
    byte[] b = a.GetContentData();
    var g = new FormXObject(document.ansl);
    g.__n431e962aca91ade8a5db3538(b);
    g.BoundingBox = a.MediaBox;
    Atom e = Atom.albi(a.amuj, StringTable.adwg(1990524530));
    Atom.albk(g.amuj, StringTable.adwg(1990524530), e.albn());
    g.qkj();
    return g;
  }
}
