partial class IndirectObject
{
	internal nint SoupPointer { get; set; }
}
