// GraphicElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// GetSource/GetLink (Element) and GetValues (TypedArrayElement; its Accept ends the open block for an inline value: reference
// required) added by igsweep with igelem's later rule (added/LayerElement.Getters.cs, added/SizedFrame.Getters.cs):
// Element-typed and TypedArrayElement entries built by ElementFactory.CreateElement.
using WebAlvetor.IG.Elements;

internal sealed partial class GraphicElement2 {
	internal RectangleElement GetBounds() { if (Bounds == null) { Bounds = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42024726), false, null); } return Bounds; }
	internal FrameElement GetHeader() { if (Header == null) { Header = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024701), true, null); } return Header; }
	internal FrameElement GetFooter() { if (Footer == null) { Footer = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024571), true, null); } return Footer; }
	internal FrameElement GetBody() { if (Body == null) { Body = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024555), true, null); } return Body; }
	internal WebAlvetor.IG.Elements.Element GetSource() { if (Source == null) { Source = GetElement<WebAlvetor.IG.Elements.Element>(ManifestStrings.ResolveString(-42009552), false, global::ElementFactory.CreateElement); } return Source; }
	internal WebAlvetor.IG.Elements.Element GetLink() { if (Link == null) { Link = GetElement<WebAlvetor.IG.Elements.Element>(ManifestStrings.ResolveString(-42024504), false, global::ElementFactory.CreateElement); } return Link; }
	internal TypedArrayElement GetValues() { if (Values == null) { Values = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42024622), true, global::ElementFactory.CreateElement); } return Values; }
}
