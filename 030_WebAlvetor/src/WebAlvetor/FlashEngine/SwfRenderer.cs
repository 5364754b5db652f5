/*
 * Provides the shared base for turning SWF display lists into drawing output, plus generic
 * geometry helpers that group shape paths into filled regions. RenderList walks a display list,
 * swapping in the current movie and its per-movie draw caches while it runs, and hands each
 * placement tag to the overridable DrawCharacter. For shapes, RegionList pairs every path with
 * each of its non-null fill styles, sorts those entries by style and chains them into closed
 * figures, one FillRegion per style run. DrawItemList then interleaves those regions with DrawPath
 * items so each region comes out just before the first path it contains. FillRegion and
 * MemoryFillRegion emit geometry through IFigureBuilder, the latter by replaying calls it recorded
 * earlier.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Debug = System.Diagnostics.Debug;

namespace WebAlvetor.FlashEngine {
internal abstract class SwfRenderer {

  /// <summary>
  /// Renderer-wide color transform, applied after the per-call transform in TransformColor and
  /// combined with it in the two GetEffective methods; nothing here assigns it.
  /// </summary>
  protected ISwfColorTransform _colorTransform;
  protected Color? _defaultBackgroundColor;
  /// <summary>
  /// Per-movie draw caches, looked up by movie in RenderList; nothing here adds entries.
  /// </summary>
  protected KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> _drawCacheList;
  protected KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> _morphDrawCacheList;
  protected SwfMovie _movie;
  /// <summary>
  /// Caches of the movie currently being rendered; null when that movie has no entry in the
  /// matching cache list.
  /// </summary>
  protected SortedDictionary<ushort, List<DrawItem>> _drawCache, _morphDrawCache;

  public SwfRenderer() {
    _drawCacheList = new KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>>();
    _morphDrawCacheList = new KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>>();
  }

  public Color? DefaultBackgroundColor {
    get { return _defaultBackgroundColor; }
    set { _defaultBackgroundColor = value; }
  }

  /// <summary>
  /// Forwards the container's own movie and display list to the subclass's Render.
  /// </summary>
  public void Render(SwfDisplayContainerObject obj) {
    Render(obj.Movie, obj.DisplayList);
  }

  public abstract void Render(SwfMovie movie, SwfDisplayList list);

  protected void RenderList(SwfDisplayContainerObject obj) {
    RenderList(obj.Movie, obj.DisplayList);
  }

  /// <summary>
  /// Draws every tag of a display list against the given movie, temporarily making that movie and
  /// its caches current so nested containers from another movie resolve their own cache entries.
  /// </summary>
  protected virtual void RenderList(SwfMovie movie, SwfDisplayList list) {
    // The previous state is saved so a nested call for a different movie can hand it back to the
    // caller unchanged.
    SwfMovie oldMovie = _movie;
    SortedDictionary<ushort, List<DrawItem>> oldDrawCache = _drawCache;
    SortedDictionary<ushort, List<DrawItem>> oldMorphDrawCache = _morphDrawCache;
    try {
      // The lookup only happens when the movie actually changes; for the same movie the current
      // caches stay as they are.
      if (movie != oldMovie) {
        _movie = movie;
        int index = _drawCacheList.IndexOfKey(movie);
        _drawCache = (index < 0 ? null : _drawCacheList.Values[index]);
        index = _morphDrawCacheList.IndexOfKey(movie);
        _morphDrawCache = (index < 0 ? null : _morphDrawCacheList.Values[index]);
      }

      // Plain placement tags go straight to DrawCharacter; multi-object tags are expanded below,
      // and other tag kinds are ignored.
      foreach (ISwfDisplayTag displayTag in list.DisplayTags) {
        SwfPlaceObjectBaseTag tag = displayTag as SwfPlaceObjectBaseTag;
        if (tag != null)
          DrawCharacter(tag);
        else {
          SwfDisplayList.PlaceMultiObjectTag tagMulti = displayTag as SwfDisplayList.PlaceMultiObjectTag;
          if (tagMulti != null) {
            List<SwfPlaceObjectTag> tagList = tagMulti.PlaceObjectList;
            // The list is drawn from its last element to its first, and TopPlaceObject2 is drawn
            // after all of them.
            for (int i = tagList.Count; i > 0;) {
              i--;
              DrawCharacter(tagList[i]);
            }

            if (tagMulti.TopPlaceObject2 != null)
              DrawCharacter(tagMulti.TopPlaceObject2);
          }
        }
      }
    }
    finally {
      // Restoring inside finally means an exception from DrawCharacter still leaves the caller's
      // movie and caches in place; when the movie was unchanged there is nothing to restore.
      if (movie != oldMovie) {
        _movie = oldMovie;
        _drawCache = oldDrawCache;
        _morphDrawCache = oldMorphDrawCache;
      }
    }
  }

  /// <summary>
  /// Does nothing by default; subclasses override it to draw a placed character.
  /// </summary>
  protected virtual void DrawCharacter(SwfPlaceObjectBaseTag tag) {}

  /// <summary>
  /// Decompresses into a buffer of the expected size and keeps it on the ZlibData, dropping the
  /// compressed bytes so they are no longer held.
  /// </summary>
  protected byte[] DecompressAndDiscardCompressed(ref ZlibData zlibData, int length) {
    int uncompressedLength = length;
    byte[] imageData = zlibData.Decompress(ref uncompressedLength);
    if (uncompressedLength != length) {
      // On a length mismatch the caller's reference is set to null as well, so the caller loses
      // the ZlibData and gets null back.
      zlibData = null;
      return null;
    }

    zlibData.DecompressedData = imageData;
    zlibData.CompressedData = null;
    return imageData;
  }

  /// <summary>
  /// With both transforms present the per-call transform is applied first and the renderer-wide one
  /// second; with neither, the color is returned as is.
  /// </summary>
  protected Color TransformColor(ISwfColorTransform colorTransform, Color color) {
    if (_colorTransform == null && colorTransform == null) {
      return color;
    }
    else if (_colorTransform == null) {
      return colorTransform.Transform(color);
    }
    else if (colorTransform == null) {
      return _colorTransform.Transform(color);
    }
    else {
      return _colorTransform.Transform(colorTransform.Transform(color));
    }
  }

  /// <summary>
  /// Always returns a ColorMatrixD, even when neither transform is set.
  /// </summary>
  protected ColorMatrixD GetEffectiveColorTransform(ISwfColorTransform colorTransform) {
    if (_colorTransform != null && colorTransform != null) {
      ColorTransformD colorTransformD = ColorTransformD.Combine(_colorTransform, colorTransform);
      // The combined transform is reused directly when it already is a ColorMatrixD and wrapped
      // otherwise.
      return colorTransformD as ColorMatrixD ?? new ColorMatrixD(colorTransformD);
    }
    else if (_colorTransform != null) {
      return new ColorMatrixD(_colorTransform);
    }
    else if (colorTransform != null) {
      return new ColorMatrixD(colorTransform);
    }
    else {
      return new ColorMatrixD();
    }
  }

  /// <summary>
  /// Returns null whenever there is nothing to apply, so callers can skip color work entirely.
  /// </summary>
  protected ISwfColorTransform GetNullableEffectiveColorTransform(ISwfColorTransform colorTransform) {
    if (_colorTransform != null && colorTransform != null) {
      colorTransform = ColorTransformD.Combine(_colorTransform, colorTransform);
    }
    else if (_colorTransform != null) {
      colorTransform = _colorTransform;
    }
    else if (colorTransform == null) {
      return null;
    }

    // An identity result, whether combined or single, is also reported as null.
    if (!colorTransform.IsIdentity) {
      return colorTransform;
    }

    return null;
  }

  // Rendering output structs
  // These pack two levels of DrawItems: One item contains the region while the embedded item is a polygon with fill/line/etc. style

  // Draw item representing a fill region (all paths sharing one style)
  public sealed class FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : DrawItem, IFillRegion<PointT, PointFT>
    where FillStyleT: class, ISwfMorphFillStyle
    where LineStyleT: class
    where EdgeT: class, ISwfMorphEdge<PointT>
    where PointT: struct
    where PointFT: struct {

    /// <summary>
    /// The fill style shared by every path in this region.
    /// </summary>
    private FillStyleT _style;
    /// <summary>
    /// Paths in chaining order, each with the direction in which it is traversed for this fill.
    /// </summary>
    private List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> _pathList;

    public FillRegion(FillStyleT style) {
      _style = style;
      _pathList = new List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>>();
    }

    public FillStyleT Style { get { return _style; } }

    ISwfMorphFillStyle IFillRegion<PointT, PointFT>.Style { get { return _style; } }

    public List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> Paths { get { return _pathList; } }

    public void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder) {
      BuildFigures(_pathList, figureBuilder);
    }

    /// <summary>
    /// Emits the paths as figures: a new figure starts at the first path and whenever a path does
    /// not begin where the previous one ended, so chained paths form one outline.
    /// </summary>
    public static void BuildFigures(List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> pathList, IFigureBuilder<PointT, PointFT> figureBuilder) {

      // Points are compared for equality only, so PointT needs an equality comparer; without one
      // the call fails before emitting anything.
      var pointEqualityComparer = StaticEqualityComparer<PointT>.Default;
      if (pointEqualityComparer == null)
        throw new NotSupportedException("Performing ordered comparisons on " + typeof(PointT).FullName + " values requires either implementing IEquatable<" + typeof(PointT).Name + "> or wrapping your implementations of IComparable<" + typeof(PointT).Name + ">/IComparable into StaticEqualityComparer<" + typeof(PointT).Name + "> instances.");

      PointT prevPoint = default(PointT);
      bool figureStart = true;

      foreach(var dirPath in pathList) {
        var path = dirPath.Path;

        if(dirPath.Direction == PathDirection.Forward) {
          if(figureStart) {
            figureStart = false;
            figureBuilder.StartFigure(path.StartPoint);

          } else if(!pointEqualityComparer.Equals(path.StartPoint, prevPoint)) {
            figureBuilder.StartFigure(path.StartPoint);
          }

          prevPoint = path.StartPoint;

          foreach(var edge in path.Edges) {
            if(edge.Straight) {
              figureBuilder.AddLine(prevPoint, edge.EndPoint);

            } else {
              // Every non-straight edge must implement ISwfMorphCurve, otherwise the cast throws.
              ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)edge;
              // The control point is asked for with the curve's start point, the end of the
              // preceding edge.
              figureBuilder.AddBezier(prevPoint, curve.GetControlPoint(prevPoint), curve.EndPoint);
            }

            prevPoint = edge.EndPoint;
          }

        } else {
          // A backward path starts its figure at the underlying path's end point and walks its
          // edges in reverse.
          if(figureStart) {
            figureStart = false;
            figureBuilder.StartFigure(path.EndPoint);

          } else if(!pointEqualityComparer.Equals(path.EndPoint, prevPoint)) {
            figureBuilder.StartFigure(path.EndPoint);
          }

          // Each step emits the later edge reversed: from its own end point back to the end point
          // of the edge before it. Example: edges A(p0 to p1) and B(p1 to p2) give p2 to p1 here,
          // then p1 to p0 after the loop.
          EdgeT endEdge, prevEdge = default(EdgeT);
          for(int e = path.Edges.Count; e > 0;) {
            endEdge = path.Edges[--e];

            if(prevEdge != null) {
              if(prevEdge.Straight) {
                figureBuilder.AddLine(prevEdge.EndPoint, endEdge.EndPoint);

              } else {
                ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)prevEdge;
                // endEdge.EndPoint is the original start point of the curve being reversed, which
                // is what GetControlPoint expects.
                figureBuilder.AddBezier(curve.EndPoint, curve.GetControlPoint(endEdge.EndPoint), endEdge.EndPoint);
              }
            }

            prevEdge = endEdge;
          }

          // Close the outline of this path (using all available edge data)
          prevPoint = path.StartPoint;
          // After the loop prevEdge is the first edge, whose original start is the path's start
          // point; prevPoint now holds the end of the reversed path for the next path's join
          // check.
          if(prevEdge != null) {
            if(prevEdge.Straight) {
              figureBuilder.AddLine(prevEdge.EndPoint, prevPoint);

            } else {
              ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)prevEdge;
              figureBuilder.AddBezier(curve.EndPoint, curve.GetControlPoint(prevPoint), prevPoint);
            }
          }
        }
      }
    }
  }


  // Interface and helper structs to output path geometry as figures

  public interface IFigureBuilder<PointT, PointFT>
    where PointT: struct
    where PointFT: struct {

    /// <summary>
    /// Starts a new figure at the given point; the name of the parameter notwithstanding, it is the
    /// figure's first point.
    /// </summary>
    void StartFigure(PointT endPoint);
    void AddLine(PointT startPoint, PointT endPoint);
    /// <summary>
    /// The control point uses the fractional point type while the end points use PointT.
    /// </summary>
    void AddBezier(PointT startPoint, PointFT controlPoint, PointT endPoint);
  }

  /// <summary>
  /// Common view of a region, whether it builds figures from live paths or replays recorded ones.
  /// </summary>
  public interface IFillRegion<PointT, PointFT>
    where PointT: struct
    where PointFT: struct {

    ISwfMorphFillStyle Style { get; }
    void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder);
  }


  /// <summary>
  /// Records IFigureBuilder calls so a region's geometry can be built once, for example by passing
  /// it to FillRegion.BuildFigures, and replayed later to any other builder.
  /// </summary>
  public sealed class MemoryFillRegion<PointT, PointFT> : DrawItem, IFigureBuilder<PointT, PointFT>, IFillRegion<PointT, PointFT>
    where PointT: struct
    where PointFT: struct {

    /// <summary>
    /// Recorded entries keep only their end point; the start of each segment is the end of the
    /// entry before it.
    /// </summary>
    private abstract class Edge {
      public PointT EndPoint;
    }

    private sealed class StartEdge: Edge {}
    private sealed class Curve: Edge {
      public PointFT ControlPoint;
    }
    private sealed class Line: Edge {}
    private ISwfMorphFillStyle _style;
    private List<Edge> _edgeList;

    public MemoryFillRegion(ISwfMorphFillStyle style) {
      _style = style;
      _edgeList = new List<Edge>();
    }

    public ISwfMorphFillStyle Style { get { return _style; } }

    public void StartFigure(PointT endPoint) {
      var edge = new StartEdge();
      edge.EndPoint = endPoint;
      _edgeList.Add(edge);
    }

    /// <summary>
    /// The start point is not stored; replay rebuilds it from the previous entry's end point.
    /// </summary>
    public void AddLine(PointT startPoint, PointT endPoint) {
      var edge = new Line();
      edge.EndPoint = endPoint;
      _edgeList.Add(edge);
    }

    public void AddBezier(PointT startPoint, PointFT controlPoint, PointT endPoint) {
      var edge = new Curve();
      edge.EndPoint = endPoint;
      edge.ControlPoint = controlPoint;
      _edgeList.Add(edge);
    }

    /// <summary>
    /// Trims the list's spare capacity once recording is finished; more calls can still be added
    /// afterwards.
    /// </summary>
    public void Close() {
      _edgeList.TrimExcess();
    }

    /// <summary>
    /// Replays the recorded calls in order; an empty recording emits nothing.
    /// </summary>
    public void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder) {
      if(_edgeList.Count > 0) {
        // The first recorded call must have been StartFigure, otherwise this cast throws.
        PointT prevPoint = ((StartEdge)_edgeList[0]).EndPoint;
        figureBuilder.StartFigure(prevPoint);

        for(int i = 1; i < _edgeList.Count; i++) {
          Edge edge = _edgeList[i];

          Curve curve = edge as Curve;
          if(curve != null) {
            figureBuilder.AddBezier(prevPoint, curve.ControlPoint, curve.EndPoint);
          } else {
            if(edge is Line) {
              figureBuilder.AddLine(prevPoint, edge.EndPoint);
            } else {
              // StartEdge
              figureBuilder.StartFigure(edge.EndPoint);
            }
          }

          // Every kind of entry, including a new figure start, becomes the start point for the
          // next segment.
          prevPoint = edge.EndPoint;
        }
      }
    }
  }


  // Enumerates draw items in drawing order: each filled path is preceded by the fill regions containing it
  public sealed class DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>: IEnumerable<DrawItem>
    where PathT: class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
    where FillStyleT: class, ISwfMorphFillStyle
    where LineStyleT: class
    where EdgeT: class, ISwfMorphEdge<PointT>
    where PointT: struct
    where PointFT: struct {

    /// <summary>
    /// Builds all fill regions for the path list up front in its constructor via RegionList.
    /// </summary>
    private RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT> _regionList;

    public DrawItemList(List<PathT> pathList, RegionOrientation orientation) {
      _regionList = new RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(pathList, orientation);
    }


    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    /// <summary>
    /// Yields every path as a DrawPath in list order, and before each filled path yields every
    /// not-yet-yielded region that contains it, so each region appears once.
    /// </summary>
    public IEnumerator<DrawItem> GetEnumerator() {
      List<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>> pendingRegions = null;

      foreach(PathT path in _regionList.Paths) {
        // Paths without any fill style cannot belong to a region, so only a DrawPath is yielded
        // for them.
        if(path.Style.FillStyle0 != null || path.Style.FillStyle1 != null) {
          // The regions are enumerated only once, at the first filled path; regions not containing
          // it are kept in pendingRegions for later paths.
          if(pendingRegions == null) {
            pendingRegions = new List<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>>();

            foreach(var region in _regionList) {
              bool containsPath = false;
              foreach(var dirPath in region.Paths) {
                // Membership is decided by reference identity of the underlying path, not by
                // equality.
                if((object)dirPath.Path == (object)path) {
                  containsPath = true;
                  yield return region;
                  break;
                }
              }

              // Keep regions not yet drawn for the following paths
              if(!containsPath)
                pendingRegions.Add(region);
            }

          } else {
            // After RemoveAt the next region slides into index r, so r only advances when nothing
            // was removed.
            for(int r = 0; r < pendingRegions.Count;) {
              var region = pendingRegions[r];
              bool containsPath = false;
              foreach(var dirPath in region.Paths) {
                if((object)dirPath.Path == (object)path) {
                  containsPath = true;
                  yield return region;
                  pendingRegions.RemoveAt(r);
                  break;
                }
              }

              if(!containsPath)
                r++;
            }
          }
        }

        // Yielded after its regions, so each path comes after the fills that contain it.
        yield return new DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>(path);
      }
    }
  }


  /// <summary>
  /// Draw item for a single path, yielded by DrawItemList in path order.
  /// </summary>
  public sealed class DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>: DrawItem
    where PathT: class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
    where FillStyleT: class, ISwfMorphFillStyle
    where LineStyleT: class
    where EdgeT: class, ISwfMorphEdge<PointT>
    where PointT: struct {

    private PathT _path;

    public DrawPath(PathT path) {
      _path = path;
    }

    public PathT Path { get { return _path; } }
  }


  /// <summary>
  /// Common base for everything DrawItemList yields; the protected constructor allows creation only
  /// through subclasses.
  /// </summary>
  public abstract class DrawItem {
    protected DrawItem() {}
  }


  /// <summary>
  /// Decides which of a path's two fill styles traverses it forward: Positive gives FillStyle1
  /// forward and FillStyle0 backward, Negative the reverse.
  /// </summary>
  public enum RegionOrientation: byte {
    Positive,
    Negative
  }

  public enum PathDirection: byte {
    Forward,
    Backward
  }

  /// <summary>
  /// A path paired with the direction in which a fill region walks it.
  /// </summary>
  public struct DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>
    where FillStyleT: class
    where LineStyleT: class
    where EdgeT: class
    where PointT: struct {

    public PathDirection Direction;
    public ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> Path;

    public DirectedPath(PathDirection dir, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> path) {
      Direction = dir;
      Path = path;
    }

    /// <summary>
    /// For a backward path the underlying end and start points swap roles.
    /// </summary>
    public PointT StartPoint { get { return (Direction == PathDirection.Backward) ? Path.EndPoint : Path.StartPoint; } }
    public PointT EndPoint { get { return (Direction == PathDirection.Backward) ? Path.StartPoint : Path.EndPoint; } }
  }


  // Helper that separates paths into subset of same-styled and correctly ordered DrawItem regions
  public sealed class RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>: IEnumerable<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>>
    where PathT: class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
    where FillStyleT: class, ISwfMorphFillStyle
    where LineStyleT: class
    where EdgeT: class, ISwfMorphEdge<PointT>
    where PointT: struct
    where PointFT: struct {

    /// <summary>
    /// One entry per path and non-null fill style: a path with both styles yields two entries with
    /// opposite directions.
    /// </summary>
    private struct StylePath {
      public FillStyleT Style;
      /// <summary>
      /// Index of the style in order of first appearance, used as the sort key.
      /// </summary>
      public int StyleId;
      public DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT> DirectedPath;
      public StylePath(FillStyleT style, int styleId, DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT> dirPath) {
        Style = style;
        StyleId = styleId;
        DirectedPath = dirPath;
      }
      public StylePath(FillStyleT style, int styleId, PathDirection dir, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> path) {
        Style = style;
        StyleId = styleId;
        DirectedPath.Direction = dir;
        DirectedPath.Path = path;
      }
    }

    /// <summary>
    /// The caller's list, kept as given and returned by Paths.
    /// </summary>
    private List<PathT> _pathList;
    /// <summary>
    /// All style entries, grouped by StyleId once Initialize has run.
    /// </summary>
    private List<StylePath> _sortedStylePathList;

    public RegionList(List<PathT> pathList, RegionOrientation orientation) {
      _pathList = pathList;
      Initialize(orientation);
    }


    public List<PathT> Paths { get { return _pathList; } }


    private void Initialize(RegionOrientation orientation) {
      // Capacity is roughly twice the path count, capped at 1024 but never below the count: 300
      // paths give 600, 800 give 1024, 2000 give 2000.
      _sortedStylePathList = new List<StylePath>(Math.Max(_pathList.Count, Math.Min((1<<10), 2 * _pathList.Count)));

      List<FillStyleT> titleList = new List<FillStyleT>(Math.Min((1<<8), 2 * _pathList.Count));

      foreach(var path in _pathList) {
        if(path.Style.FillStyle0 != null) {
          // Looks the style up with the list's default equality; a match reuses its id, otherwise
          // the next id is assigned.
          int id = titleList.LastIndexOf(path.Style.FillStyle0);
          if(id < 0) {
            id = titleList.Count;
            titleList.Add(path.Style.FillStyle0);
          }

          _sortedStylePathList.Add(new StylePath(path.Style.FillStyle0, id, (orientation == RegionOrientation.Positive) ? PathDirection.Backward : PathDirection.Forward, path));
        }

        if(path.Style.FillStyle1 != null) {
          int id = titleList.LastIndexOf(path.Style.FillStyle1);
          if(id < 0) {
            id = titleList.Count;
            titleList.Add(path.Style.FillStyle1);
          }

          _sortedStylePathList.Add(new StylePath(path.Style.FillStyle1, id, (orientation == RegionOrientation.Positive) ? PathDirection.Forward : PathDirection.Backward, path));
        }
      }

      // Sorting by id groups entries of one style together; List.Sort is not stable, so the
      // relative order of entries with the same id is not kept.
      _sortedStylePathList.Sort(
        delegate(StylePath v0, StylePath v1) { return (v0.StyleId == v1.StyleId) ? 0 : ((v0.StyleId < v1.StyleId) ? -1 : 1); }
      );
    }


    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    /// <summary>
    /// Chains entries of one style into closed figures and yields one FillRegion per style run;
    /// figures that cannot be closed are dropped from their region.
    /// </summary>
    public IEnumerator<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>> GetEnumerator() {

      if(_sortedStylePathList.Count > 0) {
        var pointEqualityComparer = StaticEqualityComparer<PointT>.Default;
        if(pointEqualityComparer == null)
          throw new NotSupportedException("Performing ordered comparisons on " + typeof(PointT).FullName + " values requires either implementing IEquatable<" + typeof(PointT).Name + "> or wrapping your implementations of IComparable<" + typeof(PointT).Name + ">/IComparable into StaticEqualityComparer<" + typeof(PointT).Name + "> instances.");

        // Marks entries already placed in a region; dropped entries stay marked and so never join
        // any region.
        BitArray usedPathList = new BitArray(_sortedStylePathList.Count);
        int i = 0;
        StylePath stylePath = _sortedStylePathList[i];
        for(;;) {
          FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = new FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(stylePath.Style);
          List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> pathList = region.Paths;

          // iSkipped is the first unused entry passed over because it did not join the open
          // figure; iNextRegionStart is where an entry of another style was met.
          int iSkipped = -1;
          int iNextRegionStart = -1;

          // Index in pathList where the open figure begins, or -1 once that figure has closed.
          int figureStartPath = pathList.Count;
          PointT figureStartPoint = stylePath.DirectedPath.StartPoint;

          for(;;) {
            pathList.Add(stylePath.DirectedPath);
            usedPathList[i] = true;

            PointT prevEndPoint = stylePath.DirectedPath.EndPoint;

            // The figure closes when the last added path ends where the figure started.
            if(figureStartPath >= 0)
              if(pointEqualityComparer.Equals(prevEndPoint, figureStartPoint))
                figureStartPath = -1;

            // Search forward for next matching style with unused path
            bool found = false;
            bool regionDone = false;
            // The search runs forward from the entry after the one just added and stops when it
            // comes back round to this start.
            int iSearchStart = ++i;
            do {
              bool unused = true;
              if(i >= _sortedStylePathList.Count) {
                // Wrap around to the passed over short paths
                if(iSkipped >= 0 && iSkipped < iSearchStart) {
                  i = iSkipped;
                  iSkipped = -1;
                  stylePath = _sortedStylePathList[i];
                }
                else {
                  // Cut off incomplete paths and stop adding strokes for this fill
                  if(figureStartPath >= 0)
                    pathList.RemoveRange(figureStartPath, pathList.Count - figureStartPath);

                  // Reaching the end of the list with nothing left to revisit ends the whole
                  // enumeration after this region.
                  if(pathList.Count > 0)
                    yield return region;

                  yield break;
                }
              }
              else if(usedPathList[i]) {
                // Already-placed entries are passed over without being recorded as skipped.
                unused = false;
              }
              else {
                stylePath = _sortedStylePathList[i];

                // Skip fill strokes without matching style
                if((object)stylePath.Style != (object)region.Style) {
                  // Sorted order means this is where the next style's entries begin.
                  iNextRegionStart = i;

                  // Before leaving this style, skipped entries of it are given another chance.
                  if(iSkipped >= 0 && iSkipped < iSearchStart) {
                    // Wrap around to the passed over short paths
                    i = iSkipped;
                    iSkipped = -1;
                    stylePath = _sortedStylePathList[i];
                  }
                  else {
                    // Cut off incomplete paths and stop adding strokes for this fill
                    if(figureStartPath >= 0)
                      pathList.RemoveRange(figureStartPath, pathList.Count - figureStartPath);

                    if(pathList.Count > 0)
                      yield return region;

                    regionDone = true;
                    break;
                  }
                }
              }

              if(unused) {
                // Take the stroke if it continues the current figure
                if(figureStartPath < 0 || pointEqualityComparer.Equals(prevEndPoint, stylePath.DirectedPath.StartPoint)) {
                  found = true;
                  break;
                }

                // Skip fill strokes starting at different point than required after this point
                if(iSkipped < 0)
                  iSkipped = i;
              }

              // Past the end of the list, the check at the top of the loop either wraps or ends
              // the enumeration.
              i++;
            } while(i != iSearchStart);

            // Stop search for this figure
            if(!found) {
              // Trimming removes the open figure's paths: a figure starting at index 2 in a
              // 5-entry list leaves 2 entries.
              if(!regionDone) {
                // Cut off incomplete paths and stop adding strokes for this fill
                if(figureStartPath >= 0)
                  pathList.RemoveRange(figureStartPath, pathList.Count - figureStartPath);

                if(pathList.Count > 0)
                  yield return region;
              }

              break;
            }

            // The previous figure is closed - the found stroke starts a new one
            if(figureStartPath < 0) {
              // The found entry opens a new figure starting at its first point.
              figureStartPath = pathList.Count;
              figureStartPoint = stylePath.DirectedPath.StartPoint;
            }
          }

          // Continue with the first stroke of the next style
          if(iNextRegionStart >= 0)
            i = iNextRegionStart;
          else
            yield break;

          // The next region starts with the first entry of the next style, as recorded during the
          // search.
          stylePath = _sortedStylePathList[i];
        }
      }
    }
  }
}

}
