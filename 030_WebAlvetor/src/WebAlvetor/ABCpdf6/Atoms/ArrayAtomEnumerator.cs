/*
 * Steps through an ArrayAtom's items for non-generic foreach. The item count is captured once at
 * construction and checked against the live Count on every MoveNext, so adding or removing items
 * mid-loop throws. Current is usable only after a MoveNext that returned true.
 */
namespace WebAlvetor.ABCpdf6.Atoms
{
    using System;
    using System.Collections;
    using WebAlvetor.ABCpdf8.Internal;

    #region ArrayAtomEnumerator

    /// <exclude />
	#pragma warning disable 1591
    internal sealed class ArrayAtomEnumerator : IEnumerator
    {
        // Variables

        private ArrayAtom    mArray;
        private Int32        mIndex;
        /// <summary>
        /// Snapshot of the array size. It bounds the loop and detects changes in length.
        /// </summary>
        private Int32        mCount;
        private Atom         mItem;

        // Constructor

        public ArrayAtomEnumerator(ArrayAtom col)
        {
		    mArray  = col;
		    mIndex  = -1;
            mCount  = mArray.Count;
            mItem   = null;
	    }

        // IEnumerator

        Object IEnumerator.Current
        {
		    get
            {
			    if (mItem == null) 
                { throw new InvalidOperationException(); }
			    return mItem;
		    }
	    }

        Boolean IEnumerator.MoveNext()
        {
            mIndex++;

            mItem = null;
            // The item is cleared before this check, so a failed move also leaves Current
            // throwing.
            if (mCount != mArray.Count)
			    { throw new InvalidOperationException(); }
			
            // For example, with three items the indexes 0 to 2 succeed, and index 3 returns false.
            if (mIndex < 0 || mIndex >= mCount) 
                { return false; }
			
		    mItem = mArray[mIndex];

            return true;
	    }

        void IEnumerator.Reset()
        {
		    mIndex = -1;
		    mItem = null;
	    }
    }

	#pragma warning restore 1591
    #endregion
}
