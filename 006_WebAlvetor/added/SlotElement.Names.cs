// SlotElement (the file specification's EF dictionary: GoToAction, the file specification, keeps it under EF,
// -42023050; its five ReferenceNode2 entries are F, UF, DOS, Mac, Unix, -42070790 being the F key PageElement2 reads
// its flags under). SetContent (LinkBlock, EmbeddedFileElement) and SetFileSpec (aic) both hand it the embedded file
// stream CreateEmbeddedFile builds for a new file specification. Judgement: the F entry (the first slot, read with a
// reference required as here), because the older copy writes a file specification's embedded stream under "F" by
// default (030 ABCpdf11 FileSpecification: _GetStringField = "F"; ClearFileNames keeps F, "F wins") and F is the
// entry the EF dictionary is looked up by first; alternative: UF (the second slot).
using WebAlvetor.IG.Elements;

internal sealed partial class SlotElement {
	internal void SetContent(ReferenceNode2 value) { FirstSlot = SetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42070790), true, null, value); }
	internal void SetFileSpec(ReferenceNode2 value) { FirstSlot = SetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42070790), true, null, value); }
}
