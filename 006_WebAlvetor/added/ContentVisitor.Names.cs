// The walk's callers name its members otherwise at each call site (the names are scrambled per file).
// A call with the element opens it and a call with a key string announces a key: the same pairs go through
// __nc7f2f9e2456c529f880eaff1 where the code keeps that name, with the same key ids; the other members are
// the only ones of their signature.
using WebAlvetor.IG.Atoms;

internal abstract partial class ContentVisitor
{
    public bool Enter(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void Enter(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void Enter(int value) { __nc7f2f9e2456c529f880eaff1(value); }
    public bool Visit(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void Visit(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public bool Begin(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void Begin(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public bool BeginElement(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void BeginElement(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public bool BeginEntry(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void BeginEntry(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void BeginKey(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void BeginProperty(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public bool Node(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void Node(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public bool StartElement(WebAlvetor.IG.Elements.Element element) { return __nc7f2f9e2456c529f880eaff1(element); }
    public void StartKey(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void VisitKey(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void WriteKey(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void WriteName(string text) { __nc7f2f9e2456c529f880eaff1(text); }
    public void ReportTypeMismatch(string first, string second, Atom atom) { __n4f4acca12827de22c8823ee7(first, second, atom); }
    public void VisitReference(ReferenceAtom2 reference) { ProcessResource(reference); }
}
