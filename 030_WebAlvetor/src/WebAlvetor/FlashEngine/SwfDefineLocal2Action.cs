/*
 * Implements DefineLocal2: pops a variable name and declares it as a local with a null value.
 */
namespace WebAlvetor.FlashEngine
{
    using WebAlvetor.FlashEngine.Execution;

    internal sealed class SwfDefineLocal2Action : SwfAction
    {
        public SwfDefineLocal2Action() { }
        
        public override string ToString() { return k0.JYOK; }

        public override SwfActionType ActionType { get { return SwfActionType.DefineLocal2; } }

        public override SwfData Execute(SwfContext context)
        {
            string name;
            // The ?? makes DefineLocalVariable run only when PopString reports no error; a failed
            // pop returns its error and declares nothing.
            return context.PopString(out name) ?? context.DefineLocalVariable(name, null);
        }
    }
}
