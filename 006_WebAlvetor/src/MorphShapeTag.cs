/// <summary>
/// A geometric shape that reports the morph shape element kind.
/// </summary>
internal sealed class MorphShapeTag : GeometricShape
{
  public MorphShapeTag()
  {
  }

  public override ElementKind2 Holder() => ElementKind2.MorphShape;
}
