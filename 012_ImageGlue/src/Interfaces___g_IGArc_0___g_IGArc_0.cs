/// <summary>
/// Declares small contracts used around page layout and resources: a disposable resource opener,
/// page elements with an extent, a style and visibility, a measure source with a ratio, a list that
/// carries a value factory, a pattern resource provider, a page size with a rotation, indexed item
/// access, token matching against text and font style flags, and a control-point source over
/// value-type points.
/// </summary>
internal interface IResourceProvider : System.IDisposable
{
    ResourceHandle OpenResource(string name, ResourceOptions options);
}
internal interface IPageElement : IContentElement, IBoundsProvider
{
    double GetExtent();
    BoxStyle GetStyle();
    bool IsVisible();
}
internal interface IMeasureSource : IUnitProvider, IRenderContext, IWrapper
{
    double GetRatio();
}
internal interface IFactoryList<TItem, TValue> : System.Collections.Generic.IList<TItem>, System.Collections.Generic.ICollection<TItem>, System.Collections.Generic.IEnumerable<TItem>, System.Collections.IEnumerable
{
    System.Func<TValue> GetFactory();
    void SetFactory(System.Func<TValue> factory);
}
internal interface IPatternProvider
{
    PatternResource GetResource();
}
internal interface IPageSize : IBoundsProvider
{
    double GetPageWidth();
    double GetPageHeight();
    int GetRotation();
}
internal interface IItemAccessor<T>
{
    ItemProxy GetItem(System.Collections.Generic.IList<T> items, int index);
}
internal interface ITokenMatcher<T>
{
    string GetText();
    bool IsMatch(FontStyleFlags flags);
    bool TryGetValue([System.Runtime.InteropServices.In] ref T value);
    string GetNameAt(int index);
    bool MatchText(string text);
    bool MatchSource(StringSource source);
    int IndexOfItem(FontStyleFlags flags);
    int LastIndexOfItem(FontStyleFlags flags);
    int CountItems(FontStyleFlags flags);
    int FindFirstItem(FontStyleFlags flags);
}
internal interface IControlPointSource<TPoint, TInfo> : IGenericLink<TPoint, TInfo>, IValueHolder<TPoint> where TPoint : struct where TInfo : struct
{
    /// <summary>
    /// The index is a ushort, so control point info can only be addressed from 0 to 65535.
    /// </summary>
    ControlPointInfo GetControlPointInfo(ushort index);
    TPoint ControlPoint { get; set; }
}
