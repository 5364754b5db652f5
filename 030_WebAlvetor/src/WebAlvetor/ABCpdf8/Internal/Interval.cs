/*
 * Holds a pair of Min and Max values of any type, with Clear resetting both to their default, and
 * a comparer that sorts intervals by Min only. Intervals with equal Min compare as equal whatever
 * their Max.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal {
    [StructLayout(LayoutKind.Auto)]
    internal struct Interval<T>
    {
        public T Min;
        public T Max;

        public Interval(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public void Clear()
        {
            Min = default(T);
            Max = default(T);
        }

        public void Assign(T min, T max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Orders intervals by Min alone, using the supplied element comparer.
        /// </summary>
        public sealed class MinComparer : IComparer<Interval<T>> {
            private IComparer<T> _comparer;

            public MinComparer(IComparer<T> comparer)
            {
                _comparer = comparer;
            }

            public int Compare(Interval<T> v0, Interval<T> v1)
            {
                return _comparer.Compare(v0.Min, v1.Min);
            }
        }
    }
}
