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
