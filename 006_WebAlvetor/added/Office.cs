// Restored for the build: missing from every copy; its members follow from the callers: the argument values the
// Office automation calls pass (a boxed true/false, the "omitted" marker COM takes for a parameter left at its
// default, the tri-state booleans SetProperty(string, bool) sends); the constants' enums are in Office.Enums.cs.
internal partial class Office
{
	internal static readonly object TrueValue = true;
	internal static readonly object FalseValue = false;
	internal static readonly object TrueArg = true;
	internal static readonly object FalseArg = false;
	internal static readonly object MsoTrue = MsoTriState.msoTrue;
	internal static readonly object MsoFalse = MsoTriState.msoFalse;

	internal static object MissingValue() {
		return System.Reflection.Missing.Value;
	}
	internal static object MissingArg() {
		return System.Reflection.Missing.Value;
	}
}
