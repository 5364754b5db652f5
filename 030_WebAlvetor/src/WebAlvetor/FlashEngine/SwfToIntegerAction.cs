using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Truncates the top of the stack toward zero in place; for example, -2.7 becomes -2.
    /// </summary>
    sealed class SwfToIntegerAction
        : SwfAction
    {
        public SwfToIntegerAction()
        { }

        public override string ToString()
        {
            return "ToInteger";
        }

        public override SwfActionType ActionType { get { return SwfActionType.ToInteger; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            // Peek leaves the value on the stack so it can be replaced in place.
            if ((result = context.Peek(out data)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            // An existing Int32 is already integral and is left as it is.
            if (data is SwfData.Int32)
            {
                return null;
            }
            double f;
            if ((result = data.ToDouble(context, out f)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            return context.SetTop(Math.Truncate(f));
        }
    }
}
