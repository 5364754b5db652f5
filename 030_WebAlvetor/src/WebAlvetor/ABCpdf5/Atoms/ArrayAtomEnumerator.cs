/*
 * Enumerates an ArrayAtom by index, ending when its indexer throws ArgumentOutOfRangeException
 * rather than by checking a count.
 */
using System;
using System.Collections;

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// An enumerator for an Array Atom.
	/// </summary>
	internal sealed class ArrayAtomEnumerator : IEnumerator
	{
		ArrayAtom		mArray;
		int				mIndex;
		Atom			mItem;

		public ArrayAtomEnumerator(ArrayAtom col) { mArray = col; mIndex = -1; mItem = null; }

		object IEnumerator.Current { get { if (mItem == null) throw new System.InvalidOperationException(); return mItem; } }

		/// <summary>
		/// Clearing mItem before reading means Current throws once enumeration has run past the
		/// end.
		/// </summary>
		bool IEnumerator.MoveNext() { mIndex++; mItem = null; try { mItem = mArray[mIndex]; } catch (ArgumentOutOfRangeException) { return false; } return true; }

		void IEnumerator.Reset() { mIndex = -1; mItem = null; }
	}
}
