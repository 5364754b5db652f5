using System;
using System.Collections;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Fields-specific enumerator.
	/// </summary>
	class FieldEnumerator : IEnumerator
	{
		#region Constructors

		/// <summary>
		/// Initialises a new instance.
		/// </summary>
		public FieldEnumerator(Fields col)
		{
			mArray = col;
			mIndex = -1;
			mCount = mArray.Count;
			mItem = null;
		}
		#endregion

		#region IEnumerator implementation

		/// <summary>
		/// Before the first MoveNext and after the end, Current throws. A null field stored in the
		/// list is returned as null.
		/// </summary>
		object IEnumerator.Current { get { if (mIndex < 0 || mIndex >= mCount) throw new System.InvalidOperationException(); return mItem; } }
		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mItem = null;
			// The count captured at construction is compared on each step, so adding or removing
			// fields mid-enumeration throws InvalidOperationException.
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
		private Fields mArray;
		private int mIndex;
		private int mCount;
		private Field mItem;
		#endregion
	}
}
