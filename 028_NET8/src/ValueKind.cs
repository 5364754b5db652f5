/// <summary>
/// Byte tags for value kinds: 0 to 9, then Unknown as 128 and Object as 129.
/// </summary>
internal enum ValueKind : byte
{
	String = 0,
	Single = 1,
	Null = 2,
	Undefined = 3,
	Register = 4,
	Boolean = 5,
	Double = 6,
	Int32 = 7,
	ConstantIndex8 = 8,
	ConstantIndex16 = 9,
	Unknown = 128,
	Object = 129,
}
