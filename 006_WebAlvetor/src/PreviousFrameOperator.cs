/*
 * When evaluated, turns off auto-advance on the evaluator's current sequence node, moves its
 * target index back by one and returns null.
 */
using System.Runtime.CompilerServices;

internal sealed class PreviousFrameOperator : Operation
{
  public PreviousFrameOperator()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42059116);

  [SpecialName]
  public override OperatorKind Kind() => OperatorKind.PreviousFrame;

  public override Expression2 Accept(Evaluator2 evaluator)
  {
    SequenceNode node = evaluator.GetCurrentObject();
    node.SetAutoAdvance(false);
    // There is no lower bound here: a target index of 0 becomes -1.
    int frame = node.GetTargetIndex() - 1;
    node.SetTargetIndex(frame);
    return null;
  }
}
