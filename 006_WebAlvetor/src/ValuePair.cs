/*
 * A mutable pair of two values of one type, with a comparer that orders pairs by their first value
 * only.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime choose the field order.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ValuePair<T>
{
    public T First;
    public T Second;

    public ValuePair(T first, T second)
    {
        this.First = first;
        this.Second = second;
    }

    public void Clear()
    {
        this.First = default(T);
        this.Second = default(T);
    }

    public void Assign(T first, T second)
    {
        this.First = first;
        this.Second = second;
    }

    internal sealed class PairComparer : IComparer<ValuePair<T>>
    {
        private IComparer<T> comparer;

        public PairComparer(IComparer<T> comparer)
        {
            this.comparer = comparer;
        }

        /// <summary>
        /// Only First is compared, so pairs with equal First values compare as 0 whatever their
        /// Second values are. The wrapped comparer must not be null.
        /// </summary>
        public int Compare(ValuePair<T> x, ValuePair<T> y)
        {
            return this.comparer.Compare(x.First, y.First);
        }
    }
}
