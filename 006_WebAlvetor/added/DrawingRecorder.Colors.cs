// Restored for the build: DrawingRecorder members its callers use, declared nowhere.
// - IsTranslucent(alpha) (GraphicsCanvas's alpha state: at base depth a new alpha of this kind pops back to the first
//   saved state whose two alphas are both of this kind; a save is pushed before setting an alpha when the current
//   two alphas are of this kind, "so that a restore can reset it"): the test for the default, full opacity, which a
//   restore returns to. Judgement: IsNearOneOrAbove, the recorder's one public bool(double) besides the
//   IRealNumberOps members and called by nobody (MathUtil.IsNearOneOrAbove of the value or its quantized value);
//   alternatives: IsNearOne (the interface member, used for the identity-matrix test) fits the values too.
// - FormatColorOperand(color, stroke) (the canvas's fill/stroke colour keys, beside FormatOperand(name, stroke) which
//   builds the colour-space-by-name form from the same separator -42056028 and terminator -42045813) and FormatColor
//   (BeginElement/EndElement write it): the colour-setting statement: the channels the colour's model uses (as
//   Formatter.Format(ColorValue) writes them for PageRenderer2's shading functions), each followed by the separator,
//   then the operator, then the terminator. The operator texts (one per model, fill or stroke) are hidden and no id of
//   them is shown: a placeholder naming the member, the model and the flag stands for each.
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
