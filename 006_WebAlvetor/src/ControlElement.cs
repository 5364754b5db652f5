/*
 * Holds a dictionary-backed element with an identifier, a title, a settings child of type
 * ContainerElement20 and four nullable flags, each stored under its own resolved key. All seven
 * keys are classified as Version20 when the base gives no kind. Accept walks the keys in a fixed
 * order. The identifier and the title go to ProcessOperator. The settings child receives the
 * visitor, so ContainerElement20.Accept runs nested inside this element's BeginElement and
 * EndElement. The four flag keys are only entered and read.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using System.Diagnostics;

internal sealed partial class ControlElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement20 ChildGroup;

    public ControlElement()
    {
    }
    
    /// <summary>
    /// Throws ArgumentException if Initialize returns false.
    /// </summary>
    public ControlElement(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ControlElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned or Borrowed fixes atom ownership, and other modes keep what the parameterless
    /// constructor set. Then the source element's document is attached.
    /// </summary>
    public ControlElement(Element element, CreateMode mode = default) : this()
    {
        switch (mode)
        {
            case CreateMode.Owned:
                SetOwnsAtom(true);
                break;
            case CreateMode.Borrowed:
                SetOwnsAtom(false);
                break;
        }
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // Rejects any atom that is not a DictAtom, and rejects everything when the base load
        // fails.
        if (!(base.Initialize(atom, document) && GetAtom() is DictAtom))
        {
            return false;
        }

        return true;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        var kind = base.GetKeyKind(key);
        // Base classification takes precedence, and keys not listed below return 0.
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42009552)
            || key == ManifestStrings.ResolveString(-42009588)
            || key == ManifestStrings.ResolveString(-42009575)
            || key == ManifestStrings.ResolveString(-42030986)
            || key == ManifestStrings.ResolveString(-42031013)
            || key == ManifestStrings.ResolveString(-42031019))
        {
            kind = ElementFlags.Version20;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // When BeginElement returns false nothing is visited, yet the finally block still
            // calls SetVisitor(null) and EndElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string identifier = GetIdentifier();
            // The identifier is skipped when it is null or equal to one resolved string.
            if (identifier != ManifestStrings.ResolveString(-42022694) && (identifier != null))
            {
                visitor.ProcessOperator(identifier);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42009552));
            string title = GetTitle();
            // The title is skipped when it is null or equal to either of two resolved strings.
            if (title != ManifestStrings.ResolveString(-42009475) && (title != ManifestStrings.ResolveString(-42009524)) && (title != null))
            {
                visitor.ProcessOperator(title);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42009588));
            ContainerElement20 settings = GetSettings();
            if (settings != null)
            {
                // The settings child's own try/finally emits its BeginElement and EndElement pair
                // inside this element's pair.
                settings.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42009575));
            // Each flag getter runs while its key is current. The returned values are not handed
            // to the visitor.
            GetEnabled();
            visitor.BeginKey(ManifestStrings.ResolveString(-42030986));
            GetVisible();
            visitor.BeginKey(ManifestStrings.ResolveString(-42031013));
            GetChecked();
            visitor.BeginKey(ManifestStrings.ResolveString(-42031019));
            GetRequired();
            return;
        }
        catch (Exception ex)
        {
            // Any exception stops the walk at the failing step and is reported with this element,
            // and the finally block still runs.
            visitor.ReportError(this, ex);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetIdentifier()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetIdentifier(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetTitle()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42009552));
    }

    public void SetTitle(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42009552), value);
    }

    /// <summary>
    /// Each getter and setter pair reads and writes the same resolved key that Accept enters with
    /// BeginKey for that flag.
    /// </summary>
    public bool? GetEnabled()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42009575));
    }

    public void SetEnabled(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42009575), value);
    }

    public bool? GetVisible()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42030986));
    }

    public void SetVisible(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42030986), value);
    }

    public bool? GetChecked()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42031013));
    }

    public void SetChecked(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42031013), value);
    }

    public bool? GetRequired()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42031019));
    }

    public void SetRequired(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42031019), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Clears the ChildGroup reference after the base reset.
        ChildGroup = null;
    }
}
