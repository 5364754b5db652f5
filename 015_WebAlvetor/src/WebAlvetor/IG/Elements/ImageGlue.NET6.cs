/*
 * Bit flags naming atomic value kinds; members combine with bitwise OR, and None is zero.
 */
#pragma warning disable
using System;

namespace WebAlvetor.IG.Elements
{
    [Flags]
    internal enum AtomicTypes
    {
        None = 0,
        Names = 1,
        Strings = 2,
        Numbers = 4,
        Booleans = 8,
    }
}
