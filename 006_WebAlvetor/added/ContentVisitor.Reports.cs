// Restored for the build: three more names the walk's callers use for ContentVisitor members:
// - __n5099…(ReferenceAtom2) (AtomicArrayElement.ToValue, before resolving a stored atom) = ProcessResource, the one
//   member of that signature; the twin readers in WebAlvetor_.cs make the same call as ProcessResource(stored as
//   ReferenceAtom2) at the same point.
// - ReportWarning(key) (aksqk: an expanded entry that has a nested group "draws a warning" on the key just announced)
//   and UnknownKey(key) (a dictionary key that is no known property; known ones go to SetProperty(key, flags)):
//   judgement: both = __n3fb3067074930ceedc941da0(string), the one string member left: the key announcement is
//   __nc7f…(string) and the unexpected-value report ProcessOperator(string), which aksqk also calls by that name
//   (alternative: ProcessOperator).
using WebAlvetor.IG.Atoms;

internal abstract partial class ContentVisitor
{
    public void __n5099ddcd37fdc4a8a61fdd05(ReferenceAtom2 reference) { ProcessResource(reference); }
    public void ReportWarning(string key) { __n3fb3067074930ceedc941da0(key); }
    public void UnknownKey(string key) { __n3fb3067074930ceedc941da0(key); }
}
