/*
 * Wraps a native indirect object as a bookmark or outline item, with no members of its own beyond
 * the base class.
 */
using System.ComponentModel;
namespace WebAlvetor.ABCpdf4.Objects
{
/*/doc Doc
	* @topic Classes
	* @type Bookmark
	*/
	[Category("Component")]
	[Description("A bookmark or outline item.")]
	internal class Bookmark : IndirectObject
{
	// construction
	internal Bookmark(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
	{ 
	}
	
	/// <summary>
	/// Turns object IDs from the soup into typed Bookmark wrappers through the shared base helper.
	/// </summary>
	internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
	{ return (Bookmark[])IndirectObject.MakeArray<Bookmark>(inIDs, inObjects); }
}
}
