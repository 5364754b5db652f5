/// <summary>
/// Abstract base with only a protected constructor and a nested header struct holding one integer
/// offset.
/// </summary>
internal abstract class LayoutContainer  {
	protected LayoutContainer() {
	}
	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct LayoutHeader{
		public int Offset;
	}
}
