/*
 * Opcode class with no state whose Holder override reports the same ElementKind2 value for every
 * instance.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed class ElementKind : OpcodeBase
        {
            public ElementKind()
            {
            }

            /// <summary>
            /// No input or field affects this result; it is the constant 2.
            /// </summary>
            public override ElementKind2 Holder()
            {
                return (ElementKind2)2;
            }
        }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108
