/// <summary>
/// Byte-sized value tags: 0 to 9 are specific kinds, while Unknown through Number set the high bit
/// (128).
/// </summary>
internal enum ValueKind2 : byte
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
	Primitive = 130,
	Number = 131,
}
