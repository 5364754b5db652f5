/*
 * Element types here each map their own keys to flag values and validate how they are built. Each
 * one writes its content to an ElementWriter in a fixed key order, with the writer deciding
 * whether the element is entered at all. A shared bracket runs around every write: a gate call at
 * the start, per-key announcements, exception capture, and a finally that always restores algk and
 * closes the element. Array-valued keys additionally set the array field's algk to algj() only
 * while their items are walked. Also here are two script operators that resolve call and return
 * results from an EvalContext, two plain data holders, and a resolver that turns a name or list
 * atom into a ColorSpaceKind.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class IntegerArrayElement : ArrayBase {
    /// <summary>
    /// IntValues is the array field whose algk is pointed at algj() only while WriteTo walks the
    /// list returned by lyf(); ClearFields drops it, and the attribute hides it from debugger
    /// views.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> IntValues;
    /// <summary>
    /// Every other constructor chains here, so algc(true) runs first for all of them; with InitMode
    /// 2 the copy constructor then calls algc(false), and that later call is the one that stands.
    /// </summary>
    public IntegerArrayElement() {
            algc(true);
        }
    /// <summary>
    /// Construction from an atom throws ArgumentException when IsValid rejects the atom for this
    /// context, so no element built from an invalid atom reaches the caller.
    /// </summary>
    public IntegerArrayElement(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    /// <summary>
    /// Context-only construction uses __nd9102399f31803ef01d79549 as its check instead of IsValid
    /// and throws the same exception type with a different table message.
    /// </summary>
    public IntegerArrayElement(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    /// <summary>
    /// Mode 0 keeps the algc(true) from the parameterless constructor, mode 1 repeats it, mode 2
    /// overrides it with algc(false), and any other value calls neither. source.algm() is evaluated
    /// before __ne206b58d82add01ce440cdd3 runs, so a null source throws NullReferenceException
    /// here.
    /// </summary>
    public IntegerArrayElement(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    /// <summary>
    /// Base keys are appended first, then this class's single key; the list is only added to, so a
    /// caller reusing a list gets the new keys after whatever it already held.
    /// </summary>
    internal override void CollectKeys(List<string> keys) {
            base.CollectKeys(keys);
            keys.AddRange(new string[]{StringTable.adwg(1990499439)});
        }
    /// <summary>
    /// A nonzero base result is returned untouched, and only a zero base result lets this class
    /// test its two keys. For example, a key equal to the second table string yields flag 16, while
    /// an unmatched key returns 0. The == test is ordinal, so keys differing only in case do not
    /// match.
    /// </summary>
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990495209))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990499439))
                {
                flags = (ElementFlags)16;
                }
            return flags;
        }
    /// <summary>
    /// The gate call decides whether the element is entered. Each key is then announced with
    /// __n44b977c5a62e178b77d1971d before its value is looked at. Any exception inside is passed to
    /// __n5af374e949600c2c55db5594 with this element instead of propagating to the caller.
    /// </summary>
    public override void WriteTo(ElementWriter writer) {
            System.Collections.Generic.IList<int> values;
            int count;
            int index;
            try {
                // Returning here still runs the outer finally, so algk(null) and
                // __nc727bfa483894b81e42e2a03(this) are called even for elements the writer
                // declined.
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                // algk is set to the writer for the duration of the write and reset to null in the
                // finally, so it never outlives one WriteTo call, whether that call succeeds or
                // fails.
                algk(writer);
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990495209));
                Index();
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499439));
                values = lyf();
                if (values != null) {
                count = values.Count;
                try {
                    // The inner finally resets IntValues.algk to null before the outer catch
                    // reports any exception from the loop, so the field is restored even when
                    // indexing throws.
                    IntValues.algk(algj());
                    for (index = 0; index < count; ++index) {
                        _ = values[index];
                        }
                } finally {
                    IntValues.algk(null);
                    };
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    /// <summary>
    /// Getter and setter use the same table key that ResolveKeyFlags maps to flag 1 and that
    /// WriteTo announces first.
    /// </summary>
    public int? Index() {
            return alhd(StringTable.adwg(1990495209));
        }
    public void Index(int? value) {
            alhe(StringTable.adwg(1990495209), value);
        }
    /// <summary>
    /// Base fields are cleared before this class releases its own array field.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
            IntValues = null;
        }
    }
internal sealed partial class NamedElementList : Element {
    /// <summary>
    /// Children is bracketed by algk in WriteTo while the list from lym() is walked, and
    /// ClearFields nulls it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Children;
    public NamedElementList() {
        }
    public NamedElementList(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public NamedElementList(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    /// <summary>
    /// Unlike IntegerArrayElement, the parameterless constructor here does nothing, so InitMode 0
    /// leaves algc uncalled.
    /// </summary>
    public NamedElementList(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    /// <summary>
    /// The base check runs first and &amp;&amp; skips the type test when it fails; both must pass,
    /// with algo() being an AtomDictionary.
    /// </summary>
    public override bool IsValid(Atom atom, ParseContext context) {
            return base.IsValid(atom, context) && algo() is AtomDictionary;
        }
    /// <summary>
    /// There is no CollectKeys override here, so these three keys are resolved to flag 1 but not
    /// added to any key list by this class.
    /// </summary>
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990524616))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990483108))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990483127))
                {
                flags = (ElementFlags)1;
                }
            return flags;
        }
    public override void WriteTo(ElementWriter writer) {
            string value;
            int index;
            ArrayElement<Element> children;
            int count;
            Element child;
            try {
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                algk(writer);
                // Keys are written in the order name, value, children, each announced even when
                // its value is null or suppressed.
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
                string name;
                name = Name();
                if (name != null) {
                // A null name writes nothing, and so does a name equal to this table string; any
                // other name goes to __nb37deacc37298ade0c624e89.
                if (!(name == StringTable.adwg(1990482910))) writer.__nb37deacc37298ade0c624e89(name);
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483108));
                value = Value();
                if (value != null) {
                // The value is suppressed when it equals any of three table strings. For example,
                // a value matching the second string fails the middle test and never reaches the
                // writer.
                if (!(value == StringTable.adwg(1990483137))) {
                if (!(value == StringTable.adwg(1990483160))) {
                if (!(value == StringTable.adwg(1990483184))) writer.__nb37deacc37298ade0c624e89(value);
                        }
                        }
                        }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483127));
                children = lym();
                // A null children list writes nothing after the key, and null entries are skipped.
                // Each non-null child writes itself through the same writer, so gating and
                // exception capture repeat per child. Because the element types in this document
                // catch their own exceptions in WriteTo, a failing child of those types does not
                // stop its siblings.
                if (children != null) {
                count = children.Count;
                try {
                    Children.algk(algj());
                    for (index = 0; index < count; ++index) {
                        child = children[index];
                        if (child != null) {
                            child.WriteTo(writer);
                            }
                        }
                } finally {
                    Children.algk(null);
                    };
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    /// <summary>
    /// Name and Value share their table keys with ResolveKeyFlags and WriteTo, so changing one key
    /// string means changing it in all three places.
    /// </summary>
    public string Name() {
            return alhb(StringTable.adwg(1990524616));
        }
    public void Name(string value) {
            alhc(StringTable.adwg(1990524616), value);
        }
    public string Value() {
            return alhb(StringTable.adwg(1990483108));
        }
    public void Value(string value) {
            alhc(StringTable.adwg(1990483108), value);
        }
    /// <summary>
    /// Base fields are cleared first, then the children array field is released.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
            Children = null;
        }
    private static class DefaultsHolder {
        public static Element.ElementDefault Instance;
        }
    }
internal sealed partial class TypedElementList : CompositeElement2 {
    /// <summary>
    /// Items is the array field bracketed by algk while WriteTo walks the list from lyq().
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<CompositeElement2> Items;
    public TypedElementList() {
        }
    public TypedElementList(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public TypedElementList(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    public TypedElementList(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    /// <summary>
    /// Two keys are collected, while ResolveKeyFlags also recognizes the name key, which this class
    /// does not collect.
    /// </summary>
    internal override void CollectKeys(List<string> keys) {
            base.CollectKeys(keys);
            keys.AddRange(new string[]{StringTable.adwg(1990524646), StringTable.adwg(1990515619)});
        }
    /// <summary>
    /// All three keys map to flag 1, and only when the base returns 0.
    /// </summary>
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990524616))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990524646))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990515619))
                {
                flags = (ElementFlags)1;
                }
            return flags;
        }
    /// <summary>
    /// Unlike NamedElementList, a null subtype or a null item list is reported through
    /// __n939bf9a9f8b22deef6899a7c. A null name is only skipped.
    /// </summary>
    public override void WriteTo(ElementWriter writer) {
            string subtype;
            ArrayElement<CompositeElement2> items;
            int count;
            int index;
            CompositeElement2 item;
            try {
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                algk(writer);
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
                string name;
                name = Name();
                if (name != null) {
                if (!(name == StringTable.adwg(1990499945))) writer.__nb37deacc37298ade0c624e89(name);
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
                subtype = Subtype();
                // A missing subtype is reported once and then skipped by the following null test.
                // A subtype equal to the table string is neither reported nor written.
                if (subtype == null) writer.__n939bf9a9f8b22deef6899a7c();
                if (subtype != null) {
                if (!(subtype == StringTable.adwg(1990483587))) writer.__nb37deacc37298ade0c624e89(subtype);
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
                items = lyq();
                if (items == null) writer.__n939bf9a9f8b22deef6899a7c();
                if (items != null) {
                count = items.Count;
                try {
                    // The items loop uses the same restore pattern as the other arrays: algk is
                    // set before iterating and reset to null in the inner finally even if an
                    // item's write throws.
                    Items.algk(algj());
                    for (index = 0; index < count; ++index) {
                        item = items[index];
                        if (item != null) {
                            item.WriteTo(writer);
                            }
                        }
                } finally {
                    Items.algk(null);
                    };
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    /// <summary>
    /// Base fields are cleared before the items array field is released.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
            Items = null;
        }
    private static class ValueHolder {
        public static Element.ElementDefault Instance;
        }
    }
internal sealed class NewValueResolver : OperatorBase {
    public NewValueResolver() {
        }
    /// <summary>
    /// The same table string is passed to uph on both failure paths of Resolve.
    /// </summary>
    public override string ToString() {
            return StringTable.adwg(1990507523);
        }
    public override OperatorKind GetCommand() {
        return OperatorKind.NewMethod;
    }
    /// <summary>
    /// Resolve stops at the first non-null result from any step and hands it to Propagate. With no
    /// member name the target itself must be a NativeFunction. Otherwise the name is looked up on
    /// the owner, and the found value must be a NativeFunction.
    /// </summary>
    public override ScriptValue Resolve(EvalContext context) {
            ScriptValue result;
            string memberName;
            ScriptValue target;
            ScriptValue member;
            ScriptValue.JsObject owner;
            ScriptValue found;
            ScriptValue.JsObject holder;
            ScriptValue.NativeFunction function;
            ScriptValue.ParameterBinding binding;
            // ush fills target and member; a non-null return means an early result, so the out
            // values are not used.
            result = context.ush(out target, out member);
            if (result != null) return Propagate(context, result);
            // The target is converted to an owner object using context.upw(). The owner is only
            // consulted later when a member name is present.
            result = target.__n0d7697d25aabd070c1d83e42(context.upw(), out owner);
            if (result != null) return Propagate(context, result);
            memberName = null;
            // ValueConstants.Instance is matched by reference; when member is that exact object no
            // name conversion happens, memberName stays null, and the direct-call path is taken.
            if (!object.ReferenceEquals(member, ScriptValue.ValueConstants.Instance)) {
                result = member.__n3a3c548661d9cb4e323a01d9(context, out memberName);
                if (result != null) return Propagate(context, result);
                // An empty name is folded into null. For example, a member converting to "" calls
                // the target itself rather than looking up a member named "".
                if (memberName == string.Empty) memberName = null;
                }
            // Both call paths pass a default binding by ref to __n97d9a95234f3af4a9e4d7cc5.
            binding = default(ScriptValue.ParameterBinding);
            if (memberName == null) {
                function = target as ScriptValue.NativeFunction;
                // The false argument to uph marks the failure where the target itself is not
                // callable.
                if (function == null) return Propagate(context, context.uph(false, StringTable.adwg(1990507523)));
                return function.__n97d9a95234f3af4a9e4d7cc5(context, ref binding);
                }
            // ram receives owner both as the object and as its second argument; a non-null result
            // aborts before found is inspected.
            result = owner.ram(context, owner, memberName, out found, out holder);
            if (result != null) return Propagate(context, result);
            function = found as ScriptValue.NativeFunction;
            // The true argument to uph marks the failure where the looked-up member is not
            // callable; this result also goes through Propagate.
            if (function == null) return Propagate(context, context.uph(true, StringTable.adwg(1990507523)));
            return function.__n97d9a95234f3af4a9e4d7cc5(context, ref binding);
        }
    /// <summary>
    /// Only ErrorValue results are replaced: qss(context) is used when non-null, otherwise
    /// context.urx(). Any other result, such as one from ush, is returned unchanged.
    /// </summary>
    private static ScriptValue Propagate(EvalContext context, ScriptValue result) {
            if (result is ScriptValue.ErrorValue) return ScriptValue.NativeFunction.qss(context) ?? context.urx();
            return result;
        }
    }
internal sealed partial class DualArrayElement : Element {
    /// <summary>
    /// Items holds the TextListElement array written under the second key; Elements holds the
    /// general element array written last.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<TextListElement> Items;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Elements;
    public DualArrayElement() {
        }
    public DualArrayElement(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public DualArrayElement(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    public DualArrayElement(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    public override bool IsValid(Atom atom, ParseContext context) {
            return base.IsValid(atom, context) && algo() is AtomDictionary;
        }
    /// <summary>
    /// Only the name key is collected, although ResolveKeyFlags recognizes four keys.
    /// </summary>
    internal override void CollectKeys(List<string> keys) {
            base.CollectKeys(keys);
            keys.AddRange(new string[]{StringTable.adwg(1990524616)});
        }
    /// <summary>
    /// The last key resolves to 64 rather than 1. For example, with a base result of 0, a key equal
    /// to the fourth table string returns 64, and any unmatched key returns 0.
    /// </summary>
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990524616))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990476524))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990499619))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990476535))
                {
                flags = (ElementFlags)64;
                }
            return flags;
        }
    /// <summary>
    /// Keys are written in the order name, items, kind, elements. Each array is bracketed by its
    /// own field's algk, set to algj() and reset to null in an inner finally.
    /// </summary>
    public override void WriteTo(ElementWriter writer) {
            string kind;
            int index;
            int count;
            ArrayElement<TextListElement> items;
            ArrayElement<Element> elements;
            int elementCount;
            Element element;
            try {
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                algk(writer);
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
                string name;
                name = Name();
                // Here a null name is reported through __n939bf9a9f8b22deef6899a7c; a name equal
                // to the table string is skipped silently.
                if (name == null) writer.__n939bf9a9f8b22deef6899a7c();
                if (name != null) {
                if (!(name == StringTable.adwg(1990482757))) writer.__nb37deacc37298ade0c624e89(name);
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476524));
                items = lyx();
                if (items != null) {
                count = items.Count;
                try {
                    Items.algk(algj());
                    // Each non-null TextListElement writes itself through the same writer, so its
                    // own gate and close calls nest inside this element's.
                    for (index = 0; index < count; ++index) {
                        TextListElement item = items[index];
                        if (item != null) {
                            if (item != null) {
                                item.WriteTo(writer);
                                }
                            }
                        }
                } finally {
                    Items.algk(null);
                    };
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
                // A kind is written only when it is non-null and differs from all four table
                // strings; a match on any of them ends the chain of tests without writing.
                kind = Kind();
                if (kind != null) {
                if (!(kind == StringTable.adwg(1990476536))) {
                if (!(kind == StringTable.adwg(1990476044))) {
                if (!(kind == StringTable.adwg(1990476048))) {
                if (!(kind == StringTable.adwg(1990476069))) writer.__nb37deacc37298ade0c624e89(kind);
                        }
                        }
                        }
                        }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476535));
                elements = lzb();
                if (elements != null) {
                elementCount = elements.Count;
                try {
                    // Elements.algk is restored to null in the inner finally before any exception
                    // from a child reaches the outer catch.
                    Elements.algk(algj());
                    for (index = 0; index < elementCount; ++index) {
                        element = elements[index];
                        if (element != null) {
                            element.WriteTo(writer);
                            }
                        }
                } finally {
                    Elements.algk(null);
                    }
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    public string Name() {
            return alhb(StringTable.adwg(1990524616));
        }
    public void Name(string value) {
            alhc(StringTable.adwg(1990524616), value);
        }
    public string Kind() {
            return alhb(StringTable.adwg(1990499619));
        }
    public void Kind(string value) {
            alhc(StringTable.adwg(1990499619), value);
        }
    /// <summary>
    /// Both array fields are released after the base clears its own fields.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
            Items = null;
            Elements = null;
        }
    private static class CacheHolder {
        public static Element.ElementDefault Instance;
        }
    }
/// <summary>
/// This element is not sealed, so its virtual members can be overridden by subclasses. It carries
/// only a name value and has no array fields.
/// </summary>
internal class NameElement : Element {
    public NameElement() {
        }
    public NameElement(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public NameElement(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    public NameElement(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    /// <summary>
    /// An AtomDictionary is required after the base check passes.
    /// </summary>
    public override bool IsValid(Atom atom, ParseContext context) {
            return base.IsValid(atom, context) && algo() is AtomDictionary;
        }
    /// <summary>
    /// Only the name key is recognized here, with flag 1, and only when the base returns 0.
    /// </summary>
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990524616))
                {
                flags = (ElementFlags)1;
                }
            return flags;
        }
    /// <summary>
    /// WriteTo has no array handling: after the gate it announces the name key and writes the name
    /// unless it is null or equals the table string.
    /// </summary>
    public override void WriteTo(ElementWriter writer) {
            string name;
            try {
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                algk(writer);
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
                name = Name();
                if (name != null) {
                if (!(name == StringTable.adwg(1990485523))) writer.__nb37deacc37298ade0c624e89(name);
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    public string Name() {
            return alhb(StringTable.adwg(1990524616));
        }
    public void Name(string value) {
            alhc(StringTable.adwg(1990524616), value);
        }
    /// <summary>
    /// There are no fields of its own to release, so clearing is left to the base.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
        }
    }
internal sealed partial class DoubleTripleElement : Element {
    /// <summary>
    /// FirstTriple, SecondTriple and Quad are each bracketed by algk only while their lists from
    /// lzj(), lzl() and lzn() are walked.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> FirstTriple;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> SecondTriple;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Quad;
    public DoubleTripleElement() {
        }
    public DoubleTripleElement(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public DoubleTripleElement(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    public DoubleTripleElement(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    public override bool IsValid(Atom atom, ParseContext context) {
            return base.IsValid(atom, context) && algo() is AtomDictionary;
        }
    /// <summary>
    /// Only the first key is collected, though ResolveKeyFlags recognizes three, each with flag 1.
    /// </summary>
    internal override void CollectKeys(List<string> keys) {
            base.CollectKeys(keys);
            keys.AddRange(new string[]{StringTable.adwg(1990496525)});
        }
    public override ElementFlags ResolveKeyFlags(string key) {
            ElementFlags flags;
            flags = base.ResolveKeyFlags(key);
            if (flags != 0)
                {
                return flags;
                }
            else
            if (key == StringTable.adwg(1990496525))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990496542))
                {
                flags = (ElementFlags)1;
                }
            else
            if (key == StringTable.adwg(1990505674))
                {
                flags = (ElementFlags)1;
                }
            return flags;
        }
    /// <summary>
    /// Each list has an expected length: 3, 3 and 4. A mismatch is reported through
    /// __n5db584360d07c81a5d3b3759(expected, actual), but the loop still runs over the actual
    /// count.
    /// </summary>
    public override void WriteTo(ElementWriter writer) {
            System.Collections.Generic.IList<double> first;
            System.Collections.Generic.IList<double> second;
            System.Collections.Generic.IList<double> quad;
            int index;
            int count;
            double value;
            try {
                if (writer.__n44b977c5a62e178b77d1971d(this) == false) return;
                base.WriteTo(writer);
                algk(writer);
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496525));
                first = lzj();
                // Only the first triple reports a null list; a null second triple or quad writes
                // nothing after its key.
                if (first == null) writer.__n939bf9a9f8b22deef6899a7c();
                if (first != null) {
                count = first.Count;
                if (count != 3) writer.__n5db584360d07c81a5d3b3759(3, count);
                try {
                    FirstTriple.algk(algj());
                    for (index = 0; index < count; ++index) {
                        value = first[index];
                        // Values at or below zero are passed to the writer as text. For example,
                        // {1, 0, 2} passes the length check, and "0" is written for the middle
                        // value. double.ToString uses the current culture, so -0.5 may appear as
                        // "-0,5".
                        if (value <= 0d) writer.__nb37deacc37298ade0c624e89(value.ToString());
                        }
                } finally {
                    FirstTriple.algk(null);
                    }
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496542));
                second = lzl();
                if (second != null) {
                count = second.Count;
                if (count != 3) writer.__n5db584360d07c81a5d3b3759(3, count);
                try {
                    SecondTriple.algk(algj());
                    for (index = 0; index < count; ++index) {
                        value = second[index];
                        // The second triple accepts zero and passes only negative values. For
                        // example, {0, -1} first reports __n5db584360d07c81a5d3b3759(3, 2) and
                        // then writes "-1", while 0 is not written.
                        if (value < 0d) writer.__nb37deacc37298ade0c624e89(value.ToString());
                        }
                } finally {
                    SecondTriple.algk(null);
                    }
                }
                writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990505674));
                quad = lzn();
                if (quad != null) {
                count = quad.Count;
                // The quad reports a length other than 4 the same way, so {1, 2, 3} triggers
                // __n5db584360d07c81a5d3b3759(4, 3).
                if (count != 4) writer.__n5db584360d07c81a5d3b3759(4, count);
                try {
                    Quad.algk(algj());
                    for (index = 0; index < count; ++index) {
                        _ = quad[index];
                        }
                } finally {
                    Quad.algk(null);
                    }
                }
                }
            catch (System.Exception ex) {
                writer.__n5af374e949600c2c55db5594(this, ex);
            }
            finally {
                algk(null);
                writer.__nc727bfa483894b81e42e2a03(this);
                }
        }
    /// <summary>
    /// All three array fields are released after the base clears its own fields.
    /// </summary>
    public override void ClearFields() {
            base.ClearFields();
            FirstTriple = null;
            SecondTriple = null;
            Quad = null;
        }
    }
internal sealed class ReturnResolver : OperatorBase {
    public ReturnResolver() {
        }
    public override string ToString() {
            return StringTable.adwg(1990503162);
        }
    public override OperatorKind GetCommand() {
        return OperatorKind.Return;
    }
    /// <summary>
    /// urh is reached only when urq returns null, and it receives the value urq produced. A
    /// non-null result from urq is returned directly.
    /// </summary>
    public override ScriptValue Resolve(EvalContext context) {
            ScriptValue value;
            return context.urq(out value) ?? context.urh(value);
        }
    }
/// <summary>
/// Abstract holder of public mutable fields with no behavior of its own; it is instantiated only
/// through derived classes, since the constructor is protected.
/// </summary>
internal abstract class StreamDataBase : dgg {
    public TextFlags Owner;
    public byte Flags;
    public string Label;
    public char[] Buffer;
    public bzq Source;
    protected StreamDataBase() {
        }
    }
internal sealed partial class ComponentSet {
    /// <summary>
    /// The array is kept by reference, so GetItems returns the same array the constructor received,
    /// and changes to its elements are visible to every holder.
    /// </summary>
    private LayerPart[] parts;
    private LayerKind kind;
    private LayerMode mode;
    private bool flagged;
    private int count;
    /// <summary>
    /// All five values are stored as given with no checks. partCount is stored separately from the
    /// array, so GetCount need not equal the array's length, and a null array is kept as null.
    /// </summary>
    internal ComponentSet(LayerKind layerKind, LayerMode layerMode, int partCount, bool isFlagged, LayerPart[] layerParts) {
            SetKind(layerKind);
            SetMode(layerMode);
            SetCount(partCount);
            SetFlagged(isFlagged);
            SetItems(layerParts);
        }
    public LayerPart[] GetItems() {
            return parts;
        }
    private void SetItems(LayerPart[] value) {
            parts = value;
        }
    public LayerKind GetKind() {
            return kind;
        }
    private void SetKind(LayerKind value) {
            kind = value;
        }
    public LayerMode GetMode() {
            return mode;
        }
    private void SetMode(LayerMode value) {
            mode = value;
        }
    public bool IsFlagged() {
            return flagged;
        }
    private void SetFlagged(bool value) {
            flagged = value;
        }
    /// <summary>
    /// Returns the count passed to the constructor, not a value computed from the parts array.
    /// </summary>
    public int GetCount() {
            return count;
        }
    private void SetCount(int value) {
            count = value;
        }
    }
/// <summary>
/// Accepts either a list atom or a name atom and resolves it to a ColorSpaceKind on demand; the
/// resolution methods are static so they can be used without an element.
/// </summary>
internal class ColorSpaceElement : Element {
    public ColorSpaceElement() {
        }
    public ColorSpaceElement(Atom atom, ParseContext context) : this() {
            if (IsValid(atom, context) == false) throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    public ColorSpaceElement(ParseContext context) : this() {
            if (__nd9102399f31803ef01d79549(context) == false) throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    public ColorSpaceElement(Element source, InitMode mode = (InitMode)0) : this() {
            if (mode == (InitMode)1) algc(true);
            if (mode == (InitMode)2) algc(false);
            __ne206b58d82add01ce440cdd3(source.algm());
        }
    /// <summary>
    /// The copy constructor's hook is replaced here: instead of the base behavior, IsValid is run
    /// against a new empty AtomList with the supplied context.
    /// </summary>
    protected override void __ne206b58d82add01ce440cdd3(ParseContext context) {
            IsValid(new AtomList(), context);
        }
    /// <summary>
    /// Both AtomList and NameAtom pass the type test here, whereas the other elements in this
    /// document require an AtomDictionary.
    /// </summary>
    public override bool IsValid(Atom atom, ParseContext context) {
            return base.IsValid(atom, context) && (algo() is AtomList || algo() is NameAtom);
        }
    /// <summary>
    /// Resolution uses this element's algm() context and algo() atom, so nothing is cached and each
    /// call resolves again.
    /// </summary>
    public ColorSpaceKind GetColorSpace() {
            return ResolveColorSpace(algm(), algo());
        }
    /// <summary>
    /// The atom is passed through context.nxd before its type is tested, so a value nxd turns into
    /// a list or name is handled like one. Any other type, including null, yields None.
    /// </summary>
    internal static ColorSpaceKind ResolveColorSpace(ParseContext context, Atom atom) {
            atom = context.nxd(atom);
            if (atom is AtomList) {
                return ResolveColorSpace(context, (AtomList)atom);
            } else if (atom is NameAtom) {
                return ResolveColorSpace(context, (NameAtom)atom);
            }
            return ColorSpaceKind.None;
        }
    internal static ColorSpaceKind ResolveColorSpace(ParseContext context, AtomList list) {
            string name;
            // Only the first list entry matters, also passed through nxd. An empty list hands null
            // to Atom.albc, and a null or empty result ends in None.
            name = Atom.albc((list.Count > 0) ? context.nxd(list[0]) : null);
            if (string.IsNullOrEmpty(name)) {
                return ColorSpaceKind.None;
            }
            // Eleven table strings are recognized for lists, each mapped to one kind; an
            // unrecognized name returns None.
            if (name == StringTable.adwg(1990524513)) {
                return ColorSpaceKind.DeviceGray;
            } else if (name == StringTable.adwg(1990504531)) {
                return ColorSpaceKind.DeviceRGB;
            } else if (name == StringTable.adwg(1990495103)) {
                return ColorSpaceKind.DeviceCMYK;
            } else if (name == StringTable.adwg(1990495129)) {
                return ColorSpaceKind.CalGray;
            } else if (name == StringTable.adwg(1990495171)) {
                return ColorSpaceKind.CalRGB;
            } else if (name == StringTable.adwg(1990495184)) {
                return ColorSpaceKind.ICCBased;
            } else if (name == StringTable.adwg(1990495207)) {
                return ColorSpaceKind.Lab;
            } else if (name == StringTable.adwg(1990504525)) {
                return ColorSpaceKind.Indexed;
            } else if (name == StringTable.adwg(1990495151)) {
                return ColorSpaceKind.Pattern;
            } else if (name == StringTable.adwg(1990495112)) {
                return ColorSpaceKind.Separation;
            } else if (name == StringTable.adwg(1990495165)) {
                return ColorSpaceKind.DeviceN;
            }
            return ColorSpaceKind.None;
        }
    /// <summary>
    /// A bare name recognizes only four of the list form's kinds: DeviceGray, DeviceRGB, DeviceCMYK
    /// and Pattern. A name that would match CalRGB in list form returns None here.
    /// </summary>
    internal static ColorSpaceKind ResolveColorSpace(ParseContext context, NameAtom atom) {
            string name;
            name = Atom.albc(atom);
            if (string.IsNullOrEmpty(name) == false) {
                if (name == StringTable.adwg(1990524513)) {
                    return ColorSpaceKind.DeviceGray;
                } else if (name == StringTable.adwg(1990504531)) {
                    return ColorSpaceKind.DeviceRGB;
                } else if (name == StringTable.adwg(1990495103)) {
                    return ColorSpaceKind.DeviceCMYK;
                } else if (name == StringTable.adwg(1990495151)) {
                    return ColorSpaceKind.Pattern;
                }
            }
            return ColorSpaceKind.None;
        }
    }
