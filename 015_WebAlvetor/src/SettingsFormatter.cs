/// <summary>
/// A jump operator whose text wraps aadd in two table strings and whose value comes from
/// context.urm(aadd).
/// </summary>
sealed class SettingsFormatter : cbu {
  public SettingsFormatter() { }

  public override string ToString()
  {
    return StringTable.adwg(1990507802) + aadd.ToString() + StringTable.adwg(1990520727);
  }

  public override OperatorKind Kind() { return OperatorKind.Jump; }

  public override ScriptValue Resolve(EvalContext context) { return context.urm(aadd); }
}
