/*
 * Reads one styled element from XML into a list of text runs and child element nodes, then draws
 * them into a cloned content layer whose position comes from two optional lengths and is aligned
 * by the style. Load captures an optional clip scope, the two lengths and the children. OnAdvance
 * rebuilds the text placement from the session with that scope applied. Write uses the placement
 * for each text run and adds the layer to the target only when style information is present. The
 * pending ElementState carries the placement between these steps.
 */
using System;
using System.Xml;
using System.Collections.Generic;

internal class ShapeElement4 : StyledElementBase
{
    protected AttributeReader2 clipResource;

    // Hodnota tabulatoru na ose X
    protected CssLength marginStart = new CssLength(0);

    // Hodnota tabulatoru na ose Y
    protected CssLength marginEnd = new CssLength(0);

    /// <summary>
    /// Holds a LabeledRef for each text or CDATA node and an ElementNode for each visible child
    /// element, in document order.
    /// </summary>
    protected List<object> children = new List<object>();

    /// <summary>
    /// Load runs inside the constructor, so creating the object consumes this element from the
    /// reader.
    /// </summary>
    public ShapeElement4(ElementNode2 parent, ShapeElement4.ElementState state) : base(parent, state)
    {
        // Definice typu
        TagName = ManifestStrings.ResolveString(-42057207);

        Load();

        CompleteInitialization();
    }

    public TextStyle2 GetPlacement()
    {
        return ((ShapeElement4.ElementState)Pending).placement;
    }

    public static ShapeElement4 Create(ElementNode2 parent)
    {
        return new ShapeElement4(parent, new ElementState());
    }

    // Nacteni a zpracovani pravidla
    public override void Load()
    {
        base.Load();

        // The scope read here is popped at the end of Load, so the children are read inside it.
        clipResource = Context.GetLoadContext().ReadScope(Reader);

        ElementState state = (ElementState)Pending;

        // Nastaveni parametru
        state.placement = new TextStyle2(this);

        // Tabulator na ose X
        ExportSettings2 settings = GetContext().GetSettings();

        // Each length is optional; when the attribute is absent the length keeps its default of 0.
        string startValue = Reader.GetAttribute(ManifestStrings.ResolveString(-42041456));
        if (startValue != null)
        {
            marginStart = CssLength.Parse(startValue, settings);
        }

        // Tabulator na ose Y
        string endValue = Reader.GetAttribute(ManifestStrings.ResolveString(-42041368));
        if (endValue != null)
        {
            marginEnd = CssLength.Parse(endValue, settings);
        }

        Reader.MoveToElement();

        Reader.MoveToContent();
        // Read once before the loop: an empty element has no end tag to stop at, so the loop is
        // skipped.
        bool isEmptyElement = Reader.IsEmptyElement;

        // Stops at the first end tag with this element's name or at the end of input; any node
        // other than text, CDATA or the one child element name is passed over.
        while (!isEmptyElement && Reader.Read() && (Reader.LocalName != ManifestStrings.ResolveString(-42057207) || Reader.NodeType != XmlNodeType.EndElement))
        {
            if (Reader.NodeType == XmlNodeType.CDATA || Reader.NodeType == XmlNodeType.Text)
            {
                LabeledRef text = new LabeledRef(Reader.Value, state.placement);
                children.Add(text);
            }
            else if (Reader.LocalName == ManifestStrings.ResolveString(-42220002))
            {
                ElementNode element = new ElementNode(Context, Level);

                // Children that report themselves as not visible are dropped here and never
                // written.
                if (element.IsVisible())
                {
                    children.Add(element);
                }
            }
        }
        Context.GetLoadContext().PopScope();
    }

    protected override void OnAdvance(SessionState session, ElementNode2.PendingState previous)
    {
        base.OnAdvance(session, previous);

        ElementState current = (ElementState)Pending;
        ElementState previousState = (ElementState)previous;

        // The clip scope is applied only while the placement is built and is reset right after, so
        // it does not carry over to later elements.
        if (clipResource != null)
        {
            session.Apply(clipResource);
        }

        current.placement = new TextStyle2(session.GetFlags());
        current.placement.MergeFrom(this, session, previousState.placement);

        if (clipResource != null)
        {
            session.Reset();
        }
    }

    public override void Write(ContentWriter g, ContextHolder holder, ScopeStack scopes)
    {
        if (children.Count <= 0)
        {
            return;
        }

        LabeledRef text;
        ElementNode element;

        ElementState p;
        double startX;

        // State is advanced only when scopes are given, and it is restored at the end through
        // SetPending.
        ElementNode2.PendingState savedState = (scopes == null ? null : AdvanceState(scopes));

        if (scopes != null && clipResource != null)
        {
            scopes.PushScope(clipResource);
        }

        p = (ElementState)Pending;
        startX = 0;

        double startY = 0;

        if (marginStart != null)
        {
            startX = marginStart.ToPoints(holder.Store.Width);
        }

        if (marginEnd != null)
        {
            startY = marginEnd.ToPoints(holder.Store.Height);
        }

        g.Concatenate();

        ContentWriter layer = g.Clone();

        layer.GetHost().TextPosition.X = startX;

        // Y is measured from the bottom: with a bounds height of 800 and a startY of 100, the text
        // starts at 700.
        layer.GetHost().TextPosition.Y = layer.GetHost().Bounds.Height - startY;

        for (int i = 0; i < children.Count; i++)
        {
            if (children[i] is LabeledRef)
            {
                text = (LabeledRef)children[i];

                TextStyle2 savedStyle = text.GetReference();
                // Each run is drawn with the current placement and then gets its own style back,
                // so the swap does not last beyond this write.
                text.SetReference(p.placement);

                layer.Concatenate();

                AddText(layer, text);

                layer.ResetMatrix();

                text.SetReference(savedStyle);
            }
            else if (children[i] is ElementNode)
            {
                element = (ElementNode)children[i];

                layer.Concatenate();

                element.GetSectionMap().WriteTo(layer);
                element.Write(layer, holder, scopes);

                // Vraceni puvodni pozice
                layer.ResetMatrix();

                // Presun na dalsi pozici
                if (element.GetResources() != null)
                {
                    // Grows this element's bounds by each child's text area.
                    UnionBounds(element.GetResources().Text);
                }
            }
        }

        if (scopes != null && clipResource != null)
        {
            scopes.PopScope();
        }

        // Zarovnani podle stylu
        if (StyleInfo != null)
        {
            // Example: a startX of 10 and a text position of 50 give a remaining of -40. The first
            // alignment value halves it to -20, the second uses the full -40, and any other value
            // leaves the offset at 0.
            double remaining = startX - g.GetHost().TextPosition.X;

            double offset = 0;

            if (GetPlacement().Alignment == ManifestStrings.ResolveString(-42219926))
            {
                offset = remaining / 2;
            }
            else if (GetPlacement().Alignment == ManifestStrings.ResolveString(-42219929))
            {
                offset = remaining;
            }

            // This is the only place the layer reaches g, so with no StyleInfo or a default Render
            // result nothing drawn into the layer appears. The matrix flips the Y axis and shifts
            // by the offset and the store height.
            if (Render(g) != default)
            {
                g.AppendMatrix(1, 0, 0, -1, offset, holder.Store.Height);

                g.AppendContent(layer);
            }
        }

        g.ResetMatrix();

        if (savedState != null)
        {
            SetPending(savedState);
        }
    }

    public sealed class ElementState : StyledElementBase.StyleData
    {
        public TextStyle2 placement;

        /// <summary>
        /// Returns a blank instance of this type so the base class can create pending states for
        /// this element.
        /// </summary>
        public override ElementNode2.PendingState CreateEmpty()
        {
            return new ElementState();
        }
    }
}
