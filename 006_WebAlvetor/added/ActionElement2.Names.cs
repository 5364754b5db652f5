// ActionElement2 is the rich-media parameters dictionary (aic builds, under Adobe extension level 3, the rich-media
// content: an assets name tree of file specifications, configurations, instances whose Asset is the file
// specification (TypedElement.SetGoTo) and whose Params is this element): its Accept reads Type, an Element entry
// (-42030103), a string, an array, an Element entry (-42030178), the spec's Type, FlashVars, Binding(Material), CuePoints,
// Settings, where FlashVars and Settings are both "a text string or stream", as aic.SetUrl writes (inline up to 128
// characters, else a stream reference). Judgement: SetUri = FlashVars (the first: the variables the instance is
// started with, which is how a player instance is given the media's address); alternative: Settings (the second).
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement2 {
	internal void SetUri(Element value) { Owner = SetElement<Element>(ManifestStrings.ResolveString(-42030103), false, global::ElementFactory.CreateElement, value); }
}
