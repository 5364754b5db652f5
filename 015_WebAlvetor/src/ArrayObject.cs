/*
 * Defines two script operators and two element wrappers. FrameWaitOperator resolves a target frame
 * and, when a content stream exists but the timeline has not loaded that frame yet, calls Skip on
 * the context with FrameOffset. CharToAsciiOperator turns the first character of a popped string
 * into a number. ArrayObject and NamedArrayObject wrap a parsed atom and report their extra
 * property names and scalar types on top of the base class. They write those properties through an
 * ElementWriter that is attached with SetWriter for the length of a write and cleared in a finally
 * block.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class FrameWaitOperator : OperatorBase
{
    /// <summary>
    /// Number of steps passed to context.Skip when the target frame is not yet loaded; as a byte it
    /// ranges from 0 to 255.
    /// </summary>
    public byte FrameOffset;

    public override string ToString()
    {
        // Renders as the offset placed between two fixed table strings.
        return StringTable.Get(1990504303) + FrameOffset.ToString() + StringTable.Get(1990520727);
    }

    public override OperatorKind GetKind() { return OperatorKind.WaitForFrame2; }
    public override ScriptValue Evaluate(EvalContext context)
    {
        // The resolver either returns a finished value, which is passed straight back, or fills in
        // the stream and frame index used for the load check below.
        ScriptValue value = FrameResolver.Resolve(context, out ContentStream2 stream, out int frame);

        if (value != null || stream == null)
            return value;

        // Indices at or past the loaded count are treated as not loaded. With 10 frames loaded,
        // frame 10 calls Skip with FrameOffset and frame 9 returns null.
        return frame >= context.GetPlayer().GetTimeline().GetLoadedFrameCount() ? context.Skip(FrameOffset) : null;
    }
}

sealed class CharToAsciiOperator : OperatorBase
{
    public override string ToString()
    {
        return StringTable.Get(1990521258);
    }

    public override OperatorKind GetKind() { return OperatorKind.CharToAscii; }
    public override ScriptValue Evaluate(EvalContext context) { return EvaluateChar(context); }
    /// <summary>
    /// Static so the same conversion can be called without an operator instance.
    /// </summary>
    public static ScriptValue EvaluateChar(EvalContext context)
    {
        // A non-null result from PopString is passed on through Propagate, and no conversion
        // happens.
        ScriptValue value = context.PopString(out string text);

        if (value != null)
            return context.Propagate(value);

        // An empty string yields Undefined. Otherwise the result is the UTF-16 code of the first
        // char, so "Abc" gives 65 and a character outside the basic plane gives its high
        // surrogate.
        return text.Length <= 0 ? context.Undefined() : context.FromInt(text[0]);
    }
}

sealed partial class ArrayObject : DoubleArrayElement2
{
    /// <summary>
    /// Cached wrappers for the nested item list and the two coordinate lists; they are hidden from
    /// the debugger and cleared by ClearReferences.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<DoubleArrayElement2> ChildItems;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> XValues;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> YValues;

    public ArrayObject() { }
    /// <summary>
    /// Throws ArgumentException when CanAdopt rejects the atom for this element type.
    /// </summary>
    public ArrayObject(Atom atom, ParseContext context)
        : this()
    { if (!CanAdopt(atom, context)) throw new ArgumentException(StringTable.Get(1990498551)); }
    public ArrayObject(ParseContext context)
        : this()
    { if (!CanAdopt(context)) throw new ArgumentException(StringTable.Get(1990500139)); }
    /// <summary>
    /// _AsRoot sets the mode to true and _AsClone sets it to false, while _None leaves it as
    /// constructed. In every case the element gets its own copy of the source atom from CloneAtom.
    /// </summary>
    public ArrayObject(Element source, InitMode mode = InitMode._None)
        : this()
    { if (mode == InitMode._AsRoot) SetMode(true); if (mode == InitMode._AsClone) SetMode(false); SetAtom(source.CloneAtom()); }

    internal override void CollectPropertyNames(System.Collections.Generic.List<string> names)
    {
        base.CollectPropertyNames(names);
        // Four extra names follow the base class names; GetPropertyType and WriteTo use the same
        // table entries.
        names.AddRange(new string[] { StringTable.Get(1990483611), StringTable.Get(1990472860), StringTable.Get(1990481659), StringTable.Get(1990473346) });
    }

    public override ElementFlags GetPropertyType(string name)
    {
        ElementFlags kind = base.GetPropertyType(name);

        // A type already known to the base class wins over the names below.
        if (kind != ElementFlags._None) return kind;

        if (name == StringTable.Get(1990483611)) return ElementFlags._Scalar;
        if (name == StringTable.Get(1990472860)) return ElementFlags._Scalar;
        if (name == StringTable.Get(1990481659)) return ElementFlags._Scalar;
        if (name == StringTable.Get(1990473346)) return ElementFlags._Scalar;

        // Unknown names fall through with _None.
        return kind;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            // Returning here still runs the finally block, so Leave is called and the writer
            // cleared even when Enter refuses the element.
            if (!writer.Enter(this))
                return;

            base.WriteTo(writer);
            // The element's writer is set so that the child lists can pick it up through GetWriter
            // below.
            SetWriter(writer);

            writer.Enter(StringTable.Get(1990483611));
            {
                System.Nullable<int> length = GetLength();
                if (!length.HasValue) writer.WriteNull();
                // A length of 3 writes nothing, any other value is written as text, and a missing
                // length writes null.
                if (length.HasValue && length != 3) writer.WriteValue(length.ToString());
            }

            writer.Enter(StringTable.Get(1990472860));
            {
                ArrayElement<DoubleArrayElement2> items = GetChildItems();
                if (items == null) writer.WriteNull();
                if (items != null)
                {
                    int itemCount = items.Count;
                    try
                    {
                        // The child list gets the same writer only while its items are written,
                        // and the finally block detaches it even if an item throws.
                        ChildItems.SetWriter(GetWriter());
                        for (int i = 0; i < itemCount; i++)
                        {
                            DoubleArrayElement2 item = items[i];
                            // Null entries are skipped rather than written as null.
                            if (item != null) item.WriteTo(writer);
                        }
                    }
                    finally { ChildItems.SetWriter(null); }
                }
            }

            writer.Enter(StringTable.Get(1990481659));
            {
                System.Collections.Generic.IList<double> values = GetXValues();
                if (values == null) writer.WriteNull();
                if (values != null)
                {
                    int valueCount = values.Count;
                    try
                    {
                        XValues.SetWriter(GetWriter());
                        for (int i = 0; i < valueCount; i++) { double value = values[i]; }
                    }
                    finally { XValues.SetWriter(null); }
                }
            }

            writer.Enter(StringTable.Get(1990473346));
            {
                System.Collections.Generic.IList<double> values = GetYValues();
                if (values == null) writer.WriteNull();
                if (values != null)
                {
                    int valueCount = values.Count;
                    try
                    {
                        YValues.SetWriter(GetWriter());
                        for (int i = 0; i < valueCount; i++) { double value = values[i]; }
                    }
                    finally { YValues.SetWriter(null); }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are reported to the writer and not rethrown.
            writer.ReportError(this, ex);
        }
        finally
        {
            // The writer is cleared and Leave is called on every path, pairing with the Enter at
            // the top.
            SetWriter(null);
            writer.Leave(this);
        }
    }

    public override void ClearReferences()
    {
        base.ClearReferences();
        // Clears the three cached child wrappers after the base class has cleared its own
        // references.
        ChildItems = null;
        XValues = null;
        YValues = null;
    }

    static class SharedState
    {
        /// <summary>
        /// One static slot shared by every ArrayObject instance.
        /// </summary>
        public static Element.ElementDefault Cache;
    }
}

sealed partial class NamedArrayObject : Element
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Names;

    public NamedArrayObject() { }
    public NamedArrayObject(Atom atom, ParseContext context)
        : this()
    { if (!Accepts(atom, context)) throw new ArgumentException(StringTable.Get(1990498551)); }
    public NamedArrayObject(ParseContext context)
        : this()
    { if (!Accepts(context)) throw new ArgumentException(StringTable.Get(1990500139)); }
    public NamedArrayObject(Element source, InitMode mode = InitMode._None)
        : this()
    { if (mode == InitMode._AsRoot) SetMode(true); if (mode == InitMode._AsClone) SetMode(false); SetAtom(source.CloneAtom()); }

    public override bool Accepts(Atom atom, ParseContext context)
    {
        // Accepts only when the base check passes and the element's current atom, taken from
        // GetAtom rather than the atom argument, is a dictionary.
        return base.Accepts(atom, context) && GetAtom() is AtomDictionary;
    }

    internal override void AddKeyNames(System.Collections.Generic.List<string> names)
    {
        base.AddKeyNames(names);
        // Two extra names follow the base class names; GetKeyType and Write use the same table
        // entries.
        names.AddRange(new string[] { StringTable.Get(1990524616), StringTable.Get(1990487697) });
    }

    public override ElementFlags GetKeyType(string name)
    {
        ElementFlags kind = base.GetKeyType(name);

        if (kind != ElementFlags._None) return kind;

        if (name == StringTable.Get(1990524616)) return ElementFlags._Scalar;
        if (name == StringTable.Get(1990487697)) return ElementFlags._Scalar;

        return kind;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            if (!writer.Enter(this))
                return;

            base.Write(writer);
            SetWriter(writer);

            writer.Enter(StringTable.Get(1990524616));
            {
                string name = GetName();
                if (name == null) writer.WriteNull();
                // A null name writes null, and the three table values in this check write nothing,
                // so only other names are written.
                if (name != StringTable.Get(1990476263) && name != StringTable.Get(1990476265) && name != StringTable.Get(1990476275) && name != null)
                    writer.WriteValue(name);
            }

            writer.Enter(StringTable.Get(1990487697));
            {
                System.Collections.Generic.IList<string> values = GetNameList();
                if (values == null) writer.WriteNull();
                if (values != null)
                {
                    int valueCount = values.Count;
                    try
                    {
                        // The name list gets this element's writer only during the loop, and the
                        // finally block detaches it even on an exception.
                        Names.SetWriter(GetWriter());
                        for (int i = 0; i < valueCount; i++) { string value = values[i]; }
                    }
                    finally { Names.SetWriter(null); }
                }
            }
        }
        catch (Exception ex)
        {
            writer.ReportError(this, ex);
        }
        finally
        {
            SetWriter(null);
            writer.Leave(this);
        }
    }

    public string GetName()
    {
        // The cast throws InvalidCastException if the stored value is not a string; a null value
        // gives null.
        return (string)GetValue(StringTable.Get(1990524616));
    }

    public void SetName(string name)
    {
        // Stores the value under the same key that GetName and Write read.
        SetValue(StringTable.Get(1990524616), name);
    }

    public override void Reset()
    {
        base.Reset();
        // Clears the cached name list after the base reset.
        Names = null;
    }
}
