/*
 * Wraps an IndirectObject so it can be supplied as a ReferenceAtom2, printed as object id and
 * generation with invariant digits, and matched against another object by identity or by equal id
 * and generation.
 */
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;

internal sealed class PointAtom : AtomProvider {

    private IndirectObject target;
    public PointAtom(IndirectObject target) { this.target = target; }
    public IndirectObject GetPoint() { return target; }
    public override Atom GetAtom() {
        return new ReferenceAtom2(target);
    }
    public override string ToString() {
        var format = System.Globalization.NumberFormatInfo.InvariantInfo;
        return string.Format("{0}×{1}", target.ObjectId.ToString(format), target.Generation.ToString(format));
    }
    public bool Matches(IndirectObject other) {
        return other==target || other.ObjectId==target.ObjectId && other.Generation==target.Generation;
    }
}
