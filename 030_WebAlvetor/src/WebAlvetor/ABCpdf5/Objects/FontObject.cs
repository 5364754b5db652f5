/*
 * Wraps a native indirect object as a font used in the document, adding nothing to its base class
 * except a typed array builder.
 */
using System.ComponentModel;
namespace WebAlvetor.ABCpdf5.Objects
{
/*/doc Doc
	* @topic Classes
	* @type FontObject
	*/
	[Category("Component")]
	[Description("A specific font as used in the document.")]
	internal class FontObject : IndirectObject
{
	// construction
	internal FontObject(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
	{ 
	}
	
	/// <summary>
	/// Maps each ID in the soup to a FontObject wrapper through the generic base helper.
	/// </summary>
	internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
	{ return (FontObject[])IndirectObject.MakeArray<FontObject>(inIDs, inObjects); }
}
}
