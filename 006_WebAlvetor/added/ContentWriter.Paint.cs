using System;
using System.Collections.Generic;
using System.Text;

partial class ContentWriter
{
    /// <summary>
    /// Paints a gradient with several stops as a shading resource. On entry useMask true forbids a separate opacity
    /// mask; on exit it tells whether one was attached. False when the paint cannot be written this way: color and
    /// opacity then carry the single stop's colour (or null).
    /// </summary>
    public bool WritePaint(ContainerElement13 paint, bool stroke, ref bool useMask, out ColorParser color, out double opacity) {
        string mask;
        string shading = BuildShading(paint, !useMask, out mask, out color, out opacity);
        if (shading == null) {
            useMask = false;
            return false;
        }

        int index;
        if (mask != null) {
            // The mask becomes its own object, and a group object referring to it is built over the paint's box.
            int maskId = document.AddObject(mask);
            index = nameCounter.reserved;
            nameCounter.reserved = index + 1;
            string maskName = Hidden("ResourcePrefix") + index.ToString(FormatProvider());
            XRect2 geometry = paint.GetStyleOptions();
            int group = document.AddObject(Hidden("MaskGroup"));
            document.SetInfo(group, Hidden("MaskGroupBounds"), geometry.Text);
            document.SetInfo(group, ManifestStrings.ResolveString(-42220472) + maskName + ManifestStrings.ResolveString(-42071614), maskId);
            string groupContent = HiddenFormat("MaskGroupContent", maskName, geometry.Left, geometry.Bottom, geometry.Width, geometry.Height);
            document.SetInfo(group, ManifestStrings.ResolveString(-42186374), groupContent);
            // Each mask group is distinct, so it gets a fresh destination rather than one from the keyed tables.
            ContentWriter.NamedResource destination = new ContentWriter.NamedResource();
            destination.resourceName = NextResourceName();
            destination.extra = HiddenFormat("GroupReference", group);
            otherResources.Add(destination);
            content.Append('/').Append(destination.resourceName).Append(ManifestStrings.ResolveString(-42028360));
            useMask = true;
        } else {
            useMask = false;
            // A constant opacity goes through the opacity-keyed tables: the second for strokes, the first for fills.
            if (opacity > 0d) {
                if (stroke) {
                    UseFontSize(opacity);
                } else {
                    UseLineWidth(opacity);
                }
            } else if (opacity == 0d) {
                return false;
            }
        }

        // The shading is registered under a new name here and written to the document by Finish.
        ContentWriter.PendingEntry resource = new ContentWriter.PendingEntry();
        index = nameCounter.reserved;
        nameCounter.reserved = index + 1;
        resource.Key = Hidden("ResourcePrefix") + index.ToString(FormatProvider());
        resource.Value = shading;
        pendingEntries.Add(resource);
        if (stroke) {
            content.Append(Hidden("StrokePaint")).Append(resource.Key).Append(Hidden("StrokePaintEnd"));
        } else {
            content.Append(Hidden("FillPaint")).Append(resource.Key).Append(Hidden("FillPaintEnd"));
        }

        return true;
    }

    /// <summary>
    /// Null when the paint has fewer than two stops or is neither an axial nor a radial paint. opacity is -1 when no
    /// single value applies.
    /// </summary>
    private string BuildShading(ContainerElement13 paint, bool allowMask, out string mask, out ColorParser color, out double opacity) {
        List<ScaledBox> stops = paint.GetNormalizedBoxes();
        // A single stop is no gradient: its colour and opacity are handed back so the caller paints it flat.
        if (stops.Count == 1) {
            color = stops[0].GetHyperlink();
            opacity = stops[0].GetSize();
            mask = null;
            return null;
        }

        color = null;
        opacity = -1d;
        mask = null;
        if (stops.Count <= 1) {
            return null;
        }

        AffineMatrix3 matrix = paint.GetTransform();
        StringBuilder text = new StringBuilder();
        text.Append(HiddenFormat("ShadingMatrix", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY));
        // Where the shading body starts, so the mask can reuse the same bounds and functions.
        int shadingStart = text.Length;
        ToneCurveSampler axial = paint as ToneCurveSampler;
        GradientElement3 radial = paint as GradientElement3;
        if (axial != null) {
            text.Append(HiddenFormat("AxialShading", axial.MinX(), axial.MinY(), axial.MaxX(), axial.MaxY()));
        } else if (radial != null) {
            text.Append(HiddenFormat("RadialShading", radial.GetEndX(), radial.GetEndY(), 0d, radial.GetStartX(), radial.GetStartY(), radial.GetScale()));
        } else {
            return null;
        }

        text.Append(Hidden("Bounds"));
        // Only interior stops become boundaries; a stop whose offset does not rise above the one before is skipped.
        for (int i = 1; i < stops.Count - 1; i++) {
            if (stops[i].GetScale() > stops[i - 1].GetScale()) {
                if (i > 1) {
                    text.Append(' ');
                }

                text.Append(Number(stops[i].GetScale()));
            }
        }

        text.Append(Hidden("Functions"));
        // One function per interval whose end is greater than its start, in step with the boundaries.
        bool firstFunction = true;
        for (int i = 0; i < stops.Count - 1; i++) {
            if (stops[i].GetScale() < stops[i + 1].GetScale()) {
                if (firstFunction) {
                    text.Append(Hidden("FirstFunction"));
                    firstFunction = false;
                } else {
                    text.Append(Hidden("NextFunction"));
                }
            }
        }

        text.Append(Hidden("FunctionsEnd"));
        int functionsEnd = text.Length;
        // With masks not allowed, needsMask starts true, which turns off the opacity comparison.
        bool needsMask = !allowMask;
        // Two differing non-negative opacities cannot be one value, so a mask is needed.
        opacity = stops[stops.Count - 1].GetSize();
        for (int i = 0; i < stops.Count - 1; i++) {
            if (stops[i].GetScale() < stops[i + 1].GetScale()) {
                if (!needsMask && stops[i].GetSize() != opacity) {
                    if (!(opacity >= 0d)) {
                        opacity = stops[i].GetSize();
                    } else if (stops[i].GetSize() >= 0d) {
                        needsMask = true;
                    }
                }

                if (i > 0) {
                    text.Append(' ');
                }

                double[] from = stops[i].GetHyperlink().GetComponents();
                double[] to = stops[i + 1].GetHyperlink().GetComponents();
                // Both ends of an interval must use the same colour model.
                if (from.Length != to.Length) {
                    throw new InvalidOperationException(Hidden("ColorModelMismatch"));
                }

                text.Append(Hidden("IntervalStart"));
                foreach (double component in from) {
                    text.Append(HiddenFormat("Component", component));
                }

                text.Append(Hidden("IntervalMiddle"));
                foreach (double component in to) {
                    text.Append(HiddenFormat("Component", component));
                }

                text.Append(Hidden("IntervalEnd"));
            }
        }

        text.Append(Hidden("ShadingEnd"));
        string shading = text.ToString();
        if (!allowMask || !needsMask) {
            return shading;
        }

        // With a mask, opacity is carried by the mask, so no single value is reported.
        opacity = -1d;
        XRect2 geometry = paint.GetStyleOptions();
        text.Length = 0;
        text.Append(HiddenFormat("MaskMatrix", geometry.Width, geometry.Height, geometry.Left, geometry.Bottom));
        // The colour shading's bounds and functions, unchanged, so the mask intervals line up with the colour ones.
        text.Append(shading, shadingStart, functionsEnd - shadingStart);
        for (int i = 0; i < stops.Count - 1; i++) {
            if (stops[i].GetScale() < stops[i + 1].GetScale()) {
                if (i > 0) {
                    text.Append(' ');
                }

                double fromOpacity = stops[i].GetSize();
                double toOpacity = stops[i + 1].GetSize();
                // A negative stop opacity means none was given: fully opaque.
                text.Append(HiddenFormat("MaskInterval", fromOpacity >= 0d ? fromOpacity : 1d, toOpacity >= 0d ? toOpacity : 1d));
            }
        }

        mask = text.ToString();
        return shading;
    }

    private static string Hidden(string part) {
        return "[token WritePaint." + part + "]";
    }

    private static string Number(double value) {
        return value.ToString(RuntimeSettings.GetLabel(), FormatProvider());
    }

    private static string HiddenFormat(string part, params object[] arguments) {
        StringBuilder text = new StringBuilder(Hidden(part));
        foreach (object argument in arguments) {
            text.Append(' ').Append(argument is double ? Number((double)argument) : Convert.ToString(argument, FormatProvider()));
        }

        return text.ToString();
    }
}
