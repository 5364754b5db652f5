using System;
using System.Collections;
using WebAlvetor.ABCpdf8.Objects;

namespace  WebAlvetor.ABCpdf5.Objects {
	internal sealed class IndirectObjectEnumerator : IEnumerator
	{
		private ObjectSoup mCollection;
		private int mIndex;
		private IndirectObject mItem;

		// initializes enumerator
		public IndirectObjectEnumerator(ObjectSoup col) {
			mCollection = col;
			mIndex = -1;
			mItem = null;
		}

		object IEnumerator.Current {
			get {
				return mItem;
			}
		}

		// returns true until beyond the last element
		bool IEnumerator.MoveNext() {
			// Advances before reading, so the first MoveNext after construction or Reset lands on
			// index 0.
			mIndex++;
			mItem = null;
			try {
				// Enumeration ends when the indexer throws ArgumentOutOfRangeException; Current
				// then stays null.
				mItem = mCollection[mIndex];
			} catch (ArgumentOutOfRangeException)	{
				return false;
			}
			return true;
		}

		// resets enumerator to before the first element
		void IEnumerator.Reset() {
			// Moves back to before the first element, matching the constructor's state.
			mIndex=-1;
			mItem = null;
		}
	}
}
