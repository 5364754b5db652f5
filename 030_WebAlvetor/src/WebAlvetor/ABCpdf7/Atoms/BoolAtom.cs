using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Interface;
using WebAlvetor.ABCpdf7.Internal;

namespace WebAlvetor.ABCpdf7.Atoms {
	/// <summary>
	/// An Atom containing a boolean value.
	/// </summary>
	[Description("An Atom containing a boolean value."), Category("Component")]
	internal sealed class BoolAtom: Atom {
		/// <summary>
		/// BoolAtom constructor wrapping an existing atom.
		/// </summary>
		internal BoolAtom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom): base( inAtom ) {
		}
		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Description("Create a boolean atom."), Category("Settings")]
		public BoolAtom(): base() {
			// The parameterless base constructor leaves no native atom, so a new atom of Bool type
			// is created here.
			mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType( WebAlvetor.ABCpdf8.Internal.AtomType.Bool);
		}
		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		[Description("Create a boolean atom from a boolean value."), Category("Settings")]
		public BoolAtom(bool value) {
			mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType( WebAlvetor.ABCpdf8.Internal.AtomType.Bool);
			// The value is stored as 1 for true and 0 for false, matching the nonzero test used
			// when Truth is read.
			mAtom.set_PropInt32( WebAlvetor.ABCpdf8.Internal.AtomMethod.BoolValue,0,value? 1 :0); GC.KeepAlive(this);
		}
		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Description("Whether the boolean is true or false."), Category("Settings")]
		public bool Truth {
			get {
				// Any nonzero stored value reads as true, not only 1.
				int inout=mAtom.get_PropInt32( WebAlvetor.ABCpdf8.Internal.AtomMethod.BoolValue,0); GC.KeepAlive(this); return inout !=0;
			}
			set {
				// Writing always stores exactly 1 or 0, whatever was stored before.
				mAtom.set_PropInt32( WebAlvetor.ABCpdf8.Internal.AtomMethod.BoolValue,0,value? 1 :0); GC.KeepAlive(this);
			}
		} // truth 
	}
}
