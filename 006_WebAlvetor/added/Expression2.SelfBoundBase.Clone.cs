using System;

// Restored for the build: the shared helper of the four self-bound script objects (DateObject, ArrayObject,
// MarkerStyle, DropShadow). Each registers it as its one read-only zero-argument method under the same member id
// (-42043354) and calls it with its class label, under four names (Clone, CloneInstance, CreateDefault,
// DescribeObject). It is the copy the abstract CopyFrom slot exists for (DateObject's comment: "CopyFrom copies all
// three fields ... or copies will lose it"): the receiver checked as the accessors check it (error with the class
// label and the member name), a new object built as the script constructors build one
// (`new X(evaluator.GetEnvironment())`, the public (ConversionContext) constructor each of the four declares), then
// filled from the receiver.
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
            copy.__nc7bbc7ddab846c397055ac3e(source);
            return evaluator.PushOrNull(copy);
        }

        internal static Expression2 CloneInstance(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);

        internal static Expression2 CreateDefault(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);

        internal static Expression2 DescribeObject(Evaluator2 evaluator, ref CallArgs args, string typeName) => Clone(evaluator, ref args, typeName);
    }
}
