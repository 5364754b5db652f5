/// <summary>
/// Renders the Data byte array as text of at most 64 bytes, in four rows of 16. ToString and
/// Execute share this formatting. Execute adds a header line with the operator kind and returns the
/// text through EvalContext.MakeResult, with false as the first argument. Data must be set before
/// either call, because AppendBytes reads its Length first.
/// </summary>
internal sealed class HexDump : GotoFrameCommand {
    public byte[] Data;

    public HexDump(OperatorKind kind) : base(kind) {
    }

    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(1990507598));
        AppendBytes(builder);
        return builder.ToString();
    }

    public override ScriptValue Execute(EvalContext context) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(1990506650));
        builder.AppendLine(Kind().ToString()).Append(StringTable.GetString(1990507608));
        AppendBytes(builder);
        return context.MakeResult(false, builder.ToString());
    }

    /// <summary>
    /// Each row writes its first byte and then the next 15, separated by spaces. Reaching the end
    /// of the array writes a '.' and stops. With 20 bytes, row 0 writes bytes 0–15; since 16 &lt;
    /// 20, a line break and 12 spaces follow. Row 1 then writes bytes 16–19, and index 20 hits the
    /// end, so '.' closes the text. With 16 bytes, the check after row 0 ends it.
    /// </summary>
    private void AppendBytes(System.Text.StringBuilder builder) {
        if (Data.Length == 0) {
            builder.Append(StringTable.GetString(1990507627));
            return;
        }
        for (int row = 0; row < 4; row++) {
            builder.Append(Data[row * 16].ToString(StringTable.GetString(1990507647)));
            for (int column = 1; column < 16; column++) {
                if (16 * row + column >= Data.Length) {
                    builder.Append('.');
                    return;
                }
                builder.Append(' ').Append(Data[row * 16 + column].ToString(StringTable.GetString(1990507647)));
            }
            if (16 * (row + 1) >= Data.Length) {
                builder.Append('.');
                return;
            }
            // The 12 spaces indent each continuation row under the first.
            builder.AppendLine().Append(' ', 12);
        }
        // Reached only when Data holds more than 64 bytes, after row 3 has added a line break and
        // indent; bytes past 64 are not written.
        builder.Append(Data.Length >= 64 ? StringTable.GetString(1990507648) : StringTable.GetString(1990523426));
    }
}
