using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Replaces the top of the stack with its numeric value.
    /// </summary>
    sealed class SwfToNumberAction
        : SwfAction
    {
        public SwfToNumberAction()
        { }

        public override string ToString()
        {
            return "ToNumber";
        }

        public override SwfActionType ActionType { get { return SwfActionType.ToNumber; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            // On error the top may be set to undefined, depending on the context's silent mode.
            if ((result = context.Peek(out data)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            // A value that is already a Number is left untouched.
            if (data is SwfData.Number)
            {
                return null;
            }
            double f;
            if ((result = data.ToDouble(context, out f)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            return context.SetTop(f);
        }
    }
}
