/// <summary>
/// Try operator node holding a payload, flags, a label and a three-part Major, Minor and Patch
/// number. Evaluation is handed to EvalContext.EvaluateTry, and ToString joins the three numbers
/// with string-table separators.
/// </summary>
internal sealed class TryBlock : OperatorBase {
    public Payload Payload;
    public byte Flags;
    public string Label;
    public ushort Major;
    public ushort Minor;
    public ushort Patch;
    public TryBlock() {
    }
    public override string ToString() {
        return StringTable.Get(1990504279) + Major.ToString() + StringTable.Get(1990520718) + Minor.ToString() + StringTable.Get(1990520718) + Patch.ToString() + StringTable.Get(1990520727);
    }
    public override OperatorKind Kind {
        get {
            return OperatorKind.Try;
        }
    }
    public override ScriptValue Evaluate(EvalContext context) {
        return context.EvaluateTry(this);
    }
}
