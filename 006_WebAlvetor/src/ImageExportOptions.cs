using System.ComponentModel;
using System.Diagnostics;

/// <summary>
/// Wraps a CursorState and exposes its fields under image export names.
/// </summary>
[Category("Component")]
internal sealed class ImageExportOptions
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CursorState Settings;

    [Category("Settings")]
    [Description("XSaveTemplateData constructor.")]
    public ImageExportOptions()
    {
        Settings = new CursorState();
    }

    [Category("Settings")]
    [Description("The measurement horizontal resolution.")]
    public double HorizontalResolution => Settings.X;

    [Category("Settings")]
    [Description("The vertical measurement resolution.")]
    public double VerticalResolution => Settings.Y;

    [Category("Settings")]
    [Description("The smoothing for displaying images.")]
    public Colour Smoothing
    {
        get
        {
            return Settings.Tint;
        }
        set
        {
            Settings.Tint = value;
        }
    }

    [Category("Settings")]
    [Description("The JPEG quality level.")]
    public int JpegQuality
    {
        get
        {
            // Stored in the state's Index field; no range is checked here.
            return Settings.Index;
        }
        set
        {
            Settings.Index = value;
        }
    }

    [Category("Settings")]
    [Description("Whether JPEG images are re-encoded in JPEG.")]
    public bool ReencodeJpeg
    {
        get
        {
            return Settings.IsActive;
        }
        set
        {
            Settings.IsActive = value;
        }
    }

    [Category("Settings")]
    public void ApplyScale(double a)
    {
        Settings.SetPosition(a);
    }

    [Category("Settings")]
    public void ApplyScale(double a, double b)
    {
        Settings.SetPosition(a, b);
    }
}
