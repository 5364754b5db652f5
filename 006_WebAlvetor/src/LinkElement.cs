/*
 * Wraps a dictionary atom as a link element with a string target and two child elements, and
 * reports them to a ContentVisitor. Construction either initialises from an atom or an indirect
 * object, throwing when that fails, or attaches to a parent's document. Accept visits the base
 * content first, then the target, child and caption keys in that order. The element is registered
 * as the visitor only between the two SetVisitor calls.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class LinkElement : Element {
    /// <summary>
    /// Cached child elements; ResetElements clears both so they are not kept across a reset.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element LinkChild;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element LinkCaption;

    public LinkElement() {
    }

    public LinkElement(Atom atom, IndirectObject source) : this() {
        // Initialize fails for a non-dictionary atom as well as when the base rejects the input,
        // and either case raises ArgumentException.
        if (!Initialize(atom, source)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public LinkElement(IndirectObject source) : this() {
        if (!Initialize(source)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public LinkElement(Element parent, CreateMode mode = CreateMode.Default) : this() {
        // Default mode leaves atom ownership as the base sets it; parent must be non-null because
        // its document is read.
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }

    public sealed override bool Initialize(Atom atom, IndirectObject source) {
        return base.Initialize(atom, source) && GetAtom() is DictAtom;
    }

    /// <summary>
    /// A non-zero kind from the base takes precedence; otherwise each of the three link keys is
    /// Direct and any other key gives 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        var kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466)) {
            kind = ElementFlags.Direct;
        } else if (key == ManifestStrings.ResolveString(-42018322)) {
            kind = ElementFlags.Direct;
        } else if (key == ManifestStrings.ResolveString(-42072899)) {
            kind = ElementFlags.Direct;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // Returning here still runs the finally block, so EndElement is sent even when the
            // visitor declines the element.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                var target = GetTarget();
                // The target is passed on only when it is non-null and differs from one particular
                // resolved string.
                if (target != ManifestStrings.ResolveString(-42021909) && target != null) {
                    visitor.ProcessOperator(target);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018322));
            {
                var child = GetLinkChild();
                if (child != null) {
                    child.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072899));
            {
                var caption = GetLinkCaption();
                if (caption != null) {
                    caption.Accept(visitor);
                }
            }
        }
        catch (Exception error) {
            // Exceptions from any step are reported to the visitor rather than thrown, and the
            // keys after the failing one are skipped.
            visitor.ReportError(this, error);
        }
        finally {
            // Clearing the visitor before EndElement keeps it from lingering after the walk,
            // including after an error.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTarget() {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTarget(string target) {
        SetStringValue(ManifestStrings.ResolveString(-42045466), target);
    }

    public sealed override void ResetElements() {
        base.ResetElements();
        LinkChild = null;
        LinkCaption = null;
    }
}
