// PrimitiveComparer implements IOrderedComparer's ordered difference under another name: its one int(T0, T0) member
// besides Compare (IComparer) and CompareValues (same name in the interface) is Difference. The interface member is
// named `__n305af6874c645aa2fe5caef5`, the name SortedRangeSet calls it by (it reads -2/-1/0/1/2 as Difference returns).
internal abstract partial class PrimitiveComparer<T0>
{
	int IOrderedComparer<T0>.__n305af6874c645aa2fe5caef5(T0 x, T0 y) { return Difference(x, y); }
}
