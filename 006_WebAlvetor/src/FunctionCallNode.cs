/*
 * Evaluates a call node: it pops the callee name, resolves it to a target and optional scope, then
 * invokes the target. A failure at the pop or resolution step returns an ErrorValue, which is
 * turned into skipping the call's items through SkipItems, or pushing null when SkipItems returns
 * null. Any other non-null result is passed through unchanged.
 */
using System.Runtime.CompilerServices;

internal sealed class FunctionCallNode : Operation
{
      public FunctionCallNode()
            : base()
      {
      }

      public override string ToString() => ManifestStrings.ResolveString(-42049448);

      [SpecialName]
      public override OperatorKind Kind() => OperatorKind.CallFunction;

      public override Expression2 Accept(Evaluator2 evaluator)
      {
            string name;
            Expression2 result = evaluator.PopString(out name);
            // A non-null result here means the pop produced its own outcome instead of a name.
            if (result != null)
                  return result is Expression2.ErrorValue ? Expression2.FunctionObject.SkipItems(evaluator) ?? evaluator.PushNull() : result;
            Expression2 target;
            Expression2.ScriptObject scope;
            result = evaluator.TryResolveTarget(name, out target, out scope);
            if (result != null)
                  return result is Expression2.ErrorValue ? Expression2.FunctionObject.SkipItems(evaluator) ?? evaluator.PushNull() : result;
            if (!(target is Expression2.FunctionObject function))
            {
                  // Only a real non-function value raises an error; null, Undefined and the empty
                  // null value just skip the call quietly.
                  if (target != null && !object.ReferenceEquals(target, Expression2.Undefined.Instance) && !object.ReferenceEquals(target, Expression2.NullValue.Empty))
                  {
                        result = evaluator.CreateQuotedError(false, ManifestStrings.ResolveString(-42049448));
                        if (!(result is Expression2.ErrorValue))
                              return result;
                  }
                  return Expression2.FunctionObject.SkipItems(evaluator) ?? evaluator.PushNull();
            }
            // Without a scope, the function is invoked directly. With one, a binding of the
            // scope's parent and the scope is passed by reference.
            if (scope == null)
                  return function.Invoke(evaluator);
            Expression2.ArgumentBinding binding = new Expression2.ArgumentBinding(scope.Parent, scope);
            result = function.Invoke(evaluator, ref binding);
            // A LabeledNode result is replaced by a pushed null.
            return result is Expression2.LabeledNode ? evaluator.PushNull() : result;
      }
}
