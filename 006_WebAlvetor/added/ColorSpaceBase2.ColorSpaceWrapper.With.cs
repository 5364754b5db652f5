using System.Collections.Generic;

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
