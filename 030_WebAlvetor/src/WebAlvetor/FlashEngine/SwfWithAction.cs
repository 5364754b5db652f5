/*
 * Implements the With action: it pops a value, converts it to an object with the help of the
 * global object, and passes that object and ActionCount to the context's With. An error from the
 * pop or from the conversion is returned at once.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfWithAction
        : SwfAction
    {
        public ushort ActionCount;

        public SwfWithAction()
        { }

        public override string ToString()
        {
            return "With(" + ActionCount.ToString() + ")";
        }

        public override SwfActionType ActionType { get { return SwfActionType.With; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            if ((result = context.Pop(out data)) != null)
            {
                return result;
            }
            SwfData.Object obj;
            if ((result = data.ToObject(context.GlobalObject, out obj)) != null)
            {
                return result;
            }
            return context.With(obj, ActionCount);
        }
    }
}
