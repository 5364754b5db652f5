/*
 * Wraps a native PDF atom handle in a managed object and offers static helpers that read or change
 * an atom's value or entries. When the atom is not of the expected kind, these helpers return a
 * default such as an empty string, false, zero or null. Atoms parsed from raw PDF text or returned
 * by the native side pass through CreateFromIntPtr, which reads the native type code and picks the
 * matching subclass. Each native call is followed by GC.KeepAlive, so the finalizer, which deletes
 * the handle, cannot run while the call still uses it. Dispose also swaps in an empty handle, so
 * any later disposal does nothing.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <include file='documentation/atoms/atom.xml' path='//Class[@name="Atom"]/ClassSummary/*' />
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	internal abstract class Atom : ICloneable, IDisposable
	{
		// Implementation.
		internal NAtom mAtom;

		// Constructors/Destructors.
		internal Atom() {}
		/// <summary>
		/// Adopts the given handle, and from then on this wrapper is the one that deletes it when
		/// disposed or finalized.
		/// </summary>
		internal Atom(NAtom inAtom)
		{
			mAtom = inAtom;
		}
		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization; it
		/// releases the native handle through the same Dispose path.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Atom destructor.")]
		~Atom() { Dispose(false); }

		// Class properties.
		internal IntPtr UnwrappedAtom{ get{ IntPtr ret = mAtom.UnwrappedAtom; GC.KeepAlive(this); return ret; } }
		
		// Class methods.
		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="FromString"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value){ return CreateFromIntPtr(NAtom.NewFromString(value)); }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetName"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the Name value from the Atom if it is a NameAtom.")]
		public static string GetName(Atom atom){ return (atom is NameAtom) ? ((NameAtom)atom).Text : String.Empty; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetText"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the String value from the Atom if it is a StringAtom.")]
		public static string GetText(Atom atom){ return (atom is StringAtom) ? ((StringAtom)atom).Text : String.Empty; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetBool"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		public static bool GetBool(Atom atom){ return (atom is BoolAtom) ? ((BoolAtom)atom).Truth : false; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetInt"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		public static int GetInt(Atom atom){ return (atom is NumAtom) ? ((NumAtom)atom).Num : 0; }
		
		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetDouble"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the Double value from the Atom if it is a NumAtom.")]
		public static double GetDouble(Atom atom){ return (atom is NumAtom) ? ((NumAtom)atom).Real : 0.0; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetID"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		public static int GetID(Atom atom){ return (atom is RefAtom) ? ((RefAtom)atom).ID : 0; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetItemEntry"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the named entry from the Atom if it is a DictAtom.")]
		public static Atom GetItem(Atom atom, string key){ return (atom is DictAtom) ? ((DictAtom)atom)[key] : null; }
		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetItemIndex"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		public static Atom GetItem(Atom atom, int index)
		{
			if (atom is DictAtom)
			{
				// A dictionary is indexed by position by first asking for the key stored at that
				// position, then looking the entry up under that key.
				string key = ((DictAtom)atom).KeyAt(index);
				return ((DictAtom)atom)[key];
			}
			else if (atom is ArrayAtom)
			{
				return ((ArrayAtom)atom)[index];
			}
			// Any other atom kind, including a null reference, gives null.
			return null;
		}

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="RemoveItem"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes the named entry from the Atom if it is a DictAtom.")]
		public static void RemoveItem(Atom atom, string key){ if (atom is DictAtom) ((DictAtom)atom).Remove(key); }

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="SetItemName"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Adds the named entry to the Atom if it is a DictAtom.")]
		public static Atom SetItem(Atom atom, string key, Atom val)
		{
			Atom ret = null;
			// Only dictionaries accept a named entry; any other atom is left untouched and null is
			// returned.
			if (atom is DictAtom)
			{
				((DictAtom)atom)[key] = val;
				// The entry is read back from the dictionary, so the caller gets the atom as the
				// container now holds it rather than the val reference passed in.
				ret = ((DictAtom)atom)[key];
			}
			return ret;
		}
		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="SetItemIndex"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		public static Atom SetItem(Atom atom, int index, Atom val)
		{
			Atom ret = null;
			if (atom is ArrayAtom)
			{
				// A negative index appends instead of replacing, and the position returned by Add
				// is used for the read-back below.
				if (index < 0)
				{
					index = ((ArrayAtom)atom).Add(val);
				}
				else
				{
					((ArrayAtom)atom)[index] = val;
				}
				// As with the named overload, the result is whatever the array holds at that
				// position after the store.
				ret = ((ArrayAtom)atom)[index];
			}
			return ret;
		}

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="Equals"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj)
		{
			bool ret;
			if (obj == null) return false;
			// Differing hash codes settle inequality early; equal hashes fall through to comparing
			// the PDF text of both objects, which is the deciding test.
			if (GetHashCode() != obj.GetHashCode()) return false;
			ret = (ToString() == obj.ToString());
			return ret;
		}

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="Copy"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Creates a deep copy of the current Atom.")]
		public Atom Clone()
		{ Atom ret = CreateFromIntPtr(mAtom.get_PropAtom(AtomMethod.Copy, 0)); GC.KeepAlive(this); return ret; }

		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="GetHashCode"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A hash code for the Atom.")]
		public override int GetHashCode()
		{ int ret = mAtom.get_PropInt32(AtomMethod.Hash, 0); GC.KeepAlive(this); return ret; }
	
		/// <include file='documentation/atoms/atom.xml' path='//Property[@name="ToString"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString()
		{ string ret = mAtom.get_PropString(AtomMethod._ToString, 0); GC.KeepAlive(this); return ret; }

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="Dispose"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Atom.")]
		public void Dispose(){ Dispose(true); GC.SuppressFinalize(this); }

		/// <include file='documentation/atoms/atom.xml' path='//Method[@name="Dispose2"]/Docs/*' />
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing){ if (!mAtom.IsNull){ mAtom.Delete(); mAtom = new NAtom(); } GC.KeepAlive(this); }

		// Implementation.
		internal static Atom GetInsertable(Atom value)
		{
			// A null reference becomes a new PDF null atom, so a missing value can still be stored
			// as an entry.
			if (value == null)
			{
				value = new NullAtom();
			}
			else
			{
				value = value.GetInsertable();
			}
			return value;
		}
		internal Atom GetInsertable()
		{
			Atom ret = this;
			// When the native Detached property reads zero, the atom is cloned and the clone is
			// returned; otherwise this same instance is handed back.
			int flag = mAtom.get_PropInt32(AtomMethod.Detached, 0);
			if (flag == 0) ret = ret.Clone();
			GC.KeepAlive(this);
			return ret;
		}

		// Inheritable interfaces.
		object System.ICloneable.Clone(){ return Clone(); }
		/// <summary>
		/// Repeats the public Dispose, so disposal through the IDisposable interface also
		/// suppresses finalization.
		/// </summary>
		void System.IDisposable.Dispose(){ Dispose(true); GC.SuppressFinalize(this); }

        #region Statics
        internal static AtomType GetAtomType(NAtom inAtom)
        {
            // The native type code is cast straight to AtomType; a code outside the listed cases
            // in CreateFromIntPtr matches none of them.
            return (AtomType)inAtom.get_PropInt32(AtomMethod.Type, 0);
        }
        /// <summary>
        /// Wraps a native handle in the subclass matching its type code, and the new wrapper takes
        /// ownership of inAtom.
        /// </summary>
        internal static Atom CreateFromIntPtr(NAtom inAtom)
        {
                    Atom ret = null;
                    AtomType type = GetAtomType(inAtom);
                    switch (type)
                    {
                        case AtomType.Bool: ret = new BoolAtom(inAtom); break;
                        case AtomType.Num: ret = new NumAtom(inAtom); break;
                        case AtomType.String: ret = new StringAtom(inAtom); break;
                        case AtomType.Name: ret = new NameAtom(inAtom); break;
                        case AtomType.Array: ret = new ArrayAtom(inAtom); break;
                        case AtomType.Dict: ret = new DictAtom(inAtom); break;
                        case AtomType.Null: ret = new NullAtom(inAtom); break;
                        case AtomType.Ref: ret = new RefAtom(inAtom); break;
                        case AtomType.Stream:
                            // A stream is returned as its dictionary: the dictionary handle is
                            // fetched into a new DictAtom, and the stream handle itself is
                            // deleted.
                            ret = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
                            inAtom.Delete();
                            break;
                    }
                    // An unrecognized type code still yields a usable atom, because the handle is
                    // wrapped as a NullAtom instead of returning null.
                    if (ret == null) return new NullAtom(inAtom);                
                    return ret;
        }
        #endregion
    }
}
