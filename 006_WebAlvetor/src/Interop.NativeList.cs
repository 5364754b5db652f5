/*
 * Presents a native array of object pointers as a read-only IList and creates managed wrappers on
 * demand. The subclass supplies CreateItem for a non-zero pointer. GetItem reads the pointer at
 * index times pointer size and caches the wrapper; the indexer, CopyTo and the enumerator all go
 * through it. Every mutating member throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static partial class Interop {
	internal abstract class NativeList<T0> : IList<T0> where T0: class, INativeObject {
		IntPtr address; int count; T0[] cache;
		protected abstract T0 CreateItem(IntPtr handle);
		protected NativeList(IntPtr address, int count) { this.address = address; this.count = count; }

		static int GetPointerSize() { return NativeBridge.PointerSize; }

		public int Count { get { return count; } } bool ICollection<T0>.IsReadOnly { get { return true; } }

		public T0 this[int index] { get { if (index < 0 || index >= count) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42289587), index, ManifestStrings.ResolveString(-42046519)); return GetItem(index); } set { throw new NotSupportedException(); } }

		/// <summary>
		/// A zero pointer gives null and is never cached, so that slot is read from native memory
		/// again on every access.
		/// </summary>
		T0 GetItem(int index) { if (cache == null) cache = new T0[count]; if (cache[index] == null) { IntPtr handle = NativeInterop.ReadIntPtrAt(address, GetPointerSize() * index); if (handle != System.IntPtr.Zero) cache[index] = CreateItem(handle); } return cache[index]; }

		public bool Contains(T0 item) { return IndexOf(item) >= 0; }

		/// <summary>
		/// A slot with a cached wrapper is compared with Equals. Otherwise the raw pointer is
		/// compared with the item's native handle, and a null item matches a zero pointer. A raw
		/// match stores the item as that slot's wrapper, but only if the cache array already
		/// exists.
		/// </summary>
		public int IndexOf(T0 item) { for (int index = 0; index < count; ++index) { bool found; if (cache != null && cache[index] != null) found = item != null && item.Equals(cache[index]); else found = NativeInterop.ReadIntPtrAt(address, GetPointerSize() * index) == (item == null ? System.IntPtr.Zero : item.GetNativeHandle()); if (found) { if (cache != null && cache[index] == null && item != null) cache[index] = item; return index; } } return -1; }

		public void CopyTo(T0[] array, int arrayIndex) { if (array == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42289576));
			if (arrayIndex < 0 || array.Length - arrayIndex < count) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42289577), arrayIndex, ManifestStrings.ResolveString(-42046519)); for (int index = 0; index < count; ++index) array[arrayIndex + index] = GetItem(index); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public IEnumerator<T0> GetEnumerator() { return new Interop.NativeList<T0>.NativeListEnumerator(this); }

		internal sealed class NativeListEnumerator : IEnumerator<T0> { Interop.NativeList<T0> list; int position; public NativeListEnumerator(Interop.NativeList<T0> list) { this.list = list; position = -1; } void IDisposable.Dispose() { }

			public T0 Current { get { if (position < 0 || position >= list.count) throw new InvalidOperationException(); return list.GetItem(position); } } object IEnumerator.Current { get { return Current; } }

			public void Reset() { position = -1; }
			/// <summary>
			/// Once position reaches count it stops advancing, so calls past the end keep returning
			/// false instead of counting up toward overflow.
			/// </summary>
			public bool MoveNext() { if (position < list.count && ++position < list.Count) return true; return false; } }

		void ICollection<T0>.Add(T0 item) { throw new NotSupportedException(); } void ICollection<T0>.Clear() { throw new NotSupportedException(); } bool ICollection<T0>.Remove(T0 item) { throw new NotSupportedException(); } void IList<T0>.Insert(int index, T0 item) { throw new NotSupportedException(); } void IList<T0>.RemoveAt(int index) { throw new NotSupportedException(); } } }
