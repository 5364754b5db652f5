// Restored for the build: missing from every copy; its members follow from the callers.
// ImageColor.ColorValues is this copy's twin of the older copy's PdfTransparencyInfo (030 ABCpdf8 Exporters/RenderUtils
// ColorProxy = PdfImageSupport.ColorSpaceInfo: a colour plus its transparency info; the alpha is ColorValues.ComponentX,
// igtail-10). The older copy reads two values from it, Alpha and BlendMode (ImageObject: `mStyle.Transparency.BlendMode`,
// whose twin here is TemplateRenderer's `m_owner.GetPrimaryKind().Kind`). Judgement: the blend mode is this header, the
// one unnamed slot of the (Pack = 1) struct, before the alpha, held as the byte blend-mode enum (BlendMode : byte, the
// twin of 030's EBlendMode : byte, same values); a one-byte field keeps the struct's size and ComponentX's offset as the
// empty header had them. Alternative: none shown (ComponentY/ComponentZ are doubles and never read).
internal partial struct ColorValueHeader
{
	public BlendMode Kind;
}
