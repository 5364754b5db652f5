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
