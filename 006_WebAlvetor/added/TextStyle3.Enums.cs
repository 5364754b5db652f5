// Restored for the build: enums nested in TextStyle3, missing from every copy; their members are the names the code uses.
partial class TextStyle3
{
	internal enum Justification
	{
		Left = 0,
		Full = 1,
		Right = 2,
	}
	internal enum KerningMode
	{
		Normal = 0,
	}
}
