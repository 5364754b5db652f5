/// <summary>
/// Keeps the raw text and yields a NameAtom built from it without its first character. ToString
/// returns the text unchanged.
/// </summary>
internal sealed class SymbolReference : AtomProvider {
    private string text;
    public SymbolReference(string text) {
        this.text = text;
    }
    public string GetSymbol() {
        return text.Substring(1);
    }
    public override WebAlvetor.IG.Atoms.Atom GetAtom() {
        return new NameAtom(GetSymbol());
    }
    public override string ToString() {
        return text;
    }
}
