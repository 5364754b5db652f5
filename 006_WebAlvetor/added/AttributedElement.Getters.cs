using WebAlvetor.IG.Elements;

internal sealed partial class AttributedElement {
	internal ActionElement GetBorder() { if (Border == null) { Border = GetElement<ActionElement>(ManifestStrings.ResolveString(-42030960), false, null); } return Border; }
	internal ContainerElement19 GetMargin() { if (Margin == null) { Margin = GetElement<ContainerElement19>(ManifestStrings.ResolveString(-42073682), false, null); } return Margin; }
	internal GroupElement16 GetPadding() { if (Padding == null) { Padding = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Padding; }
	internal MeasurementElement GetExtension() { if (Extension == null) { Extension = GetElement<MeasurementElement>(ManifestStrings.ResolveString(-42026608), false, null); } return Extension; }
	internal GroupElement15 GetShadow() { if (Shadow == null) { Shadow = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return Shadow; }
	internal CompositeElement5 GetInnerElement() { if (Inner == null) { Inner = GetElement<CompositeElement5>(ManifestStrings.ResolveString(-42010631), true, global::ElementFactory.CreateElementOrDefault); } return Inner; }
}
