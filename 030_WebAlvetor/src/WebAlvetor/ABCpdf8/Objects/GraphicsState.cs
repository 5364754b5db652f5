/*
 * Wraps a native indirect object from an ObjectSoup as a graphics state; beyond its base, it only
 * adds conversion of ID arrays into typed arrays.
 */
using WebAlvetor.ABCpdf8.Internal;
using ComponentModel = System.ComponentModel;
namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// A pre-specified graphics state.
	/// </summary>
    [ComponentModel.Description("A pre-specified graphics state.")]
    [ComponentModel.Category("Component")]
    internal class GraphicsState : IndirectObject
    {
        internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

        /// <summary>
        /// Each ID is resolved against the given soup by the generic MakeArray, typed as
        /// GraphicsState.
        /// </summary>
        internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<GraphicsState>(inIDs,inObjects);
		}
    }
}
