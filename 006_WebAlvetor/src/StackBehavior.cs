/*
 * Stack operation of kind PushDuplicate: Accept reads the evaluator's current value and pushes it
 * again, and ToString returns a fixed resolved string.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed class StackBehavior : Operation
        {
            public StackBehavior()
            {
            }

            public override string ToString()
            {
                return ManifestStrings.ResolveString(-42059069);
            }

            public override OperatorKind Kind() => OperatorKind.PushDuplicate;

            /// <summary>
            /// When PeekValue reports an error, that error goes through NullToUndefined and is
            /// returned without pushing anything; otherwise the value read is pushed through
            /// PushOrNull.
            /// </summary>
            public override Expression2 Accept(Evaluator2 evaluator)
            {
                Expression2 value;
                Expression2 error = evaluator.PeekValue(out value);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }

                return evaluator.PushOrNull(value);
            }
        }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108
