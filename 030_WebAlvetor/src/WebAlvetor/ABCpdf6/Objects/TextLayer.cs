using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
  /// <summary>
  /// A multistyled text object appearing on a page.
  /// </summary>
  [Description("A multistyled text object appearing on a page.")]
  [Category("Component")]
  internal class TextLayer : Layer
  {
    internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects) { }
    /// <summary>
    /// The number of characters appearing on the page.
    /// </summary>
    [Description("The number of characters appearing on the page.")]
    [Category("Settings")]
    public int Characters
    {
      get
      {
        // Each read queries the native object, so the count reflects the current layout rather
        // than a cached value.
        int characters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
        GC.KeepAlive(this);
        return characters;
      }
    }
    /// <summary>
    /// The number of lines appearing on the page.
    /// </summary>
    [Description("The number of lines appearing on the page.")]
    [Category("Settings")]
    public int Lines
    {
      get
      {
        int lines = mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0);
        GC.KeepAlive(this);
        return lines;
      }
    }
    /// <summary>
    /// Whether the text had to be truncated.
    /// </summary>
    [Description("Whether the text had to be truncated.")]
    [Category("Settings")]
    public bool Truncated
    {
      get
      {
        // The native value is an integer flag, and any nonzero value means truncated.
        int truncated = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
        GC.KeepAlive(this);
        return (truncated != 0);
      }
    }
    /// <summary>
    /// The previous text object in the text chain.
    /// </summary>
    [Description("The previous text object in the text chain.")]
    [Category("Settings")]
    public TextLayer Previous
    {
      get
      {
        // A layer with no object collection cannot resolve its chain link.
        if (mObjects == null)
          return null;
        int previous = mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0);
        GC.KeepAlive(this);
        // The result is null when the referenced object is not a TextLayer.
        return (mObjects[previous] as TextLayer);
      }
    }
    /// <summary>
    /// The position at which the text ends.
    /// </summary>
    [Description("Whether the text had to be truncated.")]
    [Category("Settings")]
    public XPoint EndPos
    {
      get
      {
        string endPos = mIndirectObject.get_PropString(ObjectMethod.EndPos, 0);
        GC.KeepAlive(this);
        // The native property returns the position as a string, which is parsed into the point.
        return new XPoint(endPos);
      }
    }
    internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
    {
      // Each ID is resolved against the given collection as a TextLayer.
      return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
    }
  }
}
