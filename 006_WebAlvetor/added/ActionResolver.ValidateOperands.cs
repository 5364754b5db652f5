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
