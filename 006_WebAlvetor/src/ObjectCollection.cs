/*
 * Presents a native document handle as a list of IndirectObject values whose list index is the
 * object's ObjectId. Reads and writes go through the native document, and ObjectFactory wraps each
 * returned native handle in a managed object. An object that already belongs to another collection
 * is cloned before it is stored, and is then marked as owned through Soup. CollectionHandle
 * instances attach to the collection, sit in a table of weak references, and walk cross-reference
 * entries (ObjectEntry) that their HandleBinding caches by file offset. ReleaseResources, run from
 * Dispose or the finalizer, detaches the live handles, lets go of the native document and disposes
 * the cached objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed partial class ObjectCollection :
	IList<IndirectObject>,
	IList,
	IDisposable
{
	#region ob functionality

	private AtomValueReader converter;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DocumentHandle nativeDocument;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document2 document;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ObjectCollection.ObjectTable objectTable;
	
	/// <summary>
	/// Handle slots keyed by registration index; the weak references let an unused CollectionHandle
	/// be collected while it is still registered.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Dictionary<int, WeakReference> handles;
	
	/// <summary>
	/// Next slot RegisterHandle tries; it only grows, and wraps around on int overflow.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int nextHandleIndex;

	internal ObjectCollection(DocumentHandle nativeDocument, Document2 document)
	{
		this.nativeDocument = nativeDocument;
		this.document = document;
		// Starts with an empty, non-null dictionary, so IsEmpty is false until ReleaseResources
		// resets the table to its default.
		objectTable = new ObjectCollection.ObjectTable(new Dictionary<int, IndirectObject>());
		AtomConverter = new AtomValueReader(this);
	}

	/// <summary>
	/// ObjectSoup destructor.
	/// </summary>
	[Category("Settings")]
	[Description("ObjectSoup destructor.")]
	~ObjectCollection()
	{
		// Passes false because other managed objects may already be finalized when the finalizer
		// runs.
		ReleaseResources(false);
	}

	/// <summary>
	/// Dispose of the Collection.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the Collection.")]
	public void Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}
	
	/// <summary>
	/// Runs from both Dispose and the finalizer, and each part of it nulls or resets what it freed,
	/// so a second call finds nothing left to do.
	/// </summary>
	internal void ReleaseResources(bool disposing)
	{
		if (handles != null)
		{
			foreach (KeyValuePair<int, WeakReference> item in handles)
			{
				WeakReference reference = item.Value;
				object target = reference.Target;
				// Detach(false) skips UnregisterHandle, because removing entries from the handles
				// dictionary while it is being enumerated would throw.
				if (target is ObjectCollection.CollectionHandle handle)
					handle.Detach(false);
				if (target != null) reference.Target = null;
			}
			handles = null;
		}

		// The native document is committed only when no owning Document2 was supplied; either way
		// the handle is reset so later calls cannot reuse it.
		if (!nativeDocument.IsSatisfied())
		{
			if (document == null)
			{
				nativeDocument.Commit();
			}
			nativeDocument = default(DocumentHandle);
		}
		document = null;
		if (!objectTable.IsEmpty())
		{
			foreach (KeyValuePair<int, IndirectObject> item in objectTable.objects)
			{
				if (item.Value != null) item.Value.Dispose();
			}
			objectTable = default(ObjectCollection.ObjectTable);
		}
		// Every native call here is followed by GC.KeepAlive(this), so the finalizer cannot
		// release nativeDocument while that call is still running.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Gets a converter which can be used for accessing and resolving Atom values.
	/// </summary>
	[Category("Settings")]
	[Description("Gets a converter which can be used for accessing and resolving Atom values.")]
	public AtomValueReader AtomConverter
	{
		get { return converter; }
		private set { converter = value; }
	}

	[Category("Settings")]
	[Description("Gets the number of incremental updates. No object in the collection will have a Revision higher than this.")]
	public int UpdateCount { get; }

	/// <summary>
	/// The last slot holds the offset reported by GetRevisionRange. FillRevisionOffsets writes the
	/// earlier slots from revision 1 and returns where it stopped, and each slot from there up to
	/// the second-to-last is set to -1. Example: four revisions and a return value of 2 give
	/// offsets[2] = -1 and offsets[3] = lastOffset.
	/// </summary>
	public long[] GetXrefOffsets()
	{
		long lastOffset = 0L;
		long[] offsets = new long[nativeDocument.GetRevisionRange(ref lastOffset)];
		if (offsets.Length > 0)
		{
			offsets[offsets.Length - 1] = lastOffset;
			if (offsets.Length > 1)
			{
				for (int revision = nativeDocument.FillRevisionOffsets(1, offsets, offsets.Length - 1); revision < offsets.Length - 1; ++revision)
					offsets[revision] = -1;
			}
		}
		GC.KeepAlive(this);
		return offsets;
	}

	internal ReadOnlyCollection<IndirectObject> AsReadOnly() { return new ReadOnlyCollection<IndirectObject>(this); }

	/// <summary>
	/// Copies the objects in the Collection to an Array.
	/// </summary>
	[Category("Settings")]
	[Description("Copies the objects in the Collection to an Array.")]
	public void CopyTo(IndirectObject[] array, int index)
	{
		int count = nativeDocument.GetCount();
		GC.KeepAlive(this);
		for (int i = 0; i < count; ++i)
		{
			array.SetValue(this[i], index++);
		}
	}

	/// <summary>
	/// Gets or sets the object at the specified index.
	/// </summary>
	[Category("Settings")]
	[Description("Gets or sets the object at the specified index.")]
	public IndirectObject this[int index]
	{
		get { return GetObject(index); }
		set
		{
			// Slot 0 is never written; an assignment to it is silently ignored, just as
			// GetRawObject and Clear leave slot 0 alone.
			if (index < 0)
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42376652));
			if (index == 0)
				return;
			// Cloning keeps the source collection's object unchanged. The clone, not the caller's
			// instance, is the one stored and then marked as owned.
			if (value != null && value.Soup != null)
				value = value.CloneObject();
			// A null value is stored as a default native handle.
			nativeDocument.SetItem(index, (value == null) ? default(NativeThingHandle) : value.NativeHandle);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null)
				value.Soup = this;
		}
	}

	/// <summary>
	/// Returns null when the filtered native lookup yields a handle for which IsSatisfied() is
	/// true; a null kinds array is passed with a count of 0.
	/// </summary>
	internal IndirectObject LoadObject(int index, ObjectKind2[] kinds)
	{
		NativeThingHandle handle = ImageGlueHelpers.FetchFilteredEntry(nativeDocument, index, true, false, kinds, kinds == null ? 0 : kinds.Length);
		GC.KeepAlive(this);
		return handle.IsSatisfied() ? null : ObjectFactory.CreateObject(handle, this);
	}

	/// <summary>
	/// Differs from LoadObject only in the fourth flag passed to FetchFilteredEntry and in
	/// returning null when the created object is not a StreamObject.
	/// </summary>
	internal StreamObject LoadDictionary(int index, ObjectKind2[] kinds)
	{
		NativeThingHandle handle = ImageGlueHelpers.FetchFilteredEntry(nativeDocument, index, true, true, kinds, kinds == null ? 0 : kinds.Length);
		GC.KeepAlive(this);
		return handle.IsSatisfied() ? null : ObjectFactory.CreateObject(handle, this) as StreamObject;
	}

	/// <summary>
	/// Returns a default handle for index 0, for negative indexes and for invalid native results,
	/// so callers only have to test for one empty case.
	/// </summary>
	internal NativeThingHandle GetRawObject(int index)
	{
		NativeThingHandle result = default(NativeThingHandle);
		if (index > 0)
		{
			result = nativeDocument.GetItem(index, null);
			GC.KeepAlive(this);
			if (result.IsInvalid())
				result = default(NativeThingHandle);
		}
		return result;
	}

	/// <summary>
	/// The object that FindObject creates is disposed straight away, because only the resolved
	/// reference atom is wanted.
	/// </summary>
	internal ReferenceAtom2 ResolveAtom(WebAlvetor.IG.Atoms.Atom name)
	{
		ReferenceAtom2 atom;
		IndirectObject obj = FindObject(ref name, out atom);
		if (obj != null) obj.Dispose();
		return atom;
	}

	/// <summary>
	/// Returns name as FindObject rewrote it through the ref parameter, that is, the last atom
	/// reached in the chain.
	/// </summary>
	internal WebAlvetor.IG.Atoms.Atom ResolveAtomValue(WebAlvetor.IG.Atoms.Atom name)
	{
		IndirectObject obj = FindObject(ref name, out ReferenceAtom2 atom);
		if (obj != null) obj.Dispose();
		return name;
	}
	internal IndirectObject FindObject(WebAlvetor.IG.Atoms.Atom name) { return FindObject(ref name, out _); }
	/// <summary>
	/// Only ReferenceAtom2 names are followed; any other atom gives a null object and a null atom.
	/// </summary>
	internal IndirectObject FindObject(ref WebAlvetor.IG.Atoms.Atom name, out ReferenceAtom2 atom)
	{
		if (!(name is ReferenceAtom2))
		{
			atom = null;
			return null;
		}

		IndirectObject obj = null;
		NativeThingHandle found = default(NativeThingHandle);
		AtomHandle last = name.Handle;
		AtomHandle resolved = default(AtomHandle);
		try
		{
			// ReadDescriptorChain moves last to the final atom of the chain and sets resolved to
			// the last reference atom it met.
			found = ImageGlueHelpers.ReadDescriptorChain(nativeDocument, ref last, out resolved);
			GC.KeepAlive(this);
			GC.KeepAlive(name);
		}
		finally
		{
			// This runs in finally, so the out and ref results are assigned even when the native
			// read throws. The caller's own instance is reused when the resolved handle is
			// unchanged.
			atom = resolved.IsSatisfied() ? null : (ReferenceAtom2)(resolved == name.Handle ? name : WebAlvetor.IG.Atoms.Atom.Wrap(resolved));
			if (last != name.Handle)
				name = last.IsSatisfied() ? null : WebAlvetor.IG.Atoms.Atom.Wrap(last);
			if (!found.IsSatisfied())
				obj = ObjectFactory.CreateObject(found, this);
		}

		return obj;
	}

	/// <summary>
	/// Returns the index that the native FindItem reports for the handle; a null object is looked
	/// up as a default handle.
	/// </summary>
	[Category("Settings")]
	public int AddObject(IndirectObject obj)
	{
		if (obj != null && obj.Soup != null)
			obj = obj.CloneObject();		// remove relations of objects loaded in another soup
		int index = nativeDocument.FindItem((obj == null) ? default(NativeThingHandle) :
						  obj.NativeHandle);
		GC.KeepAlive(this);
		GC.KeepAlive(obj);
		if (obj != null)
			obj.Soup = this;
		return index;
	}

	/// <summary>
	/// Removes all objects from the Collection.
	/// </summary>
	[Category("Settings")]
	[Description("Removes all objects from the Collection.")]
	public void Clear()
	{
		// Slot 0 is kept, and Count is read once before any removal.
		for (int count = Count, index = 1; index < count; ++index)
			nativeDocument.RemoveItem(index);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Determines whether the Collection contains a specific object.
	/// </summary>
	[Category("Settings")]
	[Description("Determines whether the Collection contains a specific object.")]
	public bool Contains(IndirectObject obj)
	{
		if (obj == null)
			return false;
		// TryAssign is the native membership test; a null object always gives false.
		bool found = nativeDocument.TryAssign(obj.NativeHandle);
		GC.KeepAlive(this);
		GC.KeepAlive(obj);
		return found;
	}

	/// <summary>
	/// Determines the index of a specific object.
	/// </summary>
	[Category("Settings")]
	[Description("Determines the index of a specific object.")]
	public int IndexOf(IndirectObject obj)
	{
		// An object's position in the collection is its ObjectId, so no search is needed once
		// Contains succeeds.
		return Contains(obj) ? obj.ObjectId : -1;
	}

	/// <summary>
	/// Inserts an object into the Collection at the specified position.
	/// </summary>
	[Category("Settings")]
	[Description("Inserts an object into the Collection at the specified position.")]
	public void Insert(int index, IndirectObject obj)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Removes an object from the Collection.
	/// </summary>
	[Category("Settings")]
	[Description("Removes an object from the Collection.")]
	public bool Remove(IndirectObject obj)
	{
		if (!Contains(obj))
			return false;
		RemoveAt(obj.ObjectId);
		return true;
	}

	/// <summary>
	/// Removes an object at a specified position from the Collection.
	/// </summary>
	[Category("Settings")]
	[Description("Removes an object at a specified position from the Collection.")]
	public void RemoveAt(int index)
	{
		// RemoveItem returns the index it actually removed; any other value means nothing was
		// removed at the requested index, and that is reported as out of range.
		int removed = nativeDocument.RemoveItem(index);
		GC.KeepAlive(this);
		if (removed != index)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42376701));
	}

	/// <summary>
	/// Gets an enumerator for the Collection.
	/// </summary>
	[Category("Settings")]
	[Description("Gets an enumerator for the Collection.")]
	public IEnumerator<IndirectObject> GetEnumerator()
	{
		return new BaseBookmarkEnumerator(this);
	}

	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Settings")]
	[Description("The Catalog for the document.")]
	public Catalog Catalog { get { return (document != null) ? (this[document.RootCatalogId] as Catalog) : null; } }

	/// <summary>
	/// The Trailer or XRef for the document.
	/// </summary>
	[Category("Settings")]
	[Description("The Trailer or XRef for the document.")]
	public StreamObject Trailer { get; }

	#endregion ob functionality

	#region ICollection<IndirectObject>

	bool ICollection<IndirectObject>.IsReadOnly { get { return false; } }
	void ICollection<IndirectObject>.Add(IndirectObject item) { AddObject(item); }

	#endregion ICollection<IndirectObject>

	#region IList

	bool IList.IsFixedSize { get { return false; } }
	bool IList.IsReadOnly { get { return false; } }
	object IList.this[int index]
	{
		get { return this[index]; }
		// The casts in the untyped IList members throw InvalidCastException for values that are
		// not IndirectObject.
		set { this[index] = (IndirectObject)value; }
	}
	int IList.Add(object item) { return AddObject((IndirectObject)item); }
	bool IList.Contains(object value)
	{
		// Values of the wrong type give false here and -1 from IndexOf, and Remove ignores them.
		return ((value == null || value is IndirectObject) ? Contains((IndirectObject)value) : false);
	}
	int IList.IndexOf(object value)
	{
		return ((value == null || value is IndirectObject) ? IndexOf((IndirectObject)value) : -1);
	}
	void IList.Insert(int index, object value) { Insert(index, (IndirectObject)value); }
	void IList.Remove(object value)
	{
		if (value == null || value is IndirectObject)
			Remove((IndirectObject)value);
	}

	#endregion IList

	#region ICollection

	bool ICollection.IsSynchronized { get { return false; } }
	/// <summary>
	/// Returns the owning Document2, which is null after ReleaseResources.
	/// </summary>
	object ICollection.SyncRoot { get { return document; } }
	void ICollection.CopyTo(Array array, int index)
	{
		int count = nativeDocument.GetCount();
		GC.KeepAlive(this);
		for (int i = 0; i < count; ++i)
		{
			array.SetValue(this[i], index++);
		}
	}

	#endregion ICollection

	#region IEnumerable

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	#endregion IEnumerable

	#region handle functionality

	internal Document2 GetRootHandle() { return document; }

	/// <summary>
	/// Tries slots from nextHandleIndex. An occupied slot whose handle has been collected is reused
	/// by retargeting the WeakReference already in it. A full wrap back to the first index tried,
	/// with every slot held by a live handle, throws OverflowException.
	/// </summary>
	private int RegisterHandle(ObjectCollection.CollectionHandle handle)
	{
		if (handles == null)
			handles = new Dictionary<int, WeakReference>();
		int start = nextHandleIndex;
		int index = nextHandleIndex++;
		WeakReference reference = new WeakReference(handle);
		for (; !handles.TryAdd(index, reference); index = nextHandleIndex++)
		{
			WeakReference existing = handles[index];
			if (existing.Target == null)
			{
				// The new WeakReference is not stored, so its target is cleared.
				existing.Target = handle;
				reference.Target = null;
				return index;
			}
			if (nextHandleIndex == start)
			{
#pragma warning disable CA2201 // Do not raise reserved exception types
				throw new OverflowException(ManifestStrings.ResolveString(-42376674));
#pragma warning restore CA2201 // Do not raise reserved exception types
			}
		}
		return index;
	}

	/// <summary>
	/// Removes the slot only when it still holds this handle and returns true then. A slot whose
	/// handle was collected is pruned but gives false; a slot reused by another handle is left
	/// untouched.
	/// </summary>
	private bool UnregisterHandle(int index, ObjectCollection.CollectionHandle handle)
	{
		if (!handles.TryGetValue(index, out WeakReference reference))
			return false;
		object target = reference.Target;
		if (target == handle)
		{
			reference.Target = null;
			return handles.Remove(index);
		}
		else if (target == null)
		{
			handles.Remove(index);
		}
		return false;
	}

	/// <summary>
	/// Binds to an ObjectCollection through Attach and reads entries lazily. objectNumber serves as
	/// a state marker: 0 means never attached or a failed attach, a positive value means attached,
	/// and ~0L (-1) means detached, which turns the getters into ObjectDisposedException.
	/// </summary>
	internal sealed class CollectionHandle : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.CollectionHandle.HandleBinding binding;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int handleIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long objectNumber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long resolvedNumber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long entryOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.ObjectEntry entry;

		public CollectionHandle() { }

		public void Attach(ObjectCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42373879));
			if (binding != null)
				throw new InvalidOperationException(ManifestStrings.ResolveString(-42373884));
			// resolvedNumber is seeded with -2 before the call, and the three-reference
			// GetRevisionRange overload must return -2, or Attach throws.
			resolvedNumber = -2L;
			if (collection.nativeDocument.GetRevisionRange(ref objectNumber, ref resolvedNumber, ref entryOffset) != -2)
				throw IGException.Create(ManifestStrings.ResolveString(-42373765));
			GC.KeepAlive(collection);
			// A non-positive object number is reset to 0 before throwing, so GetObjectNumber
			// returns 0 afterwards rather than throwing ObjectDisposedException.
			if (objectNumber <= 0L)
			{
				objectNumber = 0L;
				throw IGException.Create(ManifestStrings.ResolveString(-42373715));
			}
			binding = new ObjectCollection.CollectionHandle.HandleBinding(collection);
			// Registration happens after the binding exists, so Detach, which checks the binding,
			// can always unregister.
			this.handleIndex = collection.RegisterHandle(this);
		}

		public void Dispose()
		{
			Detach(true);
		}

		/// <summary>
		/// clearIndex is false only when called from ReleaseResources, which is enumerating the
		/// handles dictionary at that moment.
		/// </summary>
		internal void Detach(bool clearIndex)
		{
			if (binding != null)
			{
				entry = null;
				if (clearIndex)
					binding.owner.UnregisterHandle(handleIndex, this);
				binding.Release(true);
				resolvedNumber = 0L;
				entryOffset = 0L;
				// ~0L is -1, which GetObjectNumber and ResolveNumber treat as disposed.
				objectNumber = ~0L;
				binding = null;
			}
		}

		public bool IsAttached()
		{
			return binding != null;
		}

		public long GetObjectNumber()
		{
			if (binding == null && objectNumber < 0L)
				throw new ObjectDisposedException(ManifestStrings.ResolveString(-42373757));
			return this.objectNumber;
		}

		/// <summary>
		/// A non-zero resolvedNumber, whether set by Attach or by an earlier call, is returned as
		/// it is. Otherwise the native document resolves objectNumber; an error message, or a
		/// result of 0, throws.
		/// </summary>
		public long ResolveNumber()
		{
			if (this.resolvedNumber == 0L)
			{
				if (binding == null)
				{
					if (objectNumber < 0L)
						throw new ObjectDisposedException(ManifestStrings.ResolveString(-42373757));
				}
				else
				{
					string message = null;
					resolvedNumber = binding.owner.nativeDocument.ResolveOffset(objectNumber, out message);
					GC.KeepAlive(binding.owner);
					if (message != null)
						throw IGException.Create(message);
					if (resolvedNumber == 0L)
						throw IGException.Create(ManifestStrings.ResolveString(-42373735));
				}
			}
			return resolvedNumber;
		}

		/// <summary>
		/// Uses entryOffset when Attach produced one and falls back to ResolveNumber otherwise. The
		/// result is cached until Detach clears it.
		/// </summary>
		public ObjectCollection.ObjectEntry GetEntry()
		{
			if (entry == null)
			{
				long offset = entryOffset;
				if (offset == 0L)
					offset = ResolveNumber();
				if (offset != 0L)
					entry = binding.GetEntry(offset, ObjectCollection.ObjEntityRole.Root);
			}
			return entry;
		}

		/// <summary>
		/// Owns the native reference used for reading entries and the cache of ObjectEntry values
		/// keyed by offset. Null values in the cache record offsets where nothing was found.
		/// </summary>
		internal sealed class HandleBinding
		{
			public readonly ObjectCollection owner;
			public DocumentHandle.NativeRef handle;
			public SortedList<long, ObjectCollection.ObjectEntry> entries;

			public HandleBinding(ObjectCollection owner)
			{
				this.owner = owner;
			}

			/// <summary>
			/// The finalizer frees only the native reference, because the cached entries are
			/// managed objects that may already be finalized.
			/// </summary>
			~HandleBinding()
			{
				Release(false);
			}

			public void Release(bool clearDependents)
			{
				if (handle.Pointer != IntPtr.Zero)
				{
					owner.nativeDocument.ReleaseRef(handle);
					GC.KeepAlive(owner);
					GC.KeepAlive(this);
					handle.Pointer = IntPtr.Zero;
				}
				// Once the native reference is released there is nothing left for the finalizer to
				// do.
				GC.SuppressFinalize(this);
				if (clearDependents && entries != null)
				{
					foreach (KeyValuePair<long, ObjectCollection.ObjectEntry> item in entries)
					{
						if (item.Value != null) item.Value.ReleaseValue();
					}
					entries = null;
				}
			}

			/// <summary>
			/// Returns the cached entry when there is one, null included. An entry cached as XRef
			/// that is requested under a different role takes that new role, and a requested XRef
			/// role never changes an entry's role.
			/// </summary>
			public ObjectCollection.ObjectEntry GetEntry(long offset, ObjectCollection.ObjEntityRole role)
			{
				if (entries == null)
					entries = new SortedList<long, ObjectCollection.ObjectEntry>();
				if (entries.TryGetValue(offset, out ObjectCollection.ObjectEntry entry))
				{
					if (entry != null && entry.GetKind() == ObjectCollection.ObjEntityRole.XRef && role != ObjectCollection.ObjEntityRole.XRef)
						entry.SetKind(role);
				}
				else
				{
					long startOffset = 0L;
					long lengthRead = 0L;
					long lengthStreamOffset = 0L;
					long headerOffset = 0L;
					long nextOffset = 0L;
					string message = null;
					NativeThingHandle found;
					int mode = (role == ObjectCollection.ObjEntityRole.XRef) ? 2 : ((role == ObjectCollection.ObjEntityRole.PrivateXRef) ? 6 : 0);
					// ReadEntry can return a different native reference, so the field is replaced
					// with whatever it returns.
					handle = owner.nativeDocument.ReadEntry(handle, mode, offset, out found, ref startOffset, ref lengthRead, ref lengthStreamOffset, ref headerOffset, ref nextOffset, out message);
					GC.KeepAlive(owner);
					GC.KeepAlive(this);
					if (message != null)
						throw IGException.Create(message);
					// When nothing is found, the real start offset is cached as null as well, so a
					// later lookup at either offset skips the native read.
					if (found.IsSatisfied())
					{
						if (startOffset != offset && startOffset != 0L && !entries.TryGetValue(startOffset, out entry))
							entries.Add(startOffset, null);
					}
					else
					{
						// Only stream objects become entries; any other object is disposed and
						// cached as null. The entry's start is the reported startOffset, or the
						// requested offset when 0 is reported.
						IndirectObject obj = ObjectFactory.CreateObject(found, owner);
						StreamObject stream = obj as StreamObject;
						if (stream == null)
							obj.Dispose();
						else
							entry = new ObjectCollection.ObjectEntry(this, role, stream, (startOffset != 0L) ? startOffset : offset, lengthRead, lengthStreamOffset, headerOffset, nextOffset);
						// The entry is also stored under its real start offset, unless that offset
						// is cached already, so a later lookup by either offset finds an entry.
						if (startOffset != offset && startOffset != 0L && !entries.ContainsKey(startOffset))
							entries.Add(startOffset, entry);
					}
					entries.Add(offset, entry);
				}
				return entry;
			}
		}
	}

	/// <summary>
	/// Caches the collection's objects by id. The default struct, with a null dictionary, stands
	/// for the state after release.
	/// </summary>
	private struct ObjectTable : ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection>
	{
		public readonly Dictionary<int, IndirectObject> objects;

		public ObjectTable(Dictionary<int, IndirectObject> objects)
		{
			this.objects = objects;
		}

		public ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection> Clone()
		{
			return null;
		}

		public bool IsEmpty() { return objects == null; }

		Dictionary<int, IndirectObject> ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection>.
			Objs { get { return objects; } }
		IndirectObject ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection>.CreateObj(NativeThingHandle handle, ObjectCollection collection)
		{
			return ObjectFactory.CreateObject(handle, collection);
		}
		NativeThingHandle ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection>.GetN(IndirectObject obj)
		{
			return obj.NativeHandle;
		}
		ObjectKind2 ImageGlueHelpers.IObjectCache<IndirectObject, ObjectCollection>.GetCreationType(IndirectObject obj)
		{
			return obj.Kind;
		}
	}

	/// <summary>
	/// One cross-reference section read at a file offset, linked to the section named by its length
	/// key and to the next one. It owns its stream and dictionary until ReleaseValue.
	/// </summary>
	internal sealed class ObjectEntry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.CollectionHandle.HandleBinding binding;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.ObjEntityRole kind;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private StreamObject stream;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long startOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long lengthRead;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long lengthStreamOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long headerOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long nextOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DictAtom dictionary;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long? previousOffset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.ObjectEntry previousEntry;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectCollection.ObjectEntry nextEntry;

		internal ObjectEntry(
				ObjectCollection.CollectionHandle.HandleBinding binding,
				ObjectCollection.ObjEntityRole kind,
				StreamObject stream,
				long startOffset,
				long lengthRead,
				long lengthStreamOffset,
				long headerOffset,
				long nextOffset
			)
		{
			this.binding = binding;
			this.kind = kind;
			this.stream = stream;
			this.startOffset = startOffset;
			this.lengthRead = lengthRead;
			this.lengthStreamOffset = lengthStreamOffset;
			this.headerOffset = headerOffset;
			this.nextOffset = nextOffset;
		}

		/// <summary>
		/// Runs at most once, since binding is cleared at the end. Afterwards the accessors throw
		/// ObjectDisposedException.
		/// </summary>
		internal void ReleaseValue()
		{
			if (binding != null)
			{
				if (dictionary != null)
				{
					dictionary.Release();
					dictionary = null;
				}
				if (stream != null)
				{
					stream.Dispose();
					stream = null;
				}
				this.previousEntry = null;
				this.nextEntry = null;
				binding = null;
			}
		}

		/// <summary>
		/// A nextOffset of 0 or less with lengthRead 0 gives FirstLast, and with lengthRead
		/// non-zero gives FirstNotLast; any positive nextOffset gives NotFirstLast.
		/// </summary>
		public ObjectCollection.ObjLocationType GetStatus()
		{
			return (nextOffset <= 0) ?
				((lengthRead == 0L) ? ObjectCollection.ObjLocationType.FirstLast : ObjectCollection.ObjLocationType.FirstNotLast) :
				ObjectCollection.ObjLocationType.NotFirstLast;
		}

		internal ObjectCollection.ObjEntityRole GetKind() { return kind; }

		/// <summary>
		/// Switching between XRef and any other role clears the cached previousOffset, because
		/// GetLengthEntry works it out differently for XRef entries.
		/// </summary>
		internal void SetKind(ObjectCollection.ObjEntityRole kind)
		{
			if ((this.kind == ObjectCollection.ObjEntityRole.XRef) != (kind == ObjectCollection.ObjEntityRole.XRef))
				previousOffset = null;
			this.kind = kind;
		}

		public long GetStartOffset()
		{
			return startOffset;
		}

		public DictAtom GetDictionary()
		{
			if (dictionary == null)
			{
				if (binding == null)
					throw new ObjectDisposedException(ManifestStrings.ResolveString(-42008797));
				dictionary = (DictAtom)stream.Content;
			}
			return dictionary;
		}

		/// <summary>
		/// The stream is exposed only for a FirstLast entry; every other status gives null.
		/// </summary>
		public StreamObject GetObject()
		{
			if (binding == null)
				throw new ObjectDisposedException(ManifestStrings.ResolveString(-42008797));
			return (GetStatus() == ObjectCollection.ObjLocationType.FirstLast) ? stream : null;
		}

		/// <summary>
		/// The previous offset is worked out once: 0 for an XRef entry, otherwise a long read from
		/// the stream. A positive offset loads the linked entry as PrivateStreamData when this
		/// entry has a next section or a non-zero lengthRead, and as PrivateXRef otherwise.
		/// </summary>
		public ObjectCollection.ObjectEntry GetLengthEntry()
		{
			if (previousEntry == null)
			{
				if (binding == null)
					throw new ObjectDisposedException(ManifestStrings.ResolveString(-42008797));
				long prev;
				if (previousOffset == null)
				{
					prev = (kind == ObjectCollection.ObjEntityRole.XRef) ? 0L : stream.GetLong(ManifestStrings.ResolveString(-42376668));
					previousOffset = prev;
				}
				else
					prev = previousOffset.GetValueOrDefault();
				if (prev > 0)
					previousEntry = binding.GetEntry(prev,
							((nextOffset > 0L || lengthRead != 0L) ?
								ObjectCollection.ObjEntityRole.PrivateStreamData :
								ObjectCollection.ObjEntityRole.PrivateXRef));
			}
			return previousEntry;
		}

		/// <summary>
		/// The next section is always loaded in the XRef role, and only when nextOffset is
		/// positive.
		/// </summary>
		public ObjectCollection.ObjectEntry GetNextEntry()
		{
			if (this.nextEntry == null)
			{
				if (binding == null)
					throw new ObjectDisposedException(ManifestStrings.ResolveString(-42008797));
				if (nextOffset > 0)
					nextEntry = binding.GetEntry(nextOffset, ObjectCollection.ObjEntityRole.XRef);
			}
			return this.nextEntry;
		}

		/// <summary>
		/// A FirstLast entry prints its stream. Any other entry prints the raw text between
		/// startOffset and headerOffset, followed by its dictionary.
		/// </summary>
		public override string
			ToString()
		{
			if (binding == null)
				throw new ObjectDisposedException(ManifestStrings.ResolveString(-42008797));
			if (GetStatus() == ObjectCollection.ObjLocationType.FirstLast)
				return stream.ToString();
			else
			{
				string sBeforeHeader = "";
				if (startOffset < headerOffset)
				{
					long cbBeforeHeader = headerOffset - startOffset;
					// ReadString takes an int length, so any gap longer than int.MaxValue is
					// rejected before the cast.
					if (cbBeforeHeader > int.MaxValue)
						throw new OverflowException(ManifestStrings.ResolveString(-42373646) + cbBeforeHeader.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ManifestStrings.ResolveString(-42373694));
					sBeforeHeader = binding.owner.nativeDocument.ReadString(startOffset, (int)cbBeforeHeader);
					GC.KeepAlive(binding.owner);
				}
				return (sBeforeHeader) + GetDictionary().ToString();
			}
		}
	}

	#endregion handle functionality
}
