partial class DrawingRecorder
{
    public bool IsTranslucent(double alpha) {
        return IsNearOneOrAbove(alpha);
    }

    public static string FormatColorOperand(ColorValue color, bool stroke) {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (string component in Formatter.Format(color).Split(' ')) {
            text.Append(component).Append(ManifestStrings.ResolveString(-42056028));
        }

        return text.Append("[token DrawingRecorder.FormatColorOperand(" + color.GetModel() + ", " + stroke + ")]").Append(ManifestStrings.ResolveString(-42045813)).ToString();
    }

    public string FormatColor(ColorValue color, bool stroke) {
        return FormatColorOperand(color, stroke);
    }
}
