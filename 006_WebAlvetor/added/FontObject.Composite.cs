using System;

// Restored for the build: pdy(), called by PageRenderer on a composite (Type0) font, result unused, before the
// descendant's descriptor flags are set. Its one caller does nothing with a result, so what it does is a side effect
// on the font that no copy shows (the name occurs nowhere else; the twins of this flag fix in 015 CidFontConverter /
// FontSubsetter have no such step). It refuses plainly, naming the missing step. Note: the caller's catch-all swallows
// the exception, so the flag fix stops at the first composite font.
partial class FontObject
{
    internal void pdy()
    {
        throw new NotSupportedException("FontObject.pdy: the composite-font step before the descriptor flags are fixed is shown in no copy.");
    }
}
