/*
 * Walks a Bookmark by index, reading each entry through its indexer. The count is captured at
 * construction, so MoveNext throws InvalidOperationException if the count later changes. Current
 * throws whenever no item is held: before the first MoveNext, after the end, or after Reset.
 */
using System;

namespace WebAlvetor.ABCpdf7.Objects
{
	internal sealed class BookmarkEnumerator : System.Collections.Generic.IEnumerator<Bookmark>
	{
		private Bookmark mArray;
		private int mIndex;
		private int mCount;
		private Bookmark mItem;

		public BookmarkEnumerator(Bookmark col)
		{
			mArray = col;
			mIndex = -1;
			mCount = mArray.Count;
			mItem = null;
		}

		void System.IDisposable.Dispose()
		{
		}

		public Bookmark Current
		{
			get
			{
				if (mItem == null)
				{
					throw new System.InvalidOperationException();
				}
				return mItem;
			}
		}
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}


		public bool MoveNext()
		{
			mIndex++;
			// Cleared before the checks so Current throws after a failed or past-the-end move.
			mItem = null;

			if (mCount != mArray.Count)
			{
				throw new System.InvalidOperationException();
			}

			if ((mIndex >= 0 && mIndex < mCount) == false)
			{
				return false;
			}

			mItem = mArray[mIndex];
			return true;
		}

		public void Reset()
		{
			mIndex = -1;
			mItem = null;
		}
	}
}
