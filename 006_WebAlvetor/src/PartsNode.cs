/*
 * Exposes its three public fields through an explicit IDocumentNode implementation; GetChildren
 * returns the array itself typed as an IList, so callers that try to add or remove items get
 * NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal abstract class PartsNode : ColorSpaceBase, IDocumentNode, IHierarchyNode, IPaintable
{
	public ILayoutMetrics Primary;

	public GradientState Secondary;

	public PositionedValue[] Children;

	ILayoutMetrics IDocumentNode.GetStyle()
	{
		return Primary;
	}

	GradientState IDocumentNode.GetLayout()
	{
		return Secondary;
	}

	IList<PositionedValue> IDocumentNode.GetChildren()
	{
		return Children;
	}
}
