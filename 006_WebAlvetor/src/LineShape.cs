/// <summary>
/// Holds a start point, an end point and a list of ScaledElement stops, and writes them as one XML
/// element. The element gets two point attributes, then whatever base.WriteElement emits, then a
/// nested element with each stop in list order. Points arrive either as values or as strings parsed
/// by InvariantConverter.
/// </summary>
internal sealed class LineShape : GradientBrush2 {
    private System.Windows.Point start;
    private System.Windows.Point end;
    public LineShape(System.Windows.Point startPoint, System.Windows.Point endPoint, RectElementBase.PositionMode mode, System.Collections.Generic.List<ScaledElement> stops) {
        start = startPoint;
        end = endPoint;
        SetColorSpace(mode);
        // Stops are copied into the list from GetStops(); the caller's list itself is not stored,
        // so later changes to it do not reach this shape.
        foreach (ScaledElement stop in stops) {
            GetStops().Add(stop);
        }
    }
    public LineShape(string startPoint, string endPoint, RectElementBase.PositionMode mode, System.Collections.Generic.List<ScaledElement> stops) {
        // Strings go through InvariantConverter, so they are parsed the same way regardless of the
        // current culture.
        start = InvariantConverter.ParsePoint(startPoint);
        end = InvariantConverter.ParsePoint(endPoint);
        SetColorSpace(mode);
        foreach (ScaledElement stop in stops) {
            GetStops().Add(stop);
        }
    }
    /// <summary>
    /// The Start and End attributes are written first; XmlWriter accepts attributes only until
    /// element content begins.
    /// </summary>
    public override void WriteElement(XpsResourceCache cache, System.Xml.XmlWriter writer) {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42434153));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42434051), InvariantConverter.PointToString(Start()));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42434110), InvariantConverter.PointToString(End()));
        base.WriteElement(cache, writer);
        writer.WriteStartElement(ManifestStrings.ResolveString(-42434083));
        foreach (ScaledElement stop in GetStops()) {
            stop.WriteElement(cache, writer);
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
        // WriteHeader runs only after both the stops element and the outer element have been
        // closed.
        XmlElement2.WriteHeader(writer);
    }
    public System.Windows.Point Start() {
        return start;
    }
    public System.Windows.Point End() {
        return end;
    }
}
