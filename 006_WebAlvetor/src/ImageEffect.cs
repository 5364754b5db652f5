/*
 * Wraps a named native image effect and runs it on a PixMap. The constructor checks the name
 * against the engine's tab-separated effect list, opens a handle, and parses the parameter table
 * into GlyphMetrics entries shown through a read-only view. Apply first pushes every parameter
 * into the handle and normalizes the image to 8-bit RGB. It then runs the effect, re-reads the
 * table if it changed, and converts the image back to gray or 1 bit. Any native call that returns
 * a non-empty string is raised as an IGException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed class ImageEffect : OperationBase {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EffectHandle effect;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string label;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int quality;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, GlyphMetrics> parameters;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReadOnlyDictionary<string, GlyphMetrics> readOnlyParameters;

    private ImageEffect() {
    }

    [Category("Settings")]
    [Description("Effect constructor.")]
    public ImageEffect(string name) {
        // Unknown names are rejected before any native handle is created, using an exact,
        // case-sensitive match.
        if (Array.IndexOf<string>(ImageEffect.GetEffectNames(), name) < 0) {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42384970), name));
        }
        this.effect = EffectHandle.Create(name);
        this.name = name;
        this.label = this.effect.GetLabel();
        this.enabled = true;
        this.quality = 75;
        this.parameters = GlyphMetrics.ParseTable(this.effect.GetParameterTable());
        // GetParameters returns this wrapper, so callers see the live dictionary until Apply
        // replaces both fields.
        this.readOnlyParameters = new ReadOnlyDictionary<string, GlyphMetrics>(
            parameters);
        GC.KeepAlive(effect);
    }

    public static string[] GetEffectNames() {
        // An empty list string yields one empty name, because Split keeps empty entries.
        return EffectHandle.GetEffectList().Split(new char[] { '\t' });
    }

    [Category("Settings")]
    [Description("Effect destructor.")]
    ~ImageEffect() {
        this.Dispose(false);
    }

    [Category("Settings")]
    [Description("Dispose of the Operation.")]
    protected override void Dispose(bool disposing) {
        if (!this.effect.IsSatisfied()) {
            this.effect.Commit();
            this.effect = default(EffectHandle);
        }
        base.Dispose(disposing);
    }

    public string GetName() {
        return this.name;
    }

    public string GetLabel() {
        return this.label;
    }

    public bool GetEnabled() {
        return this.enabled;
    }

    public void SetEnabled(bool value) {
        this.enabled = value;
    }

    public int GetQuality() {
        return this.quality;
    }

    public void SetQuality(int value) {
        this.quality = value;
    }

    public IDictionary<string, GlyphMetrics> GetParameters() {
        return readOnlyParameters;
    }

    [Category("Settings")]
    public void Apply(PixMap pixMap) {
        string empty = string.Empty;
        // Every parameter is written before the effect runs. The first SetParameter that returns a
        // message aborts Apply with that message appended, leaving the image unconverted.
        foreach (KeyValuePair<string, GlyphMetrics> entry in this.parameters) {
            GlyphMetrics metrics = entry.Value;
            empty = this.effect.SetParameter(metrics.GetKey(),
                metrics.FormatKerningValues());
            if (!string.IsNullOrEmpty(empty)) {
                throw IGException.Create(
                    ManifestStrings.ResolveString(-42385003) +
                    empty);
            }
        }
        bool isRgb;
        bool isGray;
        bool isBilevel;
        // Detection runs before the effect. It records the original bit depth and color family,
        // then converts the image to the 8-bit RGB form that the effect is applied to.
        this.DetectColorSpace(pixMap, out isRgb, out isGray, out isBilevel);
        string str = this.effect.GetParameterTable();
        empty = this.effect.Apply(pixMap.Handle);
        if (!string.IsNullOrEmpty(empty)) {
            throw IGException.Create(
                ManifestStrings.ResolveString(-42384949) +
                empty);
        }
        string table = this.effect.GetParameterTable();
        // Only a changed table is reparsed. A new read-only wrapper is built, so views returned by
        // earlier GetParameters calls keep showing the old dictionary.
        if (str != table) {
            this.parameters = GlyphMetrics.ParseTable(table);
            this.readOnlyParameters = new ReadOnlyDictionary<string, GlyphMetrics>(
                parameters);
        }
        this.ApplyColorSpace(pixMap, isRgb, isGray, isBilevel);
        GC.KeepAlive(effect);
    }

    internal void DetectColorSpace(PixMap pixMap, out bool isRgb, out bool isGray,
        out bool isBilevel) {
        // The bit depth is read before the 8-bit conversion, so a 1-bit source is still recognized
        // as bilevel.
        pixMap.Apply();
        int bitsPerComponent = pixMap.BitsPerComponent;
        pixMap.ConvertBitsPerComponent(8);
        isRgb = false;
        isGray = false;
        isBilevel = bitsPerComponent == 1;
        switch (pixMap.ColorSpaceType) {
            case ColorSpaceKind.DeviceGray:
            case ColorSpaceKind.CalGray:
                isGray = true;
                break;
            case ColorSpaceKind.DeviceRGB:
            case ColorSpaceKind.CalRGB:
                isRgb = true;
                break;
            // For ICC-based images the component count decides. A count of 3 means RGB and 1 means
            // gray; any other count, such as 4, sets neither flag, and the image stays RGB
            // afterwards.
            case ColorSpaceKind.ICCBased:
                isRgb = pixMap.ComponentCount == 3;
                isGray = pixMap.ComponentCount == 1;
                break;
        }
        if (!isRgb) {
            pixMap.Convert(new ColorSpaceConverter(pixMap.Document.IndirectObjectStore, ColorSpaceKind.DeviceRGB));
        }
    }

    internal void ApplyColorSpace(PixMap pixMap, bool isRgb, bool isGray,
        bool isBilevel) {
        // When disabled, the effect has still run, but the image is left as 8-bit RGB with no
        // gray, bilevel or threshold step.
        if (!this.enabled) {
            return;
        }
        if (isGray) {
            pixMap.Convert(new ColorSpaceConverter(pixMap.Document.IndirectObjectStore,
                ColorSpaceKind.DeviceGray));
        }
        // Only a source that had 1 bit per component goes back to 1 bit. Every other image is
        // thresholded with the current quality, which defaults to 75.
        if (isBilevel) {
            pixMap.ConvertBitsPerComponent(1);
            pixMap.IsWellFormed();
        } else {
            pixMap.Threshold(this.GetQuality());
        }
    }
}
