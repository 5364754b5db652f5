namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A PDF name, stored with its leading slash.
	/// </summary>
	internal sealed class PdfName : PdfData {
		private string _name;

		public PdfName(string name) {
			_name = name;
		}

		/// <summary>
		/// The name in the form needed for an atom instance (ie. without the leading slash).
		/// </summary>
		public string AtomKey {
			// Assumes the stored name begins with a slash; an empty name would throw here.
			get { return _name.Substring(1); }
		}

		public override Atom ToAtom() {
			return new NameAtom(AtomKey);
		}

		public override string ToString() {
			return _name;
		}
	}
}
