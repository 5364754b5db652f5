/*
 * Top-level outline wrapper that reuses all Bookmark behavior. The object factory creates it for
 * the 'outl' tag, and MakeArray wraps IDs through the generic helper.
 */
namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// Outline Class.
	/// </summary>
	[System.ComponentModel.Description("The top level outline item.")]
	[System.ComponentModel.Category("Component")]
	internal class Outline : Bookmark
	{
		internal Outline(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
						
		internal static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
			return MakeArray<Outline>(inIDs, inObjects);
		}
	}
}
