/*
 * Attribute carrying a single byte value, allowed once on a class, struct, interface, method or
 * delegate and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Struct, AllowMultiple = false, Inherited = false), Tag]
internal sealed class ByteTagAttribute2 : Attribute
{
    public readonly byte Value;

    public ByteTagAttribute2(byte value)
    {
        Value = value;
    }
}
