/*
 * Represents a page element with a source value, a class name and three child elements: group,
 * clip and additional actions. GetKeyKind only adds its own classifications where the base class
 * has none, and CollectKeys appends one key after the base keys. Accept checks each key in a fixed
 * order and recurses into each child that is present. Any exception is reported through the
 * visitor instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectGroupElement : PageElement2 {
    // Fields
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  ActionElement group;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  GroupElement15 clip;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  ContainerElement19 container;
    // Nested Types
    private static class ShapeHolder {
        // Fields
        public static Element.ElementFactory DefaultTag;
    }

    // Methods
    public ObjectGroupElement() {
        SetOwnsAtom(true);
    }

    public ObjectGroupElement(Atom a, IndirectObject b) : this() {
        if (!Initialize(a, b)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ObjectGroupElement(IndirectObject a) : this() {
        if (!Initialize(a)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// CreateMode.None keeps the ownership the default constructor set, which is owned. Only the
    /// source element's document is reused.
    /// </summary>
    public ObjectGroupElement(Element a, CreateMode b = CreateMode.None) : this() {
        if (b == CreateMode.Deep) {
            SetOwnsAtom(true);
        }
        else if (b == CreateMode.Shallow) {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }

    internal override void CollectKeys(List<string> a) {
        base.CollectKeys(a);
        a.AddRange(new string[] {
            ManifestStrings.ResolveString(-42070989)
        });
    }

    /// <summary>
    /// The base classification wins. This class only classifies keys the base reports as None:
    /// three are Required, one Inherited and one Indirect, and unknown keys stay None.
    /// </summary>
    public override ElementFlags GetKeyKind(string a) {
        ElementFlags b = base.GetKeyKind(a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString(-42070989)) {
            b = ElementFlags.Required;
        } else if (a == ManifestStrings.ResolveString(-42055035)) {
            b = ElementFlags.Required;
        } else if (a == ManifestStrings.ResolveString(-42030960)) {
            b = ElementFlags.Required;
        } else if (a == ManifestStrings.ResolveString(-42067397)) {
            b = ElementFlags.Inherited;
        } else if (a == ManifestStrings.ResolveString(-42073682)) {
            b = ElementFlags.Indirect;
        }
        return b;
    }

    public override void Accept(ContentVisitor a) {
        try {
            if (!a.BeginElement(this)) {
                return;
            }
            base.Accept(a);
            // The visitor is attached only after base.Accept returns. It is detached in finally,
            // even after an early return or a caught exception.
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42070989));
            {
                string source = GetSource();
                // A missing source calls BeginBlock. A present source is passed to ProcessOperator
                // unless it equals the single accepted constant.
                if (source == null) {
                    a.BeginBlock();
                }
                if (!(source == ManifestStrings.ResolveString(-42046086)) && source != null) {
                    a.ProcessOperator(source);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42055035));
            {
                // The class name is read and its value discarded. An exception thrown while
                // reading it still reaches ReportError.
                GetClassName();
            }
            a.BeginKey(ManifestStrings.ResolveString(-42030960));
            {
                // Each child that is present is visited with the same visitor, so its BeginElement
                // and EndElement calls nest inside this element's. Absent children are skipped
                // without a report.
                ActionElement groupElement = GetGroup();
                if (groupElement != null) {
                    groupElement.Accept(a);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42067397));
            {
                GroupElement15 clipElement = GetClip();
                if (clipElement != null) {
                    clipElement.Accept(a);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42073682));
            {
                ContainerElement19 containerElement = GetAdditionalActions();
                if (containerElement != null) {
                    containerElement.Accept(a);
                }
            }
            return;
        } catch (Exception ex) {
            a.ReportError(this, ex);
            return;
        } finally {
            SetVisitor(null);
            a.EndElement(this);
        }
    }

    public  string GetClassName() {
        return GetNameValue(ManifestStrings.ResolveString(-42055035));
    }

    public  void SetClassName(string a) {
        SetNameValue(ManifestStrings.ResolveString(-42055035), a);
    }

    public override void ResetElements() {
        // The base state is reset first, then the three cached children are cleared.
        base.ResetElements();
        group = null;
        clip = null;
        container = null;
    }

}
