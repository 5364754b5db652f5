/*
 * Wraps text whose first character is a prefix; GetAtom builds a NameAtom from the rest, and
 * ToString returns the whole text.
 */
using WebAlvetor.IG.Atoms;

internal sealed class NamedReference : AtomSource {
    private string text;
    public NamedReference(string value) {
        text=value;
    }
    public string GetNameWithoutPrefix() {
        return text.Substring(1);
    }
    public override Atom GetAtom() {
        return new NameAtom(GetNameWithoutPrefix());
    }
    public override string ToString() {
        return text;
    }
}
