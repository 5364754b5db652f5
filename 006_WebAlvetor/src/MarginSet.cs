/*
 * Visibility flag plus four margins; Auto layout lets the runtime reorder these fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct MarginSet
{
	public bool IsVisible;
	public double Left;
	public double Top;
	public double Right;
	public double Bottom;
}
