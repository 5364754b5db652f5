internal abstract partial class Expression2
{
    internal partial class ActionBuilder
    {
        internal sealed partial class ActionReader
        {
            internal sealed partial class OffsetCallback
            {
                public SequenceNode Source;

                internal SequenceNode TargetNode => Source;
            }

            internal sealed partial class NotifyCallback
            {
                public SequenceNode Sequence;

                internal SequenceNode NotifyNode => Sequence;
            }

            internal sealed partial class FieldCallback
            {
                public SequenceNode Sequence;

                internal SequenceNode FieldNode => Sequence;
            }
        }
    }
}
