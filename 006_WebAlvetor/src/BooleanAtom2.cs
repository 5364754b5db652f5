/*
 * Defines two boolean atom providers, one true and one false. Each reports its value through
 * BoolValue and builds a new BooleanAtom holding that value on every GetAtom call. CreateTrue and
 * CreateFalse return a fresh instance on each call.
 */
using WebAlvetor.IG.Atoms;

internal abstract class BooleanAtom2 : AtomProvider {
	public abstract bool BoolValue();
	static internal BooleanAtom2 CreateTrue() {
		return new TrueAtom();
	}
	static internal BooleanAtom2 CreateFalse() {
		return new FalseAtom();
	}
	#region FalseAtom
	sealed class FalseAtom : BooleanAtom2 {
		public FalseAtom(){}
		public override Atom GetAtom() {
			return new BooleanAtom(false);
		}
		public override string ToString() {
			return ManifestStrings.ResolveString(-42045799);
		}
		public override bool BoolValue() {
			return false;
		}
	}
	#endregion
	#region TrueAtom
	sealed class TrueAtom : BooleanAtom2 {
		public TrueAtom(){}
		public override Atom GetAtom() {
			return new BooleanAtom(true);
		}
		public override string ToString() {
			return ManifestStrings.ResolveString(-42045803);
		}
		public override bool BoolValue() {
			return true;
		}
	}
	#endregion
}
