using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf5.Objects
{
/*/doc Doc
	* @topic Classes
	* @type Field
	*/
	[Category("Component")]
	[Description("A field in a PDF form.")]
	internal class Field : IndirectObject
{
	// members
	internal Fields		mFields;
	/// <summary>
	/// Options are read once and cached, so later changes in the native object are not picked up.
	/// </summary>
	internal string[]	mOptions;
	
	// construction
	internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
	{ 
	}
	
	// public properties
/*/doc Field Value
	* @topic Field
	* @group Settings
	* @prop [string] s:[string]
		* @desc The value of the field.
		*/
	[Category("Settings")]
	[Description("The value of the field.")]
	public string Value
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
			GC.KeepAlive(this);
		}
	}
/*/doc Field FieldType
	* @topic Field
	* @group Settings
	* @prop FieldType g:[FieldType]
		* @desc The type of the field.
		*/
	[Category("Settings")]
	[Description("The type of the field.")]
	public FieldType FieldType
	{
		get
		{
			string inType = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			GC.KeepAlive(this);
			// Any type string not listed below, including an empty one, maps to FieldType.Unknown.
			FieldType retval = FieldType.Unknown;
			switch (inType)
			{
				case "Pushbutton":	retval = FieldType.Pushbutton; break;
				case "Checkbox":	retval = FieldType.Checkbox; break;
				case "Radio":		retval = FieldType.Radio; break;
				case "Text":		retval = FieldType.Text; break;
				case "List":		retval = FieldType.List; break;
				case "Combo":		retval = FieldType.Combo; break;
				case "Signature":	retval = FieldType.Signature; break;
			}
			return retval;
		}
	}
/*/doc Field Options
	* @topic Field
	* @group Properties
	* @prop [[string]] Options
		* @desc The possible values for this field.
		*/
	[Category("Settings")]
	[Description("The possible values for this field.")]
	public string[] Options
	{
		get
		{
			if (mOptions == null)
			{
				mOptions = GetOptions();
			}
			return mOptions;
		}
	}
/*/doc Field Name
	* @topic Field
	* @group Properties
	* @prop [string] Name
		* @desc The fully qualified field name.
		*/
	[Category("Settings")]
	[Description("The fully qualified field name.")]
	public string Name
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
/*/doc Field Page
	* @topic Field
	* @group Properties
	* @prop Page Page
		* @desc The Page on which this field is located.
		*/
	[Category("Settings")]
	[Description("The Page on which this field is located.")]
	public Page Page
	{
		get
		{
			// Without an object soup the page ID cannot be resolved, so the result is null.
			if (mObjects == null)
			{
				return null;
			}
			int retval = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
			GC.KeepAlive(this);
			// The as cast gives null when the ID does not refer to a Page.
			return mObjects[retval] as Page;
		}
	}
	
/*/doc Field Rect
	* @topic Field
	* @group Properties
	* @prop XRect XRect
		* @desc The rectangle which defines the position and area of the annotation on the page.
		*/
	[Category("Settings")]
	[Description("The rectangle which defines the position and area of the annotation on the page.")]
	public XRect Rect
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
			GC.KeepAlive(this);
			return new XRect(retval);
		}
	}

/*/doc Field Kids
	* @topic Field
	* @group Properties
	* @prop Fields Kids
		* @desc All the children of this field.
		*/
	[Category("Settings")]
	[Description("All the children of this field.")]
	public Fields Kids
	{
		get
		{
			if (mFields == null)
			{
				int self = ID;
				// An ID of zero has no catalog entry, so it gets an empty collection instead of a
				// lookup.
				mFields = (self == 0) ? new Fields(new Field[0], new string[0]) : GetKids(self, mObjects);
			}
			return mFields;
		}
	}
	
/*/doc Field Focus
	* @topic Field
	* @group Settings
	* @func [bool] f:[void]
		* @desc Prepare document for drawing at the field location.
		*/
	[Category("Settings")]
	[Description("Prepare document for drawing at the field location.")]
	public bool Focus()
	{
		int retval = mIndirectObject.get_PropInt32(ObjectMethod.Focus, 0);
		GC.KeepAlive(this);
		return (retval != 0);
	}
	
/*/doc Field Stamp
	* @topic Field
	* @group Settings
	* @func [void] f:[void]
		* @desc Stamp this field into the document.
		*/
	[Category("Settings")]
	[Description("Stamp this field into the document.")]
	public void Stamp()
	{
		// Stamping starts at depth zero and goes down through the kids before stamping this field.
		StampKids(0);
	}
	
/*/doc Field PartialName
	* @topic Field
	* @group Properties
	* @prop PartialName s:[string]
		* @desc The partial field name.
		*/
	[Category("Settings")]
	[Description("The partial field name.")]
	public string PartialName
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.PartialName, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
/*/doc Field Format
	* @topic Field
	* @group Properties
	* @prop Format s:[string]
		* @desc The format for this field.
		*/
	[Category("Settings")]
	[Description("The format for this field.")]
	public string Format
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.Format, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}

/*/doc Field MultiSelect
	* @topic Field
	* @group Properties
	* @prop MultiSelect g:[bool]
		* @desc Whether the field supports multiple selections.
		*/
	[Category("Settings")]
	[Description("Whether the field supports multiple selections.")]
	public bool MultiSelect
	{
		get
		{
			int retval = mIndirectObject.get_PropInt32(ObjectMethod.MultiSelect, 0);
			GC.KeepAlive(this);
			return (retval != 0);
		}
	}
	
	// internal functions
	internal static Fields GetKids(int id, ObjectSoup soup)
	{
		int[] ids = null;
		string[] names = null;
		WebAlvetor.ABCpdf5.Objects.Catalog catalog = (soup == null) ? null : soup.Catalog;
		// A missing catalog produces an empty string, and the lines that follow then use catalog,
		// so a null soup cannot be passed here unless the result is empty.
		string retval = (catalog == null) ? "" : catalog.GetFieldString(id);
		Utilities.UnescapeStringToIntStringArray(retval, "\t", out ids, out names);
		Field[] fields = new Field[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			NIndirectObject fieldPtr = catalog.mObjects.GetObjectPtr(ids[i]);
			// An ID that no longer resolves leaves a null slot, and callers skip those null slots.
			fields[i] = fieldPtr.IsNull ? null : new Field(fieldPtr, catalog.mObjects); 
		}
		return new Fields(fields, names);
	}
	internal void StampKids(int depth)
	{
		// The depth cap of 100 stops runaway recursion when the field tree contains cycles.
		if (depth > 100)
		{
			return;
		}
		int self = ID;
		if (self == 0)
		{
			return;
		}
		if (mFields == null)
		{
			mFields = GetKids(self, mObjects);
		}
		foreach (Field kid in mFields)
		{
			if (kid != null)
			{
				// Children are stamped before their parent, because stamping deletes the object.
				kid.StampKids(depth+1);
			}
		}
		// The cached kids have been deleted, so the cache is cleared to stop stale references
		// being reused.
		mFields = null;
		StampSelf();
	}
	internal void StampSelf()
	{
		mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
		// After stamping, the field object is removed from the document, so this wrapper's ID no
		// longer names a live object.
		mObjects.Doc.Delete(ID);
		GC.KeepAlive(this);
	}
	internal string[] GetOptions()
	{		
		string retval 	= mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
		GC.KeepAlive(this);
		// The native options come back as one comma-separated escaped string.
		return Utilities.UnescapeStringToStringArray(retval, ",");
	}
}

}
