// SettingsElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SettingsElement2 {
	internal Element GetTarget() { if (TargetElement == null) { TargetElement = GetElement<Element>(ManifestStrings.ResolveString(-42031128), false, global::ElementFactory.CreateElement); } return TargetElement; }
}
