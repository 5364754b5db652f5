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
