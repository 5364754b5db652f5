/*
 * Reads a container element from XML into a LayoutData state (a unit mode and an optional
 * transform) plus a list of ScaledBox children. It then turns that state into a matrix and a
 * normalized sequence of boxes. Load fills Pending and Boxes from the reader, and OnAdvance and
 * SetPending carry per-session states in which each box's own state sits in LayoutData.Items by
 * index. Initialize calls ResolveReference first, so values taken from a referenced element are
 * present before the matrix is built. GetTransform and GetStyleOptions return what Initialize last
 * computed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

internal abstract partial class ContainerElement13 : ElementNode2
{
    /// <summary>
    /// Mode is 0 when the units attribute is missing or unrecognized, and 1 or 2 for the two
    /// recognized values; only 2 turns off bounding-box placement. Items holds one pending state
    /// per entry in Boxes, matched by index.
    /// </summary>
    public sealed class LayoutData : ElementNode2.PendingState
    {
        public int Mode;

        public TransformParser Transform;

        public ElementNode2.PendingState[] Items;

        public LayoutData() { }

        /// <summary>
        /// A fresh state has Mode 0 and null Transform and Items, which ResolveReference treats as
        /// unset and fills from a referenced element.
        /// </summary>
        public override ElementNode2.PendingState CreateEmpty()
        {
            return new LayoutData();
        }
    }

    protected AttributeReader2 scopeAttributes;

    protected string referenceId;

    protected bool active;

    protected AffineMatrix3 transform;

    protected XRect2 bounds;

    internal List<ScaledBox> Boxes = new List<ScaledBox>();

    public ContainerElement13(ElementNode2 parent, LayoutData data) : base(parent, data) { }

    public AffineMatrix3 GetTransform() => transform;
    public XRect2 GetStyleOptions() => bounds;
    /// <summary>
    /// Modes 0 and 1 both count as relative.
    /// </summary>
    public bool IsRelative() => ((LayoutData)Pending).Mode != 2;

    /// <summary>
    /// Returns null unless both attributes exist. Otherwise it keeps the reference text after
    /// position+1, where position is the first ordinal match of a separator; if the separator is
    /// absent, IndexOf gives -1 and the whole reference comes back.
    /// </summary>
    public static string ReadAttributeSuffix(XmlReader reader, XmlSceneLoader loader)
    {
        string reference = reader.GetAttribute(ManifestStrings.ResolveString(-42217696));

        string marker = reader.GetAttribute(ManifestStrings.ResolveString(-42281473));

        if (reference is not null && marker is not null)
        {
            int position = reference.IndexOf(ManifestStrings.ResolveString(-42046930), StringComparison.Ordinal);

            return reference[(position + 1)..];
        }

        return null;
    }

    public override void Load()
    {
        // The name is captured before base.Load so the loop below can stop at this element's own
        // end tag.
        string elementName = Reader.LocalName;
        
        base.Load();

        LayoutData data = (LayoutData)Pending;

        string units = ResolveAttribute(ManifestStrings.ResolveString(-42217679), ColorSpace3.Units);
        // Same mapping as in OnAdvance; a null or unmatched value gives 0.
        data.Mode =
            units == ManifestStrings.ResolveString(-42217723) ? 1 : units == ManifestStrings.ResolveString(-42217619) ? 2 : 0;

        string transformText = ResolveAttribute(ManifestStrings.ResolveString(-42217610), ColorSpace3.Transform);
        if(transformText is not null)
        {
            data.Transform = new TransformParser(transformText);
        }

        // A self-closing element has no children, so no scope is read, scopeAttributes stays null
        // and Boxes stays empty; returning here also skips the PopScope below.
        if(Reader.IsEmptyElement)
        {
            return;
        }

        Reader.MoveToElement();
        Reader.MoveToContent();

        // ReadScope and the PopScope after the loop form a pair, so no return may be placed
        // between them.
        scopeAttributes = Context.GetLoadContext().ReadScope(Reader);
        while(Reader.Read())
        {
            if(Reader.LocalName == elementName && Reader.NodeType == XmlNodeType.EndElement)
            {
                break;
            }

            // Each matching start element adds one box, in document order; other children are
            // skipped.
            if(Reader.LocalName == ManifestStrings.ResolveString(-42043811) && Reader.NodeType == XmlNodeType.Element)
            {
                Boxes.Add(new ScaledBox(Context));
            }
        }

        Context.GetLoadContext().PopScope();
    }


    /// <summary>
    /// Mode and Transform are written to Pending, using the session's value when it resolves one
    /// and the passed state's value otherwise. Box states, by contrast, are stored in the passed
    /// state's Items.
    /// </summary>
    protected override void OnAdvance(SessionState session, ElementNode2.PendingState state)
    {
        base.OnAdvance(session, state);

        LayoutData own = (LayoutData)Pending;
        LayoutData source = (LayoutData)state;

        string units;
        if(!session.TryResolve(ManifestStrings.ResolveString(-42217679), ColorSpace3.Units, out units))
        {
            own.Mode = source.Mode;
        }
        else
        {
            own.Mode =
                units == ManifestStrings.ResolveString(-42217723) ? 1 : units == ManifestStrings.ResolveString(-42217619) ? 2 : 0;
        }

        string transformText;
        if(!session.TryResolve(ManifestStrings.ResolveString(-42217610), ColorSpace3.Transform, out transformText))
        {
            own.Transform = source.Transform;
        }
        else
        {
            own.Transform = transformText is null ? null : new TransformParser(transformText);
        }

        // scopeAttributes is applied only while the boxes advance and is undone by session.Reset
        // below; both steps test the same field, so they stay paired.
        if(scopeAttributes is not null)
        {
            session.Apply(scopeAttributes);
        }

        // On the first advance of a state, each box's returned state is stored by index. Later
        // advances still advance every box but discard the results, keeping the stored array.
        if(source.Items is null)
        {
            source.Items = new ElementNode2.PendingState[Boxes.Count];
            for(int i = 0; i < Boxes.Count; i++)
            {
                source.Items[i] = Boxes[i].AdvanceState(session.GetContext());
            }
        }
        else
        {
            for(int i = 0; i < Boxes.Count; i++)
            {
                Boxes[i].AdvanceState(session.GetContext());
            }
        }

        if(scopeAttributes is not null)
        {
            session.Reset();
        }
    }

    /// <summary>
    /// The reference-equality check stops the current state from being reapplied. Box i receives
    /// Items[i]; boxes past the end of Items, or all boxes when Items is null, keep their present
    /// state.
    /// </summary>
    public override void SetPending(ElementNode2.PendingState state)
    {
        if(state == Pending)
        {
            return;
        }

        base.SetPending(state);

        LayoutData data = (LayoutData)state;

        if(data.Items is not null)
        {
            for(int i = 0; i < Boxes.Count; i++)
            {
                if(i < data.Items.Length)
                {
                    Boxes[i].SetPending(data.Items[i]);
                }
            }
        }
    }

    public virtual List<ScaledBox> GetNormalizedBoxes()
    {
        List<ScaledBox> result = [];

        if(Boxes.Count == 1)
        {
            result.Add(Boxes[0]);
        }
        else if(Boxes.Count > 1)
        {
            ScaledBox current = Boxes[0];

            if(current.GetScale() != 0.0)
            {
                current = current.WithScale(0.0);
            }

            bool pending = true;

            const double tolerance = 0.001;
            for(int i = 0; i < Boxes.Count; i++)
            {
                if(Boxes[i].GetScale() < current.GetScale() + tolerance)
                {
                    current = Boxes[i].GetScale() == current.GetScale()
                        ? Boxes[i] : Boxes[i].WithScale(current.GetScale());

                    pending = true;
                }
                else
                {
                    if(pending)
                    {
                        result.Add(current);
                    }

                    current = Boxes[i];
                    double scale = current.GetScale() > 0.999 ? 1.0 : current.GetScale();

                    result.Add(current.GetScale() != scale ? current.WithScale(scale) : current);

                    pending = false;

                    if(scale >= 1.0)
                    {
                        break;
                    }
                }
            }

            // If the sequence never reached 1, any held box is added, and then the last box
            // rescaled to 1 closes the sequence.
            if(current.GetScale() < 1.0)
            {
                if(pending)
                {
                    result.Add(current);
                }

                result.Add(current.WithScale(1.0));
            }
        }

        return result;
    }

    /// <summary>
    /// ResolveReference runs first so that inherited Mode, Transform and Boxes are in place before
    /// IsRelative and data.Transform are read. A null box becomes a default XRect2.
    /// </summary>
    public virtual void Initialize(AffineMatrix3 matrix, XRect2 box)
    {
        ResolveReference();

        bounds = box ?? new XRect2();

        if (IsRelative())
        {
            // Maps the unit square onto the box: for example, Left 10, Bottom 20, Width 100,
            // Height 50 send (0.5, 0.5) to (60, 45).
            transform = new AffineMatrix3(
                bounds.Width, 0.0, 0.0, bounds.Height, bounds.Left, bounds.Bottom);
        }
        else
        {
            transform = new AffineMatrix3();
        }

        if(matrix is not null)
        {
            transform.Append(matrix);
        }

        // The box matrix, the caller's matrix and the context's base transform are appended in
        // that order. The element's own transform is prepended afterwards, so it comes ahead of
        // all three.
        transform.Append(Context.GetBaseTransform());

        LayoutData data = (LayoutData)Pending;

        if(data.Transform is not null)
        {
            transform.Prepend(data.Transform.GetTransform());
        }
    }

    /// <summary>
    /// Sealed and empty, so no subclass can write content through this method.
    /// </summary>
    public sealed override void Write(ContentWriter writer, ContextHolder holder, ScopeStack scopes) { }

    /// <summary>
    /// Euclidean distance; for example, (0,0) to (3,4) gives 5.
    /// </summary>
    protected double Distance(double x1, double y1, double x2, double y2)
    {
        return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }

    /// <summary>
    /// Looks referenceId up in the context's id table; a missing id or an element of another type
    /// returns null and changes nothing. The referenced element resolves its own reference first,
    /// so values pass down a chain of references. Only unset values are taken: Mode 0, a null
    /// Transform, null Items, and Boxes only when this element has none.
    /// </summary>
    protected virtual ContainerElement13 ResolveReference()
    {
        ContainerElement13 source = null;
        if (referenceId is not null && GetContext().ElementsById.TryGetValue(referenceId, out ElementNode2 element))
        {
            source = element as ContainerElement13;
        }

        if (source is null)
        {
            return source;
        }

        source.ResolveReference();

        LayoutData own = (LayoutData)Pending;
        LayoutData inherited = (LayoutData)source.Pending;

        if(own.Mode == 0)
        {
            own.Mode = inherited.Mode;
        }

        if(own.Transform is null)
        {
            own.Transform = inherited.Transform;
        }

        if(own.Items is null)
        {
            own.Items = inherited.Items;
        }

        if(Boxes.Count <= 0)
        {
            Boxes.AddRange(source.Boxes);
        }

        return source;
    }
}
