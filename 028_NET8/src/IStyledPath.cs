/*
 * Describes a path through a style pair, a value-type start point, values and transforms looked up
 * by ushort index, and a List of edges that callers can change.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal interface IStyledPath<TObject, TStyle, TEdge, TPoint>
    where TObject : class
    where TStyle : class
    where TEdge : class
    where TPoint : struct
{
    RefTriple<TObject, TStyle> Style { get; }
    TPoint StartPoint { get; }
    TPoint GetStartPointValue();
    cnc GetValueAt(ushort index);
    cnc GetTransform(ushort index);
    List<TEdge> Edges { get; }
}
