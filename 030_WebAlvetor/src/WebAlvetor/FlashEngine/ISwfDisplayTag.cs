/*
 * Contract for a display list tag: its SwfTagType, a StaticallyModifiable flag, cloning, bounds
 * and hit testing, each done against an SwfContext.
 */
#region Using Directives

using WebAlvetor.FlashEngine.Execution;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  /// <summary>
  /// A display list tag
  /// </summary>
  internal interface ISwfDisplayTag
  {
#region Interface

#region Properties

    SwfTagType TagType
    {
      get;
    }

    bool StaticallyModifiable
    {
      get;
    }
#endregion Properties

#region Methods

    ISwfDisplayTag Clone();

    /// <summary>
    /// Bounds are taken under the given MatrixD; the HitTest overloads test a point or a rectangle.
    /// </summary>
    RectD GetBounds(SwfContext context, MatrixD matrix);
    bool HitTest(SwfContext context, double x, double y);
    bool HitTest(SwfContext context, RectD rect);
#endregion Methods

#endregion Interface
  }
}
