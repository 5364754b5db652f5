/// <summary>
/// Refers to an atom with an index and name, or to an indirect object whose ObjectId becomes the
/// index. IsHidden tests the atom for AtomNull or, when there is no atom, asks PdfLexerBase about
/// the source's content. GetKey caches the index followed by one resolved string, or by another
/// resolved string plus the name when there is one. GetKeyBytes caches that key at one byte per
/// character, keeping each character's low eight bits.
/// </summary>
internal sealed class AtomReference {
	private WebAlvetor.IG.Atoms.Atom atom;
	private int index;
	private string name;
	private IndirectObject source;
	private string key;
	private byte[] keyBytes;

	public AtomReference(WebAlvetor.IG.Atoms.Atom atom, int index, string name) {
		this.atom = atom;
		this.index = index;
		this.name = name;
	}

	public AtomReference(IndirectObject source) {
		this.source = source;
		index = this.source.ObjectId;
	}

	public WebAlvetor.IG.Atoms.Atom GetAtom() {
		return atom;
	}

	public int GetIndex() {
		return index;
	}

	public string GetName() {
		return name;
	}

	public IndirectObject GetSource() {
		return source;
	}

	public bool IsHidden() {
		if (atom == null) {
			return PdfLexerBase.IsNullOrNullAtom(source.Content);
		}
		return atom is AtomNull;
	}

	public string GetKey() {
		if (key == null) {
			if (name == null) {
				key = index.ToString() + ManifestStrings.ResolveString(-42208626);
			} else {
				key = index.ToString() + ManifestStrings.ResolveString(-42028225) + name;
			}
		}
		return key;
	}

	public byte[] GetKeyBytes() {
		if (keyBytes == null) {
			string text = GetKey();
			keyBytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++) {
				keyBytes[i] = (byte)text[i];
			}
		}
		return keyBytes;
	}
}
