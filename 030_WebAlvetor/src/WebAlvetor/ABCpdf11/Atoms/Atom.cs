using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf11.Atoms {
	/// <summary>
	/// A PDF atomic object comprising a basic chunk of PDF data.
	/// </summary>
	[Category("Component"), Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	internal abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>,IComparable<Atom> {
		/// <summary>
		/// The native handle.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bub _handle;

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal Atom() {
		}

		/// <summary>
		/// Create Atom from a native handle.
		/// </summary>
		internal Atom(bub handle) {
			// The handle is stored as given; the atom releases it in OnDispose.
			_handle = handle;
		}
		#region Public Methods

		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Description("Atom destructor.")]
		[Category("Settings")]
		~Atom() {
			// Finalizer path: disposing is false, so only the native handle is released.
			OnDispose(false);
        }
        #endregion
		#region Public Static Methods

		/// <summary>
		/// Create an Atom from a string.
		/// </summary>
		/// <param name="name">The string.</param>
		/// <returns>The Atom.</returns>
		[Category("Settings")]
        public static Atom Create(string name) {
			return Factory(bub.ajio(name));
        }
        #endregion
		#region Internal Methods

		/// <summary>
		/// Get native pointer.
		/// </summary>
		/// <returns>The pointer.</returns>
		internal IntPtr NativePtr() {
            return eff.bhiv<IntPtr>(this, _handle.ajiq());
		}

		/// <summary>
		/// Compare two atoms with native pointer.
		/// </summary>
		/// <param name="a">The first atom.</param>
		/// <param name="b">The second atom.</param>
		/// <returns>If the atoms are the same.</returns>
		internal static bool NativeSame(Atom a, Atom b) {
			// Two nulls count as the same and a single null never does; otherwise the native
			// handles are compared.
			bool result = (a == null) ? (b == null) : (b != null && bub.ajim(a._handle,b._handle));
			// Keeps both atoms reachable until the native comparison ends, so a finalizer cannot
			// free a handle while it is in use.
			GC.KeepAlive(a);
			GC.KeepAlive(b);
			return result;
        }
        #endregion
		#region Public Static Methods

		/// <summary>
		/// Return the name value or an empty string.
		/// </summary>
		[Category("Settings")]
		public static string Type(Atom atom) {
			// Any atom that is not avm, including null, gives an empty string.
			return !(atom is avm name) ? string.Empty : name.zus();
        }

		/// <summary>
		/// Return the string value or an empty string.
		/// </summary>
		[Category("Settings")]
		public static string Name(Atom atom) {
			return !(atom is yy text) ? string.Empty : text.pdt();
        }

		/// <summary>
		/// Return the real bool value.
		/// </summary>
		[Category("Settings")]
		public static bool Bool(Atom atom) {
			// A null or non-iz atom reads as false.
			return atom is iz b && b.irl();
        }

		/// <summary>
		/// Return the real integer value.
		/// </summary>
		[Category("Settings")]
		public static int Int(Atom atom) {
			// Non-numeric or null atoms read as 0.
			return !(atom is vk number) ? 0 : number.oak();
        }

		[Category("Settings")]
		public static double Double(Atom atom) {
			// Non-numeric or null atoms read as 0.0.
			return !(atom is vk number) ? 0d : number.oao();
        }

		[Category("Settings")]
		public static int Size(Atom atom) {
			// Only ain atoms have a size here; anything else gives 0.
			return !(atom is ain reference) ? 0 : reference.tui();
        }

		/// <summary>
		/// Get a dictionary item.
		/// </summary>
		[Category("Settings")]
		public static Atom Item(Atom atom, string name) {
			return !(atom is dmc dictionary) ? null : dictionary[name];
        }

		/// <summary>
		/// Get a dictionary or array item.
		/// </summary>
		[Category("Settings")]
		public static Atom Item(Atom atom, int index) {
			// For a dictionary the index is turned into a key by position and that key is then
			// looked up.
			if (atom is dmc dictionary) {
                string name = dictionary.azxa(index);
				return dictionary[name];
            }
            return atom is bce array ? array[index] : null;
        }

		/// <summary>
		/// Remove a dictionary item.
		/// </summary>
		[Category("Settings")]
		public static void RemoveItem(Atom atom, string name) {
			if (atom is dmc)
				((dmc)atom).azwt(name);
		}

		/// <summary>
		/// Set a dictionary item.
		/// </summary>
		[Category("Settings")]
		public static Atom SetItem(Atom atom, string name, Atom item) {
			Atom rtn = null;

			if (atom is dmc) {
				((dmc)atom)[name] = item;
				rtn = ((dmc)atom)[name];
			}

			return rtn;
        }

		/// <summary>
		/// Set an array item.
		/// </summary>
		[Category("Settings")]
		public static Atom SetItem(Atom atom, int index, Atom item) {
			Atom rtn = null;

			if (atom is bce array) {
				// A negative index appends the item.
				if (index < 0) {
					array.acfw(item);
					index = array.Count - 1;
				}
				else
					array[index] = item;

				rtn = array[index];
			}

			return rtn;
		}
        #endregion
		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		/// <returns>True if same.</returns>
		[Description("Test whether the two Atoms are the same.")]
		[Category("Settings")]
		public bool Equals(Atom b) {
			// Value comparison through the native handle; a null argument is never equal.
			bool result = b != null && _handle.ajir(b._handle);
			GC.KeepAlive(this);
			GC.KeepAlive(b);
			return result;
        }

		/// <summary>
		/// Test whether the two objects are the same.
		/// </summary>
		/// <returns>True if same.</returns>
		[Description("Test whether the two Atoms are the same.")]
		[Category("Settings")]
		public override bool Equals(object b) {
			return Equals(b as Atom);
		}

		/// <summary>
		/// Test whether the two objects are the same.
		/// </summary>
		/// <returns>True if same.</returns>
		[Category("Settings")]
		public bool Equals(Atom b, aqa mode) {
			if (b == null)
				return false;

			// Each flag set in mode must pass on its own; Native checks handle identity and Value
			// checks content.
			if ((mode & aqa.Native) == aqa.Native && !NativeSame(this, b))
				return false;

            return (mode & aqa.Value) != aqa.Value || Equals(b);
        }
        #region Public Override Methods

        /// <summary>
        /// A hash code for the Atom.
        /// </summary>
        /// <returns>The hash code.</returns>
        [Category("Settings")]
		[Description("A hash code for the Atom.")]
		public override int GetHashCode() {
            return eff.bhiv<int>(this, _handle.ajiu(crf.arub, 0));
		}

		/// <summary>
		/// Return hash code taking comparison mode into account.
		/// </summary>
		[Category("Settings")]
		public int GetHashCode(aqa mode) {
			// Only an exact Value mode matches the plain GetHashCode, so it stays consistent with
			// Equals(Atom).
			if (mode == aqa.Value)
				return GetHashCode();

			// Seed 17; each hash selected by the flags in mode is folded in.
			int hash = 17;
			hash = (mode & aqa.Native) == aqa.Native ? awx.aajf(hash, eff.bhiv<int>(this, _handle.ajiu(crf.arua, 0))) : hash;
			hash = (mode & aqa.Value) == aqa.Value ? awx.aajf(hash, eff.bhiv<int>(this, _handle.ajiu(crf.arub, 0))) : hash;
			return hash;
		}

		public int CompareTo(Atom other) {
			// A null other always sorts before this atom.
			var rtn = other == null ? 1 : _handle.ajis(other._handle);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return rtn;
		}
        /// <summary>
        /// Create Atom clone.
        /// </summary>
        /// <returns>The clone.</returns>
        [Category("Settings")]
		public Atom Clone() {
            // Keeps this atom alive until the native clone has returned, then wraps the new handle
            // by its type.
            var obj2 = _handle.ajje(crf.arue, 0);
			GC.KeepAlive(this);
			return Atom.Factory(obj2);
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		/// <returns>The string.</returns>
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		[Category("Settings")]
		public override string ToString() {
            return eff.bhiv<string>(this, _handle.ajja(crf.arud, 0));
		}
        #endregion
		#region Public Methods

		/// <summary>
		/// Serialise to bytes.
		/// </summary>
		/// <returns>The bytes.</returns>
		[Category("Settings")]
		public byte[] Bytes() {
            return eff.bhiv<byte[]>(this, cak.alds(_handle, crf.arug, 0, 0, 0));
		}

		/// <summary>
		/// Destroy
		/// </summary>
		[Category("Settings")]
		public void Dispose() {
			// Releases the native handle now and skips the finalizer, which would otherwise
			// release it again.
			OnDispose(true);
			GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Called when the Atom is disposed.
		/// </summary>
		/// <param name="disposing">Should be true when called as a result of explicitly calling Dispose.</param>
		[Category("Settings")]
		protected virtual void OnDispose(bool disposing) {
                // The handle is reset to default after release, so a second call does nothing.
                if (!_handle.gva()) {
                    _handle.gvd();
                    _handle = default(bub);
                }
            GC.KeepAlive(this);
		}
        #endregion
		#region Internal Methods

		/// <summary>
		/// Clone the atom if it's a container.
		/// </summary>
		internal static Atom CloneContainer(Atom atom) {
			// A null input gives a new bcg atom instead of null.
			if (atom == null)
				atom = new bcg();
			else
				atom = atom.CloneContainer();

			return atom;
		}

		/// <summary>
		/// Clone the atom if it's a container.
		/// </summary>
		internal Atom CloneContainer() {
			Atom rtn = this;

            // The atom is cloned only when this native query returns 0; otherwise the same
            // instance is returned.
            if (_handle.ajiu(crf.aruc, 0) == 0)
                rtn = rtn.Clone();
			GC.KeepAlive(this);
			return rtn;
		}
        #endregion
		#region Private Explicit Methods

		/// <summary>
		/// Create Atom clone.
		/// </summary>
		/// <returns>The clone.</returns>
		object ICloneable.Clone() {
			return Clone();
		}

		void IDisposable.Dispose() {
			OnDispose(true);
			GC.SuppressFinalize(this);
		}
        #endregion
        #region Internal Static Methods

        /// <summary>
        /// Create Atom from a native handle.
        /// </summary>
        /// <param name="atom">The native handle.</param>
        /// <returns>The new instance.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal static Atom Factory(bub atom) {
               return Factory(atom,false,false);
		}
        internal static Atom Factory(bub atom, bool forStrings,bool dependant)
        {
            Atom rtn = null;
            // Wraps the handle in the subclass that matches its native type.
            switch (atom.ajjo()) {
			case uy.Bool:
				rtn = new iz(atom);
				break;
			case uy.Number:
				rtn = new vk(atom);
				break;
			case uy.String:
				rtn = new yy(atom);
				break;
			case uy.Name:
				rtn = new avm(atom);
				break;
			case uy.Array:
				rtn = new bce(atom);
				break;
			case uy.Dictionary:
				rtn = new dmc(atom);
				break;
			case uy.Null:
				rtn = new bcg(atom);
				break;
			case uy.Ref:
				rtn = new ain(atom);
				break;
			case uy.Stream:
				// A stream is wrapped as a dictionary built from a derived handle, and the
				// original handle is released at once.
				rtn = new dmc(atom.ajje(crf.aruf, 0));
                atom.gvd();
                break;
			case uy.Other:
				// Other-type atoms are wrapped only when forStrings is true.
				rtn = forStrings ? new qz(atom) : null;
				break;
            }

            // Any unmatched type, including Other without forStrings, falls back to bcg, so the
            // result is never null.
            return rtn ?? new bcg(atom);
        }
        #endregion
	}
}
