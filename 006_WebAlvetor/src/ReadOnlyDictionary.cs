/*
 * Read-only IDictionary view over another dictionary. Lookups, enumeration and counts forward to
 * the wrapped instance, and every mutating interface member throws NotSupportedException. The
 * wrapped dictionary is stored by reference, not copied, so changes made through the original
 * remain visible here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

sealed class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IDictionary<TKey, TValue> inner;

	/// <summary>
	/// Wraps a new empty Dictionary, which therefore always stays empty.
	/// </summary>
	public ReadOnlyDictionary()
	{
		inner = new Dictionary<TKey, TValue>();
	}

	public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
	{
		inner = dictionary;
	}

	/// <summary>
	/// Mutators are explicit interface implementations, so they are reachable only through an
	/// IDictionary or ICollection reference and never appear on the class itself.
	/// </summary>
	void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
	{
		throw NotSupported();
	}

	public bool ContainsKey(TKey key)
	{
		return inner.ContainsKey(key);
	}

	public ICollection<TKey> Keys
	{
		get { return inner.Keys; }
	}

	bool IDictionary<TKey, TValue>.Remove(TKey key)
	{
		throw NotSupported();
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		return inner.TryGetValue(key, out value);
	}

	public ICollection<TValue> Values
	{
		get { return inner.Values; }
	}

	public TValue this[TKey key]
	{
		get { return inner[key]; }
	}

	TValue IDictionary<TKey, TValue>.this[TKey key]
	{
		get { return this[key]; }
		// The setter exists only to satisfy IDictionary; reads go through the public indexer.
		set { throw NotSupported(); }
	}

	void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
	{
		throw NotSupported();
	}

	void ICollection<KeyValuePair<TKey, TValue>>.Clear()
	{
		throw NotSupported();
	}

	public bool Contains(KeyValuePair<TKey, TValue> item)
	{
		return inner.Contains(item);
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		inner.CopyTo(array, arrayIndex);
	}

	public int Count
	{
		get { return inner.Count; }
	}

	public bool IsReadOnly
	{
		// Reports true, which matches the throwing mutators.
		get { return true; }
	}

	bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
	{
		throw NotSupported();
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		return inner.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private static Exception NotSupported()
	{
		return new NotSupportedException(ManifestStrings.ResolveString(-42208684));
	}
}
