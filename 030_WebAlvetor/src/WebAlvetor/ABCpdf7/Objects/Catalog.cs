/*
 * Wraps the document catalog, resolving its Pages and Outline roots by object ID through the
 * shared ObjectSoup, and reads the form fields as native string properties that are parsed into
 * names or wrapped objects.
 */
using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects {
[Category("Component"), Description("The Catalog for the document.")]
internal class Catalog : IndirectObject {
	internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

//	methods

	[Category("Settings"), Description("The root Pages Object.")]
	public Pages Pages {
		get {
			// Without an object collection no ID can be resolved, so null is returned; the as cast
			// also yields null when the ID refers to a different object type.
			if(mObjects == null)
				return null;
			int ret = mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return mObjects[ret] as Pages;
		}
	}

	[Category("Settings"), Description("The root Outline Object.")]
	public Outline Outline {
		get {
			if(mObjects == null)
				return null;
			int ret = mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0);
			GC.KeepAlive(this);
			return mObjects[ret] as Outline;
		}
	}

	[Category("Settings"), Description("The names of all the eForm fields in the document.")]
	public String[] GetFieldNames() {
		String ret = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
		GC.KeepAlive(this);
		// The native value is one escaped, comma-separated list, which is split here into the
		// field names.
		return Utilities.UnescapeStringToStringArray(ret, ",");
	}

	[Category("Settings"), Description("Get all the eForm fields in the document.")]
	public IndirectObject[] GetFields() {
		String ret = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
		GC.KeepAlive(this);
		return IndirectObject.MakeArray(Utilities.StringToIntArray(ret), mObjects);
	}

	internal String GetFieldString(int id) {
		String ret = mIndirectObject.get_PropString(ObjectMethod.Fields, id);
		GC.KeepAlive(this);
		return ret;
	}
}
}
