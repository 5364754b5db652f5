using System.Collections.Generic;

// Restored for the build: ExpressionBuilder3's abstract WithArgs/WithConditions ("the With helpers go through WithArgs
// and WithConditions, which subclasses implement to produce a builder"; "a combined list is built by the subclass or by
// Concat"): the same wrapper with the list combined by ExpressionBuilder3.Concat(existing, added), built with its
// private (colorSpace, flag, flagged, flags) constructor, which nothing else calls.
internal abstract partial class ColorSpaceBase2
{
  protected sealed partial class ColorSpaceWrapper
  {
    public override ExpressionBuilder3 WithArgs(FlaggedBase[] args) {
      return new ColorSpaceWrapper(m_ColorSpace, Flags, Concat(Arguments, args), Conditions);
    }

    public override ExpressionBuilder3 WithConditions(FlagBase[] conditions) {
      return new ColorSpaceWrapper(m_ColorSpace, Flags, Arguments, Concat(Conditions, conditions));
    }
  }
}
