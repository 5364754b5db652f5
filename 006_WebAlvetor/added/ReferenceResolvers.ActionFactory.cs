// The base of ReferenceResolvers' DirectResolver and NamedResolver.
partial class ReferenceResolvers
{
	internal abstract class ActionFactory
	{
		protected readonly SequenceNode Node;
		protected readonly Expression2.ArgumentList Arguments;

		protected ActionFactory(SequenceNode node, Expression2.ArgumentList arguments)
		{
			Node = node;
			Arguments = arguments;
		}

		public abstract Expression2 Resolve(Evaluator2 evaluator);

		protected Expression2 CreateAction(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, Expression2.FunctionObject function)
		{
			Expression2.CallArgs args = new Expression2.CallArgs(ref binding, Arguments);
			return function.Invoke(evaluator, ref args);
		}
	}
}
