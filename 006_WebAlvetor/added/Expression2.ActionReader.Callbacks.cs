// Restored for the build: the callback states of the script's child-creating calls lack their sequence node. Render
// and CreateMatches (Expression2.4) store the receiver's SequenceNode as `state.Sequence` and hand it to
// ScriptDocument.ResolveValue; the callbacks' Apply methods read the same node as FieldNode / NotifyNode and hand it
// to DiffSet.ApplyGroup(evaluator, SequenceNode, owner) with the state's own target and owner: one field under the
// writer's name, read through the reader's. OffsetCallback likewise: RenderImage (ImageGlue2) stores the node as
// `callback.Source`, ApplyOffset reads it as TargetNode.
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
