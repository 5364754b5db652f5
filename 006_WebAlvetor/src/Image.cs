/*
 * Wraps atom-backed document objects as typed elements that can check their backing atom, report
 * how each of their keys is treated, and walk their entries with a ContentVisitor. Each element
 * follows the same visit protocol. Accept opens the element with BeginElement, runs the base
 * visit, installs the visitor with SetVisitor, and then announces its keys with BeginKey in the
 * same order that GetKeyKind tests them. A finally block then clears the visitor and calls
 * EndElement. IndexedListView is a separate small value type that pairs a list with a resolver,
 * which turns an index into a RectangleD.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// LayoutKind.Auto lets the runtime order the two reference fields. The struct holds no state
/// beyond the resolver and the list it was built with.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct IndexedListView<T>
{
    /// <summary>
    /// Does the per-index lookup. The indexer passes it the whole list, so the resolver can use
    /// neighbouring items as well as the one at the index.
    /// </summary>
    private IListItemResolver<T> resolver;
    private IList<T> items;
    public IndexedListView(IListItemResolver<T> _init_resolver, IList<T> _init_items)
    {
        resolver = _init_resolver;
        items = _init_items;
    }
    /// <summary>
    /// Counts the underlying list directly, so it throws if the view was default-constructed with a
    /// null list.
    /// </summary>
    public int GetCount() => items.Count;
    /// <summary>
    /// Returns a RectangleD rather than T, because the resolver maps an item position to a
    /// rectangle. Index range checking is left to ItemAt.
    /// </summary>
    public RectangleD this[int index] => resolver.ItemAt(items, index);
}

internal sealed class TextBlockElement : WebAlvetor.IG.Elements.Element
{
    public TextBlockElement()
        : base()
    {
    }
    /// <summary>
    /// Both of these constructors throw ArgumentException when Initialize rejects its input, so a
    /// constructed instance always passed the atom-type check.
    /// </summary>
    public TextBlockElement(WebAlvetor.IG.Atoms.Atom _init_from, IndirectObject _init_system) : this() { if (!Initialize(_init_from, _init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
    public TextBlockElement(IndirectObject _init_system) : this() { if (!Initialize(_init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
    /// <summary>
    /// CreateMode.On and CreateMode.Off force the owns-atom flag. Inherit leaves it as the base
    /// constructor set it, and this class's parameterless constructor does not change it. The
    /// element is then attached to the source element's document.
    /// </summary>
    public TextBlockElement(WebAlvetor.IG.Elements.Element _init_from, CreateMode _init_mode = CreateMode.Inherit) : this()
    {
        if (_init_mode == CreateMode.On)
        {
            SetOwnsAtom(true);
        }
        if (_init_mode == CreateMode.Off)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(_init_from.GetDocument());
    }
    /// <summary>
    /// Accepts the atom only if the base check passes and the atom is a dictionary. A
    /// non-dictionary atom makes the throwing constructor fail.
    /// </summary>
    public override bool Initialize(Atom _check_a, IndirectObject _check_system)
    {
        return base.Initialize(_check_a, _check_system) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Appends this element's one key after the base keys, so base keys always come first in the
    /// list.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {ManifestStrings.ResolveString(-42070916)});
    }
    /// <summary>
    /// A non-zero base result wins, so a subclass rule never overrides the base. Both keys known
    /// here are Required. Any other key falls through with the base value, which is zero at that
    /// point.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        if (result != 0)
        {
            return result;
        }
        if (key == ManifestStrings.ResolveString(-42070916))
        {
            result = ElementFlags.Required;
        }
        else if (key == ManifestStrings.ResolveString(-42020710))
        {
            result = ElementFlags.Required;
        }
        return result;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declined the element.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070916));
            // With no label present, the visitor is given BeginBlock right after the label key is
            // announced.
            if (GetLabel() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020710));
            string text = GetText();
            // The text goes to ProcessOperator only when it is non-null and differs from both
            // resolved values. For example, a null text or either excluded value produces no
            // operator call.
            if (text != ManifestStrings.ResolveString(-42023544) && text != ManifestStrings.ResolveString(-42023551) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            return;
        }
        catch (Exception x)
        {
            // Any exception thrown by the base visit or a getter is reported to the visitor rather
            // than propagated. Processing then continues in the finally block.
            visitor.ReportError(this, x);
            return;
        }
        finally
        {
            // Clearing the visitor first means the element no longer refers to it by the time
            // EndElement runs.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// The label is stored as a name value, while the text under the other key uses the string
    /// accessors.
    /// </summary>
    public string GetLabel() => GetNameValue(ManifestStrings.ResolveString(-42070916));
    public void SetLabel(string _value) { SetNameValue(ManifestStrings.ResolveString(-42070916), _value); }
    public string GetText() => GetStringValue(ManifestStrings.ResolveString(-42020710));
    public void SetText(string _value) { SetStringValue(ManifestStrings.ResolveString(-42020710), _value); }
    public override void ResetElements()
    {
        base.ResetElements();
    }
}

internal sealed partial class ArrayValueElement : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Hidden from debugger variable views. ResetElements sets both of these fields back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ColorSpaceElement2 layoutNode;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> valueArray;
    public ArrayValueElement()
        : base()
    {
        // Unlike TextBlockElement, this element owns its atom by default, so CreateMode.Inherit
        // keeps ownership on.
        SetOwnsAtom(true);
    }
    public ArrayValueElement(WebAlvetor.IG.Atoms.Atom _init_from, IndirectObject _init_system) : this() { if (!Initialize(_init_from, _init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
    public ArrayValueElement(IndirectObject _init_system) : this() { if (!Initialize(_init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
    public ArrayValueElement(WebAlvetor.IG.Elements.Element _init_from, CreateMode _init_mode = CreateMode.Inherit) : this()
    {
        if (_init_mode == CreateMode.On)
        {
            SetOwnsAtom(true);
        }
        if (_init_mode == CreateMode.Off)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(_init_from.GetDocument());
    }
    /// <summary>
    /// Instead of binding to the given object, this builds a new StreamObject over that object's
    /// ObjectSoup and initializes from it. That is what lets the owning-document check in
    /// Initialize pass.
    /// </summary>
    protected override void AttachDocument(IndirectObject _load_system)
    {
        Initialize(new StreamObject(_load_system.ObjectSoup));
    }
    /// <summary>
    /// Validity here depends on the owning document being a StreamObject, not on the atom's type.
    /// </summary>
    public override bool Initialize(Atom _check_a, IndirectObject _check_system)
    {
        return base.Initialize(_check_a, _check_system) && GetOwningDocument() is StreamObject;
    }
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {ManifestStrings.ResolveString(-42059125)});
    }
    /// <summary>
    /// Resolution order is base first, then the child element from GetBindingElement, then this
    /// class's own four keys. Three of those keys are Required and the last is Indirect. An unknown
    /// key yields zero.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        if (result != 0)
        {
            return result;
        }
        // A missing child is allowed and simply skips that step.
        TypedArrayElement child = GetChildElement();
        if (child != null)
        {
            result = child.GetKeyKind(key);
            if (result != 0)
            {
                return result;
            }
        }
        if (key == ManifestStrings.ResolveString(-42059125))
        {
            result = ElementFlags.Required;
        }
        else if (key == ManifestStrings.ResolveString(-42023442))
        {
            result = ElementFlags.Required;
        }
        else if (key == ManifestStrings.ResolveString(-42064412))
        {
            result = ElementFlags.Required;
        }
        else if (key == ManifestStrings.ResolveString(-42073780))
        {
            result = ElementFlags.Indirect;
        }
        return result;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            int index;
            TypedArrayElement child = GetChildElement();
            if (child != null)
            {
                child.Accept(visitor);
            }
            // When there is no child element, BeginBlock is issued in its place before the first
            // key.
            if (child == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
            // A missing index value also triggers BeginBlock, after its key is announced.
            if (!GetIndex().HasValue)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023442));
            IList<double> values;
            UriAction action;
            ColorSpaceElement2 layout = GetLayoutNode();
            if (layout != null)
            {
                layout.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42064412));
            values = GetValueArray();
            if (values != null)
            {
                int count = values.Count;
                // The try/finally makes sure the array element's visitor is reset to null even if
                // reading an entry throws.
                try
                {
                    // Uses GetVisitor, which holds the visitor installed above, so the array's
                    // visitor matches this element's visitor.
                    valueArray.SetVisitor(GetVisitor());
                    for (index = 0; index < count; index++)
                    {
                        _ = values[index];
                    }
                }
                finally
                {
                    valueArray.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073780));
            action = GetUriAction();
            if (action != null)
            {
                // EndBlock is sent before visiting the action only when the action has no
                // reference and a visitor is installed.
                if (action.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                action.Accept(visitor);
            }
            return;
        }
        catch (Exception x)
        {
            visitor.ReportError(this, x);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public TypedArrayElement GetChildElement() => GetBindingElement();
    public int? GetIndex() => GetIntValue(ManifestStrings.ResolveString(-42059125));
    public void SetIndex(int? _value) { SetIntValue(ManifestStrings.ResolveString(-42059125), _value); }
    /// <summary>
    /// Clears both cached child fields after the base reset, so no stale layout node or value array
    /// remains.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        layoutNode = null;
        valueArray = null;
    }
    private static class StaticHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Default;
    }
}

internal sealed class DocumentInfoElement : WebAlvetor.IG.Elements.Element
{
    public DocumentInfoElement()
        : base()
    {
        SetOwnsAtom(true);
        // Besides owning its atom, this element is marked fixed from construction onward.
        SetFixed(true);
    }
    public DocumentInfoElement(WebAlvetor.IG.Atoms.Atom _init_from, IndirectObject _init_system) : this() { if (!Initialize(_init_from, _init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
    public DocumentInfoElement(IndirectObject _init_system) : this() { if (!Initialize(_init_system)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
    public DocumentInfoElement(WebAlvetor.IG.Elements.Element _init_from, CreateMode _init_mode = CreateMode.Inherit) : this()
    {
        if (_init_mode == CreateMode.On)
        {
            SetOwnsAtom(true);
        }
        if (_init_mode == CreateMode.Off)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(_init_from.GetDocument());
    }
    public override bool Initialize(Atom _check_a, IndirectObject _check_system)
    {
        return base.Initialize(_check_a, _check_system) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// After a non-zero base result, nine keys are classified in turn. Three are NameOptional,
    /// three are NameRequired, one is Required, one is Optional, and the last is TextString. Keys
    /// outside this set return zero. This class adds no keys in CollectKeys.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        if (result != 0)
        {
            return result;
        }
        if (key == ManifestStrings.ResolveString(-42010767))
        {
            result = ElementFlags.NameOptional;
        }
        else if (key == ManifestStrings.ResolveString(-42010803))
        {
            result = ElementFlags.NameRequired;
        }
        else if (key == ManifestStrings.ResolveString(-42073034))
        {
            result = ElementFlags.NameOptional;
        }
        else if (key == ManifestStrings.ResolveString(-42010694))
        {
            result = ElementFlags.NameOptional;
        }
        else if (key == ManifestStrings.ResolveString(-42010786))
        {
            result = ElementFlags.NameRequired;
        }
        else if (key == ManifestStrings.ResolveString(-42010699))
        {
            result = ElementFlags.NameRequired;
        }
        else if (key == ManifestStrings.ResolveString(-42072681))
        {
            result = ElementFlags.Required;
        }
        else if (key == ManifestStrings.ResolveString(-42072699))
        {
            result = ElementFlags.Optional;
        }
        else if (key == ManifestStrings.ResolveString(-42010712))
        {
            result = ElementFlags.TextString;
        }
        return result;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            // The BeginKey sequence follows the same nine-key order as GetKeyKind. Each name
            // getter is called right after its key is announced.
            visitor.BeginKey(ManifestStrings.ResolveString(-42010767));
            GetStringEntry1();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010803));
            GetStringEntry2();
            visitor.BeginKey(ManifestStrings.ResolveString(-42073034));
            GetStringEntry3();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010694));
            GetStringEntry4();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010786));
            GetStringEntry5();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010699));
            GetStringEntry6();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072681));
            GetStringEntry7();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072699));
            GetStringEntry8();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010712));
            string text = GetTextValue();
            // Only a non-null text that differs from all three resolved values reaches
            // ProcessOperator. Any of the three excluded values, or null, sends nothing.
            if (text != ManifestStrings.ResolveString(-42010748) && text != ManifestStrings.ResolveString(-42010733) && text != ManifestStrings.ResolveString(-42010641) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            return;
        }
        catch (Exception x)
        {
            visitor.ReportError(this, x);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// The eight entry accessors read and write name values. Only the final text accessor pair uses
    /// string storage, which matches its TextString classification.
    /// </summary>
    public string GetStringEntry1() => GetNameValue(ManifestStrings.ResolveString(-42010767));
    public void SetStringEntry1(string _value) { SetNameValue(ManifestStrings.ResolveString(-42010767), _value); }
    public string GetStringEntry2() => GetNameValue(ManifestStrings.ResolveString(-42010803));
    public void SetStringEntry2(string _value) { SetNameValue(ManifestStrings.ResolveString(-42010803), _value); }
    public string GetStringEntry3() => GetNameValue(ManifestStrings.ResolveString(-42073034));
    public void SetStringEntry3(string _value) { SetNameValue(ManifestStrings.ResolveString(-42073034), _value); }
    public string GetStringEntry4() => GetNameValue(ManifestStrings.ResolveString(-42010694));
    public void SetStringEntry4(string _value) { SetNameValue(ManifestStrings.ResolveString(-42010694), _value); }
    public string GetStringEntry5() => GetNameValue(ManifestStrings.ResolveString(-42010786));
    public void SetStringEntry5(string _value) { SetNameValue(ManifestStrings.ResolveString(-42010786), _value); }
    public string GetStringEntry6() => GetNameValue(ManifestStrings.ResolveString(-42010699));
    public void SetStringEntry6(string _value) { SetNameValue(ManifestStrings.ResolveString(-42010699), _value); }
    public string GetStringEntry7() => GetNameValue(ManifestStrings.ResolveString(-42072681));
    public void SetStringEntry7(string _value) { SetNameValue(ManifestStrings.ResolveString(-42072681), _value); }
    public string GetStringEntry8() => GetNameValue(ManifestStrings.ResolveString(-42072699));
    public void SetStringEntry8(string _value) { SetNameValue(ManifestStrings.ResolveString(-42072699), _value); }
    public string GetTextValue() => GetStringValue(ManifestStrings.ResolveString(-42010712));
    public void SetTextValue(string _value) { SetStringValue(ManifestStrings.ResolveString(-42010712), _value); }
    public override void ResetElements()
    {
        base.ResetElements();
    }
}
