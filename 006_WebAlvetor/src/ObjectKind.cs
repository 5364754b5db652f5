/*
 * Operator node that reports the Object element kind and carries a public FixedPoint3 Payload
 * field.
 */
using System;

#pragma warning disable

internal sealed class ObjectKind : OperatorBase
{
    public FixedPoint3 Payload;

    [System.Runtime.CompilerServices.SpecialName()]
    public override ElementKind2 GetKind()
    {
        return ElementKind2.Object;
    }

    public ObjectKind()
    {
    }
}
