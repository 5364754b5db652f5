using System.Collections;
using System.Collections.Generic;

internal sealed partial class ConvertingList2<T, T2, T3, T4> : IList<T> where T3 : IList<T2> where T4 : IStoreConverter<T, T2>
{
	internal T3 storage;
	private T4 converter;

	public ConvertingList2(T4 converter, T3 storage) {
		this.converter = converter;
		this.storage = storage;
	}
	public T this[int index] {
		get { return converter.FromStored(storage[index]); }
		set { storage[index] = converter.ToStored(value); }
	}
	public int Count {
		get { return storage.Count; }
	}
	public bool IsReadOnly {
		get { return storage.IsReadOnly; }
	}
	public void Add(T item) {
		storage.Add(converter.ToStored(item));
	}
	public void Clear() {
		storage.Clear();
	}
	public bool Contains(T item) {
		return storage.Contains(converter.ToStored(item));
	}
	public int IndexOf(T item) {
		return storage.IndexOf(converter.ToStored(item));
	}
	public void Insert(int index, T item) {
		storage.Insert(index, converter.ToStored(item));
	}
	public bool Remove(T item) {
		return storage.Remove(converter.ToStored(item));
	}
	public void RemoveAt(int index) {
		storage.RemoveAt(index);
	}
	public void CopyTo(T[] array, int arrayIndex) {
		for (int i = 0; i < storage.Count; i++) array[arrayIndex + i] = converter.FromStored(storage[i]);
	}
	public IEnumerator<T> GetEnumerator() {
		for (int i = 0; i < storage.Count; i++) yield return converter.FromStored(storage[i]);
	}
	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
