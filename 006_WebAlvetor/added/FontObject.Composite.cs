using System;

partial class FontObject
{
    internal void pdy()
    {
        throw new NotSupportedException("FontObject.pdy: the composite-font step before the descriptor flags are fixed is not part of this build.");
    }
}
