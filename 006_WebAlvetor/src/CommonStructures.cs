/*
 * Holds several small internal types that share no state with one another. AtomTable maps string
 * keys to bundles of context, label, atom and queue in an ordinal sorted list that is created on
 * the first store. NativePoint wraps a native handle and sends each operation to a 32-bit or
 * 64-bit native entry point, chosen per call by Product.Uses32Bit. WrappedElement and
 * AttributedElement walk a ContentVisitor through their keys in a fixed order, and their finally
 * blocks clear the visitor and end the element on every path. The remaining classes return fixed
 * kinds or hold plain data with defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Internal;

internal sealed partial class AtomTable
{
    /// <summary>
    /// One stored record per key; being a struct, it is copied by value into and out of the sorted
    /// list, while the objects it references stay shared.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct AtomEntry
    {
        public IndirectObject Context;
        public string Label;
        public Atom Node;
        public OperationQueue Queue;

        public AtomEntry(IndirectObject context, string label, Atom node, OperationQueue queue)
        {
            this.Context = context;
            this.Label = label;
            this.Node = node;
            this.Queue = queue;
        }
    }

    public readonly IndirectObject Target;
    public readonly Atom Key;
    /// <summary>
    /// Stays null until the first Store, so a table that never stores anything allocates no list.
    /// </summary>
    SortedList<string, AtomEntry> list;

    /// <summary>
    /// Takes only the target and key from the link; the table starts with no entries.
    /// </summary>
    public AtomTable(in AtomLink args)
    {
        Target = args.target;
        Key = args.key;
    }

    /// <summary>
    /// The clone takes its target and key from the new link, not from this table, so only the
    /// entries carry over.
    /// </summary>
    public AtomTable Clone(in AtomLink args)
    {
        AtomTable clone = new AtomTable(args);
        if (list != null)
        {
            // Copies the entries into a separate list, so a later Store on either table does not
            // show up in the other; the entry structs are duplicated but the atoms, contexts and
            // queues they point to are shared.
            clone.list = new SortedList<string, AtomEntry>(list);
        }
        // When this table has never stored anything, the clone's list also stays null and is
        // created on its own first Store.
        return clone;
    }

    /// <summary>
    /// Returns the atom stored under the key and passes back the other three parts of its entry
    /// through the out parameters.
    /// </summary>
    public Atom Lookup(string key, out IndirectObject context, out string name, out OperationQueue address)
    {
        // With no list yet, every result is null, which is the same outcome as a key that is
        // absent.
        if (list == null)
        {
            context = null;
            name = null;
            address = null;
            return null;
        }

        // The result of TryGetValue is ignored: on a miss the entry is the default struct, so
        // every out value and the returned atom come out null, and callers cannot tell a miss from
        // a stored entry whose parts are all null.
        list.TryGetValue(key, out AtomEntry entry);
        context = entry.Context;
        name = entry.Label;
        address = entry.Queue;
        return entry.Node;
    }

    /// <summary>
    /// Adds or replaces the entry for the key; the value goes into the Node slot and the address
    /// into the Queue slot.
    /// </summary>
    public void Store(string key, Atom value, IndirectObject context, string name, OperationQueue address)
    {
        if (list == null)
        {
            // Keys compare ordinally, so case matters and "B" (0x42) sorts before "a" (0x61).
            list = new SortedList<string, AtomEntry>(StringComparer.Ordinal);
        }

        // The indexer overwrites an existing key, so storing "k" twice keeps only the second set
        // of values.
        list[key] = new AtomEntry(context, name, value, address);
    }
}


[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct NativePoint : IStateCommittable, IValidatable
{
    /// <summary>
    /// The native point handle.
    /// </summary>
    private IntPtr handle;

    /// <summary>
    /// Private initializer for creating from a native handle.
    /// </summary>
    /// <param name="handle">Native handle.</param>
    private NativePoint(IntPtr handle)
    {
        // Registers the handle with NativeHandleHolder; Commit releases that same reference, so
        // each point made through this constructor should be committed once.
        this.handle = handle;
        NativeHandleHolder.AddReference(this.handle);
    }

    /// <summary>
    /// Internal initializer that takes an existing handle without adding a reference.
    /// </summary>
    /// <param name="noInit">Unused marker.</param>
    /// <param name="handle">Existing handle.</param>
    internal NativePoint(bool noInit, IntPtr handle)
    {
        // Unlike the private constructor, this one adds no reference to NativeHandleHolder, so
        // Commit's release is not matched by an add on this path.
        this.handle = handle;
    }

    /// <summary>
    /// Checks to see if the point is not set.
    /// </summary>
    /// <returns>True if the point is invalid.</returns>
    [SpecialName]
    public bool IsSatisfied()
    {
        // True only for a zero handle; any non-zero handle, valid or not on the native side, gives
        // false.
        return handle == IntPtr.Zero;
    }

    /// <summary>
    /// The handle as a String.
    /// </summary>
    public string GetText()
    {
        // Formats the handle value itself, not the point's X and Y.
        return Utilities.FormatPointer(handle);
    }

    /// <summary>
    /// Gets the native handle.
    /// </summary>
    /// <returns>The native handle.</returns>
    internal IntPtr GetHandle()
    {
        return handle;
    }

    /// <summary>
    /// Overridden as the default implementation uses reflection.
    /// </summary>
    /// <param name="obj">The object to compare to this object</param>
    /// <returns>True if the objects are equal</returns>
    public override bool Equals(object obj)
    {
        // A boxed NativePoint is unboxed and compared with ==, so equality means the same handle,
        // not the same coordinates; see IsSamePoint for a native value comparison.
        return obj is NativePoint && this == (NativePoint)obj;
    }

    /// <summary>
    /// Overridden to allow comparison.
    /// </summary>
    /// <returns>The hash code for this point.</returns>
    public override int GetHashCode()
    {
        // Hashes the handle so that points equal under == also share a hash code; ValueHash is the
        // native, value-based counterpart.
        return handle.GetHashCode();
    }

    /// <summary>
    /// Compare if equal in value.
    /// </summary>
    /// <returns>True if the same value.</returns>
    public static bool operator ==(NativePoint a, NativePoint b)
    {
        // Compares handles only; two distinct native points holding equal values are not equal
        // here.
        return a.handle == b.handle;
    }

    /// <summary>
    /// Compare if not equal in value.
    /// </summary>
    /// <returns>True if not the same value.</returns>
    public static bool operator !=(NativePoint a, NativePoint b)
    {
        return !(a.handle == b.handle);
    }

    /// <summary>
    /// Deletes the native point and releases its reference.
    /// </summary>
    public void Commit()
    {
        // Deletes the native object first and releases the holder reference afterward; after this
        // call the handle must not be used again.
        if (Product.Uses32Bit)
            NativeMethods.Delete32(this.handle);
        else
            NativeMethods.Delete64(this.handle);
        NativeHandleHolder.ReleaseReference(this.handle);
    }

    /// <summary>
    /// Compares the value of this point to another.
    /// </summary>
    /// <param name="p">Point to compare to.</param>
    /// <returns>True if the points are the same.</returns>
    public bool IsSamePoint(NativePoint p)
    {
        // Uses the native comparison in mode 1 and treats any non-zero result as a match.
        return (Product.Uses32Bit ? NativeMethods.Compare32(this.handle, p.handle, 1) : NativeMethods.Compare64(this.handle, p.handle, 1)) != 0;
    }

    /// <summary>
    /// Compares this point to another.
    /// </summary>
    /// <param name="p">The point to compare to.</param>
    /// <returns>The result of the native comparison.</returns>
    public int CompareTo(NativePoint p)
    {
        // The same native comparison in mode 0; the sign and meaning of the result are set by the
        // native side.
        if (Product.Uses32Bit)
            return NativeMethods.Compare32(this.handle, p.handle, 0);
        else
            return NativeMethods.Compare64(this.handle, p.handle, 0);
    }

    /// <summary>
    /// Hash function for the point state.
    /// </summary>
    /// <returns>A hashcode based upon the point's value.</returns>
    public int ValueHash()
    {
        // Asks the native side for a hash of the point's state; unlike GetHashCode, it can differ
        // between two points that share a handle.
        if (Product.Uses32Bit)
            return NativeMethods.GetValueHash32(this.handle);
        return NativeMethods.GetValueHash64(this.handle);
    }

    /// <summary>
    /// Sets the X and Y values from a String.
    /// </summary>
    public void SetText(string value)
    {
        // ErrorThrower.Default runs before each of the three native setters; SetContext does not
        // call it.
        ErrorThrower.Default();
        if (Product.Uses32Bit)
            NativeMethods.PutString32(this.handle, value);
        else
            NativeMethods.PutString64(this.handle, value);
    }

    /// <summary>
    /// Sets the X value.
    /// </summary>
    public void SetX(double value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
            NativeMethods.PutX32(this.handle, value);
        else
            NativeMethods.PutX64(this.handle, value);
    }

    /// <summary>
    /// Sets the Y value.
    /// </summary>
    public void SetY(double value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
            NativeMethods.PutY32(this.handle, value);
        else
            NativeMethods.PutY64(this.handle, value);
    }

    /// <summary>
    /// Sets the context of the point.
    /// </summary>
    public void SetContext(string name, bool localScope, IntPtr pointer, bool ownsPointer)
    {
        // Passes the name, scope flag, raw pointer and ownership flag straight through to the
        // native side without checking them.
        if (Product.Uses32Bit)
            NativeMethods.SetContext32(handle, name, localScope, pointer, ownsPointer);
        else
            NativeMethods.SetContext64(handle, name, localScope, pointer, ownsPointer);
    }

    /// <summary>
    /// Copy a point.
    /// </summary>
    public static void CopyFrom(NativePoint p1, NativePoint p2)
    {
        // Passes p1's handle as the first argument and p2's as the second; which one is
        // overwritten is decided by the native routine.
        if (Product.Uses32Bit)
            NativeMethods.CopyPoint32(p1.handle, p2.handle);
        else
            NativeMethods.CopyPoint64(p1.handle, p2.handle);
    }

    /// <summary>
    /// Every native routine is declared twice, once per library, with the same entry point name,
    /// Cdecl calling convention, Unicode strings and SetLastError; callers choose the pair member
    /// by Product.Uses32Bit.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// Takes a parent handle and a handle and returns the handle of a new native point.
        /// </summary>
        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_New",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern IntPtr New32(IntPtr parent, IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_New",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern IntPtr New64(IntPtr parent, IntPtr handle);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_Delete",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void Delete32(IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_Delete",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void Delete64(IntPtr handle);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_Compare",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern int Compare32(IntPtr handle, IntPtr other, int mode);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_Compare",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern int Compare64(IntPtr handle, IntPtr other, int mode);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_GetValueHash",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern int GetValueHash32(IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_GetValueHash",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern int GetValueHash64(IntPtr handle);

        /// <summary>
        /// The returned BSTR is marshaled into a managed string, and the marshaler frees the native
        /// string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_get_String",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetString32(IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_get_String",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetString64(IntPtr handle);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_put_String",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutString32(IntPtr handle, string value);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_put_String",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutString64(IntPtr handle, string value);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_get_X",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern double GetX32(IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_get_X",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern double GetX64(IntPtr handle);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_put_X",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutX32(IntPtr handle, double value);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_put_X",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutX64(IntPtr handle, double value);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_get_Y",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern double GetY32(IntPtr handle);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_get_Y",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern double GetY64(IntPtr handle);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_put_Y",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutY32(IntPtr handle, double value);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_put_Y",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void PutY64(IntPtr handle, double value);

        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_CopyPoint",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void CopyPoint32(IntPtr handle, IntPtr other);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_CopyPoint",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void CopyPoint64(IntPtr handle, IntPtr other);

        /// <summary>
        /// Bool arguments use the default interop marshaling for bool; the two flags are passed in
        /// the order localScope, then ownsPointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll",
            EntryPoint = "NPoint_SetContext",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void SetContext32(IntPtr handle, string name, bool localScope, IntPtr pointer, bool ownsPointer);

        [DllImport("ImageGlue9-64.dll",
            EntryPoint = "NPoint_SetContext",
            CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl
            )]
        public static extern void SetContext64(IntPtr handle, string name, bool localScope, IntPtr pointer, bool ownsPointer);
    }
}

/// <summary>
/// A node that carries an index and owner flags and reports a fixed node kind.
/// </summary>
internal class NumberedNode : ComparerBase
{
    /// <summary>
    /// Always false through the public constructor; only a derived class that calls the protected
    /// constructor can set it to true.
    /// </summary>
    public readonly bool IsRoot;
    public readonly int Index;
    public readonly DescriptorFlags Owner;

    public NumberedNode(int index, DescriptorFlags owner) : this(false, index, owner)
    {
    }

    protected NumberedNode(bool isRoot, int index, DescriptorFlags owner)
    {
        this.IsRoot = isRoot;
        this.Index = index;
        this.Owner = owner;
    }

    /// <summary>
    /// Returns the same NodeKind whatever the index or owner.
    /// </summary>
    [SpecialName]
    public override NodeKind CreateShading()
    {
        return NodeKind.LargerValueReplicatesSmaller;
    }
}

/// <summary>
/// Pairs a list with the lookup that turns its entries into GridPoints, without copying the list.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ListView2<T>
{
    readonly ILookup<T> manager;
    readonly IList<T> values;

    public ListView2(ILookup<T> manager, IList<T> values)
    {
        this.manager = manager;
        this.values = values;
    }

    /// <summary>
    /// True only for a null list; an empty list gives IsEmpty false and GetCount 0.
    /// </summary>
    public bool IsEmpty()
    {
        return values == null;
    }

    /// <summary>
    /// Reads Count directly, so on a default or null-backed view it throws NullReferenceException;
    /// check IsEmpty first.
    /// </summary>
    public int GetCount()
    {
        return values.Count;
    }

    /// <summary>
    /// Delegates to the manager, passing the whole list with the index, so bounds handling is up to
    /// ItemAt.
    /// </summary>
    public GridPoint this[int index]
    {
        get { return manager.ItemAt(values, index); }
    }
}

/// <summary>
/// Operations report a kind and build an expression by calling back into the evaluator they are
/// given.
/// </summary>
internal abstract class Operation
{
    public abstract OperatorKind Kind();
    public abstract Expression2 Accept(Evaluator2 p0);
}

/// <summary>
/// A gradient node whose weight is its focal radius.
/// </summary>
internal sealed class FocalGradientSource : PartsNode, IWeightedNode, IDocumentNode, IHierarchyNode, IPaintable
{
    /// <summary>
    /// Left public and mutable, so later changes show up at once in the weight.
    /// </summary>
    public double FocalRadius;

    [SpecialName]
    public override PaintKind GetPaintKind()
    {
        return PaintKind.FocalGradient;
    }

    /// <summary>
    /// Implemented explicitly, so the weight can be read only through an IWeightedNode reference.
    /// </summary>
    double IWeightedNode.GetWeight()
    {
        return FocalRadius;
    }
}

internal sealed class CallOperation : Operation
{
    public override string ToString()
    {
        // The display text is resolved at run time from an encoded string id.
        return ManifestStrings.ResolveString(-42049459);
    }

    [SpecialName]
    public override OperatorKind Kind()
    {
        return OperatorKind.Call;
    }

    /// <summary>
    /// Does not evaluate anything; it asks the evaluator to build a statement error with the flag
    /// true and this operation as its source.
    /// </summary>
    public override Expression2 Accept(Evaluator2 p0)
    {
        return p0.CreateStatementError(true, this);
    }
}

internal sealed partial class WrappedElement : ColorSpaceElement2
{
    public WrappedElement()
    {
    }

    /// <summary>
    /// Throws when Initialize rejects the name and object pair; this constructor keeps no partly
    /// built element.
    /// </summary>
    public WrappedElement(Atom name, IndirectObject element) : this()
    {
        if (!Initialize(name, element))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public WrappedElement(IndirectObject element) : this()
    {
        if (!Initialize(element))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Default mode leaves atom ownership as it is, Owned sets it to true, and Borrowed sets it to
    /// false; the source element's document is attached in every mode.
    /// </summary>
    public WrappedElement(Element elem, CreateMode args = CreateMode.Default) : this()
    {
        if (args == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (args == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(elem.GetDocument());
    }

    /// <summary>
    /// Keys the base class knows keep its kind; any other key, unknown or null, is reported as a
    /// dictionary.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags value = base.GetKeyKind(key);
        if (value != ElementFlags.None)
        {
            return value;
        }

        return ElementFlags.Dictionary;
    }

    /// <summary>
    /// The finally block clears the visitor and calls EndElement on every path, even when
    /// BeginElement returns false and the method returns early.
    /// </summary>
    public override void Accept(ContentVisitor writer)
    {
        try
        {
            if (!writer.BeginElement(this))
            {
                return;
            }

            base.Accept(writer);

            // The visitor is set only for the writing below and is cleared again in the finally
            // block.
            SetVisitor(writer);

            writer.BeginKey(ManifestStrings.ResolveString(-42074111));

            ArrayValueElement content = GetContent();
            // The two checks exclude each other: a missing content opens an empty block, and a
            // present content writes itself.
            if (content == null)
            {
                writer.BeginBlock();
            }
            if (content != null)
            {
                content.Accept(writer);
            }
        }
        catch (Exception e)
        {
            // Errors go to the writer instead of being rethrown, so one failing element does not
            // stop the visit of its siblings.
            writer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);

            writer.EndElement(this);
        }
    }
}

internal sealed partial class AttributedElement : PageElement2
{
    /// <summary>
    /// Cached child elements, one per attribute slot; ResetElements sets all six back to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement Border;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement15 Shadow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement19 Margin;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement16 Padding;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompositeElement5 Inner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasurementElement Extension;

    /// <summary>
    /// Unlike WrappedElement, this constructor owns its atom from the start, so Default mode in the
    /// Element constructor leaves ownership set to true.
    /// </summary>
    public AttributedElement()
    {
        SetOwnsAtom(true);
    }

    public AttributedElement(Atom name, IndirectObject element) : this()
    {
        if (!Initialize(name, element))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public AttributedElement(IndirectObject element) : this()
    {
        if (!Initialize(element))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public AttributedElement(Element elem, CreateMode args = CreateMode.Default) : this()
    {
        if (args == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (args == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(elem.GetDocument());
    }

    /// <summary>
    /// Appends three extra key names after those the base class collected.
    /// </summary>
    internal override void CollectKeys(List<string> props)
    {
        base.CollectKeys(props);
        props.AddRange(new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42010631), ManifestStrings.ResolveString(-42026608) });
    }

    /// <summary>
    /// Looks up the key kind in order: the base class, then the inner element, then a fixed table
    /// of key names; the first answer that is not None wins.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags value = base.GetKeyKind(key);
        if (value != ElementFlags.None)
        {
            return value;
        }

        CompositeElement5 inner = GetInner();
        if (inner != null)
        {
            value = inner.GetKeyKind(key);
            if (value != ElementFlags.None)
            {
                return value;
            }
        }

        // String comparisons here are ordinal and case-sensitive; a null key, or one that matches
        // nothing, returns the None left over from the earlier lookups.
        if (key != null)
        {
            // Traced: "A" becomes Number and "H" becomes Name, provided that neither the base nor
            // the inner element claimed the key first.
            if (key == "A")
            {
                value = ElementFlags.Number;
            }
            else if (key == "H"
                || key == ManifestStrings.ResolveString(-42030960)
                || key == ManifestStrings.ResolveString(-42070989)
                || key == ManifestStrings.ResolveString(-42010631))
            {
                value = ElementFlags.Name;
            }
            else if (key == ManifestStrings.ResolveString(-42073682)
                || key == ManifestStrings.ResolveString(-42072913))
            {
                value = ElementFlags.Array;
            }
            else if (key == ManifestStrings.ResolveString(-42026608))
            {
                value = ElementFlags.Reference;
            }
        }
        return value;
    }

    /// <summary>
    /// Writes the inner element first, then each key in a fixed order, each one followed by its
    /// value when present; as in WrappedElement, the finally block clears the visitor and calls
    /// EndElement on every path.
    /// </summary>
    public override void Accept(ContentVisitor writer)
    {
        try
        {
            if (!writer.BeginElement(this))
            {
                return;
            }

            base.Accept(writer);

            SetVisitor(writer);

            // GetInner returns the same object as GetInnerElement, so the inner element is visited
            // here and again under its own key further down.
            CompositeElement5 inner = GetInner();
            if (inner != null)
            {
                inner.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42070989));

            // A null source opens an empty block, a source equal to one resolved string writes
            // nothing, and any other source is written as an operator.
            string key = GetSource();
            if (key == null)
            {
                writer.BeginBlock();
            }
            if (key != ManifestStrings.ResolveString(-42021142) && key != null)
            {
                writer.ProcessOperator(key);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42072751));

            string type = GetRole();
            // The role is written only when it is not null and matches none of five resolved
            // strings; those five roles produce only the key.
            if (type != ManifestStrings.ResolveString(-42059125) && type != ManifestStrings.ResolveString(-42070719) && type != ManifestStrings.ResolveString(-42070639) && type != ManifestStrings.ResolveString(-42071027) && type != ManifestStrings.ResolveString(-42055035) && type != null)
            {
                writer.ProcessOperator(type);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42030960));

            ActionElement p = GetBorder();
            if (p != null)
            {
                p.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42067397));

            GroupElement15 m = GetShadow();
            if (m != null)
            {
                m.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42073682));

            ContainerElement19 c = GetMargin();
            if (c != null)
            {
                c.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42072913));

            GroupElement16 k = GetPadding();
            if (k != null)
            {
                k.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42010631));

            CompositeElement5 elem = GetInnerElement();
            if (elem != null)
            {
                // An inner element without a reference first ends the visitor's current block, but
                // only while a visitor is set.
                if (elem.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                elem.Accept(writer);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42026608));

            MeasurementElement j = GetExtension();
            if (j != null)
            {
                j.Accept(writer);
            }
        }
        catch (Exception e)
        {
            // As in WrappedElement, the writer records the exception and the visit continues past
            // this element.
            writer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);

            writer.EndElement(this);
        }
    }

    public CompositeElement5 GetInner()
    {
        return GetInnerElement();
    }

    /// <summary>
    /// Role is stored as a string value under one resolved key, which is the same key the writer
    /// emits before the role.
    /// </summary>
    public string GetRole()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42072751));
    }

    public void SetRole(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42072751), value);
    }

    /// <summary>
    /// Clears the base elements first, then the six cached children, so later reads start from
    /// empty slots.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();

        Border = null;
        Shadow = null;
        Margin = null;
        Padding = null;
        Inner = null;
        Extension = null;
    }

    /// <summary>
    /// Two static factory slots, so every instance shares a single pair.
    /// </summary>
    private static class ElementDefaults
    {
        public static Element.ElementFactory Primary;
        public static Element.ElementFactory Secondary;
    }
}

/// <summary>
/// A text value that can be paired with raw bytes, an encoding, a label and a version number.
/// </summary>
internal sealed class EncodedText
{
    /// <summary>
    /// Text and Label start empty rather than null, Version starts at 1, and Data and TextEncoding
    /// start null.
    /// </summary>
    public string Text = string.Empty;
    public byte[] Data;
    public System.Text.Encoding TextEncoding;
    public string Label = string.Empty;
    public short Version = 1;

    /// <summary>
    /// A null argument replaces the empty default, so Text can still end up null.
    /// </summary>
    public EncodedText(string text)
    {
        this.Text = text;
    }

    /// <summary>
    /// Chains to the string constructor with an empty string, so both constructors leave Text
    /// non-null.
    /// </summary>
    public EncodedText() : this(string.Empty)
    {
    }
}
