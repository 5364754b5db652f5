/*
 * Operation node that can carry any OperatorKind. Kind returns it, ToString appends its name to a
 * fixed prefix, and Accept returns evaluator.CreateRootValue with false and text built around that
 * name.
 */
using System.Runtime.CompilerServices;

internal class UnknownNode : Operation
{
      private OperatorKind kind;

      public UnknownNode(OperatorKind kind)
      {
            this.kind = kind;
      }

      public override string ToString() => ManifestStrings.ResolveString(-42063452) + this.kind.ToString();

      [SpecialName]
      public override OperatorKind Kind() => this.kind;

      public override Expression2 Accept(Evaluator2 evaluator)
      {
            return evaluator.CreateRootValue(false, ManifestStrings.ResolveString(-42063436) + this.kind.ToString() + ManifestStrings.ResolveString(-42046708));
      }
}
