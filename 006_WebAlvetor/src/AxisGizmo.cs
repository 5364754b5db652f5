/*
 * Creates an annotation that holds a form, then fills that form with groups of two configured
 * graphic elements built on a stream converted from a file. The public constructor makes a new
 * annotation in a document and gives its form a field and a rectangle. The internal constructor
 * wraps an existing native handle instead. In both cases the form is created during construction,
 * before BuildAxes can run. Each BuildAxes call then adds one new group to that form.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class AxisGizmo : Annotation2
{
    /// <summary>
    /// SetSources is private and is called only from the two constructors, so GetSources returns
    /// this form once construction has finished.
    /// </summary>
    private FormElement4 sources;

    public AxisGizmo(Document2 document, XRect2 rect) : base(document, ManifestStrings.ResolveString(-42428782))
    {
        // The form is built on the document that owns the annotation's appearance. It must exist
        // before the next two lines, which reach it through GetSources.
        SetSources(new FormElement4(GetAppearance().GetOwningDocument()));

        GetSources().SetField(new FormFieldElement(Atom.FromString(ManifestStrings.ResolveString(-42428703)), this));
        GetSources().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
    }

    /// <summary>
    /// Wraps an object already present in the collection; its form is made around this annotation
    /// itself and gets no field or rectangle here.
    /// </summary>
    internal AxisGizmo(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects) => SetSources(new FormElement4(this));

    public void BuildAxes(string path)
    {
        // Both graphic elements and the group's item array share this style, which is made from
        // the object at the root's current page. The result therefore depends on which page is
        // current when BuildAxes runs.
        StyleRule style = new StyleRule(ObjectSoup[ObjectSoup.GetRootHandle().CurrentPage]);

        // The two elements are configured by the same sequence of calls. They differ only in
        // caption, description, background values, secondary name, link mode, offset and matrix.
        GraphicElement first = new GraphicElement(style, CreateMode.Default);
        first.SetLabel(ManifestStrings.ResolveString(-42012609));
        first.SetCaption(ManifestStrings.ResolveString(-42428727));
        first.SetDescription(ManifestStrings.ResolveString(-42428627));

        first.SetBackground(new NumericArrayElement2(first, CreateMode.Default));
        first.GetBackground().SetId(ManifestStrings.ResolveString(-42009208));
        first.GetBackground().SetLabel(ManifestStrings.ResolveString(-42060123));
        first.GetBackground().SetUnit(ManifestStrings.ResolveString(-42065539));
        // Background values are 1, 1, 1 here, against 0.1, 0.1, 0.1 on the second element.
        first.GetBackground().SetValues(new List<double> { 1, 1, 1 });

        first.SetNames(new ContainerElement12(first, CreateMode.Default));
        first.GetNames().SetPrimaryName(ManifestStrings.ResolveString(-42022023));
        first.GetNames().SetSecondaryName(ManifestStrings.ResolveString(-42019461));

        first.SetLink(new NamedElement6(first, CreateMode.Default));
        first.GetLink().SetHref(ManifestStrings.ResolveString(-42009100));
        first.GetLink().SetMode(ManifestStrings.ResolveString(-42012044));

        first.SetField(new FormFieldElement2(first, CreateMode.Default));
        first.GetField().SetFieldName(ManifestStrings.ResolveString(-42071027));
        first.GetField().SetPadding(45);
        first.GetField().SetSource(new Element(Atom.FromString(ManifestStrings.ResolveString(-42428611)), first.GetDocument()));

        // The offset 4 also appears as the last of the twelve matrix values below; the second
        // element repeats this pairing, with 10 as its eleventh value.
        first.SetOffset(4);

        first.SetMatrix(new List<double> { -1, 0, 0, 0, 1, 0, 0, 0, -1, 0, 0, 4 });
        first.SetHint(ManifestStrings.ResolveString(-42046231));

        GraphicElement second = new GraphicElement(style, CreateMode.Default);
        second.SetLabel(ManifestStrings.ResolveString(-42012609));
        second.SetCaption(ManifestStrings.ResolveString(-42428664));
        second.SetDescription(ManifestStrings.ResolveString(-42428656));

        second.SetBackground(new NumericArrayElement2(second, CreateMode.Default));
        second.GetBackground().SetId(ManifestStrings.ResolveString(-42009208));
        second.GetBackground().SetLabel(ManifestStrings.ResolveString(-42060123));
        second.GetBackground().SetUnit(ManifestStrings.ResolveString(-42065539));
        second.GetBackground().SetValues(new List<double> { .1, .1, .1 });

        second.SetNames(new ContainerElement12(second, CreateMode.Default));
        second.GetNames().SetPrimaryName(ManifestStrings.ResolveString(-42022023));
        second.GetNames().SetSecondaryName(ManifestStrings.ResolveString(-42019465));

        second.SetLink(new NamedElement6(second, CreateMode.Default));
        second.GetLink().SetHref(ManifestStrings.ResolveString(-42009100));
        second.GetLink().SetMode(ManifestStrings.ResolveString(-42012140));

        second.SetField(new FormFieldElement2(second, CreateMode.Default));
        second.GetField().SetFieldName(ManifestStrings.ResolveString(-42071027));
        second.GetField().SetPadding(45);
        second.GetField().SetSource(new Element(Atom.FromString(ManifestStrings.ResolveString(-42428611)), second.GetDocument()));

        second.SetOffset(10);

        second.SetMatrix(new List<double> { 1, 0, 0, 0, 0, 1, 0, -1, 0, 0, 10, 0 });
        second.SetHint(ManifestStrings.ResolveString(-42046231));

        // The file at path is converted into a new stream on the annotation's object collection,
        // and the group is built from that stream. If ConvertFile throws, the form is left as it
        // was, since AddGroup has not run yet.
        D3DStream stream = new D3DStream(ObjectSoup);
        stream.ConvertFile(path);

        GroupElement4 group = new GroupElement4(stream);
        // The item array is installed before both elements are added through GetChildren; keep
        // this order when adding more children.
        group.SetItems(new ArrayElement<GraphicElement>(style, CreateMode.Default));
        group.GetChildren().Add(first);
        group.GetChildren().Add(second);
        // The group's title uses the same resolved string as the first element's description.
        group.SetTitle(new Element(new StringAtom(ManifestStrings.ResolveString(-42428627)), style.GetDocument()));

        // Every call builds fresh elements and a fresh group and adds that group to the form.
        GetSources().AddGroup(group);
    }

    public FormElement4 GetSources() => sources;

    private void SetSources(FormElement4 value) => sources = value;
}
