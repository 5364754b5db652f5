/*
 * A flagged node whose atom kind is always Fixed.
 */
using System.Runtime.CompilerServices;

  internal sealed class FixedKindProvider : FlaggedNode
  {
    public FixedKindProvider()
    {
    }

    [SpecialName]
    public override AtomKind Kind() => AtomKind.Fixed;
  }
