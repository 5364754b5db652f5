// Restored for the build: ActionResolver.ValidateOperands(StateHandle, OperatorToken, Atom, OperationQueue,
// OperationQueue), the per-state check every caller reaches (the public entry ValidateOperands(definition, …), the
// pending-queue drain in WriteDocument, derived states in ValidateContentStream and Ansi.cs.cs' field/action checks),
// is declared nowhere, while the typed checks it must choose between are called by nobody: one per definition kind,
// each taking that kind's writer (StateHandle.As<DefT>(), "a writer of the requested subtype") and its atom kind, and
// each reporting a value of another kind itself (`value == null` -> writer.WriteAtom(this, token), false):
// RootFilter/AtomNull ValidateObject, NullableBoolAtom/BooleanAtom ValidateDictionary, AtomType/NumberAtom
// ValidateNumber (the value from the atom: hasNumber false), ChoiceItem/StringAtom ValidateText, LookupTableNode/
// NameAtom ValidateName (no raw key text), TemplateCatalog/ArrayAtom ValidateArray, FontResource/DictAtom
// ValidateContentStream. The other definitions (GroupFormula, ScreenRule, ReferenceAtom) only pick a kind, which
// ResolveRoot has already followed before a state is made: left with no check of their own.
using WebAlvetor.IG.Atoms;

partial class ActionResolver
{
	private bool ValidateOperands(StateHandle handle, OperatorToken token, WebAlvetor.IG.Atoms.Atom atom, OperationQueue queue, OperationQueue parentQueue)
	{
		ColorSpaceBase2 definition = handle.GetTarget();
		if (definition is RootFilter)
			return ValidateObject(handle.As<RootFilter>(), token, atom as AtomNull, queue, parentQueue);
		if (definition is NullableBoolAtom)
			return ValidateDictionary(handle.As<NullableBoolAtom>(), token, atom as BooleanAtom, queue, parentQueue);
		if (definition is AtomType)
			return ValidateNumber(handle.As<AtomType>(), token, atom as NumberAtom, false, 0d, queue, parentQueue);
		if (definition is ChoiceItem)
			return ValidateText(handle.As<ChoiceItem>(), token, atom as StringAtom, queue, parentQueue);
		if (definition is LookupTableNode)
			return ValidateName(handle.As<LookupTableNode>(), token, atom as NameAtom, null, queue, parentQueue);
		if (definition is TemplateCatalog)
			return ValidateArray(handle.As<TemplateCatalog>(), token, atom as ArrayAtom, queue, parentQueue);
		if (definition is FontResource)
			return ValidateContentStream(handle.As<FontResource>(), token, atom as DictAtom, queue, parentQueue);
		return true;
	}
}
