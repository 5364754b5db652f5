/*
 * Walks an ArrayAtom by index for non-generic enumeration. Each MoveNext fetches one item, and an
 * ArgumentOutOfRangeException from the indexer marks the end.
 */
using System;
using System.Collections;

namespace WebAlvetor.ABCpdf4.Atoms
{
	// **************** ArrayAtomEnumerator ****************
	internal sealed class ArrayAtomEnumerator : IEnumerator
	{
		ArrayAtom mArray;
		int mIndex;
		Atom mItem;
		
		// **************** ArrayAtomEnumerator.Constructor ****************
		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArray = col;
			mIndex = -1;
			mItem = null;
		}
		
		// **************** ArrayAtomEnumerator.Current ****************
		object IEnumerator.Current
		{
			get
			{
				// mItem is null before the first MoveNext, after the end is reached and after
				// Reset.
				if (mItem == null) { throw(new InvalidOperationException()); }
				return(mItem);
			}
		}
		
		// **************** ArrayAtomEnumerator.MoveNext ****************
		bool IEnumerator.MoveNext()
		{
			mIndex++;
			// Cleared first so a failed read leaves no stale Current.
			mItem = null;
			try
			{
				mItem = mArray[mIndex];
			}
			catch (ArgumentOutOfRangeException)
			{
				// With a two-item array, indexes 0 and 1 succeed and index 2 ends enumeration
				// here.
				return(false);
			}
			return(true);
		}
		
		// **************** ArrayAtomEnumerator.Reset ****************
		void IEnumerator.Reset()
		{
			mIndex = -1;
			mItem = null;
		}
	}
}
