// Restored for the build: ColorTransformObject registers its toString (name id -42047778, 0 arguments, read-only) as
// ToDisplayString, which is missing. Written as the twin RectValue.Describe is: the receiver check with the class and
// method ids (the accessors' class id -42041738), then the values as text with Evaluator2.FormatNumber. Rect's text
// fragments are hidden ids of their own; the ColorTransform ones are not in the code, so the text is built from the
// registered member names (their ids, in registration order) as "(name=value, ...)" (judgement: Rect's layout).
internal abstract partial class Expression2
{
    internal partial class ColorTransform
    {
        internal sealed partial class ColorTransformObject
        {
            private Expression2 ToDisplayString(Evaluator2 evaluator, ref Expression2.CallArgs args)
            {
                Expression2.ColorTransform t = args.GetTarget() as Expression2.ColorTransform;
                if (t == null)
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42047778));
                }
                int[] names = { -42042995, -42042991, -42042885, -42042932, -42042922, -42041818, -42041804, -42041851 };
                double[] values = { t.RedMultiplier, t.GreenMultiplier, t.BlueMultiplier, t.AlphaMultiplier, t.RedOffset, t.GreenOffset, t.BlueOffset, t.AlphaOffset };
                System.Text.StringBuilder text = new System.Text.StringBuilder("(");
                for (int i = 0; i < names.Length; i++)
                {
                    if (i > 0)
                        text.Append(", ");
                    text.Append(ManifestStrings.ResolveString(names[i])).Append('=').Append(Evaluator2.FormatNumber(values[i]));
                }
                return evaluator.PushString(text.Append(')').ToString());
            }
        }
    }
}
