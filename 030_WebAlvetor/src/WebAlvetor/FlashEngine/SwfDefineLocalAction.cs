/*
 * Implements DefineLocal: pops a name and a value, converts the name with the script's string
 * conversion, and declares a local holding the value.
 */
namespace WebAlvetor.FlashEngine
{
    using WebAlvetor.FlashEngine.Execution;

    internal sealed class SwfDefineLocalAction : SwfAction
    {
        public SwfDefineLocalAction() { }
        
        public override string ToString() { return k0.AYOK; }

        public override SwfActionType ActionType { get { return SwfActionType.DefineLocal; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData nameData;
            SwfData valueData;
            // Errors from the pop or from the conversion are returned as they are; no undefined
            // value is pushed in their place.
            SwfData error = context.PopTwo(out nameData, out valueData);
            if (error != null) return error;

            string name;
            error = nameData._ToString(context, out name);
            if (error != null) return error;

            return context.DefineLocalVariable(name, valueData);
        }
    }
}
