using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Reports page analysis details for an Image; the raster flags are computed on first read and
/// cached.
/// </summary>
public class ImageInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Image _img;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Bitmap _bm;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Image.FrameState _frame;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal GraphicsPath _clip;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool? _isRaster;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool? _isRasterRotated;

    private ImageInfo() { }

    /// <summary>
    /// A null image throws here rather than failing later; _frame stays null when the image is not
    /// a Bitmap.
    /// </summary>
    public ImageInfo(Image image)
    {
        var p = image;
        if (p == null)
            throw new NullReferenceException(ManifestStrings.ResolveString(-42050199));

        _img = p;
        _bm = p as Bitmap;
        _frame = _bm?.GetFrame();
        _clip = null;
        _isRaster = null;
        _isRasterRotated = null;
    }

    /// <summary>
    /// The Path of any area clipping region.
    /// </summary>
    public GraphicsPath ClippingPath
    {
        // The path is rebuilt on every read while the frame has non-blank clip text; otherwise the
        // last built path, or null, is returned.
        get
        {
            if (_frame != null)
            {
                var f1 = _frame;
                if (f1.Clip != null)
                {
                    string s = f1.Clip;
                    if (!String.IsNullOrWhiteSpace(s))
                    {
                        int w = _frame.Size.Width, h = _frame.Size.Height;
                        // Flips y so clip coordinates map onto the frame size: for a frame 100
                        // high, y 0 becomes 100 and y 100 becomes 0.
                        var m = new AffineMatrix2(w, 0, 0, -h, 0, h);
                        _clip = new GraphicsPath();
                        var t = ArrayAtom.FromText(s);
                        int z = 0;
                        PageRenderer2.DrawPath(ref z, ref _clip._path, m, t);
                    }
                }
            }

            return _clip;
        }
    }

    public bool IsRaster
    {
        get
        {
            if (_isRaster == null)
            {
                PageRef page = _bm?.GetCurrentPage();
                // Cached after the first read, including a false result when there is no Bitmap or
                // page.
                _isRaster = page != null && page.RenderPage(false) != null;
            }
            return _isRaster.Value;
        }
    }

    public bool IsRasterRotated
    {
        get
        {
            if (_isRasterRotated == null)
            {
                PageRef page = _bm?.GetCurrentPage();
                // Only true when the page is not already raster; reading this can also compute and
                // cache IsRaster.
                _isRasterRotated = page != null && IsRaster == false && page.RenderPage(true) != null;
            }
            return _isRasterRotated.Value;
        }
    }

    /// <summary>
    /// Number of pure raster images on the displayable area of the current page or form.
    /// </summary>
    public int RasterImageCount { get; internal set; }

    public int VectorImageCount { get; internal set; }

    /// <summary>
    /// Number of paths painted in the page or form.
    /// </summary>
    public int PathPaintCount { get; internal set; }

    /// <summary>
    /// Number of paths used to clip in the page or form.
    /// </summary>
    public int PathClipCount { get; internal set; }

    /// <summary>
    /// Number of text objects in the page or form.
    /// </summary>
    public int TextObjectCount { get; internal set; }

    /// <summary>
    /// If vector shapes are alpha blended with other material.
    /// </summary>
    public bool HasVectorAlpha { get; internal set; }

    /// <summary>
    /// If raster elements are blended with other material.
    /// </summary>
    public bool HasRasterAlpha { get; internal set; }

    /// <summary>
    /// If raster elements are blended with a solid color matte prior to drawing.
    /// </summary>
    public bool HasRasterMatte { get; internal set; }

    /// <summary>
    /// Number of tiling pattern spaces used during rendering.
    /// </summary>
    public int TilingPatternCount { get; internal set; }

    /// <summary>
    /// Number of shading pattern spaces used during rendering.
    /// </summary>
    public int ShadingPatternCount { get; internal set; }

    /// <summary>
    /// List of color profiles used during processing.
    /// </summary>
    public List<ColorProfile> ColorProfiles { get; internal set; }

    /// <summary>
    /// Clears every count first so repeated calls do not accumulate; when there is no current page
    /// everything stays at zero. ColorProfiles is not reset.
    /// </summary>
    public void Analyse(Func<bool> cancel)
    {
        VectorImageCount = 0;
        PathPaintCount = 0;
        PathClipCount = 0;
        TextObjectCount = 0;
        HasVectorAlpha = false;
        HasRasterAlpha = false;
        HasRasterMatte = false;
        TilingPatternCount = 0;
        ShadingPatternCount = 0;
        RasterImageCount = 0;

        var cycle = new ResourceCounter(this, cancel);

        PageRef page = _bm?.GetCurrentPage();
        if (page != null)
        {
            cycle.ProcessPage(page);
        }
    }
}
