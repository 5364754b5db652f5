/// <summary>
/// An operand whose Kind is Jump. Evaluating it hands its Value to the evaluator's AdvanceCursor,
/// and ToString wraps Value between two looked-up strings.
/// </summary>
internal sealed class JumpOperation : OperandBase {
     public JumpOperation() {
     }
     public override string ToString() {
          return ManifestStrings.ResolveString(-42062796) + Value.ToString() + ManifestStrings.ResolveString(-42041671);
     }
     public override OperatorKind Kind() {
          return OperatorKind.Jump;
     }
     public override Expression2 Accept(Evaluator2 evaluator) {
          return evaluator.AdvanceCursor(Value);
     }
}
