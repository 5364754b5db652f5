// Restored for the build: the receiver checks the script accessors of four host objects make on args.GetTarget()
// (DropShadowSettings: AsDropShadow, 24; ArrayObject's accessors: ArrayObject.TryCast, 22; MarkerStyle's:
// MarkerStyle.FromObject, 17; DocumentPrototype's: GetDocument, 13): each yields the receiver as that object, or null, on which the accessor reports
// its error, as the neighbouring accessors write it inline (`args.GetTarget() as FontObject`,
// `as ArrayObject2` in Expression2.10). The same for DateObject (FromTarget, 6, whose caller notes "FromTarget returns
// null when the receiver is not a blur object, and every accessor reports that as an error"; FromObject, 1) and
// ActionBuilder (FromTarget, 4; AsBuilder, 3). The ConversionContext functions make the same check on DropShadow,
// ArrayObject and DocumentValue as FromObject (1 each, null reported as the error).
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
