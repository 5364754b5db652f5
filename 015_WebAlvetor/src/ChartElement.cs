/*
 * Annotation3 subtype that owns an AnnotationEntry as its layout and can attach a composite built
 * from two configured DocumentElement entries. The public constructor creates the annotation in
 * the given document, then adds a BorderStyleElement2 and a RectangleElement made from the bounds
 * to the layout. The internal constructor only wraps the instance itself. Both constructors set
 * the layout first, because Layout() returns the field as is and every later step adds to it
 * through that call.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ChartElement : Annotation3
{
    /// <summary>
    /// Set by each constructor through SetLayout and not replaced anywhere else in this class.
    /// </summary>
    private AnnotationEntry _Layout;

    public ChartElement(Document3 document, Rectangle2 bounds) : base(document, @"text/VdJEp92K5-vC2O5_CpPxROT2iwtkxBe8fGbrdbuAferotiA4Nw")
    {
        // The layout must exist before the next two lines, which add to it through Layout().
        SetLayout(new AnnotationEntry(GetAtomState().algq()));

        Layout().fqs(new BorderStyleElement2(Atom.alaz("ig:atom_t.name"), this));
        Layout().spw(new RectangleElement((Atom)AtomList.jxz(bounds), this));
    }

    internal ChartElement(ElementContextKey trace, AtomResolver2 meta) : base(trace, meta)
    {
        SetLayout(new AnnotationEntry(this));
    }

    public void AddMarkers(string name)
    {
        // Both entries are created on the page found in ApplicationHost at the index wcm().anrm.
        PageElement page = new PageElement(ApplicationHost[ApplicationHost.wcm().anrm]);

        // First entry: alias sampler, code warpPath, colour triple 1,1,1, kind none with secondary
        // kind smooth, scale 4 and its own twelve-number list.
        DocumentElement fillPaint = new DocumentElement(page, InitMode.None);
        fillPaint.SetCaption("fillPaint");
        fillPaint.SetAlias("sampler");
        fillPaint.SetCode("warpPath");
        fillPaint.qie(new dgh(fillPaint, InitMode.None));
        fillPaint.qid().aiyr("solid");
        fillPaint.qid().aiyt("color3");
        fillPaint.qid().aiyv("color4");
        fillPaint.qid().aiyx(new System.Collections.Generic.List<double>(new double[]{1, 1, 1}));
        fillPaint.qig(new ArrayStyleElement(fillPaint, InitMode.None));
        fillPaint.qif().SetName("warp_mode_t.none");
        fillPaint.qif().SetKind("none");
        fillPaint.qii(new ValueElement(fillPaint, InitMode.None));
        fillPaint.qih().SetPrimaryKind("sample_weight");
        fillPaint.qih().SetSecondaryKind("smooth");
        fillPaint.qia(new AnchorElement(fillPaint, InitMode.None));
        fillPaint.qhz().SetLabel("rotate");
        fillPaint.qhz().SetBorder(45);
        fillPaint.qhz().afom(new WebAlvetor.IG.Elements.Element(Atom.alaz("atom_t.element"), fillPaint.algm()));
        fillPaint.SetScale(4);
        fillPaint.qhu(new System.Collections.Generic.List<double>(new double[]{-1, 0, 0, 0, 1, 0, 0, 0, -1, 0, 0, 4}));
        fillPaint.SetTag("source_in");

        // Repeats the first entry's setup step for step; only the alias, code, colour triple (0.1
        // each), kind stroke, secondary kind lines, scale 10 and the twelve-number list differ.
        DocumentElement clipPaint = new DocumentElement(page, InitMode.None);
        clipPaint.SetCaption("fillPaint");
        clipPaint.SetAlias("mask");
        clipPaint.SetCode("strokePath");
        clipPaint.qie(new dgh(clipPaint, InitMode.None));
        clipPaint.qid().aiyr("solid");
        clipPaint.qid().aiyt("color3");
        clipPaint.qid().aiyv("color4");
        clipPaint.qid().aiyx(new System.Collections.Generic.List<double>(new double[]{0.1, 0.1, 0.1}));
        clipPaint.qig(new ArrayStyleElement(clipPaint, InitMode.None));
        clipPaint.qif().SetName("warp_mode_t.none");
        clipPaint.qif().SetKind("stroke");
        clipPaint.qii(new ValueElement(clipPaint, InitMode.None));
        clipPaint.qih().SetPrimaryKind("sample_weight");
        clipPaint.qih().SetSecondaryKind("lines");
        clipPaint.qia(new AnchorElement(clipPaint, InitMode.None));
        clipPaint.qhz().SetLabel("rotate");
        clipPaint.qhz().SetBorder(45);
        clipPaint.qhz().afom(new WebAlvetor.IG.Elements.Element(Atom.alaz("atom_t.element"), clipPaint.algm()));
        clipPaint.SetScale(10);
        clipPaint.qhu(new System.Collections.Generic.List<double>(new double[]{1, 0, 0, 0, 0, 1, 0, -1, 0, 0, 10, 0}));
        clipPaint.SetTag("source_in");

        // The name passed in is given to the ModelStream, which then serves as the parse context
        // for the composite.
        ModelStream emboss = new ModelStream(ApplicationHost);
        emboss.izv(name);

        CompositeElement6 filter = new CompositeElement6((ParseContext)emboss);

        // The array must be set through akpa before akoz() can return it for the two Add calls;
        // fillPaint goes in before clipPaint.
        filter.akpa(new WebAlvetor.IG.Elements.ArrayElement<DocumentElement>(page, InitMode.None));
        filter.akoz().Add(fillPaint);
        filter.akoz().Add(clipPaint);

        // The composite also gets an element holding the text atom warpPath, built from the page's
        // algm() value.
        filter.akpc(new WebAlvetor.IG.Elements.Element(new TextAtom("warpPath"), page.algm()));

        // The composite is handed to the layout only after both entries are in place.
        Layout().fqo(filter);
    }

    public AnnotationEntry Layout()
    {
        return _Layout;
    }

    private void SetLayout(AnnotationEntry t)
    {
        _Layout = t;
    }
}
