/*
 * Enumerates a DictAtom's key and entry pairs by position for non-generic dictionary iteration,
 * asking the dictionary for the key and entry at each index. A null key marks the end of
 * iteration. The same null key makes Current, Key, Value and Entry throw before the first
 * MoveNext, after the end, and after Reset. No count snapshot guards against changes to the
 * dictionary.
 */
using System;
using System.Collections;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Atoms
{
    #region DictAtomEnumerator

    /// <exclude />
	#pragma warning disable 1591
    internal sealed class DictAtomEnumerator : IDictionaryEnumerator
    {
        // Variables
        
        private DictAtom    mDict;
        private Int32       mIndex;
        private String      mKey;
        private Atom        mEntry;

        // Constructor
        
        public DictAtomEnumerator(DictAtom col)
        {
		    mDict	= col;
		    mIndex	= -1;
		    mKey	= null;
		    mEntry	= null;
	    }

        // IEnumerator

        Object IEnumerator.Current
        {
		    get
            {
			    if (mKey == null)
                { throw new InvalidOperationException(); }			
			    // A new DictionaryEntry is built on every read from the cached key and entry.
			    return new DictionaryEntry(
                    mKey,  
                    mEntry);
		    }
	    }

        Boolean IEnumerator.MoveNext()
        {
		    mIndex++;
		    // Key and entry are read at the same index so they stay paired; the first call moves
		    // the index from -1 to 0.
		    mKey = mDict.KeyAt(mIndex);
		    mEntry = mDict.EntryAt(mIndex);
		    // Calls after the end keep advancing the index and keep returning false while the key
		    // stays null.
		    return (mKey != null);
	    }

        void IEnumerator.Reset()
        {
		    mIndex = -1;
		    mKey = null;
            mEntry = null;
	    }

        // IDictionaryEnumerator

        Object IDictionaryEnumerator.Key
        {
		    get
            {
			    if (mKey == null) 
                { throw new InvalidOperationException(); }
			    return mKey;
		    }
	    }


	    Object IDictionaryEnumerator.Value
        {
		    get
            {
			    if (mKey == null) 
                { throw new InvalidOperationException(); }
			    return mEntry;
		    }
	    }

	    DictionaryEntry IDictionaryEnumerator.Entry
        {
		    get
            {
			    if (mKey == null)
                { throw new InvalidOperationException(); }			
			    return new DictionaryEntry( 
                    mKey, 
                    mEntry);
		    }
	    }
    }

	#pragma warning restore 1591

    #endregion
}
