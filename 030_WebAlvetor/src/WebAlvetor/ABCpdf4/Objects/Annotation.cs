using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf4.Objects
{
/*/doc Doc
	* @topic Classes
	* @type Annotation
	*/
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	internal class Annotation : IndirectObject
{
	// construction
	internal Annotation(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
	{ 
	}
	
/*/doc Annotation SubType
	* @topic Annotation
	* @group Settings
	* @prop AnnotationType s:[string]
		* @desc The sub-type of Annotation.
		*/
	[Category("Settings")]
	[Description("The sub-type of Annotation.")]
	public string SubType
	{ 
		get
		{
			// The subtype string is returned just as the engine reports it, without being mapped
			// to an enum.
			string retval = mIndirectObject.get_PropString(ObjectMethod.SubType, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
	
/*/doc Annotation Contents
	* @topic Annotation
	* @group Settings
	* @prop [string] s:[string]
		* @desc The visible text of the annotation.
		*/
	[Category("Settings")]
	[Description("The visible text of the annotation.")]
	public string Contents
	{
		get 
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.Contents, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
	
/*/doc Annotation FullName
	* @topic Annotation
	* @group Settings
	* @prop [string] FullName
		* @desc The full name of any form field associated with this annotation.
		*/
	[Category("Settings")]
	[Description("The full name of any form field associated with this annotation.")]
	public string FullName
	{ 
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
	
/*/doc Annotation FieldType
	* @topic Annotation
	* @group Settings
	* @prop [string] FieldType
		* @desc The field type of any form field associated with this annotation.
		*/
	[Category("Settings")]
	[Description("The field type of any form field associated with this annotation.")]
	public string FieldType
	{ 
		get
		{
			// Unlike Field.FieldType, this returns the raw type string and does not convert it to
			// an enum.
			string retval = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
	
/*/doc Annotation FieldValue
	* @topic Annotation
	* @group Settings
	* @prop [string] FieldValue
		* @desc The value of any form field associated with this annotation.
		*/
	[Category("Settings")]
	[Description("The value of any form field associated with this annotation.")]
	public string FieldValue
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			// Writes the associated field's value through the annotation's own native object.
			mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
			GC.KeepAlive(this);
		}
	}
	
/*/doc Annotation FieldOptions
	* @topic Annotation
	* @group Settings
	* @func [[string]] f:[void]
		* @desc The possible values for any form field associated with this annotation.
		*/
	[Category("Settings")]
	[Description("The possible values for any form field associated with this annotation.")]
	public string[] GetFieldOptions()
	{ 
		// Not cached, so every call queries the engine again and returns a new array.
		string retval = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
		GC.KeepAlive(this);
		// The native options come back as one comma-separated escaped string.
		return Utilities.UnescapeStringToStringArray(retval, ",");
	}

/*/doc Annotation Page
	* @topic Annotation
	* @group Properties
	* @prop Page Page
		* @desc The Page on which this annotation is located.
		*/
	[Category("Settings")]
	[Description("The Page on which this annotation is located.")]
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
	
/*/doc Annotation Rect
	* @topic Annotation
	* @group Properties
	* @prop XRect Rect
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
			// The rectangle arrives as a string and is parsed by XRect on every read.
			return new XRect(retval);
		}
	}
	
	/// <summary>
	/// Builds one Annotation for each ID in inIDs, using the shared generic factory.
	/// </summary>
	internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
	{ return (Annotation[])IndirectObject.MakeArray<Annotation>(inIDs, inObjects); }
}

}
