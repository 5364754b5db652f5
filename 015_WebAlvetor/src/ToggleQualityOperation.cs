/// <summary>
/// Script operator of the toggle-quality kind whose Execute does no work and returns null, the
/// result other operators give on success.
/// </summary>
sealed class ToggleQualityOperation : OperatorBase
{
    public ToggleQualityOperation()
    {
    }

    public override string ToString()
    {
        return StringTable.Get(1990504247);
    }

    public override OperatorKind GetKind()
    {
        return OperatorKind.ToggleQuality;
    }

    public override ScriptValue Execute(EvalContext context)
    {
        return null;
    }
}
