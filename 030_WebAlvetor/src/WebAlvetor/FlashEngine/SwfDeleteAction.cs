/*
 * Implements Delete: pops a holder and a property name, deletes that property, and pushes the
 * result.
 */
namespace WebAlvetor.FlashEngine
{
    using WebAlvetor.FlashEngine.Execution;

    internal sealed class SwfDeleteAction : SwfAction
    {
        public SwfDeleteAction() { }
        
        public override string ToString() { return k0.AFwK; }

        public override SwfActionType ActionType { get { return SwfActionType.Delete; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData rootData;
            SwfData nameData;
            SwfData error = context.PopTwo(out rootData, out nameData);
            if (error != null) return context.PushUndefinedIfSilent(error);

            SwfData.Object actionRoot = rootData as SwfData.Object;
            // Undefined as the holder stands for the global object; any other non-object pushes
            // true and deletes nothing.
            if (actionRoot == null)
            {
                if (rootData != SwfData.Undefined.Instance)
                {
                    return context.Push(true);
                }
                actionRoot = context.GlobalObject;
            }

            string name;
            // The name goes through the script's string conversion, and a conversion failure, like
            // a pop failure, goes through PushUndefinedIfSilent.
            error = nameData._ToString(context, out name);
            if (error != null) return context.PushUndefinedIfSilent(error);

            return context.Push(actionRoot.Delete(name));
        }
    }
}
