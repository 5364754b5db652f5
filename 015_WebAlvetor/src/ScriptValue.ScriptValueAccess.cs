/*
 * Native accessors that expose a cell-like host object to a script engine, plus three small
 * runtime types: a number constant, a window over call arguments, and a script rectangle. Each
 * cell accessor resolves the receiver with ToCell and throws a script error when that yields null.
 * A setter then converts its first argument with ReadNumber, ReadBool, ReadString or ReadInteger
 * and hands the result to the matching CellReference method. Failures travel as returned
 * ScriptValue errors rather than exceptions, so a non-null error ends the accessor early. The
 * rectangle's RectOperations prototype binds accessor pairs and methods that read and write the X,
 * Y, Width and Height fields of whatever Rect2 is the receiver.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal abstract partial class ScriptValue : ExpressionBase
{
    internal static partial class ScriptValueAccess
    {
        /// <summary>
        /// Checks the receiver before reading the argument, so a call on a non-cell throws without
        /// evaluating or converting the argument. A conversion error from ReadNumber leaves the
        /// cell unchanged.
        /// </summary>
        private static ScriptValue SetNumberValue(EvalContext context, ref CallArguments args)
        {
            // A null from ToCell means the receiver is not usable as a cell. Every accessor in
            // this class starts with this same check.
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519714));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetNumberValue(value);
            return context.Undefined();
        }

        /// <summary>
        /// Reads the stored number straight from the cell. No argument is read, so extra call
        /// arguments are ignored.
        /// </summary>
        private static ScriptValue GetNumberValue(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519735));
            return context.Result(cell.GetNumberValue());
        }

        /// <summary>
        /// Same shape as SetNumberValue, but the argument is converted with ReadBool. The cell is
        /// only written once the conversion has succeeded.
        /// </summary>
        private static ScriptValue SetBoolValue(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519735));
            bool value;
            ScriptValue error = ReadBool(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetBoolValue(value);
            return context.Undefined();
        }

        /// <summary>
        /// Unlike GetNumberValue, the cell lookup itself can fail. It reports failure through a
        /// returned error, and the out value is used only when that error is null.
        /// </summary>
        private static ScriptValue GetIndexedNumber(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519750));
            double value;
            ScriptValue error = cell.GetIndexedNumber(context, out value);
            if (error != null)
                return context.Propagate(error);
            return context.Result(value);
        }

        /// <summary>
        /// Has two failure points, tried in order: converting the argument, then the cell's own
        /// write. A bad argument therefore stops before the cell is asked to store anything.
        /// </summary>
        private static ScriptValue SetIndexedNumber(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519750));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            // The cell's indexed write can reject the value. Its error is propagated instead of
            // returning undefined.
            error = cell.SetIndexedNumber(context, value);
            if (error != null)
                return context.Propagate(error);
            return context.Undefined();
        }

        /// <summary>
        /// Keyed counterpart of GetIndexedNumber. It fails with the cell's error when the cell
        /// cannot produce a value.
        /// </summary>
        private static ScriptValue GetKeyedNumber(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519755));
            double value;
            ScriptValue error = cell.GetKeyedNumber(context, out value);
            if (error != null)
                return context.Propagate(error);
            return context.Result(value);
        }

        /// <summary>
        /// Keyed counterpart of SetIndexedNumber. The argument is read first, then the cell's keyed
        /// write is tried.
        /// </summary>
        private static ScriptValue SetKeyedNumber(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519755));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return error;
            error = cell.SetKeyedNumber(context, value);
            if (error != null)
                return context.Propagate(error);
            return context.Undefined();
        }

        /// <summary>
        /// Returns the cell's size as reported by CellReference.GetSize, with no argument
        /// conversion.
        /// </summary>
        private static ScriptValue GetSize(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519769));
            return context.Result(cell.GetSize());
        }

        /// <summary>
        /// Converts the first argument to a number before calling SetSize, so a failing conversion
        /// leaves the size unchanged.
        /// </summary>
        private static ScriptValue SetSize(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519769));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetSize(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns the cell's label as produced by GetLabel.
        /// </summary>
        private static ScriptValue GetLabel(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519785));
            return context.Result(cell.GetLabel());
        }

        /// <summary>
        /// The label is stored only after ReadString succeeds. A string conversion error is
        /// propagated and the cell keeps its old label.
        /// </summary>
        private static ScriptValue SetLabel(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519785));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetLabel(value);
            return context.Undefined();
        }

        /// <summary>
        /// Checks HasIndex before calling GetIndex. When the cell has no index, the script sees
        /// undefined rather than any default number.
        /// </summary>
        private static ScriptValue GetIfPresent(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519486));
            if (!cell.HasIndex())
                return context.Undefined();
            return context.Result(cell.GetIndex());
        }

        /// <summary>
        /// ReadInteger reports through hasValue whether it produced an integer. When it did not,
        /// the cell is left as it is and the call still returns undefined.
        /// </summary>
        private static ScriptValue ClearIndex(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519486));
            bool hasValue;
            int value;
            ScriptValue error = ReadInteger(context, ref args, out hasValue, out value);
            if (error != null)
                return context.Propagate(error);
            // SetIndex runs only when an integer was actually produced, so a call that yields no
            // value never overwrites the stored index.
            if (hasValue)
                cell.SetIndex(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns the cell's title from GetTitle.
        /// </summary>
        private static ScriptValue GetTitle(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519807));
            return context.Result(cell.GetTitle());
        }

        /// <summary>
        /// Converts the argument with ReadString and then stores it as the title. Errors stop
        /// before the cell is touched.
        /// </summary>
        private static ScriptValue SetTitle(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519807));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetTitle(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns the cell's caption from GetCaption.
        /// </summary>
        private static ScriptValue GetCaption(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519498));
            return context.Result(cell.GetCaption());
        }

        /// <summary>
        /// String setter for the caption. It follows the same read-then-store order as SetTitle.
        /// </summary>
        private static ScriptValue SetCaption(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519498));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetCaption(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns the cell's name from GetName.
        /// </summary>
        private static ScriptValue GetName(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519299));
            return context.Result(cell.GetName());
        }

        /// <summary>
        /// Stores the converted string through SetName once ReadString has succeeded.
        /// </summary>
        private static ScriptValue SetName(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519299));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetName(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns GetDescription's result. Its message string is the same one used by
        /// SetDescriptionIndex.
        /// </summary>
        private static ScriptValue GetDescription(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519318));
            return context.Result(cell.GetDescription());
        }

        /// <summary>
        /// Follows the optional-integer pattern of ClearIndex: SetDescriptionIndex is called only
        /// when ReadInteger set hasValue.
        /// </summary>
        private static ScriptValue SetDescriptionIndex(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519318));
            bool hasValue;
            int value;
            ScriptValue error = ReadInteger(context, ref args, out hasValue, out value);
            if (error != null)
                return context.Propagate(error);
            if (hasValue)
                cell.SetDescriptionIndex(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns undefined when HasTag is false, and only then skips GetTag.
        /// </summary>
        private static ScriptValue GetOptionalTag(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519380));
            if (!cell.HasTag())
                return context.Undefined();
            return context.Result(cell.GetTag());
        }

        /// <summary>
        /// Converts the argument with ReadBool and passes the boolean to SetTag.
        /// </summary>
        private static ScriptValue SetTag(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519380));
            bool value;
            ScriptValue error = ReadBool(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetTag(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns undefined when HasFlag is false; otherwise it returns GetFlag's value.
        /// </summary>
        private static ScriptValue GetOptionalFlag(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519397));
            if (!cell.HasFlag())
                return context.Undefined();
            return context.Result(cell.GetFlag());
        }

        /// <summary>
        /// Shares its message string with GetOptionalFlag. It converts the argument to a number
        /// before calling SetWeight.
        /// </summary>
        private static ScriptValue SetWeight(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519397));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetWeight(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns GetRank's value directly.
        /// </summary>
        private static ScriptValue GetRank(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519329));
            return context.Result(cell.GetRank());
        }

        /// <summary>
        /// Converts the argument with ReadString and stores it through SetRank.
        /// </summary>
        private static ScriptValue SetRank(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519329));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetRank(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns GetCode's value directly.
        /// </summary>
        private static ScriptValue GetCode(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519344));
            return context.Result(cell.GetCode());
        }

        /// <summary>
        /// Converts the argument with ReadNumber before calling SetCode.
        /// </summary>
        private static ScriptValue SetCode(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519344));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetCode(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns GetOffsetValue's result directly.
        /// </summary>
        private static ScriptValue GetOffsetValue(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519366));
            return context.Result(cell.GetOffsetValue());
        }

        /// <summary>
        /// Converts the argument with ReadNumber before calling SetOffsetValue.
        /// </summary>
        private static ScriptValue SetOffsetValue(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519366));
            double value;
            ScriptValue error = ReadNumber(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetOffsetValue(value);
            return context.Undefined();
        }

        /// <summary>
        /// Returns undefined when HasMark is false; otherwise it returns GetMark's value.
        /// </summary>
        private static ScriptValue GetOptionalMark(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519409));
            if (!cell.HasMark())
                return context.Undefined();
            return context.Result(cell.GetMark());
        }

        /// <summary>
        /// Converts the argument with ReadString and stores it through SetMark.
        /// </summary>
        private static ScriptValue SetMark(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519409));
            string value;
            ScriptValue error = ReadString(context, ref args, out value);
            if (error != null)
                return context.Propagate(error);
            cell.SetMark(value);
            return context.Undefined();
        }

        /// <summary>
        /// Builds a new script array on each call, so scripts get a fresh copy instead of a live
        /// view of the cell. It returns undefined when HasElements is false.
        /// </summary>
        private static ScriptValue GetElementList(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519425));
            if (!cell.HasElements())
                return context.Undefined();
            ArrayValue array = new ArrayValue(context.GetBuilder());
            IDescriptor[] elements = cell.GetElements();
            // A null element array still yields an empty ArrayValue rather than undefined, because
            // the array is created before this check.
            if (elements != null)
            {
                // Keys are invariant-culture decimal strings. For three descriptors the puts use
                // "0", "1" and "2", then Length becomes 3.
                uint count = (uint)elements.Length;
                for (uint index = 0u; index < count; index++)
                    array.PutValue(index.ToString(NumberFormatInfo.InvariantInfo), ObjectWrapper.Wrap(context.GetBuilder(), elements[index]));
                // Length is assigned once after the loop, set to the number of elements written.
                array.Length = count;
            }
            return context.Result(array);
        }

        /// <summary>
        /// Replaces the cell's elements from an array-like script object passed as the first
        /// argument. With no arguments, or a first argument that is not a JsObject, it returns
        /// undefined and leaves the cell unchanged.
        /// </summary>
        private static ScriptValue LoadElements(EvalContext context, ref CallArguments args)
        {
            CellReference cell = ToCell(args.GetObject());
            if (cell == null)
                return context.ThrowError(true, StringTable.GetString(1990519524), StringTable.GetString(1990519425));
            if (args.GetArgCount() <= 0u)
                return context.Undefined();
            ScriptValue item;
            // Argument 0 is fetched through Invoke, which can itself fail and is propagated.
            ScriptValue error = args.Invoke(context, 0u, out item);
            if (error != null)
                return context.Propagate(error);
            JsObject source = item as JsObject;
            if (source != null)
            {
                uint length = 0u;
                JsObject owner;
                // The null-coalescing chain runs ToLength only when the property read returned no
                // error. The first failure from either step is what gets propagated.
                error = source.GetProperty(context, source, StringTable.GetString(1990520979), out item, out owner) ?? item.ToLength(context, out length);
                if (error != null)
                    return context.Propagate(error);
                // When the cell does not accept elements, no buffer is allocated, yet the loop
                // below still reads every indexed property. Errors raised by those reads are still
                // propagated.
                IDescriptor[] elements = cell.AcceptsElements() ? new IDescriptor[(int)length] : null;
                int count = 0;
                for (uint index = 0u; index < length; index++)
                {
                    // Each index is read as an invariant-culture decimal key, matching the keys
                    // GetElementList writes.
                    error = source.GetProperty(context, source, index.ToString(NumberFormatInfo.InvariantInfo), out item, out owner);
                    if (error != null)
                        return context.Propagate(error);
                    if (elements != null)
                    {
                        // Items that are not JsObjects, or do not unwrap to a descriptor, are
                        // skipped. count only advances for kept items, so kept items stay packed
                        // at the front.
                        IDescriptor descriptor = ObjectWrapper.Unwrap(item as JsObject);
                        if (descriptor != null)
                        {
                            elements[count] = descriptor;
                            count++;
                        }
                    }
                }
                if (elements != null)
                {
                    // Trims the buffer so SetElements never sees trailing null slots. For example,
                    // a length of 4 with one plain number yields count 3, and a three-slot copy is
                    // stored.
                    if (count < length)
                    {
                        IDescriptor[] trimmed = new IDescriptor[count];
                        Array.Copy(elements, trimmed, count);
                        elements = trimmed;
                    }
                    // Reached only when every read succeeded. An error partway through returns
                    // earlier, and the cell keeps its previous elements.
                    cell.SetElements(elements);
                }
            }
            return context.Undefined();
        }

        /// <summary>
        /// Groups a member name with its getter and setter accessors. LayoutKind.Auto lets the
        /// runtime choose the field order, so the struct has no fixed memory layout.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct MemberDescriptor
        {
            public string Name;
            public NativeFunction.Accessor Getter;
            public NativeFunction.Accessor Setter;

            public MemberDescriptor(string name, NativeFunction.Accessor getter, NativeFunction.Accessor setter)
            {
                Name = name;
                Getter = getter;
                Setter = setter;
            }
        }
    }

    /// <summary>
    /// The self-referencing constraint makes CopyFrom take the concrete subclass type, so each
    /// subclass copies from its own kind without casting.
    /// </summary>
    internal abstract class CloneableObject<T> : JsObject where T : CloneableObject<T>
    {
        protected abstract void CopyFrom(T source);

        protected CloneableObject(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }
    }

    /// <summary>
    /// GetTypeOf returns a new StringLiteral built from the string table on every call, so callers
    /// must not rely on getting the same instance back.
    /// </summary>
    internal abstract class ConstantBase : ConstantExpression
    {
        protected ConstantBase()
        {
        }

        public override StringLiteral GetTypeOf()
        {
            return new StringLiteral(StringTable.GetString(1990517853));
        }
    }

    /// <summary>
    /// Numeric constant node that holds a double in a public, writable Value field.
    /// </summary>
    internal sealed class DoubleValue : ConstantBase
    {
        public double Value;

        public DoubleValue()
        {
        }

        public DoubleValue(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Shared singletons for the special values. Because Value is writable, code holding these
        /// instances must not assign to it, or every user would see the change.
        /// </summary>
        public static readonly DoubleValue NaN = new DoubleValue(double.NaN);
        public static readonly DoubleValue PositiveInfinity = new DoubleValue(double.PositiveInfinity);
        public static readonly DoubleValue NegativeInfinity = new DoubleValue(double.NegativeInfinity);

        /// <summary>
        /// double.ToString() formats with the current culture, unlike both AsString overloads,
        /// which go through EvalContext.NumberToString.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override ValueKind GetValueKind()
        {
            return ValueKind.Double;
        }

        /// <summary>
        /// Zero and NaN are falsy, and negative zero counts too because -0 == 0 holds for doubles.
        /// For example, 0.5 and -1 are truthy, while 0, -0 and NaN are not.
        /// </summary>
        public override bool IsTruthy()
        {
            return Value != 0d && !double.IsNaN(Value);
        }

        public override string AsString(Builder builder)
        {
            return EvalContext.NumberToString(Value);
        }

        public override double AsDouble(Builder builder)
        {
            return Value;
        }

        /// <summary>
        /// Reinterprets the ToInt32 result as unsigned. In an unchecked context, a result of -1
        /// becomes 4294967295.
        /// </summary>
        public override uint AsUInt32()
        {
            return (uint)EvalContext.ToInt32(Value);
        }

        /// <summary>
        /// Keeps only the low 16 bits of the ToInt32 result, so 65537 becomes 1.
        /// </summary>
        public override ushort AsUInt16()
        {
            return (ushort)EvalContext.ToInt32(Value);
        }

        public override int AsInt32()
        {
            return EvalContext.ToInt32(Value);
        }

        /// <summary>
        /// The non-strict and strict conversions differ only in whether they call
        /// EvalContext.TryToInt32 or EvalContext.TryToIndex.
        /// </summary>
        public override bool TryConvertToInt(out int result)
        {
            return EvalContext.TryToInt32(Value, out result);
        }

        public override bool TryConvertToIntStrict(out int result)
        {
            return EvalContext.TryToIndex(Value, out result);
        }

        /// <summary>
        /// Converting a stored double cannot fail, so each context-taking overload below fills its
        /// out value and returns a null error.
        /// </summary>
        public override ScriptValue AsString(EvalContext context, out string result)
        {
            result = EvalContext.NumberToString(Value);
            return null;
        }

        public override ScriptValue AsDouble(EvalContext context, out double result)
        {
            result = Value;
            return null;
        }

        public override ScriptValue AsInt32(EvalContext context, out int result)
        {
            result = EvalContext.ToInt32(Value);
            return null;
        }

        /// <summary>
        /// The success flag comes from TryToInt32 and is separate from the error return, which
        /// stays null.
        /// </summary>
        public override ScriptValue TryConvertToInt(EvalContext context, out bool success, out int result)
        {
            success = EvalContext.TryToInt32(Value, out result);
            return null;
        }

        public override ScriptValue TryConvertToIntStrict(EvalContext context, out bool success, out int result)
        {
            success = EvalContext.TryToIndex(Value, out result);
            return null;
        }

        /// <summary>
        /// Boxes the number into a new NumberObject on every call. Two calls give two distinct
        /// objects holding the same value.
        /// </summary>
        public override ScriptValue ToValueObject(Builder builder, out JsObject result)
        {
            result = new NumberObject(builder, Value);
            return null;
        }
    }

    /// <summary>
    /// Presents a window of arguments that starts at Offset, drawn from a plain array, an
    /// ArrayValue, or both. Indices that fall inside Items come from Items; the rest are read from
    /// Collection.
    /// </summary>
    internal sealed class ArgumentSource
    {
        /// <summary>
        /// Items, Collection and Offset are only assigned through the constructors and SetOffset,
        /// and each call to GetCount or GetItem reads their current values.
        /// </summary>
        private ScriptValue[] Items;
        private ArrayValue Collection;
        private uint Offset;

        public ArgumentSource(ScriptValue[] items, uint offset)
        {
            Items = items;
            Offset = offset;
        }

        public ArgumentSource(ArrayValue collection, uint offset)
        {
            Collection = collection;
            Offset = offset;
        }

        public ArgumentSource(ScriptValue[] items, ArrayValue collection, uint offset)
        {
            Items = items;
            Collection = collection;
            Offset = offset;
        }

        /// <summary>
        /// Uses the collection's Length whenever a collection is present, even if Items is set too;
        /// otherwise it needs Items to be non-null.
        /// </summary>
        public uint GetCount()
        {
            uint total = Collection == null ? (uint)Items.Length : Collection.Length;
            // Guards the unsigned subtraction against wrapping. A total of 5 with offset 2 gives
            // 3, while offset 7 gives 0 instead of a huge count.
            if (total <= Offset)
                return 0u;
            return total - Offset;
        }

        /// <summary>
        /// The index is relative to Offset. With offset 1 and three Items, index 1 reads Items[2],
        /// and index 2 falls through to the collection key "3".
        /// </summary>
        public ScriptValue GetItem(EvalContext context, uint index, out ScriptValue value)
        {
            index += Offset;
            if (Items != null && index < Items.Length)
            {
                // Null slots in Items are returned as ValueConstants.Instance, never as a null
                // value.
                value = Items[(int)index] ?? ValueConstants.Instance;
                return null;
            }
            JsObject owner;
            // Reading past Items uses the collection's normal property lookup with an invariant
            // decimal key, so any error from that lookup is returned as is.
            return Collection.GetProperty(context, Collection, index.ToString(NumberFormatInfo.InvariantInfo), out value, out owner);
        }

        internal ScriptValue[] GetItems()
        {
            return Items;
        }

        internal ArrayValue GetCollection()
        {
            return Collection;
        }

        internal uint GetOffset()
        {
            return Offset;
        }

        /// <summary>
        /// Moves the window. Later GetCount and GetItem calls use the new offset immediately.
        /// </summary>
        internal void SetOffset(uint offset)
        {
            Offset = offset;
        }
    }

    internal partial class Rect2 : JsObject
    {
        /// <summary>
        /// Edges are stored as origin plus size. Right and bottom are derived as X + Width and Y +
        /// Height and are not stored.
        /// </summary>
        private double X;
        private double Y;
        private double Width;
        private double Height;

        /// <summary>
        /// Leaves every coordinate at zero. RectOperations uses this constructor, so the prototype
        /// object is itself an all-zero Rect2.
        /// </summary>
        protected Rect2(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }

        /// <summary>
        /// Takes its realm, prototype and constructor from the builder, so each rectangle created
        /// this way is linked to the builder's rect prototype.
        /// </summary>
        public Rect2(Builder builder, double x, double y, double width, double height) : base(builder.GetRealm(), builder.RectPrototype, builder.RectConstructor)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Returns the prototype object that carries the rectangle accessors and methods, not a
        /// plain rectangle.
        /// </summary>
        public static Rect2 Create(Realm realm, NativeFunction function, JsObject prototype)
        {
            return new RectOperations(realm, function, prototype);
        }

        /// <summary>
        /// Half-open test: the left and top edges are inside, the right and bottom edges are not.
        /// With X 0 and Width 10, x 0 is inside and x 10 is not; a rectangle with no positive width
        /// or height contains no point.
        /// </summary>
        private bool ContainsPoint(double x, double y)
        {
            return Width > 0d && x >= X && x < X + Width && Height > 0d && y >= Y && y < Y + Height;
        }

        /// <summary>
        /// The far edges are inclusive here. A rectangle with no positive width contains only a
        /// rectangle with no positive width at the same x, whatever its y and height. With positive
        /// width but no positive height, the other rectangle needs no positive height and the same
        /// y.
        /// </summary>
        private bool ContainsRect(double x, double y, double width, double height)
        {
            if (Width > 0d)
            {
                if (!(width > 0d) || !(x >= X) || !(x + width <= X + Width))
                    return false;
                if (Height > 0d)
                    return height > 0d && y >= Y && y + height <= Y + Height;
                return !(height > 0d) && y == Y;
            }
            return !(width > 0d) && x == X;
        }

        /// <summary>
        /// Uses closed intervals, so ranges that only touch still count. For example, start 0
        /// length 10 and start 10 length 5 overlap, because 10 &lt;= 10.
        /// </summary>
        private static bool OverlapsRange(double start1, double length1, double start2, double length2)
        {
            return length1 > 0d && length2 > 0d && start1 <= start2 + length2 && start2 <= start1 + length1;
        }

        /// <summary>
        /// Computes the intersection of two half-open ranges and returns false when they only
        /// touch. For 0,10 and 4,10, the ends are 10 and 14, so start becomes 4 and length becomes
        /// 10 - 4 = 6.
        /// </summary>
        private static bool TryGetOverlap(double start1, double length1, double start2, double length2, ref double start, ref double length)
        {
            if (!(length1 > 0d) || !(length2 > 0d))
                return false;
            double end1 = start1 + length1;
            double end2 = start2 + length2;
            if (start1 >= end2 || start2 >= end1)
                return false;
            if (start2 > start1)
            {
                start = start2;
                length = end2 > end1 ? end1 - start2 : length2;
            }
            else
            {
                start = start1;
                length = end2 < end1 ? end2 - start1 : length1;
            }
            return true;
        }

        /// <summary>
        /// Computes the span covering both ranges, without checking the lengths. For 0,10 and 4,10
        /// the result is start 0, length 14. For 5,2 and 0,10 the result is start 0, length 10.
        /// </summary>
        private static void GetOverlap(double start1, double length1, double start2, double length2, ref double start, ref double length)
        {
            double end1 = start1 + length1;
            double end2 = start2 + length2;
            if (start2 < start1)
            {
                start = start2;
                length = end2 < end1 ? end1 - start2 : length2;
                return;
            }
            start = start1;
            length = end2 > end1 ? end2 - start1 : length1;
        }

        internal sealed partial class RectOperations : Rect2
        {
            /// <summary>
            /// Passes a null constructor to the base and installs every accessor pair and method on
            /// this prototype object. Left and Top map onto the same X and Y fields as the X and Y
            /// accessors.
            /// </summary>
            public RectOperations(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
            {
                DefineProperty(StringTable.GetString(1990520510), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetX), new NativeFunction.Accessor(SetX)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520518), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetY), new NativeFunction.Accessor(SetY)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520115), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetWidth), new NativeFunction.Accessor(SetWidth)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520135), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetHeight), new NativeFunction.Accessor(SetHeight)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520148), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetLeft), new NativeFunction.Accessor(SetLeft)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520159), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetTop), new NativeFunction.Accessor(SetTop)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520161), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetRight), new NativeFunction.Accessor(SetRight)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520181), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetBottom), new NativeFunction.Accessor(SetBottom)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520186), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetSize), new NativeFunction.Accessor(ResizeSize)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520205), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetPosition), new NativeFunction.Accessor(SetPosition)), BindingKind.Property);
                DefineProperty(StringTable.GetString(1990520211), new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetBottomRight), new NativeFunction.Accessor(MoveBy)), BindingKind.Property);
                // The numeric final argument of each FunctionCall is passed through unchanged.
                // Each method is bound to the same owning function as the accessors.
                DefineProperty(StringTable.GetString(1990522864), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(FormatRect), 0), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519048), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(CloneRect), 0), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520237), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Scale), 2), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520252), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ScaleBy), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520264), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ScaleAll), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520528), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Equals2), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520288), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Inflate), 2), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520310), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(InflateBy), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519809), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Intersect), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519836), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Intersects), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519853), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(IsEmpty), 0), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990520565), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Translate), 2), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519859), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(OffsetBy), 1), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519885), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Reset), 0), BindingKind.Method);
                DefineProperty(StringTable.GetString(1990519900), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Union), 1), BindingKind.Method);
            }

            /// <summary>
            /// Fills x and y from an optional point argument plus the given offsets. When the
            /// argument is missing or not a PointValue, both coordinates start from
            /// ValueConstants.Instance converted to a number.
            /// </summary>
            private static ScriptValue ResolveOrigin(EvalContext context, ref CallArguments args, ref double x, double offsetX, ref double y, double offsetY)
            {
                PointValue point = null;
                if (args.GetArgCount() > 0u)
                {
                    ScriptValue value;
                    ScriptValue error = args.Invoke(context, 0u, out value);
                    if (error != null)
                        return context.Propagate(error);
                    point = value as PointValue;
                }
                if (point == null)
                {
                    double origin = ValueConstants.Instance.AsDouble(context.GetBuilder());
                    x = origin + offsetX;
                    y = origin + offsetY;
                }
                else
                {
                    x = point.X + offsetX;
                    y = point.Y + offsetY;
                }
                return context.Undefined();
            }

            /// <summary>
            /// The as-cast accepts any Rect2, including this prototype, which then reports its own
            /// zero fields. Each rect accessor's third error string uses the same key as its
            /// property name.
            /// </summary>
            private ScriptValue GetX(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520510));
                return context.Result(rect.X);
            }

            private ScriptValue SetX(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520510));
                // The field is passed by reference so AssignNumber can write the converted value
                // directly into the receiver's X.
                return PointValue.AssignNumber(context, ref args, ref rect.X, 0d);
            }

            private ScriptValue GetY(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520518));
                return context.Result(rect.Y);
            }

            private ScriptValue SetY(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520518));
                return PointValue.AssignNumber(context, ref args, ref rect.Y, 0d);
            }

            /// <summary>
            /// Returns the stored width, so for this getter no derived value is involved.
            /// </summary>
            private ScriptValue GetWidth(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520115));
                return context.Result(rect.Width);
            }

            private ScriptValue SetWidth(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520115));
                return PointValue.AssignNumber(context, ref args, ref rect.Width, 0d);
            }

            private ScriptValue GetHeight(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520135));
                return context.Result(rect.Height);
            }

            private ScriptValue SetHeight(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520135));
                return PointValue.AssignNumber(context, ref args, ref rect.Height, 0d);
            }

            /// <summary>
            /// Left is another view of X. Scripts that set left see the change through x as well.
            /// </summary>
            private ScriptValue GetLeft(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520148));
                return context.Result(rect.X);
            }

            private ScriptValue SetLeft(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520148));
                return PointValue.AssignNumber(context, ref args, ref rect.X, 0d);
            }

            private ScriptValue GetTop(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520159));
                return context.Result(rect.Y);
            }

            private ScriptValue SetTop(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520159));
                return PointValue.AssignNumber(context, ref args, ref rect.Y, 0d);
            }

            private ScriptValue GetRight(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520161));
                // Derived on every read, so it follows later changes to X or Width.
                return context.Result(rect.X + rect.Width);
            }

            private ScriptValue SetRight(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520161));
                // Setting right writes Width and leaves X fixed. The offset -rect.X is evaluated
                // before AssignNumber runs, so it uses the X value held at the time of the call.
                return PointValue.AssignNumber(context, ref args, ref rect.Width, -rect.X);
            }

            private ScriptValue GetBottom(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520181));
                // Derived from Y and Height on every read, so it follows later changes to either
                // field.
                return context.Result(rect.Y + rect.Height);
            }

            private ScriptValue SetBottom(EvalContext context, ref CallArguments args)
            {
                Rect2 rect = args.GetObject() as Rect2;
                if (rect == null)
                    return context.ThrowError(true, StringTable.GetString(1990520655), StringTable.GetString(1990519904), StringTable.GetString(1990520181));
                // Setting bottom writes Height and leaves Y fixed. The offset -rect.Y is taken
                // from Y as it stands at the time of the call.
                return PointValue.AssignNumber(context, ref args, ref rect.Height, -rect.Y);
            }
        }
    }
}
