// PrimitiveComparer implements IOrderedComparer's ordered difference with its own Difference (SortedRangeSet reads
// -2/-1/0/1/2 as Difference returns).
internal abstract partial class PrimitiveComparer<T0>
{
	int IOrderedComparer<T0>.Difference(T0 x, T0 y) { return Difference(x, y); }
}
