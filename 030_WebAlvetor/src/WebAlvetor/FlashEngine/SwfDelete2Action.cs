/*
 * Implements Delete2: pops a name, resolves what holds it, and pushes the result of the delete. A
 * name containing a colon is split at its last colon into a path and a property name, while a name
 * without one is resolved through the scope chain. Every error is passed through
 * PushUndefinedIfSilent.
 */
namespace WebAlvetor.FlashEngine
{
    using WebAlvetor.FlashEngine.Execution;

    internal sealed class SwfDelete2Action : SwfAction
    {
        public SwfDelete2Action() { }
        
        public override string ToString() { return k0.GYOK; }

        public override SwfActionType ActionType { get { return SwfActionType.Delete2; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData error;
            string name;
            error = context.PopString(out name);
            if (error != null) return context.PushUndefinedIfSilent(error);

            SwfData.Object actionObj;
            int i = name.LastIndexOf(':');
            if (i < 0)
            {
                // Resolve using the scope chain.
                SwfData actionRoot;
                char separator;
                error = context.GetDataParent(name, out actionRoot, out separator);
                if (error != null) return context.PushUndefinedIfSilent(error);

                // Resolve the name within the local variables or global object.
                if (actionRoot == null)
                {
                    // When there is no holder, the whole name is deleted as a variable and that
                    // result is pushed.
                    return context.Push(context.DeleteVariable(name));
                }
                actionObj = actionRoot as SwfData.Object;
                if (actionObj == null)
                {
                    // A holder that is not an object reports success without deleting anything.
                    return context.Push(true);
                }

                // Deletes the segment after the last separator; for example, with separator '.'
                // the name "a.b.c" deletes "c" from actionRoot.
                return context.Push(actionObj.Delete(name.Substring(name.LastIndexOf(separator) + 1)));
            }
            else
            {
                // Resolve a path of property names.
                SwfData actionData;
                // GetData is given the colon index, and the text after that colon (for example "x"
                // in "a:x") is the property that gets deleted.
                error = context.GetData(name, i, out actionData);
                if (error != null) return context.PushUndefinedIfSilent(error);

                actionObj = actionData as SwfData.Object;
                if (actionObj == null)
                {
                    return context.Push(true);
                }

                return context.Push(actionObj.Delete(name.Substring(i + 1)));
            }
        }
    }
}
