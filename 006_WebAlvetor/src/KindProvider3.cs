/*
 * Overrides Holder so this list kind always reports ElementKind2 value 12.
 */
using System.Runtime.CompilerServices;



internal sealed class KindProvider3 : ObjectListBase
{
    [SpecialName]
    public override ElementKind2 Holder() => (ElementKind2)12;
}
