/*
 * Loads an element from an XML reader into an ordered list of text runs and nested elements that
 * share its tag name, then writes those children through a ContentWriter. Load reads the element's
 * scope attributes and builds its first style state, recursing through the constructor for nested
 * elements. OnAdvance rebuilds that state by merging the parent's state under the session's flags.
 * Write walks the children in document order with the current state, then puts back any pending
 * state it replaced.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class ElementNode : StyledElementBase
{
    /// <summary>
    /// The reader must be positioned at this element, because Load consumes it through its matching
    /// end tag.
    /// </summary>
    public ElementNode(XmlSceneLoader loader) : base(loader, new NodeState())
    {
        TagName = ManifestStrings.ResolveString(-42220002);
        Load();
    }

    public ElementNode(XmlSceneLoader loader, int level) : base(loader, new NodeState())
    {
        TagName = ManifestStrings.ResolveString(-42220002);
        Load();
        // level is assigned after Load, so loading runs before this value is set.
        base.level = level;
    }

    /// <summary>
    /// Scope attributes read at load time; when null, every Apply, Reset, push and pop of them
    /// below is skipped.
    /// </summary>
    private AttributeReader2 scopeAttributes;

    public LevelsSettings GetSectionMap()
    {
        return ((NodeState)Pending).SectionMap;
    }

    /// <summary>
    /// Children in document order, either LabeledRef for text and CDATA or ElementNode for nested
    /// elements; Write handles only these two types.
    /// </summary>
    private List<object> children = new List<object>();

    private double width;

    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double value)
    {
        width = value;
    }

    private double height;

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double value)
    {
        height = value;
    }

    public override void Load()
    {
        base.Load();

        // ReadScope is paired with PopScope at the end of Load, so this scope stays open while the
        // loop loads nested elements.
        scopeAttributes = Context.GetLoadContext().ReadScope(Reader);

        NodeState state = (NodeState)Pending;

        state.SectionMap = new LevelsSettings(this);

        Reader.MoveToContent();
        // Captured before reading on: an element such as <tag/> has no content and no end tag, so
        // the loop must not run.
        bool isEmptyElement = Reader.IsEmptyElement;
        state.ValueBinder = new TextStyle2(this);

        // A nested element of the same name consumes its own end tag in its constructor, so the
        // first matching end tag seen here belongs to this element.
        while (!isEmptyElement && Reader.Read() && !(Reader.LocalName == ManifestStrings.ResolveString(-42220002) && Reader.NodeType == XmlNodeType.EndElement))
        {
            if (Reader.NodeType == XmlNodeType.CDATA || Reader.NodeType == XmlNodeType.Text)
            {
                // Text anywhere before the end tag, including inside other elements, becomes a run
                // bound to the load-time ValueBinder.
                LabeledRef text = new LabeledRef(Reader.Value, state.ValueBinder);
                children.Add(text);
            }
            else if (Reader.LocalName == ManifestStrings.ResolveString(-42220002))
            {
                // The nested constructor reads from the same reader, so the loop resumes after
                // that child's end tag.
                children.Add(new ElementNode(Context));
            }
        }

        Context.GetLoadContext().PopScope();
    }

    protected override void OnAdvance(SessionState session, ElementNode2.PendingState inherited)
    {
        base.OnAdvance(session, inherited);

        NodeState current = (NodeState)Pending;
        NodeState parent = (NodeState)inherited;

        // Apply and Reset run only as a pair, and only when scope attributes exist, so the flags
        // read below include them.
        if (scopeAttributes != null)
        {
            session.Apply(scopeAttributes);
        }

        current.SectionMap = new LevelsSettings(session.GetFlags());
        // Each new map starts from the session flags and then merges in the parent's state.
        current.SectionMap.MergeFrom(this, session, parent.SectionMap);

        current.ValueBinder = new TextStyle2(session.GetFlags());
        current.ValueBinder.MergeFrom(this, session, parent.ValueBinder);

        if (scopeAttributes != null)
        {
            session.Reset();
        }
    }

    public sealed override void Write(ContentWriter writer, ContextHolder holder, ScopeStack scopes)
    {
        // With no scope stack, the state built by Load or the last advance is used as is, and
        // nothing is restored at the end.
        ElementNode2.PendingState previous = scopes == null ? null : AdvanceState(scopes);

        if (scopes != null && scopeAttributes != null)
        {
            scopes.PushScope(scopeAttributes);
        }

        NodeState state = (NodeState)Pending;

        for (int i = 0; i < children.Count; i++)
        {
            if (children[i] is LabeledRef)
            {
                LabeledRef text = (LabeledRef)children[i];

                // The reference is swapped to this element's current ValueBinder only for the
                // write and then restored, so the run itself is unchanged between writes.
                TextStyle2 saved = text.GetReference();
                text.SetReference(state.ValueBinder);

                writer.Concatenate();
                AddText(writer, text);
                writer.ResetMatrix();

                text.SetReference(saved);
            }
            else if (children[i] is ElementNode)
            {
                ElementNode child = (ElementNode)children[i];

                // Each child element is written between Concatenate and ResetMatrix, with its
                // section map written before its content.
                writer.Concatenate();
                child.GetSectionMap().WriteTo(writer);

                child.Write(writer, holder, scopes);

                writer.ResetMatrix();

                // The child's text bounds are merged into this element's bounds only when the
                // child has resources.
                if (child.GetResources() != null)
                {
                    UnionBounds(child.GetResources().Text);
                }
            }
        }

        if (scopes != null && scopeAttributes != null)
        {
            scopes.PopScope();
        }

        // Puts back the pending state that AdvanceState replaced.
        if (previous != null)
        {
            SetPending(previous);
        }
    }

    public sealed class NodeState : StyledElementBase.StyleData
    {
        public LevelsSettings SectionMap;
        public TextStyle2 ValueBinder;

        /// <summary>
        /// Returns a fresh state whose SectionMap and ValueBinder stay null until Load or OnAdvance
        /// sets them.
        /// </summary>
        public override ElementNode2.PendingState CreateEmpty()
        {
            return new NodeState();
        }

    }
}
