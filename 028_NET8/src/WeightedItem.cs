/*
 * Pairs a Segment with a double weight; auto layout lets the runtime order the two fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct WeightedItem
{
	public double Weight;
	public Segment Item;
}
