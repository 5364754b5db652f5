/*
 * Describes a path that is generic over its style owner, style value, edge and point types. It
 * gives the style, the start point, a list of edges, and segments looked up by a 16-bit id in
 * either direction.
 */
#pragma warning disable 1591
#region Using directives

using System.Collections.Generic;

#endregion

/// <summary>
/// TPoint must be a value type, so StartPoint and GetStartOffset hand back copies. The other three
/// type parameters must be reference types.
/// </summary>
internal interface IPathGeometry<TStyleOwner, TStyleValue, TEdge, TPoint> where TStyleOwner : class where TStyleValue : class where TEdge : class where TPoint : struct
{
#region Properties

	PathStyle<TStyleOwner, TStyleValue> Style { get; }
	TPoint StartPoint { get; }

#endregion

	TPoint GetStartOffset();

	OffsetPoint GetSegment(ushort id);
	OffsetPoint GetReverseSegment(ushort id);

	/// <summary>
	/// Edges is a List, so callers can add or remove edges directly.
	/// </summary>
	System.Collections.Generic.List<TEdge> Edges { get; }
}
