    /// <summary>
    /// An operation with a fixed kind and text whose Accept leaves the evaluator untouched and
    /// returns null.
    /// </summary>
    internal sealed class StopSoundsAction : Operation
    {
        public override string ToString()
        {
            return ManifestStrings.ResolveString(-42059610);
        }

        public override OperatorKind Kind()
        {
                return OperatorKind.StopSounds;
        }

        public override Expression2 Accept(Evaluator2 evaluator)
        {
            return null;
        }
    }
