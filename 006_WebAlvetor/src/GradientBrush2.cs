/*
 * Holds a gradient brush's color space, spread method, color interpolation and list of stops, and
 * writes the brush as one XML element. WriteElement writes the element start and the label, then
 * the optional attributes, then closes the element and passes the writer on to
 * XmlElement2.WriteHeader.
 */
using System.Collections.Generic;
using System.Xml;
internal abstract class GradientBrush2: RectElementBase {
	private PositionMode colorSpace;
	private SpreadMethod spreadMethod;
	private ColorInterpolation interpolation;
	private List<ScaledElement> stops=new List<ScaledElement>();
	protected GradientBrush2() {}
	/// <summary>
	/// The color space attribute is always written. Scale is written only when it is not 1, spread
	/// only when it is not Pad, interpolation only when it is not SRgbLinearInterpolation, and the
	/// link target only when it is non-null. Enum values are written by their member names.
	/// </summary>
	public override void WriteElement(XpsResourceCache cache,XmlWriter writer) { writer.WriteStartElement(ManifestStrings.ResolveString(-42434533));	WriteLabel(cache,writer);	if (GetScale()!=1) writer.WriteAttributeString(ManifestStrings.ResolveString(-42431162),InvariantConverter.DoubleToString(GetScale()));	writer.WriteAttributeString(ManifestStrings.ResolveString(-42434449),GetColorSpace().ToString());	if (GetSpreadMethod()!=SpreadMethod.Pad) writer.WriteAttributeString(ManifestStrings.ResolveString(-42434435),GetSpreadMethod().ToString());	if (GetInterpolation()!=ColorInterpolation.SRgbLinearInterpolation) writer.WriteAttributeString(ManifestStrings.ResolveString(-42434496),GetInterpolation().ToString());	if (GetLinkTarget()!=null) writer.WriteAttributeString(ManifestStrings.ResolveString(-42433925),GetLinkTarget().ToString());	writer.WriteEndElement();	XmlElement2.WriteHeader(writer); }
internal enum SpreadMethod { Pad,Reflect,Repeat }
	public PositionMode GetColorSpace() { return colorSpace; }
	public void SetColorSpace(PositionMode value) { colorSpace=value; }
	public SpreadMethod GetSpreadMethod() { return spreadMethod; }
	public void SetSpreadMethod(SpreadMethod value) { spreadMethod=value; }
internal enum ColorInterpolation { SRgbLinearInterpolation,ScRgbLinearInterpolation }
	public ColorInterpolation GetInterpolation() { return interpolation; }
	public void SetInterpolation(ColorInterpolation value) { interpolation=value; }
	/// <summary>
	/// Returns the live list, so callers add or remove stops on it directly. It is never null
	/// because the field is initialized at construction.
	/// </summary>
	public List<ScaledElement> GetStops() { return stops; }
}
