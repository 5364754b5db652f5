namespace WebAlvetor.FlashEngine {

	using System;
	using System.Globalization;

	/// <summary>
	/// Points to an indirect object and is written as "id gen R".
	/// </summary>
	internal sealed class PdfReference : PdfData {
		private IndirectObject _obj;

		public PdfReference(IndirectObject obj) {
			_obj = obj;
		}

		/// <summary>
		/// Gets the referenced object.
		/// </summary>
		public IndirectObject Object {
			get { return _obj; }
		}

		public override Atom ToAtom() {
			return new RefAtom(_obj);
		}

		public override string ToString() {
			NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
			return string.Format("{0} {1} R", _obj.GetID().ToString(invariantInfo), _obj.GetGen().ToString(invariantInfo));
		}

		/// <summary>
		/// Gets whether the specified object is referenced by this instance.
		/// </summary>
		public bool References(IndirectObject obj) {
			// Matches either the same instance or any object with the same id and generation.
			return ((object)obj == (object)_obj || (obj.GetID() == _obj.GetID() && obj.GetGen() == _obj.GetGen()));
		}
	}
}
