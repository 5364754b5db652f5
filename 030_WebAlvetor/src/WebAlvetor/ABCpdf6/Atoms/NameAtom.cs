using System; using WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf6.Atoms {
// A class representing a Name.

///<summary>
///An atom representing a name.
///</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An atom representing a name.")]
#endif
internal sealed class NameAtom : Atom {
	///<summary>Create a name atom.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Create a name atom."), System.ComponentModel.Category("Settings")]
#endif
	public NameAtom() { mAtom = NAtom.NewFromType(AtomType.Name); }
	internal NameAtom(NAtom inAtom) : base(inAtom) {}

	///<summary>Create a name atom from a string.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Create a name atom from a string."), System.ComponentModel.Category("Settings")]
#endif
	public NameAtom(String value) { mAtom = NAtom.NewFromType(AtomType.Name); mAtom.set_PropString(AtomMethod.Name, 0, value); GC.KeepAlive(this); }
	
	///<summary>The text of the name.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The text of the name.")]
#endif
   public String Text { 
		get { String result = mAtom.get_PropString(AtomMethod.Name, 0); GC.KeepAlive(this); return result; }
		set { mAtom.set_PropString(AtomMethod.Name, 0, value); GC.KeepAlive(this); }
	}
} // eo NameAtom
} // eon Atoms namespace
