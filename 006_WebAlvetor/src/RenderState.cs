/*
 * Mutable value that holds per-render settings such as source, page, size, mode, format,
 * transform, items and resolution. Its methods change the struct in place. They take effect only
 * on a variable, not on a copy returned by a property or read from a readonly field.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

[StructLayout(LayoutKind.Auto)]
internal struct RenderState
{
    public TextLayoutFlags Source;



    public int SourceIndex;



    public double Width;



    public double Height;



    public PageMode Mode;



    public OutputFormat Format;



    public int PageNumber;



    public PageRegion Region;



    public double Angle;



    public double[] Transform;



    public GridPoint[] Items;



    public double Dpi;



    public double Quality;



    public double ZoomPercent;

    public void ResetDefaults()
    {
        Mode = PageMode.Normal;
        ZoomPercent = 100;
    }

    /// <summary>
    /// Sets the source and its index and restores the same defaults as ResetDefaults. Every other
    /// field keeps its value.
    /// </summary>
    public void Initialize(TextLayoutFlags source, int sourceIndex)
    {
        Source = source;
        SourceIndex = sourceIndex;
        Mode = PageMode.Normal;
        ZoomPercent = 100;
    }

    public void ReleaseBuffers()
    {
        if (Transform != null) {
            // Copies of the struct share the same arrays, so each non-null array is replaced by
            // the result of CloneArray.
            Transform = CollectionHelpers.CloneArray(Transform);
        }
        if (Items != null) {
            Items = CollectionHelpers.CloneArray(Items);
        }
    }

    public override string ToString() 
    {
        return String.Format(ManifestStrings.ResolveString(-42187205), Source);
    }

    public void SetPage(int pageNumber, PageRegion region)
    {
        PageNumber = pageNumber;
        Region = region;
    }

    public void SetTransform(double angle, double[] transform)
    {
        Angle = angle;
        if (transform == null) {
            Transform = null;
            return;
        }
        // An existing buffer of matching length is reused, and other struct copies that share it
        // see the new values. A transform of six entries reuses a six-entry buffer, while one of
        // four entries allocates a new array.
        if ((Transform == null) || (Transform.Length != transform.Length)) {
            Transform = new double[transform.Length];
        }
        Array.Copy(transform, Transform, transform.Length);
    }

    public void SetItems<RangeT>(ListView2<RangeT> items)
    {
        // Empty input sets Items to null rather than leaving a zero-length array.
        if (items.IsEmpty()) {
            Items = null;
            return;
        }
        if ((Items == null) || (Items.Length != items.GetCount())) {
            Items = new GridPoint[items.GetCount()];
        }
        for (int i = 0; i <= items.GetCount() - 1; i++) {
            Items[i] = items[i];
        }
    }
}
