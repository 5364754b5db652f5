using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS0169, CS0414, CS0108, CS0219

/// <summary>
/// Marker attribute with no members.
/// </summary>
[TagAttribute]
internal sealed class TagAttribute : Attribute
{
}
