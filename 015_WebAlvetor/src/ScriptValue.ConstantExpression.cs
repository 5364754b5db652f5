partial class ScriptValue
{
    /// <summary>
    /// Abstract base for primitive values; JsObject converts itself to one of these through its
    /// metamethods before it reads a string or number.
    /// </summary>
    internal abstract class ConstantExpression : ScriptValue
    {
        public abstract string ConvertToString(ScriptValue.Builder error);

        public abstract double ConvertToDouble(ScriptValue.Builder error);

        public abstract uint ConvertToUInt();

        public abstract ushort ConvertToUInt16();

        public abstract int ConvertToInt();

        public abstract bool ConvertToBoolAndInt(out int value);

        public abstract bool ConvertToBoolAndIntChecked(out int value);
    }
}
