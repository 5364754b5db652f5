/*
 * Declares the interfaces and delegates that tie together document sources, render state, streams,
 * drawable surfaces, wrappers and invocation hooks. IDocumentSource, IRenderState, IStreamHost and
 * IInvocationHook extend IDisposable, so whoever holds one is expected to call Dispose when
 * finished. IWrapper extends IUnitProvider, and IWrapperWithTarget and IWrapperSource build on
 * IWrapper. IDrawableSurface and IViewportSource share the same three base interfaces, so either
 * can be passed wherever IDrawable, IContentElement or IBoundsProvider is expected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Collections;

internal interface IDocumentSource : IDisposable
{
    string GetName();

    string GetFilePath();

    bool HasContent();
};

/// <summary>
/// The class constraints make TFirst, TSecond and TEdge reference types. TPoint must be a
/// non-nullable value type, so StartPoint gives each caller its own copy.
/// </summary>
internal interface IEdgeGraph<TFirst, TSecond, TEdge, TPoint>
    where TFirst : class
    where TSecond : class
    where TEdge : class
    where TPoint : struct
{
    StyleMap<TFirst, TSecond> Style
    {
        get;
    }

    TPoint StartPoint
    {
        get;
    }

    TPoint GetStartPointValue();

    ControlPointInfo FindEdge(ushort index);

    ControlPointInfo FindEdgeByIndex(ushort index);

    List<TEdge> Edges
    {
        get;
    }
};

internal interface IRenderState : IDisposable
{
    RenderSurface GetSurface();

    PdfName GetResourceName();

    double GetMinX();

    double GetMinY();

    double GetMaxX();

    double GetMaxY();

    double GetWidth();

    double GetHeight();

    double GetUserUnit();

    BoundsRect GetGraphicsState();

    TransformMatrix GetCurrentMatrix();

    void SetCurrentMatrix(TransformMatrix matrix);

    int IndexOfResource(PdfName resource);

    void InsertResource(PdfName resource, int index);

    void SetResourceIndex(PdfName resource, int index);
};

/// <summary>
/// Every method takes the target by ref, so an implementation changes the caller's variable itself,
/// which matters when T is a struct. The Try forms also return a bool, and TryUpdate can alter the
/// caller's RefUpdate as well.
/// </summary>
internal interface IRefMutator<T>
{
    void Apply(ref T target, Point2D point);

    void ApplyReverse(ref T target, Point2D point);

    bool TryApply(ref T target, Point2D point);

    bool TryApplyReverse(ref T target, Point2D point);

    bool TryUpdate(ref T target, ref RefUpdate update);

    bool TryUpdateReverse(ref T target, ref RefUpdate update);
};

/// <summary>
/// GetPosition and GetLength return int, so a position or length beyond int.MaxValue
/// (2,147,483,647) cannot be reported through this interface.
/// </summary>
internal interface IStreamHost : IDisposable
{
    StreamWriter CreateWriter();

    StreamReader CreateReader();

    StreamReader CreateBufferedReader();

    int GetPosition();

    bool IsOpen();

    IntPtr GetHandle();

    int GetLength();

    void Seek();

    void Truncate();

    void Flush();
};

internal interface IDrawableSurface : IDrawable, IContentElement, IBoundsProvider
{
    bool IsVisibleSurface();

    BoxStyle GetBrush();

    double GetOpacity();

    bool IsClipped();
};

/// <summary>
/// Extending IComparer&lt;T&gt; lets an implementation be passed to List&lt;T&gt;.Sort or
/// Array.Sort. Those call only Compare, so CompareKeys, CompareOrder and GetKeyAt are reached only
/// through this interface.
/// </summary>
internal interface ISortKeyComparer<T> : IComparer<T>
{
    int CompareKeys(T first, T second);

    int CompareOrder(T first, T second);

    T GetKeyAt(T item, int index);
};

internal interface IFlagHolder
{
    bool GetIsVisible();

    void SetIsVisible(bool value);

    bool GetIsLocked();

    void SetIsLocked(bool value);

    bool GetIsSelected();

    void SetIsSelected(bool value);
};

/// <summary>
/// The context is passed by ref, so a handler can change it for its caller while returning the
/// transformed matrix.
/// </summary>
internal delegate AffineMatrix TransformHandler(AffineMatrix matrix, ref TransformContext context);

internal interface IReadyState
{
    bool IsReady();
};

internal interface IWrapper : IUnitProvider
{
    IUnitProvider GetInner();

    ushort GetCode();
};

internal interface IGeckoWorker
{
    Version GetVersion(WebAlvetor.IG.Internal.Gecko.GeckoWorker.BaseOptions options);

    void AddImageFromUrl(string url, double width, double height, WebAlvetor.IG.Internal.Gecko.GeckoWorker.AddImageUrlOptions options, ImageUrlCallback callback);
};

internal interface IInvocationHook : IDisposable
{
    void Reset();

    /// <summary>
    /// Because status is an out parameter, every implementation must assign it before returning
    /// normally.
    /// </summary>
    object Invoke(IMethodCallback callback, object target, object state, MethodBase method, object[] arguments, object[] results, out int status);

    /// <summary>
    /// Nullable int, so null is a distinct answer from a depth of 0.
    /// </summary>
    int? GetDepth();

    void SetDepth(int? depth);
};

/// <summary>
/// Listing IUnitProvider next to IWrapper adds no members, since IWrapper already extends it.
/// </summary>
internal interface IWrapperWithTarget : IWrapper, IUnitProvider
{
    BoxStyle GetTarget();
};

internal interface IFlushable
{
    void Flush();
};

internal interface IMethodCallback
{
    void OnMethodCall(MethodBase method, object[] arguments);
};

internal interface IWrapperSource : IWrapper, IUnitProvider
{
    PrimarySource GetPrimary();

    SecondarySource GetSecondary();
};

[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void HtmlRenderCallback(string name, object value);

internal delegate bool IntPtrPredicate(IntPtr handle);

internal interface IViewportSource : IDrawable, IContentElement, IBoundsProvider
{
    Viewport GetViewport();

    BoxStyle GetBrush();

    double GetScale();

    BoxStyle GetBorderStyle();

    double GetZoom();
};

internal interface IItemResolver<T>
{
    ResolvedItem GetItem(IList<T> items, int index);
};

internal interface IContextSource : IScaleSource, IContextHolder
{
    RenderContext GetContext();

    float GetScale();

    IWrapper GetWrapper();
};

/// <summary>
/// TryToChar reports through its bool result whether a character could be produced, and its out
/// result must be set on every normal return.
/// </summary>
internal interface ICharConverter<T>
{
    T FromChar(char value);

    bool IsValid(T value);

    bool TryToChar(T value, out char result);
};
