/*
 * Base for nodes built from an XML element read through an XmlReader; a child node reuses its
 * parent's loader context. Load reads the current element's attributes: it registers the node by
 * id and sets the enabled and visible flags, the structure text, an inline style map and a local
 * transform. ResolveAttribute later looks a name up in the style map, then the element's
 * attributes, then the loader's processing instructions, and finally a lazily created session.
 * GetProperties composes the local transform with those of all ancestors. AdvanceState swaps the
 * node's pending state for a fresh one when the session reports flags, handing the old state to
 * OnAdvance.
 */
using System.Xml;

internal abstract partial class ElementNode2
{
    protected XmlReader Reader;
    protected XmlSceneLoader Context;
    protected KeyValueParser StyleMap;
    protected SessionState Session;
    protected ElementNode2 Parent;
    /// <summary>
    /// Key passed to the loader's processing-instruction lookup in ResolveAttribute.
    /// </summary>
    protected string OverrideKey;
    protected AffineMatrix3 LocalTransform;
    /// <summary>
    /// Cached composed transform filled by GetProperties; it stays null until first requested.
    /// </summary>
    protected AffineMatrix3 Properties;
    protected XRect2 Resources;
    protected ElementNode2.PendingState Pending;
    protected string Id;
    protected string Title;
    protected string Language;
    protected string AltText;
    protected string ActualText;
    /// <summary>
    /// Only ReadFlags writes DefaultEnabled here, so it keeps the loaded value while SetEnabled
    /// changes Enabled.
    /// </summary>
    protected bool DefaultEnabled = true;
    protected bool Enabled = true;
    protected bool Visible = true;

    public abstract void Write(ContentWriter writer, ContextHolder holder, ScopeStack scopes);

    /// <summary>
    /// The parent must be non-null, because the child takes its context and reader from it.
    /// </summary>
    public ElementNode2(ElementNode2 parent, ElementNode2.PendingState pending)
    {
        Parent = parent;
        Context = Parent.GetContext();
        Reader = Context.GetReader();
        Pending = pending;
    }

    public ElementNode2(XmlSceneLoader context, ElementNode2.PendingState pending)
    {
        Context = context;
        Reader = Context.GetReader();
        Pending = pending;
    }

    /// <summary>
    /// Without a session the flags are None, which makes AdvanceState return without advancing.
    /// </summary>
    protected ColorSpace3 GetParseFlags()
    {
        if (Session != null)
        {
            return Session.GetFlags();
        }
        return ColorSpace3.None;
    }

    public string GetId()
    {
        return Id;
    }

    public string GetTitle()
    {
        return Title;
    }

    public string GetLanguage()
    {
        return Language;
    }

    public string GetAltText()
    {
        return AltText;
    }

    public string GetActualText()
    {
        return ActualText;
    }

    public ElementNode2 GetParent()
    {
        return Parent;
    }

    public XmlSceneLoader GetContext()
    {
        return Context;
    }

    public bool IsEnabled()
    {
        return Enabled;
    }

    public void SetEnabled(bool value)
    {
        Enabled = value;
    }

    public bool IsVisible()
    {
        return Visible;
    }

    public void SetVisible(bool value)
    {
        Visible = value;
    }

    public AffineMatrix3 GetProperties()
    {
        if (Properties == null)
        {
            // Computed once and then cached. The local transform is cloned so prepending the
            // parent chain works on a copy, and later changes to LocalTransform or to a parent are
            // not reflected.
            Properties = LocalTransform == null ? new AffineMatrix3() : LocalTransform.Clone();

            if (GetParent() != null)
            {
                // Parent properties recurse up to the root, so each node's result includes every
                // ancestor's transform.
                Properties.Prepend(GetParent().GetProperties());
            }
        }

        return Properties;
    }

    public virtual XRect2 GetResources()
    {
        return Resources;
    }

    /// <summary>
    /// The lookup order sets precedence: a style entry beats an attribute of the same name, which
    /// beats a processing-instruction value, which beats the session. Only the last step can create
    /// state.
    /// </summary>
    internal string ResolveAttribute(string a, ColorSpace3 flags)
    {
        string s;

        if (StyleMap != null)
        {
            string rt = StyleMap.GetValue(a);

            if (rt != null)
            {
                return rt;
            }
        }

        // Reads from the reader's current node, so the result depends on the reader still being
        // positioned on this element.
        s = Reader.GetAttribute(a);

        if (s != null)
        {
            return s;
        }

        // The processing-instruction lookup is keyed by OverrideKey, one attribute of the element,
        // and the requested name.
        s = Context.processingInstructions.FindValue(OverrideKey, Reader.GetAttribute(ManifestStrings.ResolveString(-42292218)), a);

        if (s != null)
        {
            return s;
        }

        // The session is created on the first fallback with no flags, then reused by later calls
        // and by GetParseFlags.
        if (Session == null)
        {
            Session = new SessionState(Context.GetLoadContext(), ColorSpace3.None);
        }

        return Session.ResolveWithFlags(a, flags);
    }

    internal string ResolveAttribute(string a, int n, ref int key)
    {
        // This overload never creates a session and returns null when none exists yet.
        if (Session != null)
        {
            return Session.ResolveWithFlags(a, n, ref key);
        }
        return null;
    }

    public void RegisterById()
    {
        // The second attribute is used only when the first is absent. A node registered with an id
        // already in the map replaces the earlier entry.
        string s = Reader.GetAttribute(ManifestStrings.ResolveString(-42281473));

        if (s == null)
        {
            s = Reader.GetAttribute(ManifestStrings.ResolveString(-42218397));
        }

        if (s != null)
        {
            Context.ElementsById[s] = this;
        }
    }

    public void ReadFlags()
    {
        string s = Reader.GetAttribute(ManifestStrings.ResolveString(-42218372));

        if (s != null)
        {
            // Only two specific values count as enabled, and any other value present disables the
            // node. An absent attribute leaves both flags true.
            DefaultEnabled = (s == ManifestStrings.ResolveString(-42218419) || s == ManifestStrings.ResolveString(-42208002));
            Enabled = DefaultEnabled;
        }

        string e = Reader.GetAttribute(ManifestStrings.ResolveString(-42045308));

        if (e != null)
        {
            // Visibility is turned off only by one exact value; every other value keeps the node
            // visible.
            Visible = (e != ManifestStrings.ResolveString(-42044248));
        }
    }

    protected void ReadStructureAttributes()
    {
        Id = Reader.GetAttribute(ManifestStrings.ResolveString(-42218401));
        Title = Reader.GetAttribute(ManifestStrings.ResolveString(-42218330));
        AltText = Reader.GetAttribute(ManifestStrings.ResolveString(-42218353));
        Language = Reader.GetAttribute(ManifestStrings.ResolveString(-42218352));
        ActualText = Reader.GetAttribute(ManifestStrings.ResolveString(-42218246));
    }

    public virtual void Load()
    {
        // Every step reads attributes of the reader's current node, so Load must run while the
        // reader is on this element.
        RegisterById();
        ReadFlags();
        ReadStructureAttributes();

        string s = Reader.GetAttribute(ManifestStrings.ResolveString(-42281484));

        if (s != null)
        {
            StyleMap = new KeyValueParser(s);
        }

        string opt = Reader.GetAttribute(ManifestStrings.ResolveString(-42219372));

        if (opt != null)
        {
            LocalTransform = TransformParser.ParseTransform(opt);
        }
    }

    public ElementNode2.PendingState AdvanceState(ScopeStack scopes)
    {
        ColorSpace3 flags = GetParseFlags();

        if (flags == ColorSpace3.None)
        {
            return Pending;
        }

        // The previous state is returned and handed to OnAdvance. The node continues with an empty
        // state from CreateEmpty, which is virtual so the empty state can match the previous
        // state's type.
        ElementNode2.PendingState previous = Pending;
        Pending = Pending.CreateEmpty();
        OnAdvance(new SessionState(scopes, flags), previous);
        return previous;
    }

    protected virtual void OnAdvance(SessionState session, ElementNode2.PendingState previous)
    {
    }

    public virtual void SetPending(ElementNode2.PendingState pending)
    {
        Pending = pending;
    }

    internal class PendingState
    {
        public PendingState()
        {
        }

        /// <summary>
        /// Being virtual lets a derived state type return an empty instance of its own type.
        /// </summary>
        public virtual ElementNode2.PendingState CreateEmpty()
        {
            return new ElementNode2.PendingState();
        }

        public ElementNode2.PendingState Clone()
        {
            // MemberwiseClone makes a shallow copy of the same runtime type, so reference fields
            // are shared with the original.
            return (ElementNode2.PendingState)MemberwiseClone();
        }
    }
}
