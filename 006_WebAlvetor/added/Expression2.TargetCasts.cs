// The receiver checks the script accessors of four host objects make on args.GetTarget.
partial class Expression2
{
    partial class DropShadow
    {
        internal static DropShadow AsDropShadow(ScriptObject target) { return target as DropShadow; }

        internal static DropShadow FromObject(ScriptObject target) { return target as DropShadow; }
    }

    partial class ArrayObject
    {
        internal static ArrayObject TryCast(ScriptObject target) { return target as ArrayObject; }

        internal static ArrayObject FromObject(ScriptObject target) { return target as ArrayObject; }
    }

    partial class MarkerStyle
    {
        internal static MarkerStyle FromObject(ScriptObject target) { return target as MarkerStyle; }
    }

    partial class DocumentValue
    {
        internal static DocumentValue GetDocument(ScriptObject target) { return target as DocumentValue; }

        internal static DocumentValue FromObject(ScriptObject target) { return target as DocumentValue; }
    }

    partial class DateObject
    {
        internal static DateObject FromTarget(ScriptObject target) { return target as DateObject; }

        internal static DateObject FromObject(ScriptObject target) { return target as DateObject; }
    }

    partial class ActionBuilder
    {
        internal static ActionBuilder FromTarget(ScriptObject target) { return target as ActionBuilder; }

        internal static ActionBuilder AsBuilder(ScriptObject target) { return target as ActionBuilder; }
    }
}
