/*
 * An operator of kind StopSounds. Its text comes from the string table, and Resolve returns null
 * for every context.
 */
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal sealed class StopSoundAction : OperatorBase
{
  public StopSoundAction()
  {
  }
  public override string ToString()
  {
    return StringTable.adwg(1990502792);
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override OperatorKind GetCommand()
  {
    return OperatorKind.StopSounds;
  }

  public override ScriptValue Resolve(EvalContext context)
  {
    return null;
  }
}
