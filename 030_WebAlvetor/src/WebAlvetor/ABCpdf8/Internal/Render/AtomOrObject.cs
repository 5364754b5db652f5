using System;

namespace WebAlvetor.ABCpdf8.Internal.Render {
	/// <summary>
	/// Stores an atom object combo.
	/// </summary>
	internal sealed class AtomOrObject {
		#region Constructor

		/// <summary>
		/// Constructs an atom object combo.
		/// </summary>
		/// <param name="atom">The atom from a stream.</param>
		/// <param name="id">The id of the atom.</param>
		/// <param name="name">The name of the atom.</param>
		public AtomOrObject(ABCpdf8.Atoms.Atom atom, int id, string name) {
			_atom = atom;
			_id = id;
			_name = name;
		}
		/// <summary>
		/// Constructs an atom object combo.
		/// </summary>
		/// <param name="obj">An object.</param>
		public AtomOrObject(ABCpdf8.Objects.IndirectObject obj) {
			_obj = obj;
			_id = _obj.ID;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the Atom.
		/// </summary>
		public ABCpdf8.Atoms.Atom Atom {
			get {
				return _atom;
			}
		}
		/// <summary>
		/// Gets the Id of the Atom or Object.
		/// </summary>
		public int AtomObjectId {
			get {
				return _id;
			}
		}
		/// <summary>
		/// Gets the Path of the Atom or Object.
		/// </summary>
		public string AtomObjectPath {
			get {
				return _name;
			}
		}
		/// <summary>
		/// Gets the Object, if one is available.
		/// </summary>
		public ABCpdf8.Objects.IndirectObject Object {
			get {
				return _obj;
			}
		}
		/// <summary>
		/// Gets whether the atom or object is null.
		/// </summary>
		public bool IsNull {
			// When _atom is null the object constructor must have been used; otherwise _obj is
			// null and this throws.
			get {
				// _atom needed to override _obj
				if (_atom == null)
					return ABCpdf8.Internal.PdfValidator.IsNull(_obj.Atom);
				else
					return _atom is ABCpdf8.Atoms.NullAtom;
			}
		}
		/// <summary>
		/// The full atom name.
		/// </summary>
		public string FullName {
			get {
				if (_fullName == null) {
					// An asterisk marks an entry without a name, so an unnamed entry is never
					// mistaken for one with an empty name. For example, id 5 gives "5*" while "5:"
					// has an empty name.
					if (_name == null)
						_fullName = _id.ToString() + "*";
					else
						_fullName = _id.ToString() + ":" + _name;
				}
				return _fullName;
			}
		}
		/// <summary>
		/// The full atom name as bytes.
		/// </summary>
		public byte[] FullNameBytes {
			get {
				if (_fullNameBytes == null) {
					string fullName = FullName;
					_fullNameBytes = new byte[fullName.Length];
					for (int ii = 0; ii < fullName.Length; ii++)
						_fullNameBytes[ii] = (byte)(int)fullName[ii];
				}
				return _fullNameBytes;
			}
		}
		#endregion

		#region Data
		private ABCpdf8.Atoms.Atom _atom;
		private int _id;
		private string _name;
		private ABCpdf8.Objects.IndirectObject _obj;
		private string _fullName;
		private byte[] _fullNameBytes;
		#endregion
	}
}
