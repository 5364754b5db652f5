/*
 * PDF boolean with one private subclass per value, so Value, the text form and the BoolAtom always
 * agree.
 */
namespace WebAlvetor.FlashEngine {
	internal abstract class PdfBoolean : PdfData {
		protected PdfBoolean() {}
		/// <summary>
		/// Each call creates a new object, so two true values are distinct references.
		/// </summary>
		internal static PdfBoolean NewTrue() {
			return new TrueT();
		}
		internal static PdfBoolean NewFalse() {
			return new FalseT();
		}
		private sealed class FalseT : PdfBoolean {
			public FalseT() {
			}
			public override Atom ToAtom() {
				return new BoolAtom(false);
			}
			public override string ToString() {
				return "false";
			}
			public override bool Value {
				get {
					return false;
				}
			}
		}
		private sealed class TrueT : PdfBoolean {
			public TrueT() {
			}
			public override Atom ToAtom() {
				return new BoolAtom(true);
			}
			public override string ToString() {
				return "true";
			}
			public override bool Value {
				get {
					return true;
				}
			}
		}
		public abstract bool Value {
			get;
		}
	}
}
