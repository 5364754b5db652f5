/*
 * Renders arcs with a double value, optionally with cdg options and a cjf context, then completes
 * each arc.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

/// <summary>
/// TSelf is constrained to this interface, so each implementer names its own type as TSelf.
/// </summary>
internal interface IShapeRenderer<TSelf, TArc, TPackFlags> : cqq<TSelf, TPackFlags>
    where TSelf : IShapeRenderer<TSelf, TArc, TPackFlags>
    where TArc : cyv<TArc>
{
    void Render([In] ref TArc arc, double value);
    void Render([In] ref TArc arc, double value, cdg options);
    void Render([In] ref TArc arc, double value, cjf context);
    void Render([In] ref TArc arc, double value, cdg options, cjf context);
    void Complete(ref TArc arc);
}
