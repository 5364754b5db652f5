/*
 * Wraps a DictAtom as a document element with one name-valued key, which has a typed getter and
 * setter. The constructors do one of two things: bind to an existing atom or indirect object,
 * throwing ArgumentException if Initialize fails, or join another element's document. Accept walks
 * the element with a ContentVisitor and pairs BeginElement with EndElement through its finally
 * block.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ImageRefElement : Element {
    // Methods
    public ImageRefElement() {
    }

    public ImageRefElement(Atom a, IndirectObject b) : this() {
        if (!Initialize(a, b)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ImageRefElement(IndirectObject a) : this() {
        if (!Initialize(a)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only the source element's document is taken here. Deep and Shallow set atom ownership, while
    /// None leaves ownership as the empty default constructor left it.
    /// </summary>
    public ImageRefElement(Element a, CreateMode b = CreateMode.None) : this() {
        if (b == CreateMode.Deep) {
            SetOwnsAtom(true);
        }
        else if (b == CreateMode.Shallow) {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }

    public override bool Initialize(Atom a, IndirectObject b) {
        // Succeeds only when the base binds and the bound atom is a DictAtom. Any other atom type
        // makes the binding constructors throw.
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string a) {
        ElementFlags b = base.GetKeyKind(a);
        if (b != ElementFlags.None) {
            return b;
        }
        if (a == ManifestStrings.ResolveString(-42018355)) {
            b = ElementFlags.Required;
        }
        return b;
    }

    public override void Accept(ContentVisitor a) {
        try {
            if (!a.BeginElement(this)) {
                return;
            }
            base.Accept(a);
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42018355));
            {
                GetImageName();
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

    public  string GetImageName() {
        return GetNameValue(ManifestStrings.ResolveString(-42018355));
    }

    public  void SetImageName(string a) {
        SetNameValue(ManifestStrings.ResolveString(-42018355), a);
    }

    public override void ResetElements() {
        base.ResetElements();
    }

}
