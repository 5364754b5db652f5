/*
 * Walks a DictAtom's entries by position for non-generic dictionary enumeration, fetching the key
 * and atom at each index. Key, Value, Entry and Current all read the pair cached by the last
 * MoveNext, and they throw while no key is cached: before the first move, after Reset, or once
 * MoveNext has returned false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf4.Atoms;
using WebAlvetor.ABCpdf4.Objects;

namespace WebAlvetor.ABCpdf4.Atoms {
  internal sealed class DictAtomEnumerator: IDictionaryEnumerator {
    public DictAtomEnumerator( DictAtom col ) {
      mDict = col;
      // Starts at -1 so the first MoveNext reads index 0.
      mIndex = -1;
      mKey = null;
      mEntry = null;
    }
    object IEnumerator.Current {
      get {
        if ( mKey == null ) throw new InvalidOperationException();
        return new DictionaryEntry( mKey, mEntry );
      }
    }
    /// <summary>
    /// Enumeration stops at the first index whose key comes back null, and no count is checked. The
    /// index keeps growing on further calls.
    /// </summary>
    bool IEnumerator.MoveNext() {
      mIndex++;
      mKey = mDict.KeyAt( mIndex );
      mEntry = mDict.EntryAt( mIndex );
      return ( mKey != null );
    }
    void IEnumerator.Reset() {
      mIndex = -1;
      mKey = null;
      mEntry = null;
    }
    object IDictionaryEnumerator.Key {
      get {
        if ( mKey == null ) throw new InvalidOperationException();
        return mKey;
      }
    }
    object IDictionaryEnumerator.Value {
      get {
        if ( mKey == null ) throw new InvalidOperationException();
        return mEntry;
      }
    }
    DictionaryEntry IDictionaryEnumerator.Entry {
      get {
        if ( mKey == null ) throw new InvalidOperationException();
        return new DictionaryEntry( mKey, mEntry );
      }
    }
    private DictAtom mDict;
    private int mIndex;
    private string mKey;
    private Atom mEntry;
  }
}
