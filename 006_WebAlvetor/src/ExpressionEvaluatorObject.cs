/*
 * Holds three helpers. ViewportTransform tests whether a point lies inside a chain of nested clip
 * paths, caching a combined bounding rectangle and a lazily built ScopedLock at each level.
 * ComObjectWrapper drives a COM object through late-bound reflection and wraps returned COM values
 * so calls can be chained and collections enumerated by 1-based index. ObjectIndexMap keeps
 * IndexEntry records keyed by LookupKey or ObjectCloner, plus font size and encoding tables for
 * one document. A child ViewportTransform reads its parent's Path through the parent's clip and
 * bounds, so every level needs its Path set before HitTest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class ViewportTransform
{
  public ViewportTransform Parent;
  public PathDataReader Path;
  private ScopedLock _clip;
  private bool _boundsComputed;
  private RectangleD? _bounds;

  public ViewportTransform(ViewportTransform parent)
  {
    Parent = parent;
  }

  public bool HitTest(Point2D point)
  {
    // The point is scaled by 100 before any test, so (1.5, 2) is checked as (150, 200).
    point.X *= 100d;
    point.Y *= 100d;
    if (GetClipBounds().HasValue)
    {
      RectangleD rect = GetClipBounds().Value;
      double scale = RuntimeSettings.GetScale();
      // With known bounds the clip path is not consulted: a rectangle whose width or height
      // magnitude is below the runtime scale rejects every point, otherwise containment in the
      // rectangle decides.
      return Math.Abs(rect.Width) >= scale && Math.Abs(rect.Height) >= scale && rect.ContainsPoint(point);
    }
    // Without bounds the test falls to the ScopedLock chain built by GetClip.
    return GetClip() == null || GetClip().TryAcquire(point);
  }

  private ScopedLock GetClip()
  {
    if (_clip == null)
    {
      // Built once and chained to the parent's clip, so the first call on a deep child also builds
      // every ancestor's clip.
      _clip = new ScopedLock(Parent == null ? null : Parent.GetClip());
      _clip.SetValue(Path.GetPath());
    }
    return _clip;
  }

  private RectangleD? GetClipBounds()
  {
    // Nothing is cached while the path is null, so the check repeats on later calls until a path
    // appears.
    if (!_boundsComputed && Path.GetPath() != null)
    {
      if (Parent == null)
      {
        _bounds = Path.GetBounds();
      }
      else if (Parent.GetClipBounds().HasValue)
      {
        if (Path.GetBounds().HasValue)
        {
          RectangleD bounds = Parent.GetClipBounds().Value;
          RectangleD own = Path.GetBounds().Value;
          // The parent's combined bounds are narrowed by this level's own, so each level caches
          // the intersection over itself and all its ancestors.
          bounds.IntersectWith(in own);
          _bounds = bounds;
        }
      }
      _boundsComputed = true;
    }
    return _bounds;
  }
}

internal sealed class ComObjectWrapper : IDisposable
{
  private object _comObject;

  /// <summary>
  /// Resolves the ProgID, creates an instance and requires it to be a COM object, throwing
  /// IGException with a separate message for each failed step.
  /// </summary>
  public ComObjectWrapper(string progId)
  {
    Type type = NativeInterop.GetTypeFromProgId(progId);
    if (type == null)
    {
      throw IGException.Create(ManifestStrings.ResolveString(-42300752) + progId + ManifestStrings.ResolveString(-42046708));
    }
    object instance = Activator.CreateInstance(type);
    if (instance == null)
    {
      throw IGException.Create(ManifestStrings.ResolveString(-42300782) + progId + ManifestStrings.ResolveString(-42046708));
    }
    if (!Marshal.IsComObject(instance))
    {
      throw IGException.Create(ManifestStrings.ResolveString(-42300687) + progId + ManifestStrings.ResolveString(-42300709));
    }
    _comObject = instance;
  }

  private ComObjectWrapper(object comObject)
  {
    _comObject = comObject;
  }

  public object GetComObject()
  {
    return _comObject;
  }

  public int GetCount()
  {
    return (int)GetProperty(ManifestStrings.ResolveString(-42020554));
  }

  /// <summary>
  /// After disposal the field is null, so any later property or method call through this wrapper
  /// fails on the null reference; a second Dispose does nothing.
  /// </summary>
  public void Dispose()
  {
    if (_comObject != null)
    {
      NativeInterop.ReleaseComObject(_comObject);
      _comObject = null;
    }
  }

  /// <summary>
  /// Returns null for null or non-COM values, so results of GetChild, GetItem, ItemAt and
  /// InvokeMethodWrapped need a null check.
  /// </summary>
  public static ComObjectWrapper Wrap(object value)
  {
    if (value == null || !Marshal.IsComObject(value))
    {
      return null;
    }
    return new ComObjectWrapper(value);
  }

  public void SetProperty(string name, bool value)
  {
    SetProperty(name, value ? Office.MsoTrue : Office.MsoFalse);
  }

  public void SetProperty(string name, object value)
  {
    _comObject.GetType().InvokeMember(name, BindingFlags.SetProperty, null, _comObject, new object[]{value}, null);
  }

  public ComObjectWrapper GetChild(string name)
  {
    return Wrap(GetProperty(name));
  }

  public ComObjectWrapper GetChild(string name, int index)
  {
    return Wrap(GetProperty(name, index));
  }

  public ComObjectWrapper GetChild(string name, object[] args)
  {
    return Wrap(GetProperty(name, args));
  }

  public object GetProperty(string name)
  {
    return GetProperty(name, null);
  }

  public object GetProperty(string name, int index)
  {
    return GetProperty(name, new object[]{index});
  }

  public object GetProperty(string name, object[] args)
  {
    Type type = _comObject.GetType();
    // A reflected property is tried first; when the runtime type has none of that name, the member
    // is read late-bound through InvokeMember.
    PropertyInfo property = type.GetProperty(name);
    if (property != null)
    {
      return property.GetValue(_comObject, args);
    }
    return type.InvokeMember(name, BindingFlags.GetProperty, null, _comObject, args, null);
  }

  /// <summary>
  /// GetItem and ItemAt use the same member name, but GetItem reads it as an indexed property while
  /// ItemAt calls it as a method.
  /// </summary>
  public ComObjectWrapper GetItem(int index)
  {
    return GetChild(ManifestStrings.ResolveString(-42300633), index);
  }

  public ComObjectWrapper ItemAt(int index)
  {
    return InvokeMethodWrapped(ManifestStrings.ResolveString(-42300633), new object[]{index});
  }

  public IEnumerable<ComObjectWrapper> EnumerateItems()
  {
    int count = GetCount();
    // Indices run from 1 to count, and the count is read again on reaching the last index: with 3
    // items that grow to 5 during the loop, items 4 and 5 are also yielded. A yielded item is null
    // when the call returns no COM object.
    for (int index = 1; index <= count; index++)
    {
      yield return ItemAt(index);
      if (index >= count)
      {
        count = GetCount();
      }
    }
  }

  public ComObjectWrapper InvokeMethodWrapped(string name, object[] args)
  {
    return Wrap(InvokeMethod(name, args));
  }

  public object InvokeMethod(string name)
  {
    return InvokeMethod(name, null);
  }

  public object InvokeMethod(string name, object[] args)
  {
    try
    {
      return _comObject.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, _comObject, args, null);
    }
    catch (TargetInvocationException err)
    {
      // Only TargetInvocationException is converted; the message carries the member name and the
      // inner exception's message, or the outer one's when there is no inner exception.
      throw IGException.Create(ManifestStrings.ResolveString(-42300622) + name + ManifestStrings.ResolveString(-42300654) + (err.InnerException ?? err).Message, err);
    }
  }
}

internal sealed partial class ObjectIndexMap
{
  public readonly Document2 Document;

  /// <summary>
  /// Both size maps are left null by the constructors; only FontEncodings and the two entry maps
  /// start out created.
  /// </summary>
  public SortedDictionary<PageRenderer2.FontSizeKey, int> PrimarySizes;
  public SortedDictionary<PageRenderer2.FontSizeKey, int> SecondarySizes;
  public Dictionary<FontHandle, PageRenderer2.FontEncodingInfo> FontEncodings = new();
  private Dictionary<LookupKey, IndexEntry> _keyEntries = new();
  private Dictionary<ObjectCloner, IndexEntry> _objectEntries = new();

  private ObjectIndexMap()
  { }

  public ObjectIndexMap(Document2 model)
  {
    Document = model;
  }

  /// <summary>
  /// An existing entry comes back unchanged, so num_times_str_used only seeds UseCount when a new
  /// entry is created.
  /// </summary>
  public IndexEntry GetOrAddEntry(LookupKey atom, int num_times_str_used)
  {
    IndexEntry rv = null;
    _keyEntries.TryGetValue(atom, out rv);
    if (rv == null)
    {
      rv = new IndexEntry(num_times_str_used);
      _keyEntries[atom] = rv;
    }
    return rv;
  }
  public IndexEntry GetOrAddEntry(ObjectCloner atom, int num_times_str_used)
  {
    IndexEntry rv = null;
    _objectEntries.TryGetValue(atom, out rv);
    if (rv == null)
    {
      rv = new IndexEntry(num_times_str_used);
      _objectEntries[atom] = rv;
    }
    return rv;
  }
  public IndexEntry FindEntry(LookupKey atom)
  {
    _keyEntries.TryGetValue(atom, out var rv);
    return rv;
  }
  public IndexEntry FindEntry(ObjectCloner atom)
  {
    _objectEntries.TryGetValue(atom, out var rv);
    return rv;
  }
  /// <summary>
  /// Strips the index from both string maps of every LookupKey entry; entries stored under
  /// ObjectCloner keys are left untouched.
  /// </summary>
  public void RemoveKey(int index)
  {
    foreach (var tmp in _keyEntries.Values)
    {
      tmp.PrimaryStrings.Remove(index);
      tmp.SecondaryStrings.Remove(index);
    }
  }

  internal sealed partial class IndexEntry
  {
    public int UseCount;
    public Dictionary<int, string> PrimaryStrings = new();
    public Dictionary<int, string> SecondaryStrings = new();
    public IndexEntry(int num)
    {
      UseCount = num;
    }
  }
}
