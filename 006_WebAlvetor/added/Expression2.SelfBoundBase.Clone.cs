using System;

// The shared helper of the four self-bound script objects.
partial class Expression2
{
    partial class SelfBoundBase<T>
    {
        internal static Expression2 Clone(Evaluator2 evaluator, ref CallArgs args, string typeName)
        {
            T source = args.GetTarget() as T;
            if (source == null)
                return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), typeName, ManifestStrings.ResolveString(-42043354));
            T copy = (T)Activator.CreateInstance(typeof(T), evaluator.GetEnvironment());
            copy.CopyFrom(source);
            return evaluator.PushOrNull(copy);
        }

        internal static Expression2 CloneInstance(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);

        internal static Expression2 CreateDefault(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);

        internal static Expression2 DescribeObject(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);
    }
}
