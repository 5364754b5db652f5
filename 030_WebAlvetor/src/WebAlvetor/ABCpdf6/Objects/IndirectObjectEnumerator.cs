/*
 * Steps through an ObjectSoup by index, using the count taken at construction. If the soup's Count
 * changes between steps, MoveNext throws InvalidOperationException. Reset rewinds to before the
 * first item.
 */
using System;
using System.Collections;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// IndirectObjects-specific enumerator.
	/// </summary>
	sealed class IndirectObjectEnumerator : IEnumerator
	{
		#region Constructors

		/// <summary>
		/// Initialises a new instance.
		/// </summary>
		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mArray = col;
			mIndex = -1;
			mCount = mArray.Count;
			mItem = null;
		}
		#endregion

		#region IEnumerator implementation

		/// <summary>
		/// Before the first MoveNext, and after MoveNext returns false, this returns null rather
		/// than throwing.
		/// </summary>
		object IEnumerator.Current { get { return mItem; } }
		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mItem = null;
			if (mCount != mArray.Count) throw new System.InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount) return false;
			mItem = mArray[mIndex];
			return true;
		}

		void IEnumerator.Reset()
		{
			mIndex = -1;
			mItem = null;
		}
		#endregion

		#region Internal

		private ObjectSoup mArray;
		private int mIndex;
		private int mCount;
		private IndirectObject mItem;
		#endregion
	}
}
