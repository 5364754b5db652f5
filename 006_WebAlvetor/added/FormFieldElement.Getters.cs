// FormFieldElement's child-block getter, which its Accept calls right after announcing -42009588 and which the code no
// longer declares (the element layer lost these accessors): cached in the class's own field, read as the twin
// ControlElement.GetSettings() reads the same key and type (GetElement<ContainerElement20>(key, false, null)).
using WebAlvetor.IG.Elements;

internal sealed partial class FormFieldElement {
	internal ContainerElement20 GetChildBlock() { if (childBlock == null) { childBlock = GetElement<ContainerElement20>(ManifestStrings.ResolveString(-42009588), false, null); } return childBlock; }
}
