/*
 * Builds the native prototype objects that give script points, classes, strings and arrays their
 * built-in members, plus an abstract callable that links itself to a prototype. Each members class
 * registers native callbacks in its constructor through DefineMember, wrapping them in accessor
 * pairs or FunctionCall objects. A callback receives the EvalContext and the CallArguments,
 * fetches the receiver with GetObject, and evaluates arguments on demand by index through Invoke.
 * A non-null ScriptValue returned from a step signals failure and is usually passed on through
 * context.Rethrow, while results go out through context.Return. The point methods demand a
 * PointValue receiver, whereas most array methods read the length by property name and so work on
 * any object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal abstract partial class ScriptValue : ExpressionBase
{
    internal partial class PointValue : JsObject
    {
        /// <summary>
        /// Prototype object for point values. Every accessor and method installed here casts the
        /// receiver to PointValue and raises a type error when the cast fails, so none of them
        /// reads or writes fields of another kind of object. Add, Subtract and Clone return new
        /// points, while Normalize and Translate change the receiver in place and return undefined.
        /// </summary>
        internal sealed class VectorMembers : PointValue
        {
            /// <summary>
            /// 初始化新的 VectorMembers 实例。
            /// </summary>
            public VectorMembers(Realm package, NativeFunction parent, JsObject prototype)
                : base(package, prototype, null)
            {
                // The two component accessors are hidden and fixed but writable. The magnitude
                // accessor has no setter and is also read-only. The trailing number on each
                // function member matches how many arguments that method reads: none for text and
                // clone, one for add, equals, normalize and subtract, and two for translate.
                DefineMember(StringTable.Get(1990520510), new Binding.AccessorPair(package, parent, GetX, GetXRef), BindingKind.Hidden | BindingKind.Fixed);
                DefineMember(StringTable.Get(1990520518), new Binding.AccessorPair(package, parent, GetY, GetYRef), BindingKind.Hidden | BindingKind.Fixed);
                DefineMember(StringTable.Get(1990520979), new Binding.AccessorPair(package, parent, Magnitude, null), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990522864), new NativeFunction.FunctionCall(package, parent, ToText, 0), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990520526), new NativeFunction.FunctionCall(package, parent, Add, 1), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990519048), new NativeFunction.FunctionCall(package, parent, Clone, 0), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990520528), new NativeFunction.FunctionCall(package, parent, Equals3, 1), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990520549), new NativeFunction.FunctionCall(package, parent, Normalize, 1), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990520565), new NativeFunction.FunctionCall(package, parent, Translate, 2), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
                DefineMember(StringTable.Get(1990520570), new NativeFunction.FunctionCall(package, parent, Subtract, 1), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
            }

            /// <summary>
            /// 获取向量的 X 分量。
            /// </summary>
            private ScriptValue GetX(EvalContext context, ref CallArguments transContext)
            {
                // Getter half of the X accessor pair. It returns the field as a number and raises
                // a type error, naming the member, when the receiver is not a point.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520510));
                }
                return context.Return(point.X);
            }

            /// <summary>
            /// 设置向量的 X 分量。
            /// </summary>
            private ScriptValue GetXRef(EvalContext context, ref CallArguments transContext)
            {
                // Setter half of the X accessor pair. It passes a reference to this point's X
                // field into SetComponent so the field can be written in place, and passes 0d
                // through as the last argument.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520510));
                }
                return PointValue.SetComponent(context, ref transContext, ref point.X, 0d);
            }

            /// <summary>
            /// 获取向量的 Y 分量。
            /// </summary>
            private ScriptValue GetY(EvalContext context, ref CallArguments transContext)
            {
                // Same as the X getter, but it reads Y and names the Y member in its error.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520518));
                }
                return context.Return(point.Y);
            }

            /// <summary>
            /// 设置向量的 Y 分量。
            /// </summary>
            private ScriptValue GetYRef(EvalContext context, ref CallArguments transContext)
            {
                // Setter half of the Y accessor pair. It works the same way as the X setter, but
                // on the Y field.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520518));
                }
                return PointValue.SetComponent(context, ref transContext, ref point.Y, 0d);
            }

            /// <summary>
            /// 获取向量的长度。
            /// </summary>
            private ScriptValue Magnitude(EvalContext context, ref CallArguments transContext)
            {
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520979));
                }
                // Euclidean length computed from both components. For example, the point (3, 4)
                // gives sqrt(9 + 16) = 5.
                return context.Return(Math.Sqrt(point.X * point.X + point.Y * point.Y));
            }

            /// <summary>
            /// 获取向量的文字表示。
            /// </summary>
            private ScriptValue ToText(EvalContext context, ref CallArguments transContext)
            {
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990522864));
                }
                // Builds the text by joining three table strings around the two components. Each
                // component is formatted with EvalContext.FormatNumber rather than the default
                // double-to-string conversion.
                return context.Return(StringTable.Get(1990520102) + EvalContext.FormatNumber(point.X) + StringTable.Get(1990520104) + EvalContext.FormatNumber(point.Y) + StringTable.Get(1990520727));
            }

            /// <summary>
            /// 返回两个向量之和。
            /// </summary>
            private ScriptValue Add(EvalContext context, ref CallArguments transContext)
            {
                PointValue self = transContext.GetObject() as PointValue;
                if (self == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520526));
                }

                // other stays null both when no argument is given and when the argument is not a
                // point. In either case the scalar branch below is taken.
                PointValue other = null;
                if (transContext.GetArgCount() > 0u)
                {
                    ScriptValue error = transContext.Invoke(context, 0u, out ScriptValue argument);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    other = argument as PointValue;
                }

                // The sum is built on a fresh copy, so the receiver is not changed. For example,
                // (1, 2) plus (3, 4) gives a new point (4, 6).
                PointValue result = new PointValue(context.GetBuilder(), self.X, self.Y);
                if (other == null)
                {
                    // Without a point operand, the value of ValueConstants.Instance, converted to
                    // double, is added to both components.
                    double offset = ValueConstants.Instance.AsDouble(context.GetBuilder());
                    result.X += offset;
                    result.Y += offset;
                }
                else
                {
                    result.X += other.X;
                    result.Y += other.Y;
                }
                return context.Return(result);
            }

            /// <summary>
            /// 返回向量的副本。
            /// </summary>
            private ScriptValue Clone(EvalContext context, ref CallArguments transContext)
            {
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990519048));
                }
                // The copy is a separate PointValue. Later Translate or Normalize calls on one of
                // the two points do not move the other.
                return context.Return(new PointValue(context.GetBuilder(), point.X, point.Y));
            }

            /// <summary>
            /// 判断两个向量是否相等。
            /// </summary>
            private ScriptValue Equals3(EvalContext context, ref CallArguments transContext)
            {
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520528));
                }
                // Calling with no argument yields false instead of an error.
                if (transContext.GetArgCount() <= 0u)
                {
                    return context.Return(false);
                }

                ScriptValue error = transContext.Invoke(context, 0u, out ScriptValue argument);
                if (error != null)
                {
                    // A failure that is an ErrorValue while evaluating the argument makes the
                    // comparison false. Any other non-null result is handed back as is, without
                    // going through Rethrow.
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return context.Return(false);
                }

                PointValue other = argument as PointValue;
                // Components are compared as exact doubles, so (1, 2) equals (1, 2) but not (1,
                // 2.0000001). A NaN component makes the result false even against the same point.
                return context.Return(other != null && point.X == other.X && point.Y == other.Y);
            }

            /// <summary>
            /// 将向量缩放到指定长度。
            /// </summary>
            public ScriptValue Normalize(EvalContext context, ref CallArguments transContext)
            {
                // Rescales the receiver in place to the requested length and returns undefined,
                // not the point.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520549));
                }

                double length;
                if (transContext.GetArgCount() <= 0u)
                {
                    // With no argument, the target length is ValueConstants.Instance converted to
                    // double.
                    length = ValueConstants.Instance.AsDouble(context.GetBuilder());
                }
                else
                {
                    length = 0d;
                    // The ?? runs AsDouble only when Invoke succeeded. length is set to 0d first
                    // because the out parameter on the right of ?? is not definitely assigned.
                    ScriptValue error = transContext.Invoke(context, 0u, out ScriptValue argument) ?? argument.AsDouble(context, out length);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                }

                // The requested length is squared, so its sign is lost and a length of -10 acts
                // the same as 10.
                length *= length;
                double xSquared = point.X * point.X;
                double ySquared = point.Y * point.Y;
                // Both coordinates are scaled by one factor, so the signs are kept; a zero vector
                // is left as it is.
                if (xSquared + ySquared > 0d)
                {
                    // The factor is sqrt(target² / current²). For example, (3, 4) with length 10
                    // gives sqrt(100 / 25) = 2, producing (6, 8).
                    double factor = Math.Sqrt(length / (xSquared + ySquared));
                    point.X *= factor;
                    point.Y *= factor;
                }
                return context.ReturnUndefined();
            }

            /// <summary>
            /// 按指定偏移量移动向量。
            /// </summary>
            public ScriptValue Translate(EvalContext context, ref CallArguments transContext)
            {
                // Moves the receiver in place by dx and dy and returns undefined.
                PointValue point = transContext.GetObject() as PointValue;
                if (point == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520565));
                }

                double dx, dy;
                uint argCount = transContext.GetArgCount();
                if (argCount <= 0u)
                {
                    // With no arguments, both offsets are ValueConstants.Instance converted to
                    // double.
                    dx = ValueConstants.Instance.AsDouble(context.GetBuilder());
                    dy = dx;
                }
                else
                {
                    dx = 0d;
                    // The ?? means the conversion runs only after the argument was evaluated.
                    // Assigning 0d first satisfies definite assignment.
                    ScriptValue error = transContext.Invoke(context, 0u, out ScriptValue argument) ?? argument.AsDouble(context, out dx);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }

                    // With exactly one argument, dy is not copied from dx but comes from
                    // ValueConstants.Instance. So translate(2) and translate(2, 2) can differ.
                    if (argCount <= 1u)
                    {
                        dy = ValueConstants.Instance.AsDouble(context.GetBuilder());
                    }
                    else
                    {
                        dy = 0d;
                        error = transContext.Invoke(context, 1u, out argument) ?? argument.AsDouble(context, out dy);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                    }
                }

                // Example: the point (1, 1) translated by (2, 3) becomes (3, 4).
                point.X += dx;
                point.Y += dy;
                return context.ReturnUndefined();
            }

            /// <summary>
            /// 返回两个向量之差。
            /// </summary>
            private ScriptValue Subtract(EvalContext context, ref CallArguments transContext)
            {
                PointValue self = transContext.GetObject() as PointValue;
                if (self == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520073), StringTable.Get(1990520570));
                }

                // Mirrors Add. With no argument, or one that is not a point, the scalar from
                // ValueConstants.Instance is subtracted from both components instead.
                PointValue other = null;
                if (transContext.GetArgCount() > 0u)
                {
                    ScriptValue error = transContext.Invoke(context, 0u, out ScriptValue argument);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    other = argument as PointValue;
                }

                // The difference goes into a new point, for example (5, 7) minus (1, 2) gives (4,
                // 5), and the receiver keeps its values.
                PointValue result = new PointValue(context.GetBuilder(), self.X, self.Y);
                if (other == null)
                {
                    double offset = ValueConstants.Instance.AsDouble(context.GetBuilder());
                    result.X -= offset;
                    result.Y -= offset;
                }
                else
                {
                    result.X -= other.X;
                    result.Y -= other.Y;
                }
                return context.Return(result);
            }
        }
    }

    /// <summary>
    /// Object type whose public constructor takes its prototype and constructor function from the
    /// Builder's class slots. The protected constructor lets a subclass supply its own.
    /// </summary>
    internal class ClassValue : JsObject
    {
        /// <summary>
        /// 初始化通过派生类创建的新的 ClassValue 实例。
        /// </summary>
        protected ClassValue(Realm package, JsObject prototype, NativeFunction parent)
            : base(package, prototype, parent)
        {
        }

        /// <summary>
        /// 初始化新的 ClassValue 实例。
        /// </summary>
        public ClassValue(Builder param)
            : base(param.GetRealm(),param.ClassPrototype,param.ClassConstructor)
        {
        }

        /// <summary>
        /// 创建新的 ClassValue 实例。
        /// </summary>
        public static ClassValue Create(Realm package, NativeFunction parent, JsObject prototype)
        {
            // Returns the subclass that installs the class members, rather than a bare ClassValue.
            return new ClassValueImpl(package, parent, prototype);
        }

        /// <summary>
        /// 表示新的实例。
        /// </summary>
        internal sealed class ClassValueImpl : ClassValue
        {
            /// <summary>
            /// 初始化新的 ClassValueImpl 实例。
            /// </summary>
            public ClassValueImpl(Realm package, NativeFunction parent, JsObject prototype)
                : base(package, prototype, null)
            {
                // Passes the realm, the parent function and this new object to
                // ScriptValueAccess.Install, which sets up its members.
                ScriptValueAccess.Install(package, parent, this);
            }
        }
    }

    /// <summary>
    /// 定义 <see cref="string"/> 属性
    /// </summary>
    internal class StringValue : JsObject
    {
        /// <summary>
        /// 初始化通过派生类创建的新的 StringValue 实例。
        /// </summary>
        protected StringValue(Realm package, JsObject prototype, NativeFunction parent)
            : base(package, prototype, parent)
        {
        }

        /// <summary>
        /// 初始化新的 StringValue 实例。
        /// </summary>
        public StringValue(Builder param)
            : base(param.GetRealm(), param.StringPrototype, param.StringConstructor)
        {
        }

        /// <summary>
        /// 创建新的 StringValue 实例。
        /// </summary>
        public static StringValue Create(Realm package, NativeFunction parent, JsObject prototype)
        {
            // Returns the members subclass that carries the string prototype's members.
            return new StringMembers(package, parent, prototype);
        }

        /// <summary>
        /// 获取关于当前实例的文字信息。
        /// </summary>
        public override string GetTypeName()
        {
            // Returns the same table string that StringMembers stores in its two literal members.
            return StringTable.Get(1990517468);
        }

        /// <summary>
        /// 表示 <see cref="StringValue"/> 类的默认实例。
        /// </summary>
        internal sealed class StringMembers : StringValue
        {
            /// <summary>
            /// 初始化新的 StringMembers 实例。
            /// </summary>
            public StringMembers(Realm package, NativeFunction parent, JsObject prototype)
                : base(package, prototype, null)
            {
                // Both hidden members hold the type-name literal. They are neither Fixed nor
                // ReadOnly, so scripts can replace them, and ResolveText reads the first one.
                DefineMember(StringTable.Get(1990517346), new StringLiteral(StringTable.Get(1990517468)), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990514732), new StringLiteral(StringTable.Get(1990517468)), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990522864), new NativeFunction.FunctionCall(package, parent, ResolveText, 0), BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
            }

            /// <summary>
            /// 获取当前对象的文字值。
            /// </summary>
            private ScriptValue ResolveText(EvalContext context, ref CallArguments transContext)
            {
                // Reads the first literal member's name from the receiver, which is also passed as
                // the receiver of the lookup. What comes back decides how the text is produced.
                ScriptValue error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990517346), out ScriptValue value, out JsObject holder);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                // A string literal is returned unchanged, with no conversion.
                if (value is StringLiteral)
                {
                    return context.Return(value);
                }
                // ValueConstants.Instance is mapped to the type-name string instead of being
                // converted.
                if (ReferenceEquals(value, ValueConstants.Instance))
                {
                    return context.Return(StringTable.Get(1990517468));
                }

                // Any other value is converted with AsString, and a conversion failure is passed
                // on through Rethrow.
                error = value.AsString(context, out string text);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                return context.Return(text);
            }
        }
    }
    internal partial class ArrayValue : JsObject
    {
        /// <summary>
        /// 初始化通过派生类创建的新的 ArrayValue 实例。
        /// </summary>
        protected ArrayValue(Realm package, JsObject prototype, NativeFunction parent)
            : base(package, prototype, parent)
        {
        }

        /// <summary>
        /// 初始化新的 ArrayValue 实例。
        /// </summary>
        public ArrayValue(Builder param)
            : base(param.GetRealm(), param.ArrayPrototype, param.ArrayConstructor)
        {
        }

        /// <summary>
        /// 创建新的 ArrayValue 实例，保证返回非空值。
        /// </summary>
        public static ArrayValue Create(Realm package, NativeFunction parent, JsObject prototype)
        {
            // Returns the members subclass, so the result is never null.
            return new ArrayMembers(package, parent, prototype);
        }

        /// <summary>
        /// 尝试创建新的 ArrayValue 实例。
        /// </summary>
        public static ScriptValue CreateSized(EvalContext context, out ArrayValue result)
        {
            // Reads a count followed by that many values from the context and builds an array from
            // them. On any failure it returns the failing value with result set to null.
            ScriptValue referred = context.ReadNumber(out double uintValue);
            if (referred != null)
            {
                result = null;
                return referred;
            }
            // Accepts only whole numbers from 0 to uint.MaxValue. NaN fails the first test because
            // !(NaN >= 0) is true, -1 fails the range test, and 2.5 fails because its truncation,
            // 2, differs from 2.5.
            if(!(uintValue >= 0) || !(uintValue <= uint.MaxValue) || (uint)(Math.Truncate(uintValue))!=uintValue)
            {
                result = null;
                return context.RaiseInvalidLength(false, StringTable.Get(1990522420));
            }

            uint nvalue0 = (uint)uintValue;
            ArrayValue dic = new ArrayValue(context.GetBuilder());
            for (uint i0 = 0; i0 < nvalue0; i0++)
            {
                referred = context.ReadValue(out ScriptValue item0);
                if (referred != null)
                {
                    result = null;
                    return referred;
                }
                // Elements are stored under invariant decimal keys "0", "1", and so on, in the
                // order they are read.
                dic.SetOwn(i0.ToString(NumberFormatInfo.InvariantInfo), item0);
            }
            // Length is set once, after every value has been read successfully.
            dic.Length = nvalue0;

            result = dic;
            return null;
        }

        /// <summary>
        /// 获取关于当前实例的文字信息。
        /// </summary>
        public override string GetTypeName()
        {
            return StringTable.Get(1990522420);
        }

        /// <summary>
        /// 按索引设置元素，并在需要时增加数组长度。
        /// </summary>
        public override ScriptValue SetItem(EvalContext context, uint index, string name, JsObject owner, ScriptValue value)
        {
            // Stores the value, then grows Length to cover the index. The result of the base store
            // is not checked, and null is returned.
            base.PutProperty(context, index, name, owner, value);
            // The index < uint.MaxValue test keeps index + 1 from wrapping to zero. For example,
            // with Length 3, a write to index 5 makes Length 6, while a write to index 1 leaves it
            // at 3.
            if (index < uint.MaxValue && index >= Length)
            {
                Length = index + 1u;
            }
            return null;
        }

        /// <summary>
        /// 按名称设置元素；数字名称按索引处理。
        /// </summary>
        public override ScriptValue SetItem(EvalContext context, string name, JsObject owner, ScriptValue value)
        {
            // Names that do not parse as unsigned integers are stored as plain properties. A
            // parsed name goes to the index overload together with the original name string, which
            // is used as the key.
            if (!uint.TryParse(name, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out uint index))
            {
                return base.PutProperty(context, name, owner, value);
            }
            return SetItem(context, index, name, owner, value);
        }

        /// <summary>
        /// 创建当前数组的副本。
        /// </summary>
        public ScriptValue Copy(EvalContext context, out ArrayValue result)
        {
            // The copy keeps this array's own prototype and constructor rather than the Builder's
            // default array ones.
            ArrayValue copy = new ArrayValue(context.GetBuilder().GetRealm(), Prototype, Constructor);
            ScriptValue error = MergeInto(context, copy, this, Length);
            if (error != null)
            {
                result = null;
                return error;
            }
            result = copy;
            return null;
        }

        /// <summary>
        /// 从任意对象的前若干个索引元素创建新数组。
        /// </summary>
        public static ScriptValue Copy(EvalContext context, JsObject source, uint length, out ArrayValue result)
        {
            // The result uses the Builder's default array prototype and constructor, whatever the
            // source object's type.
            ArrayValue copy = new ArrayValue(context.GetBuilder());
            ScriptValue error = MergeInto(context, copy, source, length);
            if (error != null)
            {
                result = null;
                return error;
            }
            result = copy;
            return null;
        }

        /// <summary>
        /// 将源对象及其原型链中小于指定长度的索引元素复制到目标数组。
        /// </summary>
        private static ScriptValue MergeInto(EvalContext context, ArrayValue target, JsObject source, uint length)
        {
            // Copies index-named entries below length, first from the source's own entries and
            // then from each prototype up the chain. Each value is read through the entry's
            // accessor with a binding built from the holder's prototype and the source object. The
            // first read error stops the copy.
            NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
            List<uint> copied = new List<uint>();

            foreach (KeyValuePair<string, AttributeValue> entry in source.GetOwnEntries())
            {
                if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, format, out uint index) && index < length)
                {
                    ParameterBinding binding = new ParameterBinding(entry.Value.Holder.Prototype, source);
                    ScriptValue error = entry.Value.Accessor.Read(context, ref binding, out ScriptValue value);
                    if (error != null)
                    {
                        return error;
                    }
                    copied.Add(index);
                    target.SetOwn(entry.Key, value);
                }
            }

            // copied is re-sorted only when it has grown and only before a prototype is scanned.
            // Indices added while scanning a prototype lie beyond sortedCount, which does not
            // matter because one object cannot hold the same key twice.
            int sortedCount = 0;
            Comparer<uint> comparer = Comparer<uint>.Default;
            for (JsObject proto = source.Prototype; proto != null; proto = proto.Prototype)
            {
                if (copied.Count > sortedCount)
                {
                    copied.Sort();
                    sortedCount = copied.Count;
                }

                foreach (KeyValuePair<string, AttributeValue> entry in proto.GetOwnEntries())
                {
                    // An index already taken from the source or a nearer prototype is skipped, so
                    // nearer objects win. For example, source {0: a} with prototype {0: b, 1: c}
                    // and length 2 gives {0: a, 1: c}.
                    if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, format, out uint index) && index < length && copied.BinarySearch(0, sortedCount, index, comparer) < 0)
                    {
                        ParameterBinding binding = new ParameterBinding(entry.Value.Holder.Prototype, source);
                        ScriptValue error = entry.Value.Accessor.Read(context, ref binding, out ScriptValue value);
                        if (error != null)
                        {
                            return error;
                        }
                        copied.Add(index);
                        target.SetOwn(entry.Key, value);
                    }
                }
            }

            // Length becomes the requested length even where no entry was found, leaving holes.
            target.Length = length;
            return null;
        }

        /// <summary>
        /// 表示数组的长度值。
        /// </summary>
        public uint Length;

        /// <summary>
        /// 表示数组原型及其内置方法。
        /// </summary>
        internal sealed partial class ArrayMembers : ArrayValue
        {
            /// <summary>
            /// 初始化新的 ArrayMembers 实例。
            /// </summary>
            public ArrayMembers(Realm package, NativeFunction parent, JsObject prototype)
                : base(package, prototype, null)
            {
                // The count accessor is hidden, fixed and writable. The function members are only
                // hidden, so scripts may overwrite or reconfigure them.
                DefineMember(StringTable.Get(1990520979), new Binding.AccessorPair(package, parent, GetCount, SetCount), BindingKind.Hidden | BindingKind.Fixed);
                DefineMember(StringTable.Get(1990522864), new NativeFunction.FunctionCall(package, parent, JoinDefault, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520853), new NativeFunction.FunctionCall(package, parent, Concat, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520858), new NativeFunction.FunctionCall(package, parent, Join, 1), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520877), new NativeFunction.FunctionCall(package, parent, Pop, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520887), new NativeFunction.FunctionCall(package, parent, Push, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520890), new NativeFunction.FunctionCall(package, parent, Reverse, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520904), new NativeFunction.FunctionCall(package, parent, FindLastMatch, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520924), new NativeFunction.FunctionCall(package, parent, CollectRange, 2), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520928), new NativeFunction.FunctionCall(package, parent, BuildSortComparer, 0), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520939), new NativeFunction.FunctionCall(package, parent, SortByKeys, 1), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520952), new NativeFunction.FunctionCall(package, parent, RotateRange, 2), BindingKind.Hidden);
                DefineMember(StringTable.Get(1990520973), new NativeFunction.FunctionCall(package, parent, ShiftElements, 0), BindingKind.Hidden);
            }

            /// <summary>
            /// 获取数组长度。
            /// </summary>
            private ScriptValue GetCount(EvalContext context, ref CallArguments transContext)
            {
                // When the receiver is not an array, the same-named property is looked up on the
                // receiver, passing this members object as an extra argument, and whatever is
                // found is returned.
                ArrayValue array = transContext.GetObject() as ArrayValue;
                if (array == null)
                {
                    ScriptValue error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990520979), this, out ScriptValue value, out JsObject holder);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    return context.Return(value);
                }
                // For a real array, the stored Length field is returned directly.
                return context.Return(array.Length);
            }

            /// <summary>
            /// 设置数组长度，并删除超出新长度的元素。
            /// </summary>
            private ScriptValue SetCount(EvalContext context, ref CallArguments transContext)
            {
                ScriptValue error;
                // Without an argument, the new count is ValueConstants.Instance. It is evaluated
                // before the receiver is checked.
                ScriptValue value = ValueConstants.Instance;
                if (transContext.GetArgCount() > 0u)
                {
                    error = transContext.Invoke(context, 0u, out value);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                }

                ArrayValue array = transContext.GetObject() as ArrayValue;
                if (array == null)
                {
                    // When the receiver is not an array, the value is written to the same-named
                    // property instead of changing a Length field.
                    error = transContext.GetObject().PutProperty(context, StringTable.Get(1990520979), this, value);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    return context.ReturnUndefined();
                }

                error = value.AsDouble(context, out double number);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                // Same whole-number rule as CreateSized, but violations raise a range error. For
                // example, 3.5 or -1 is rejected.
                if (!(number >= 0d) || !(number <= uint.MaxValue) || (uint)Math.Truncate(number) != number)
                {
                    return context.RaiseRangeError(true, StringTable.Get(1990522375), StringTable.Get(1990522396));
                }

                uint newLength = (uint)number;
                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                uint index = array.Length;
                // Deletes indices from the old end down to the new length. For example, a Length
                // of 5 set to 2 deletes "4", "3" and "2". Growing the count deletes nothing and
                // leaves holes.
                while (index > newLength)
                {
                    index--;
                    array.DeleteOwn(index.ToString(format));
                }
                array.Length = newLength;
                return context.ReturnUndefined();
            }

            /// <summary>
            /// 以默认分隔符连接数组元素。
            /// </summary>
            private ScriptValue JoinDefault(EvalContext context, ref CallArguments transContext)
            {
                if (!(transContext.GetObject() is ArrayValue))
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990522864));
                }
                // Rebuilds the arguments with the same Subject but no argument list, so Join sees
                // zero arguments and uses its default separator.
                CallArguments noArguments = new CallArguments(ref transContext.Subject, null);
                return Join(context, ref noArguments);
            }

            /// <summary>
            /// 返回由当前数组与各参数连接而成的新数组。
            /// </summary>
            private ScriptValue Concat(EvalContext context, ref CallArguments transContext)
            {
                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                ArrayValue source = transContext.GetObject() as ArrayValue;
                ArrayValue result;
                uint count;

                // A receiver that is not an array becomes the single first element of the result,
                // stored under the table key that Join also reads for its first element, and
                // counts as one.
                if (source == null)
                {
                    if (transContext.GetObject() == null)
                    {
                        return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990520853));
                    }
                    result = new ArrayValue(context.GetBuilder());
                    result.SetOwn(StringTable.Get(1990523847), transContext.GetObject());
                    count = 1u;
                }
                else
                {
                    result = new ArrayValue(context.GetBuilder());
                    uint sourceLength = source.Length;
                    // Copies elements present in the source under the same keys. Missing indices
                    // stay holes but still advance count.
                    for (count = 0u; count < sourceLength; count++)
                    {
                        string key = count.ToString(format);
                        ScriptValue error = source.TryGetProperty(context, source, key, out bool found, out ScriptValue item);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                        if (found)
                        {
                            result.SetOwn(key, item);
                        }
                    }
                }

                uint argCount = transContext.GetArgCount();
                if (argCount <= 0u)
                {
                    result.Length = count;
                    return context.Return(result);
                }

                for (uint argIndex = 0u; argIndex < argCount; argIndex++)
                {
                    ScriptValue error = transContext.Invoke(context, argIndex, out ScriptValue argument);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }

                    ArrayValue part = argument as ArrayValue;
                    if (part == null)
                    {
                        // Appending one more non-array value must not push count past
                        // uint.MaxValue.
                        if (count >= uint.MaxValue)
                        {
                            return context.RaiseRangeError(true, StringTable.Get(1990522375), StringTable.Get(1990520853));
                        }
                        result.SetOwn(count.ToString(format), argument);
                        count++;
                    }
                    else
                    {
                        uint partLength = part.Length;
                        // Written as a subtraction so that count + partLength cannot overflow
                        // before it is compared.
                        if (partLength > uint.MaxValue - count)
                        {
                            return context.RaiseRangeError(true, StringTable.Get(1990522375), StringTable.Get(1990520853));
                        }
                        // Array arguments are spread with their holes kept. For example, [1, , 3]
                        // concatenated with 4 and [5] gives count 5, with 4 at "3" and 5 at "4".
                        for (uint partIndex = 0u; partIndex < partLength; partIndex++, count++)
                        {
                            error = part.TryGetProperty(context, part, partIndex.ToString(format), out bool found, out ScriptValue item);
                            if (error != null)
                            {
                                return context.Rethrow(error);
                            }
                            if (found)
                            {
                                result.SetOwn(count.ToString(format), item);
                            }
                        }
                    }
                }

                result.Length = count;
                return context.Return(result);
            }

            /// <summary>
            /// 以指定分隔符连接数组元素。
            /// </summary>
            private ScriptValue Join(EvalContext context, ref CallArguments transContext)
            {
                // Generic join: it reads the length through the receiver's count property and
                // ToUInt32, so any object with that property works, not just arrays.
                if (transContext.GetObject() == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990520858));
                }

                uint length = 0u;
                ScriptValue error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990520979), out ScriptValue value, out JsObject holder) ?? value.ToUInt32(context, out length);
                if (error != null)
                {
                    return context.Rethrow(error);
                }

                string separator;
                if (transContext.GetArgCount() <= 0u)
                {
                    separator = StringTable.Get(1990522412);
                }
                else
                {
                    error = transContext.Invoke(context, 0u, out ScriptValue separatorValue);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    // An explicit ValueConstants.Instance argument selects the same default
                    // separator as passing no argument.
                    if (ReferenceEquals(separatorValue, ValueConstants.Instance))
                    {
                        separator = StringTable.Get(1990522412);
                    }
                    else
                    {
                        error = separatorValue.AsString(context, out separator);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                    }
                }

                // The separator is resolved before this check, so a separator that fails to
                // convert errors even for an empty array.
                if (length == 0u)
                {
                    return context.ReturnEmptyString();
                }

                string text = string.Empty;
                error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990523847), out value, out holder);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                // Null and ValueConstants.Instance elements add no text, so their slot is empty
                // between separators.
                if (!ReferenceEquals(value, NullValue.Instance) && !ReferenceEquals(value, ValueConstants.Instance))
                {
                    error = value.AsString(context, out text);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                }
                if (length <= 1u)
                {
                    return context.Return(text);
                }

                StringBuilder builder = new StringBuilder(text);
                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                // Each later element is preceded by the separator. For example, three elements a,
                // null and c with "-" give "a--c".
                for (uint index = 1u; index < length; index++)
                {
                    builder.Append(separator);
                    error = transContext.GetObject().GetProperty(context, transContext.GetObject(), index.ToString(format), out value, out holder);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    if (!ReferenceEquals(value, NullValue.Instance) && !ReferenceEquals(value, ValueConstants.Instance))
                    {
                        error = value.AsString(context, out text);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                        builder.Append(text);
                    }
                }
                return context.Return(builder.ToString());
            }

            /// <summary>
            /// 移除并返回最后一个元素。
            /// </summary>
            private ScriptValue Pop(EvalContext context, ref CallArguments transContext)
            {
                // Generic pop: it reads the length by property name and writes the new length back
                // the same way.
                if (transContext.GetObject() == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990520877));
                }

                uint length = 0u;
                ScriptValue error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990520979), out ScriptValue value, out JsObject holder) ?? value.ToUInt32(context, out length);
                if (error != null)
                {
                    return context.Rethrow(error);
                }

                // On an empty receiver, the length property is written as zero and the result is
                // undefined.
                if (length <= 0u)
                {
                    error = transContext.GetObject().PutProperty(context, StringTable.Get(1990520979), FixedValueObject.Zero);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    return context.ReturnUndefined();
                }

                length--;
                string key = length.ToString(NumberFormatInfo.InvariantInfo);
                // The last index is read, and removed only if present. A hole still shortens the
                // length by one.
                error = transContext.GetObject().TryGetProperty(context, transContext.GetObject(), key, out bool found, out ScriptValue item);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                if (found)
                {
                    transContext.GetObject().RemoveAttribute(key);
                }

                error = transContext.GetObject().PutProperty(context, StringTable.Get(1990520979), length);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                return context.Return(item);
            }

            /// <summary>
            /// 将参数追加到数组末尾并返回新长度。
            /// </summary>
            private ScriptValue Push(EvalContext context, ref CallArguments transContext)
            {
                if (transContext.GetObject() == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990520887));
                }

                uint length = 0u;
                ScriptValue error = transContext.GetObject().GetProperty(context, transContext.GetObject(), StringTable.Get(1990520979), out ScriptValue value, out JsObject holder) ?? value.ToUInt32(context, out length);
                if (error != null)
                {
                    return context.Rethrow(error);
                }

                uint argCount = transContext.GetArgCount();
                // Each argument is written at the current length, which then advances. For
                // example, a length of 2 with push(a, b) writes indices 2 and 3 and results in 4.
                for (uint index = 0u; index < argCount; index++, length++)
                {
                    error = transContext.Invoke(context, index, out value) ?? transContext.GetObject().PutProperty(context, length, value);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                }

                ConstantBase newLength;
                // Lengths that fit in an int are boxed as FixedValueObject, and larger ones as
                // DoubleValue. The same object is written to the length property and returned.
                if (length > int.MaxValue)
                {
                    newLength = new DoubleValue(length);
                }
                else
                {
                    newLength = new FixedValueObject((int)length);
                }

                error = transContext.GetObject().PutProperty(context, StringTable.Get(1990520979), newLength);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                return context.Return(newLength);
            }

            /// <summary>
            /// 原地反转数组元素的顺序。
            /// </summary>
            private ScriptValue Reverse(EvalContext context, ref CallArguments transContext)
            {
                JsObject target = transContext.GetObject();
                if (target == null)
                {
                    return context.RaiseTypeError(true, StringTable.Get(1990522375), StringTable.Get(1990520890));
                }

                uint length = 0u;
                ScriptValue error = target.GetProperty(context, target, StringTable.Get(1990520979), out ScriptValue value, out JsObject holder) ?? value.ToUInt32(context, out length);
                if (error != null)
                {
                    return context.Rethrow(error);
                }
                // Zero or one element needs no swaps, and the receiver itself is returned.
                if (length <= 1u)
                {
                    return context.Return(target);
                }

                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                // half counts the pairs to swap. For a length of 5, half is 2 and the last index
                // is 4, so pairs (0, 4) and (1, 3) swap while index 2 stays put.
                uint half = length / 2u;
                length--;
                for (uint low = 0u; low < half; low++)
                {
                    string lowKey = low.ToString(format);
                    uint high = length - low;
                    string highKey = high.ToString(format);

                    // Both ends are read before either is written, so the swap does not overwrite
                    // a value it still needs.
                    error = target.TryGetProperty(context, target, lowKey, out bool hasLow, out ScriptValue lowValue);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }
                    error = target.TryGetProperty(context, target, highKey, out bool hasHigh, out ScriptValue highValue);
                    if (error != null)
                    {
                        return context.Rethrow(error);
                    }

                    // Holes move with the swap. A missing high element removes the low key instead
                    // of writing to it, and a missing low element does the same for the high key.
                    if (hasHigh)
                    {
                        error = target.PutProperty(context, low, lowKey, highValue);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                    }
                    else if (hasLow)
                    {
                        target.RemoveAttribute(lowKey);
                    }

                    if (hasLow)
                    {
                        error = target.PutProperty(context, length - low, highKey, lowValue);
                        if (error != null)
                        {
                            return context.Rethrow(error);
                        }
                    }
                    else if (hasHigh)
                    {
                        target.RemoveAttribute(highKey);
                    }
                }
                return context.Return(target);
            }
        }
    }

    /// <summary>
    /// Abstract native function tied to a prototype object. Its Call returns its first argument
    /// when CheckInstance reports success, and null in all other non-error cases.
    /// </summary>
    private abstract class IndexAccessNode : NativeFunction
    {
        /// <summary>
        /// 初始化新的 IndexAccessNode 实例。
        /// </summary>
        protected IndexAccessNode(Realm package, NativeFunction parent, JsObject prototype, int index)
            : base(package, parent, null, index)
        {
            // Links both ways: a hidden, fixed, read-only property on this function points to the
            // prototype, and a hidden member on the prototype points back to this function.
            DefineProperty(StringTable.Get(1990522489), prototype, BindingKind.Hidden | BindingKind.Fixed | BindingKind.ReadOnly);
            prototype.DefineMember(StringTable.Get(1990522505), this, BindingKind.Hidden);
        }

        /// <summary>
        /// 获取 0。
        /// </summary>
        public override int GetOrder()
        {
            // Reports an order of 0 regardless of the index given to the constructor.
            return 0;
        }

        /// <summary>
        /// 若第一个参数通过实例检查，则返回该参数。
        /// </summary>
        public override ScriptValue Call(EvalContext context, ref CallArguments transContext)
        {
            // Calling with no arguments yields null rather than an error.
            if (transContext.GetArgCount() <= 0u)
            {
                return context.ReturnNull();
            }

            // A failure while evaluating the argument goes out through context.Fail, not through
            // Rethrow.
            ScriptValue arrayOperand = transContext.Invoke(context, 0u, out ScriptValue operator0);
            if (arrayOperand != null)
            {
                return context.Fail(arrayOperand);
            }

            // Arguments that are not objects give null without reaching CheckInstance.
            JsObject prototype = operator0 as JsObject;
            if (prototype == null)
            {
                return context.ReturnNull();
            }

            // CheckInstance decides through success. A false result yields null, and a true one
            // returns the argument object unchanged.
            arrayOperand = CheckInstance(context, prototype, out bool success);
            if (arrayOperand != null)
            {
                return context.Fail(arrayOperand);
            }

            if (!success)
            {
                return context.ReturnNull();
            }

            return context.Return(prototype);
        }
    }
}
