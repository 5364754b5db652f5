partial class ContentWriter
{
    public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3) {
        AppendOperator("[token CurveTo]", x1, y1, x2, y2, x3, y3);
    }

    public void SetFillCmyk(double cyan, double magenta, double yellow, double black) {
        AppendOperator("[token SetFillCmyk]", cyan, magenta, yellow, black);
    }

    public void SetStrokeCmyk(double cyan, double magenta, double yellow, double black) {
        AppendOperator("[token SetStrokeCmyk]", cyan, magenta, yellow, black);
    }

    public void AppendMatrix(double m0, double m1, double m2, double m3, double m4, double m5) {
        AppendOperator("[token AppendMatrix]", m0, m1, m2, m3, m4, m5);
    }

    // The six fields in the order the six-value overload writes them.
    public void AppendMatrix(AffineMatrix3 matrix) {
        AppendMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY);
    }

    private void AppendOperator(string op, params double[] operands) {
        System.Text.StringBuilder line = new System.Text.StringBuilder();
        foreach (double operand in operands) {
            line.Append(operand.ToString(RuntimeSettings.GetLabel(), FormatProvider())).Append(' ');
        }

        AppendRawLine(line.Append(op).ToString());
    }
}
