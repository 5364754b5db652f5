// Restored for the build: missing from every copy; its member follows from the callers. A list of atoms that can
// hand over its native-backed array: ImageGlueHelpers2 calls `converter.ConvertList()` and uses the result as the
// array type (ArrayAtomT, T2), whose handle it passes to the native array reader, and as an IList of the atoms.
internal partial interface IListConverter<T, T2>
{
	T2 ConvertList();
}
