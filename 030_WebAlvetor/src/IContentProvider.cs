/*
 * Joins the indexed and paint sources with access to font metrics, a content stream and a list of
 * anchor points.
 */
#pragma warning disable 1591
#region Using directives

using System.Collections;
using System.Collections.Generic;

#endregion

internal interface IContentProvider : IIndexedSource, IPaintSource
{
	IFontMetrics GetContentInfo();

	ContentStream GetContentStream();

	System.Collections.Generic.IList<AnchorPoint> GetContentItems();
}
