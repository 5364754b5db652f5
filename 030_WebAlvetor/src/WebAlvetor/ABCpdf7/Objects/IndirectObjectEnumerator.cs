/*
 * Walks an ObjectSoup by index and throws if the soup's count changes during enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf7.Objects
{
	internal sealed class IndirectObjectEnumerator : IEnumerator<IndirectObject> 
	{
		// members
		private ObjectSoup	mArray;
		/// <summary>
		/// Starts at -1, so the first MoveNext moves to index 0.
		/// </summary>
		private int			mIndex;
		private int			mCount;
		private IndirectObject	mItem;
		
		// construction
		public IndirectObjectEnumerator(ObjectSoup col) 
		{
			mArray = col;
			mIndex = -1;
			// This count is fixed here, and MoveNext compares it with the live count.
			mCount = mArray.Count;
			mItem = null;
		}
		
		// contract
		void IDisposable.Dispose() 
		{
		} 

		public IndirectObject Current {
			get { return mItem; }
		}
		
		object IEnumerator.Current
		{
			get { return Current; }
		}
		
		public bool MoveNext() 
		{
			mIndex++;
			// Cleared first, so Current is null after enumeration ends.
			mItem = null;
			if (mCount != mArray.Count)
			{
				throw new InvalidOperationException();
			}
			// With 3 objects, indexes 0 to 2 return true and index 3 returns false.
			if (mIndex < 0 || mIndex >= mCount)
			{
				return false;
			}
			mItem = mArray[mIndex];
			return true;
		}
		
		public void Reset() 
		{
			mIndex	= -1;
			mItem	= null;
		}
	}
}
