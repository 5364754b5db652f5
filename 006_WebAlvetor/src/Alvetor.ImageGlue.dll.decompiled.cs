/*
 * Manages a per-instance scratch directory under the shared temp location, optionally prefixed
 * with the process id so directories left by dead processes can be removed, and optionally held
 * open through a native handle. The directory is created in the constructor and removed on Dispose
 * or finalization. Alongside it are a three-field value tuple with ordering and structural
 * equality, and an image state record that shares a reference-counted ReferencedNode between
 * derived states. Also included are a filter with two shared wrapper instances, and a small struct
 * that pairs a list with an accessor that reads its items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Owns one freshly created directory. Callers read its path, may hold a lock handle on it, and
/// dispose it to delete the directory and its contents.
/// </summary>
internal sealed class TemporaryDirectory : IDisposable
{
	private string directoryPath;

	/// <summary>
	/// Only read by Dispose: when true, a failed delete is retried once later instead of being left
	/// in place.
	/// </summary>
	private bool retained;

	/// <summary>
	/// Null whenever no lock is held; OpenLock sets it and ReleaseLock clears it.
	/// </summary>
	private SafeFileHandle lockHandle;

	public TemporaryDirectory()
		: this(null)
	{
	}

	public TemporaryDirectory(string subFolder)
		: this(subFolder, false)
	{
	}

	/// <summary>
	/// A null or empty subFolder places the directory directly under the temp directory. The parent
	/// is created first if absent, so the later CreateDirectory calls need only add one level.
	/// </summary>
	public TemporaryDirectory(string subFolder, bool tagWithProcess)
	{
		string parentPath = TempFile.GetTempDirectory();
		if (!string.IsNullOrEmpty(subFolder))
		{
			parentPath = System.IO.Path.Combine(parentPath, subFolder);
		}
		if (!System.IO.Directory.Exists(parentPath))
		{
			System.IO.Directory.CreateDirectory(parentPath);
		}
		// Locking on the type object serializes directory creation across every instance in this
		// process. This keeps two constructors from choosing and creating the same name at once,
		// and from running orphan cleanup in parallel.
		lock (typeof(TemporaryDirectory))
		{
			// Up to five random names are tried. A name is rejected if either a file or a
			// directory already has it.
			for (int i = 0; i < 5; i++)
			{
				directoryPath = System.IO.Path.Combine(parentPath, CreateDirectoryName(tagWithProcess));
				if (!System.IO.File.Exists(directoryPath) && !System.IO.Directory.Exists(directoryPath))
				{
					if (tagWithProcess)
					{
						// Orphan cleanup runs only in tagged mode and only once a free name is
						// found, before this instance's own directory exists.
						DeleteOrphanedDirectories(parentPath);
					}
					System.IO.Directory.CreateDirectory(directoryPath);
					return;
				}
			}
		}
		// Reached only when all five candidate names collided with existing entries.
		throw IGException.Create("Unable to create temporary directory.");
	}

	/// <summary>
	/// In tagged mode the name is "&lt;process id&gt;.&lt;random part&gt;". GetRandomFileName
	/// yields an 8.3-style name, and its extension is dropped when the dot is past index 6. For
	/// example, process 1234 and "k3j2f9qa.x1z" give "1234.k3j2f9qa". Untagged names are used as
	/// returned.
	/// </summary>
	private string CreateDirectoryName(bool tagWithProcess)
	{
		if (tagWithProcess)
		{
			string processId = Process.GetCurrentProcess().Id.ToString();
			string randomName = System.IO.Path.GetRandomFileName();
			int dotIndex = randomName.IndexOf(".");
			if (dotIndex > 6)
			{
				randomName = randomName.Substring(0, dotIndex);
			}
			return processId + "." + randomName;
		}
		return System.IO.Path.GetRandomFileName();
	}

	/// <summary>
	/// Deletes sibling directories whose name starts with a numeric process id, followed by a dot,
	/// that no running process has. Failures on any one directory are swallowed so cleanup never
	/// stops construction.
	/// </summary>
	private void DeleteOrphanedDirectories(string parentPath)
	{
		HashSet<int> runningIds = null;
		string[] directories = System.IO.Directory.GetDirectories(parentPath);
		foreach (string directory in directories)
		{
			string fileName = System.IO.Path.GetFileName(directory);
			int dotIndex = fileName.IndexOf(".");
			if (dotIndex > 0)
			{
				int processId = 0;
				// Names with no dot, or a non-numeric part before the first dot, are skipped, so
				// untagged directories are never touched.
				if (!int.TryParse(fileName.Substring(0, dotIndex), out processId))
				{
					continue;
				}
				try
				{
					// The process list is read at most once per call, and only when the first
					// tagged directory is found.
					if (runningIds == null)
					{
						runningIds = new HashSet<int>();
						Process[] processes = Process.GetProcesses();
						foreach (Process process in processes)
						{
							runningIds.Add(process.Id);
						}
					}
					// A directory is kept whenever any running process has a matching id, whatever
					// that process is.
					if (!runningIds.Contains(processId))
					{
						System.IO.Directory.Delete(directory, true);
					}
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Timer callback for a second delete attempt. The timer is disposed only when the delete
	/// succeeds. Any failure is silently dropped and no further attempt is made.
	/// </summary>
	private void RetryDelete(object state)
	{
		try
		{
			System.IO.Directory.Delete(directoryPath, true);
			// The state array's first slot holds the timer that invoked this callback.
			Timer timer = (Timer)((object[])state)[0];
			if (timer != null)
			{
				timer.Dispose();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// The lock is released before deleting, since an open handle on the directory can make the
	/// delete fail. A missing directory is accepted silently.
	/// </summary>
	public void Dispose()
	{
		ReleaseLock();
		if (directoryPath != null)
		{
			try
			{
				System.IO.Directory.Delete(directoryPath, true);
			}
			catch (Exception ex)
			{
				// A retry is scheduled only for failures other than DirectoryNotFoundException,
				// and only when the instance is retained.
				if (!(ex is DirectoryNotFoundException) && retained)
				{
					// The array is created before the timer and filled afterwards so the callback
					// can reach its own timer. A period of -1 makes it fire once, 10 seconds
					// later.
					object[] state = new object[1];
					Timer timer = new Timer(RetryDelete, state, 10000, -1);
					state[0] = timer;
				}
			}
		}
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Finalization runs the same cleanup, so an undisposed instance still releases its handle and
	/// tries to delete the directory.
	/// </summary>
	~TemporaryDirectory()
	{
		Dispose();
	}

	public bool IsRetained()
	{
		return retained;
	}

	public void SetRetained(bool value)
	{
		retained = value;
	}

	public string GetDirectoryPath()
	{
		return directoryPath;
	}

	/// <summary>
	/// Does nothing if a handle is already held. Otherwise it opens the directory through
	/// ExcelNativeMethods.amex and throws IGException when the handle is null or invalid. The new
	/// Win32Exception picks up the last native error.
	/// </summary>
	[SecuritySafeCritical]
	public void OpenLock()
	{
		if (lockHandle != null)
		{
			return;
		}
		lockHandle = ExcelNativeMethods.amex(directoryPath, 537919488u, 3u, IntPtr.Zero, 3u, 33554432u, IntPtr.Zero);
		if (lockHandle == null || lockHandle.IsInvalid)
		{
			throw IGException.Create("Unable to lock temporary directory (" + directoryPath + ").", new Win32Exception());
		}
	}

	[SecuritySafeCritical]
	public void ReleaseLock()
	{
		if (lockHandle != null)
		{
			lockHandle.Dispose();
			lockHandle = null;
		}
	}
}
/// <summary>
/// Mutable three-field tuple. Equality, hashing and ordering all go field by field, and it can be
/// compared structurally with ValueTuple or any three-item ITuple.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Triple2<T0, T1, T2> : IComparable<Triple2<T0, T1, T2>>, IEquatable<Triple2<T0, T1, T2>>, IStructuralComparable, IStructuralEquatable, ITuple
{
	public T0 First;

	public T1 Second;

	public T2 Third;

	public Triple2(in T0 first, in T1 second, in T2 third)
	{
		First = first;
		Second = second;
		Third = third;
	}

	public Triple2(in (T0, T1, T2) values)
	{
		First = values.Item1;
		Second = values.Item2;
		Third = values.Item3;
	}

	public override string ToString()
	{
		// string.Concat treats the null entries as empty. For example, First = 1, Second = null
		// and Third = "x" gives "(1, , x)".
		return string.Concat(new string[7]
		{
			"(",
			(First == null) ? null : First.ToString(),
			", ",
			(Second == null) ? null : Second.ToString(),
			", ",
			(Third == null) ? null : Third.ToString(),
			")"
		});
	}

	public override int GetHashCode()
	{
		// Hashing starts from a seed of 9 and folds in each field's hash in order, using 0 for a
		// null field.
		return Utilities.HashCombine(Utilities.HashCombine(Utilities.HashCombine(9, (First == null) ? 0 : First.GetHashCode()), (Second == null) ? 0 : Second.GetHashCode()), (Third == null) ? 0 : Third.GetHashCode());
	}

	public override bool Equals(object other)
	{
		if (other is Triple2<T0, T1, T2>)
		{
			Triple2<T0, T1, T2> triple = (Triple2<T0, T1, T2>)other;
			return Equals(triple);
		}
		return false;
	}

	public bool Equals(Triple2<T0, T1, T2> other)
	{
		return EqualityComparer<T0>.Default.Equals(First, other.First) && EqualityComparer<T1>.Default.Equals(Second, other.Second) && EqualityComparer<T2>.Default.Equals(Third, other.Third);
	}

	/// <summary>
	/// Ordering is lexicographic: the second field is compared only on a tie in the first, and the
	/// third only on a tie in both. For example, (1, 5, 0) sorts before (2, 0, 0).
	/// </summary>
	public int CompareTo(Triple2<T0, T1, T2> other)
	{
		int result = Comparer<T0>.Default.Compare(First, other.First);
		if (result == 0)
		{
			result = Comparer<T1>.Default.Compare(Second, other.Second);
		}
		if (result == 0)
		{
			return Comparer<T2>.Default.Compare(Third, other.Third);
		}
		return result;
	}

	int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
	{
		return Utilities.HashCombine(Utilities.HashCombine(Utilities.HashCombine(9, (First == null) ? 0 : comparer.GetHashCode(First)), (Second == null) ? 0 : comparer.GetHashCode(Second)), (Third == null) ? 0 : comparer.GetHashCode(Third));
	}

	/// <summary>
	/// Accepts another Triple2, a ValueTuple of the same types, or any ITuple of length exactly 3.
	/// Anything else, including null, is unequal.
	/// </summary>
	bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
	{
		if (other is Triple2<T0, T1, T2> triple)
		{
			return comparer.Equals(First, triple.First) && comparer.Equals(Second, triple.Second) && comparer.Equals(Third, triple.Third);
		}
		ValueTuple<T0, T1, T2> valueTuple;
		if (other is ValueTuple<T0, T1, T2>)
		{
			valueTuple = (ValueTuple<T0, T1, T2>)other;
		}
		else
		{
			if (!(other is ITuple tuple))
			{
				return false;
			}
			if (tuple.Length != 3)
			{
				return false;
			}
			return comparer.Equals(First, tuple[0]) && comparer.Equals(Second, tuple[1]) && comparer.Equals(Third, tuple[2]);
		}
		return comparer.Equals(First, valueTuple.Item1) && comparer.Equals(Second, valueTuple.Item2) && comparer.Equals(Third, valueTuple.Item3);
	}

	/// <summary>
	/// Uses the same field-by-field order as CompareTo, but with the supplied comparer.
	/// </summary>
	int IStructuralComparable.CompareTo(object other, IComparer comparer)
	{
		if (other is Triple2<T0, T1, T2> triple)
		{
			int tripleResult = comparer.Compare(First, triple.First);
			if (tripleResult == 0)
			{
				tripleResult = comparer.Compare(Second, triple.Second);
				if (tripleResult == 0)
				{
					return comparer.Compare(Third, triple.Third);
				}
			}
			return tripleResult;
		}
		ValueTuple<T0, T1, T2> valueTuple;
		if (other is ValueTuple<T0, T1, T2>)
		{
			valueTuple = (ValueTuple<T0, T1, T2>)other;
		}
		else
		{
			if (!(other is ITuple tuple))
			{
				// A null argument sorts before this value. Any other value that is not a tuple, or
				// a tuple of a length other than 3, throws ArgumentException.
				if (other == null)
				{
					return 1;
				}
				throw new ArgumentException(ManifestStrings.ResolveString(-42222771));
			}
			if (tuple.Length != 3)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42222771));
			}
			int result = 0;
			result = comparer.Compare(First, tuple[0]);
			if (result == 0)
			{
				result = comparer.Compare(Second, tuple[1]);
				if (result == 0)
				{
					return comparer.Compare(Third, tuple[2]);
				}
			}
			return result;
		}
		int valueResult = 0;
		valueResult = comparer.Compare(First, valueTuple.Item1);
		if (valueResult == 0)
		{
			valueResult = comparer.Compare(Second, valueTuple.Item2);
			if (valueResult == 0)
			{
				return comparer.Compare(Third, valueTuple.Item3);
			}
		}
		return valueResult;
	}

	int ITuple.Length => 3;

	/// <summary>
	/// Only indexes 0, 1 and 2 are valid; any other index throws IndexOutOfRangeException.
	/// </summary>
	object ITuple.this[int index]
	{
		get
		{
			object result;
			switch (index)
			{
			case 0:
				result = First;
				break;
			case 1:
				result = Second;
				break;
			case 2:
				result = Third;
				break;
			default:
				throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42008770));
			}
			return result;
		}
	}
}
/// <summary>
/// Holds the current filter plus resource, mask, colour profile, transform table and layer data.
/// The ReferencedNode it holds may be shared among several states and is kept alive by
/// AddRef/Release calls.
/// </summary>
internal sealed class ImageState
{
	/// <summary>
	/// Wraps one state so other states can be tested against it with the same rules as AreEqual.
	/// </summary>
	internal sealed class StateComparer
	{
		private ImageState state;

		public StateComparer(ImageState state)
		{
			this.state = state;
		}

		public bool Matches(ImageState other)
		{
			return AreEqual(state, other);
		}

		private static Atom GetEndAtom(ReferencedNode node)
		{
			if (node != null)
			{
				return node.EndAtom;
			}
			return null;
		}

		/// <summary>
		/// Two nulls are equal. Otherwise both must have Filter equal by ==, equal end atoms on
		/// their nodes (a missing node counts as a null atom) and the same hasRootLayer. Their
		/// transforms must either both be null or have equal keys.
		/// </summary>
		public static bool AreEqual(ImageState first, ImageState second)
		{
			if (first != null)
			{
				if (second != null && first.Filter == second.Filter && WebAlvetor.IG.Atoms.Atom.AreEqual(GetEndAtom(first.node), GetEndAtom(second.node)) && first.hasRootLayer == second.hasRootLayer)
				{
					if (first.transform != null)
					{
						return second.transform != null && WebAlvetor.IG.Atoms.Atom.AreEqual(first.transform.Key, second.transform.Key);
					}
					return second.transform == null;
				}
				return false;
			}
			return second == null;
		}
	}

	public readonly ColorSpaceBase2 Filter;

	private ReferencedNode node;

	private bool hasRootLayer;

	private bool inheritingClip;

	private AtomTable transform;

	private int layerIndex;

	private IndirectObject resource;

	private string resourceName;

	private Atom resourceAtom;

	private IndirectObject maskResource;

	private string maskName;

	private Atom maskAtom;

	private ColorProfile2 colorProfile;

	/// <summary>
	/// A node is created only for the filter kinds that CreateNode accepts, starting from an empty
	/// AtomLink pair.
	/// </summary>
	public ImageState(ColorSpaceBase2 filter, in AtomLink link)
	{
		Filter = filter;
		node = CreateNode(filter, in link, new AtomLink());
	}

	private ImageState(ColorSpaceBase2 filter, ReferencedNode node)
	{
		Filter = filter;
		this.node = node;
	}

	/// <summary>
	/// Copies everything except layerIndex and takes another reference on the shared node. The
	/// caller must later call ReleaseBounds for each such copy.
	/// </summary>
	public ImageState(ImageState source, ColorSpaceBase2 filter)
	{
		Filter = filter;
		node = source.node;
		if (node != null)
		{
			node.AddRef();
		}
		hasRootLayer = source.hasRootLayer;
		inheritingClip = source.inheritingClip;
		transform = source.transform;
		resource = source.resource;
		resourceName = source.resourceName;
		resourceAtom = source.resourceAtom;
		maskResource = source.maskResource;
		maskName = source.maskName;
		maskAtom = source.maskAtom;
		colorProfile = source.colorProfile;
	}

	/// <summary>
	/// Copies the node reference without calling AddRef; CloneWithTransform uses it.
	/// </summary>
	private ImageState(ImageState source)
	{
		Filter = source.Filter;
		node = source.node;
		hasRootLayer = source.hasRootLayer;
		inheritingClip = source.inheritingClip;
		transform = source.transform;
		resource = source.resource;
		resourceName = source.resourceName;
		resourceAtom = source.resourceAtom;
		maskResource = source.maskResource;
		maskName = source.maskName;
		maskAtom = source.maskAtom;
		colorProfile = source.colorProfile;
	}

	/// <summary>
	/// Only FontResource, ScreenRule and ReferenceAtom filters get a node; every other filter
	/// yields null.
	/// </summary>
	private static ReferencedNode CreateNode(ColorSpaceBase2 filter, in AtomLink link, in AtomLink startPair)
	{
		if (filter is FontResource || filter is ScreenRule || filter is ReferenceAtom)
		{
			return new ReferencedNode(in link, in startPair);
		}
		return null;
	}

	public bool IsInheritingClip()
	{
		return inheritingClip;
	}

	public int GetLayerIndex()
	{
		return layerIndex;
	}

	public void SetLayerIndex(int value)
	{
		layerIndex = value;
	}

	public IndirectObject GetResource()
	{
		return resource;
	}

	public string GetResourceName()
	{
		return resourceName;
	}

	public WebAlvetor.IG.Atoms.Atom GetResourceAtom()
	{
		return resourceAtom;
	}

	public IndirectObject GetMaskResource()
	{
		return maskResource;
	}

	public string GetMaskName()
	{
		return maskName;
	}

	public WebAlvetor.IG.Atoms.Atom GetMaskAtom()
	{
		return maskAtom;
	}

	public WebAlvetor.IG.Atoms.Atom GetColorAtom()
	{
		return colorProfile.Container;
	}

	public string GetColorName()
	{
		return colorProfile.Key;
	}

	public int GetColorIndex()
	{
		return colorProfile.Index;
	}

	public void SetResource(IndirectObject value, string name, WebAlvetor.IG.Atoms.Atom atom)
	{
		resource = value;
		resourceName = name;
		resourceAtom = atom;
	}

	public void SetMask(IndirectObject value, string name, WebAlvetor.IG.Atoms.Atom atom)
	{
		maskResource = value;
		maskName = name;
		maskAtom = atom;
	}

	public void SetColorProfile(ref ColorProfile2 profile)
	{
		colorProfile = profile;
	}

	public void SetColorProfile(ImageState other)
	{
		colorProfile = other.colorProfile;
	}

	/// <summary>
	/// Drops this state's reference on the shared node, if there is one.
	/// </summary>
	public void ReleaseBounds()
	{
		if (node != null)
		{
			node.Release();
		}
	}

	public ReferencedNode GetClipState()
	{
		return node;
	}

	public AtomTable GetTransform()
	{
		return transform;
	}

	/// <summary>
	/// Index -1 stands for the root layer. Any other index reads a slot of the node, so the node
	/// must already exist.
	/// </summary>
	public bool HasLayer(int index)
	{
		if (index == -1)
		{
			return hasRootLayer;
		}
		return node.GetSlot(index) != null;
	}

	/// <summary>
	/// The root index -1 never yields a layer object here, even when hasRootLayer is true.
	/// </summary>
	public FlaggedBase GetLayer(int index)
	{
		if (index == -1)
		{
			return null;
		}
		return node.GetSlot(index);
	}

	/// <summary>
	/// Creates an empty node on demand, so a caller receives a node even for filters that
	/// CreateNode would not give one.
	/// </summary>
	public ReferencedNode EnsureClipState()
	{
		if (node == null)
		{
			node = new ReferencedNode(new AtomLink(), new AtomLink());
		}
		return node;
	}

	/// <summary>
	/// The transform must be non-null, because it is cloned starting from the node's start pair, or
	/// from an empty pair when there is no node.
	/// </summary>
	public ImageState CloneWithTransform()
	{
		ImageState copy = new ImageState(this);
		AtomLink startPair = (node != null) ? node.GetStartPair() : new AtomLink();
		copy.transform = transform.Clone(in startPair);
		return copy;
	}

	/// <summary>
	/// Builds a child state for a new filter. Resource and mask fields carry over, while the colour
	/// profile and layer index do not. With createNode false the node is shared and gains a
	/// reference; otherwise a new node may be made.
	/// </summary>
	public ImageState Derive(ColorSpaceBase2 filter, AtomFlag flags, in AtomLink link, bool createNode)
	{
		ReferencedNode newNode;
		if (createNode)
		{
			// Only a custom filter continues from the current node's start pair. Other filters
			// start from an empty pair.
			AtomLink startPair = (filter.IsCustom() && node != null) ? node.GetStartPair() : new AtomLink();
			newNode = CreateNode(filter, in link, in startPair);
		}
		else
		{
			newNode = node;
		}
		ImageState state = new ImageState(filter, newNode);
		state.resource = resource;
		state.resourceName = resourceName;
		state.resourceAtom = resourceAtom;
		state.maskResource = maskResource;
		state.maskName = maskName;
		state.maskAtom = maskAtom;
		if (!createNode && node != null)
		{
			node.AddRef();
		}
		// Flag bit 16 gives the child a root layer and a fresh empty transform table. Otherwise
		// the transform is shared when the node was reused, or when any bit in 672 (32, 128, 512)
		// is set.
		if ((flags & (AtomFlag)16) != 0)
		{
			state.hasRootLayer = true;
			state.transform = new AtomTable(new AtomLink());
		}
		else if (!createNode || (flags & (AtomFlag)672) != 0)
		{
			state.transform = transform;
		}
		else if (transform != null)
		{
			// The remaining case is a new node, none of those flags, and an existing transform:
			// the child gets no transform and is marked as inheriting the clip instead.
			state.inheritingClip = true;
		}
		return state;
	}
}
internal sealed partial class RootFilter : ColorSpaceBase2
{
	/// <summary>
	/// The two shared wrappers hold separate RootFilter instances and differ only in the flag value
	/// passed, 0 versus 1.
	/// </summary>
	public static readonly ExpressionBuilder3 DefaultInstance = new ColorSpaceWrapper(new RootFilter(CreateMinValue()), default(AtomFlag));

	public static readonly ExpressionBuilder3 FlaggedInstance = new ColorSpaceWrapper(new RootFilter(CreateMinValue()), (AtomFlag)1);

	private RootFilter(SpecVersion version)
		: base(version, "icm")
	{
	}

	private RootFilter(RootFilter source, NumberedNode[] nodes)
		: base(source, nodes)
	{
	}

	public override AtomKind CreateWriter()
	{
		return (AtomKind)1;
	}

	public override string GetRawValue()
	{
		return "icm";
	}
}
/// <summary>
/// Pairs a list with an accessor that turns an index into a Margins value. A default instance has
/// both fields null, so it must be built with the constructor before use.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ListAccessor<T0>
{
	private IListAccessor<T0> accessor;

	private IList<T0> items;

	public ListAccessor(IListAccessor<T0> accessor, IList<T0> items)
	{
		this.accessor = accessor;
		this.items = items;
	}

	public int GetCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Reading is delegated to the accessor with the list and index, so range checks depend on that
	/// accessor.
	/// </summary>
	public Margins this[int index]
	{
		get
		{
			return accessor.GetItem(items, index);
		}
	}
}
