internal abstract partial class ScriptValue :
    ExpressionBase
{
    internal partial class RenderStyle :
        ScriptValue.CloneableObject<ScriptValue.RenderStyle>,
        IPrintableNode,
        IBoundedShape,
        IFontMetrics,
        IDescriptor
    {
        /// <summary>
        /// Script-facing accessor object for RenderStyle values. It stores no style of its own: the
        /// base receives a null constructor, and each property accessor looks up the RenderStyle
        /// from the call's receiver every time it runs. One CellReferenceBindings instance can
        /// therefore serve any number of styles.
        /// </summary>
        internal sealed class CellReferenceBindings :
            ScriptValue.RenderStyle
        {
            /// <summary>
            /// Registers eleven getter/setter pairs and one callable member on this object. Both
            /// realm and function are handed to each binding. The parent argument goes to the base
            /// constructor.
            /// </summary>
            public CellReferenceBindings(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject parent) :
                base(realm, parent, (ScriptValue.NativeFunction)null)
            {
                // Each pair ties a StringTable key to a read method and a write method. The same
                // key appears again as the last argument of that pair's null-receiver error, so
                // renaming or re-keying a member means changing both places. Pairs get DontEnum |
                // DontDelete but not ReadOnly, unlike the callable member registered last.
                this.AddMemberWithFlags(StringTable.adwg(1990518848), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadReferenceValue), new ScriptValue.NativeFunction.Accessor(this.WriteReferenceValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519068), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadSecondValue), new ScriptValue.NativeFunction.Accessor(this.WriteSecondValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519072), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadThirdValue), new ScriptValue.NativeFunction.Accessor(this.WriteThirdValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519092), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadFourthValue), new ScriptValue.NativeFunction.Accessor(this.WriteFourthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990518868), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadFifthValue), new ScriptValue.NativeFunction.Accessor(this.WriteFifthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519096), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadSixthValue), new ScriptValue.NativeFunction.Accessor(this.WriteSixthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990518872), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadSeventhValue), new ScriptValue.NativeFunction.Accessor(this.WriteSeventhValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990518787), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadEighthValue), new ScriptValue.NativeFunction.Accessor(this.WriteEighthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519153), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadNinthValue), new ScriptValue.NativeFunction.Accessor(this.WriteNinthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519168), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadTenthValue), new ScriptValue.NativeFunction.Accessor(this.WriteTenthValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                this.AddMemberWithFlags(StringTable.adwg(1990519218), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.ReadEleventhValue), new ScriptValue.NativeFunction.Accessor(this.WriteEleventhValue)), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
                // This is the one member that is not an accessor pair. It is a FunctionCall with
                // declared argument count 0 that runs EvaluateDefaultName, and it is the only
                // member here that also carries ReadOnly.
                this.AddMemberWithFlags(StringTable.adwg(1990519048), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.EvaluateDefaultName), 0), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete | ScriptValue.JsObject.BindingKind.ReadOnly);
            }
            /// <summary>
            /// Every getter in this class follows this pattern. qre turns the receiver from
            /// args.GetObject() into a RenderStyle. When qre returns null, the call ends in
            /// context.upj with the flag true, the shared class key and this member's key.
            /// Otherwise the field value is wrapped by context.urs.
            /// </summary>
            private ScriptValue ReadReferenceValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518848));
                }
                return context.urs(style.opacity);
            }
            /// <summary>
            /// Every setter repeats the getter's receiver check and then passes the field by ref to
            /// an ObjectWrapper helper. The setter never assigns the field itself: any update to
            /// style.opacity is made through the ref, and the helper's return value becomes the
            /// setter's result.
            /// </summary>
            private ScriptValue WriteReferenceValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518848));
                }
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.opacity);
            }
            private ScriptValue ReadSecondValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519068));
                }
                // Same getter shape as ReadReferenceValue; only the field (angle) and the member
                // key differ.
                return context.urs(style.angle);
            }
            private ScriptValue WriteSecondValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519068));
                }
                // angle is written through ReadDouble, the same helper used for opacity,
                // lineWidth, miterLimit, spacing and scale.
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.angle);
            }
            private ScriptValue ReadThirdValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519072));
                }
                // lineWidth is read through the same path as the other double fields.
                return context.urs(style.lineWidth);
            }
            private ScriptValue WriteThirdValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519072));
                }
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.lineWidth);
            }
            private ScriptValue ReadFourthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519092));
                }
                // miterLimit is returned by context.urs without any range check on the stored
                // value.
                return context.urs(style.miterLimit);
            }
            private ScriptValue WriteFourthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519092));
                }
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.miterLimit);
            }
            private ScriptValue ReadFifthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518868));
                }
                // colorArgb is read through the same context.urs path as the double fields; its
                // matching setter uses a different helper.
                return context.urs(style.colorArgb);
            }
            private ScriptValue WriteFifthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518868));
                }
                // colorArgb is the one field written through ReadUInt instead of ReadDouble.
                // Whatever conversion the script value needs to become an unsigned integer happens
                // inside that helper.
                return ScriptValue.ObjectWrapper.ReadUInt(context, ref args, ref style.colorArgb);
            }
            private ScriptValue ReadSixthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519096));
                }
                // spacing follows the double-field getter pattern.
                return context.urs(style.spacing);
            }
            private ScriptValue WriteSixthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519096));
                }
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.spacing);
            }
            private ScriptValue ReadSeventhValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518872));
                }
                // visible is a bool field but is still returned through context.urs, like the
                // numeric fields.
                return context.urs(style.visible);
            }
            private ScriptValue WriteSeventhValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518872));
                }
                // The three bool fields (visible, reversed, dashed) are the only ones written
                // through ReadBool.
                return ScriptValue.ObjectWrapper.ReadBool(context, ref args, ref style.visible);
            }
            private ScriptValue ReadEighthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518787));
                }
                return context.urs(style.reversed);
            }
            private ScriptValue WriteEighthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990518787));
                }
                // reversed uses the same ReadBool path as visible.
                return ScriptValue.ObjectWrapper.ReadBool(context, ref args, ref style.reversed);
            }
            private ScriptValue ReadNinthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519153));
                }
                return context.urs(style.dashed);
            }
            private ScriptValue WriteNinthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519153));
                }
                // dashed uses the same ReadBool path, so all three flags convert script values in
                // one shared way.
                return ScriptValue.ObjectWrapper.ReadBool(context, ref args, ref style.dashed);
            }
            private ScriptValue ReadTenthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519168));
                }
                // capStyle is returned through context.urs like the other fields.
                return context.urs(style.capStyle);
            }
            private ScriptValue WriteTenthValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519168));
                }
                // capStyle is the only field written through ReadInt. Any rounding or range
                // handling for it lives in that helper, not here.
                return ScriptValue.ObjectWrapper.ReadInt(context, ref args, ref style.capStyle);
            }
            private ScriptValue ReadEleventhValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519218));
                }
                // scale is the last accessor pair registered in the constructor.
                return context.urs(style.scale);
            }
            private ScriptValue WriteEleventhValue(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.RenderStyle style = ScriptValue.RenderStyle.qre(args.GetObject());
                if (style == null)
                {
                    return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990518889), StringTable.adwg(1990519218));
                }
                return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.scale);
            }
            /// <summary>
            /// This method does no receiver check of its own. It hands args unchanged to
            /// CloneableObject&lt;RenderStyle&gt;.qwk together with the key that every error in
            /// this class passes as its class key.
            /// </summary>
            private ScriptValue EvaluateDefaultName(EvalContext context, ref ScriptValue.CallArguments args)
            {
                return ScriptValue.CloneableObject<ScriptValue.RenderStyle>.qwk(context, ref args, StringTable.adwg(1990518889));
            }
        }
    }
    internal abstract partial class NativeFunction :
        ScriptValue.JsObject
    {
        /// <summary>
        /// The constructors below take their own argumentCount parameter for the count member and
        /// never call this method, so the stored member and this method's result are separate
        /// values.
        /// </summary>
        public abstract int ArgumentCount();
        /// <summary>
        /// This is the core call that subclasses implement. The ParameterBinding and ArgumentSource
        /// overloads below build a CallArguments and end up here.
        /// </summary>
        public abstract ScriptValue Evaluate(EvalContext context, ref ScriptValue.CallArguments args);
        /// <summary>
        /// This is the counterpart target for the ParameterBinding form of EvaluateRef.
        /// BoundFunctionCall overrides both EvaluateRef forms.
        /// </summary>
        public abstract ScriptValue EvaluateRef(EvalContext context, ref ScriptValue.CallArguments args);
        /// <summary>
        /// Passes flag to the base and registers no members, unlike the two protected constructors.
        /// </summary>
        private NativeFunction(bool flag) :
            base(flag)
        {
        }
        /// <summary>
        /// Registers two members. The first is a ReadOnly count member. The second is set to
        /// ValueConstants.Instance with DontEnum | DontDelete and stays writable.
        /// </summary>
        protected NativeFunction(ScriptValue.Realm realm, ScriptValue.JsObject parent, ScriptValue.NativeFunction constructor, int argumentCount) :
            base(realm, parent, constructor)
        {
            // Counts 0 to 3 reuse a shared object from SharedOperands; every other count,
            // negatives included, allocates a new FixedValueObject. Example: 2 takes
            // SharedOperands[2], while 7 and -1 each get a fresh object.
            this.AddMemberWithFlags(StringTable.adwg(1990520979), argumentCount >= 0 && argumentCount < SharedOperands.Length ? SharedOperands[argumentCount] : new ScriptValue.FixedValueObject(argumentCount), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete | ScriptValue.JsObject.BindingKind.ReadOnly);
            this.AddMemberWithFlags(StringTable.adwg(1990522489), ScriptValue.ValueConstants.Instance, ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
        }
        /// <summary>
        /// The count member is built the same way as in the realm constructor. Instead of
        /// ValueConstants.Instance, this variant creates a new object linked back to this function
        /// and stores it under the same key.
        /// </summary>
        protected NativeFunction(ScriptValue.Builder builder, int argumentCount) :
            base(builder)
        {
            this.AddMemberWithFlags(StringTable.adwg(1990520979), argumentCount >= 0 && argumentCount < SharedOperands.Length ? SharedOperands[argumentCount] : new ScriptValue.FixedValueObject(argumentCount), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete | ScriptValue.JsObject.BindingKind.ReadOnly);
            ScriptValue.JsObject prototype = new ScriptValue.JsObject(builder);
            // The back-link to this function is DontEnum only, so script can overwrite or delete
            // it.
            prototype.AddMemberWithFlags(StringTable.adwg(1990522505), this, ScriptValue.JsObject.BindingKind.DontEnum);
            // The linked object is stored with DontDelete but without DontEnum or ReadOnly, unlike
            // the realm constructor's ValueConstants.Instance member.
            this.AddMemberWithFlags(StringTable.adwg(1990522489), prototype, ScriptValue.JsObject.BindingKind.DontDelete);
        }
        /// <summary>
        /// Shared by every NativeFunction. Its length of 4 is the bound both constructors check
        /// before indexing. Slot 0 reuses FixedValueObject.Zero instead of creating a new zero.
        /// </summary>
        private static readonly ScriptValue.FixedValueObject[] SharedOperands = new ScriptValue.FixedValueObject[]
        {
            ScriptValue.FixedValueObject.Zero,
            new ScriptValue.FixedValueObject(1),
            new ScriptValue.FixedValueObject(2),
            new ScriptValue.FixedValueObject(3)
        };
        /// <summary>
        /// Factory that builds an aqy from realm and parent and returns it typed as NativeFunction.
        /// </summary>
        public static ScriptValue.NativeFunction CreateRoot(ScriptValue.Realm realm, ScriptValue.JsObject parent)
        {
            return new ScriptValue.NativeFunction.aqy(realm, parent);
        }
        /// <summary>
        /// Returns one fixed StringTable string for this class and for every subclass that does not
        /// override it.
        /// </summary>
        public override string GetDescription()
        {
            return StringTable.adwg(1990520042);
        }
        /// <summary>
        /// Reads a count through context.use; a non-null result from that call is returned
        /// unchanged. The count must then be a whole number from 0 to 4294967295. context.urp is
        /// called that many times, stopping at the first result context.uqp rejects. Full success
        /// returns null.
        /// </summary>
        public static ScriptValue EvaluateRepeatedArguments(EvalContext context)
        {
            double count;
            ScriptValue result = context.use(out count);
            if (result != null)
            {
                return result;
            }
            uint total;
            // Example: 3.0 truncates to 3 and passes. 2.5 truncates to 2, fails the equality test
            // and takes the upm error. -1 fails the lower bound. NaN fails every comparison. The
            // upper bound equals uint.MaxValue, so the cast cannot overflow.
            if (count >= 0d && count <= 4.294967295E+009d && (total = (uint)System.Math.Truncate(count)) == count)
            {
                // A count of 0 runs no iterations and falls through to return null.
                for (uint i = 0u; i < total; i++)
                {
                    result = context.urp();
                    if (!context.uqp(result))
                    {
                        // Stops at the first rejected result, so later values are not read.
                        return result;
                    }
                }
            }
            else
            {
                return context.upm(false, StringTable.adwg(1990521315));
            }
            return null;
        }
        /// <summary>
        /// Uses the same count validation as EvaluateRepeatedArguments, then reads that many values
        /// with context.urq into an ArgumentSource. source is null on every error path, so callers
        /// must check the returned error before using source.
        /// </summary>
        protected ScriptValue EvaluateArrayArguments(EvalContext context, out ScriptValue.ArgumentSource source)
        {
            ScriptValue error;
            uint count;
            double length;
            error = context.use(out length);
            if (error != null)
            {
                source = null;
                return error;
            }
            // The negated comparisons make NaN fail here too, giving the same upm error as a
            // negative or fractional count.
            if (!(length >= 0d) || !(length <= 4.294967295E+009d) || (count = (uint)System.Math.Truncate(length)) != length)
            {
                source = null;
                return context.upm(false, StringTable.adwg(1990521315));
            }
            // C# arrays take int indexes, so at most int.MaxValue values go into the plain array.
            // Example: count 10 gives directCount 10. Count 2147483649 gives directCount
            // 2147483647 and leaves two values for the overflow object.
            var directCount = System.Math.Min(count, 2147483647u);
            ScriptValue[] values = new ScriptValue[(int)directCount];
            for (uint index = 0u; index < directCount; index++)
            {
                // Each value is read in index order; the first error abandons the whole read.
                error = context.urq(out values[(int)index]);
                if (error != null)
                {
                    source = null;
                    return error;
                }
            }
            // This is the usual path. When every value fits in the array, the source is built from
            // the array alone.
            if (directCount >= count)
            {
                source = new ScriptValue.ArgumentSource(values, 0u);
                return null;
            }
            // Values past the cap are stored as members of an ArrayValue created from
            // context.upw(). Each member is keyed by its index in invariant decimal digits, so
            // keys do not depend on the current culture. Example: index 2147483647 becomes key
            // "2147483647".
            ScriptValue.ArrayValue overflow = new ScriptValue.ArrayValue(context.upw());
            System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
            for (var extra = directCount; extra < count; extra++)
            {
                ScriptValue value;
                error = context.urq(out value);
                if (error != null)
                {
                    source = null;
                    return error;
                }
                overflow.ReplaceMember(extra.ToString(format), value);
            }
            // Length is set to the full count, 2147483649 in the example above. That covers both
            // the array part and the overflow members.
            overflow.Length = count;
            // This three-argument constructor hands both storage parts to the ArgumentSource.
            source = new ScriptValue.ArgumentSource(values, overflow, 0u);
            return null;
        }
        /// <summary>
        /// Builds a binding with a null first operand and context.uql() as its second, then goes
        /// through the virtual overload, which also reads the arguments.
        /// </summary>
        public ScriptValue Evaluate(EvalContext context)
        {
            ScriptValue.ParameterBinding binding = new ScriptValue.ParameterBinding(null, context.uql());
            return this.Evaluate(context, ref binding);
        }
        /// <summary>
        /// Reads arguments with EvaluateArrayArguments, wraps them with the caller's binding, and
        /// calls the abstract Evaluate. A read error returns before the function body runs.
        /// </summary>
        public virtual ScriptValue Evaluate(EvalContext context, ref ScriptValue.ParameterBinding binding)
        {
            ScriptValue.ArgumentSource source;
            ScriptValue error = this.EvaluateArrayArguments(context, out source);
            if (error != null)
            {
                return error;
            }
            ScriptValue.CallArguments args = new ScriptValue.CallArguments(ref binding, source);
            return this.Evaluate(context, ref args);
        }
        /// <summary>
        /// Same steps as the Evaluate overload above, but it ends in the abstract EvaluateRef.
        /// </summary>
        public virtual ScriptValue EvaluateRef(EvalContext context, ref ScriptValue.ParameterBinding binding)
        {
            ScriptValue.ArgumentSource source;
            ScriptValue error = this.EvaluateArrayArguments(context, out source);
            if (error != null)
            {
                return error;
            }
            ScriptValue.CallArguments args = new ScriptValue.CallArguments(ref binding, source);
            return this.EvaluateRef(context, ref args);
        }
        /// <summary>
        /// Skips argument reading because the caller already supplies the ArgumentSource. The
        /// binding is built the same way as in the single-argument overload.
        /// </summary>
        public ScriptValue Evaluate(EvalContext context, ScriptValue.ArgumentSource source)
        {
            ScriptValue.CallArguments args = new ScriptValue.CallArguments(new ScriptValue.ParameterBinding(null, context.uql()), source);
            return this.Evaluate(context, ref args);
        }
        /// <summary>
        /// A value that is not a JsObject gives contains = false and no error; the member lookup is
        /// not done.
        /// </summary>
        public ScriptValue ContainsNodeObject(EvalContext context, ScriptValue value, out bool contains)
        {
            ScriptValue.JsObject node = value as ScriptValue.JsObject;
            if (node == null)
            {
                contains = false;
                return null;
            }
            return this.ContainsNode(context, node, out contains);
        }
        /// <summary>
        /// Looks up this function's member under the same key its constructors register, and
        /// requires the result to be a JsObject; anything else ends in a uph error. It then walks
        /// the ancestors of node looking for that object.
        /// </summary>
        public ScriptValue ContainsNode(EvalContext context, ScriptValue.JsObject node, out bool contains)
        {
            ScriptValue found;
            ScriptValue.JsObject owner;
            ScriptValue error = this.FindValue(context, this, StringTable.adwg(1990522489), out found, out owner);
            if (error != null)
            {
                contains = false;
                return error;
            }
            ScriptValue.JsObject prototype = found as ScriptValue.JsObject;
            if (prototype == null)
            {
                contains = false;
                return context.uph(false, StringTable.adwg(1990520057));
            }
            // node is moved to its Parent before the first comparison, so node itself never
            // matches; only its ancestors do. Example: for obj, A, P with P the looked-up object,
            // the first pass tests A and the second finds P. The walk stops when Parent is null.
            while ((node = node.Parent) != null)
            {
                if (node == prototype)
                {
                    contains = true;
                    return null;
                }
                // Each ancestor's Functions array is also searched, so a match there counts even
                // off the Parent chain. Ancestors with a null array are skipped.
                ScriptValue.NativeFunction[] functions = node.Functions;
                if (functions != null)
                {
                    for (int k = 0; k < functions.Length; k++)
                    {
                        if (functions[k] == prototype)
                        {
                            contains = true;
                            return null;
                        }
                    }
                }
            }
            contains = false;
            return null;
        }
        /// <summary>
        /// A native function that carries a sheet context, a format, a list of operator arguments
        /// and a limit. All four are set once in the constructor and exposed through getters. Its
        /// EvaluateRef overrides reuse or create a receiver before calling Evaluate.
        /// </summary>
        internal abstract class BoundFunctionCall :
            ScriptValue.NativeFunction
        {
            protected bvw SheetContext;
            protected chf Format;
            protected System.Collections.Generic.List<OperatorBase> Arguments;
            protected uint ArgumentLimit;
            public abstract ushort GetFunctionId();
            /// <summary>
            /// Passes builder.CreateEngineHandle(), builder.scopeRecord as parent and
            /// builder.printFunction as constructor into the realm constructor of NativeFunction.
            /// </summary>
            protected BoundFunctionCall(bvw sheetContext, ScriptValue.Builder builder, int argumentCount, chf format, System.Collections.Generic.List<OperatorBase> arguments, uint argumentLimit) :
                base(builder.CreateEngineHandle(), (ScriptValue.JsObject)builder.scopeRecord, builder.printFunction, argumentCount)
            {
                this.SheetContext = sheetContext;
                this.Format = format;
                this.Arguments = arguments;
                this.ArgumentLimit = argumentLimit;
                // The realm constructor has already stored ValueConstants.Instance under this key.
                // ReplaceMember swaps in a fresh object whose back-link points to this call, so
                // each BoundFunctionCall gets its own.
                ScriptValue.JsObject prototype = new ScriptValue.JsObject(builder);
                prototype.AddMemberWithFlags(StringTable.adwg(1990522505), this, ScriptValue.JsObject.BindingKind.DontEnum);
                this.ReplaceMember(StringTable.adwg(1990522489), prototype);
            }
            public bvw GetSheetContext()
            {
                return this.SheetContext;
            }
            public chf GetFormat()
            {
                return this.Format;
            }
            public System.Collections.Generic.List<OperatorBase> GetArguments()
            {
                return this.Arguments;
            }
            public uint GetArgumentLimit()
            {
                return this.ArgumentLimit;
            }
            /// <summary>
            /// The receiver comes from binding.SecondOperand. When it is null, a new receiver is
            /// created: a plain JsObject if the lookup gave no JsObject, otherwise CreateTable with
            /// that object and this function.
            /// </summary>
            public override ScriptValue EvaluateRef(EvalContext context, ref ScriptValue.ParameterBinding binding)
            {
                ScriptValue.JsObject instance = binding.SecondOperand;
                ScriptValue found;
                ScriptValue.JsObject owner;
                // Unlike ContainsNode, which tests for a non-null error, this lookup's result is
                // judged by context.uqp.
                ScriptValue result = this.FindValue(context, this, StringTable.adwg(1990522489), out found, out owner);
                if (!context.uqp(result))
                {
                    return result;
                }
                ScriptValue.JsObject prototype = found as ScriptValue.JsObject;
                if (instance == null)
                {
                    instance = prototype == null ? new ScriptValue.JsObject(context.upw()) : ScriptValue.JsObject.CreateTable(context.upw().CreateEngineHandle(), prototype, this);
                }
                // The callback from context.uqm runs only on a receiver with no Payload, so a
                // receiver that already has one is left unchanged.
                if (context.uqm() != null && instance.Payload == null)
                {
                    context.uqm()(instance);
                }
                // A new binding pairs the looked-up object with the receiver. The caller's binding
                // is not passed on to Evaluate.
                ScriptValue.ParameterBinding bound = new ScriptValue.ParameterBinding(prototype, instance);
                result = this.Evaluate(context, ref bound);
                if (!context.uqp(result))
                {
                    return result;
                }
                // After a result that uqp accepts, a non-null context.uro(instance) takes
                // precedence; otherwise the Evaluate result is returned.
                return context.uro(instance) ?? result;
            }
            /// <summary>
            /// Same steps as the ParameterBinding form, but the receiver comes from
            /// args.GetObject(). args.Scope is carried into the new CallArguments together with the
            /// rebuilt binding.
            /// </summary>
            public override ScriptValue EvaluateRef(EvalContext context, ref ScriptValue.CallArguments args)
            {
                ScriptValue.JsObject instance = args.GetObject();
                ScriptValue found;
                ScriptValue.JsObject owner;
                ScriptValue result = this.FindValue(context, this, StringTable.adwg(1990522489), out found, out owner);
                if (!context.uqp(result))
                {
                    return result;
                }
                ScriptValue.JsObject prototype = found as ScriptValue.JsObject;
                if (instance == null)
                {
                    instance = prototype == null ? new ScriptValue.JsObject(context.upw()) : ScriptValue.JsObject.CreateTable(context.upw().CreateEngineHandle(), prototype, this);
                }
                if (context.uqm() != null && instance.Payload == null)
                {
                    context.uqm()(instance);
                }
                ScriptValue.CallArguments bound = new ScriptValue.CallArguments(new ScriptValue.ParameterBinding(prototype, instance), args.Scope);
                result = this.Evaluate(context, ref bound);
                if (!context.uqp(result))
                {
                    return result;
                }
                return context.uro(instance) ?? result;
            }
        }
        /// <summary>
        /// Shared signature for every getter, setter and function body registered in this file.
        /// CallArguments is passed by ref.
        /// </summary>
        internal delegate ScriptValue Accessor(EvalContext context, ref ScriptValue.CallArguments args);
    }
    /// <summary>
    /// A NamedValue whose third base argument is a fixed StringTable string. TextConstant differs
    /// only in which key it passes.
    /// </summary>
    internal sealed class NamedValue2 :
        ScriptValue.NamedValue
    {
        public NamedValue2(ScriptValue.Builder builder, string name) :
            base(builder, name, StringTable.adwg(1990516591))
        {
        }
    }
    /// <summary>
    /// Float-backed constant. Every conversion except ToString first widens Value to double and
    /// then reuses the EvalContext helpers, so results follow the double rules.
    /// </summary>
    internal sealed class SingleValue :
        ScriptValue.ConstantBase
    {
        public float Value;
        /// <summary>
        /// Leaves Value at 0f.
        /// </summary>
        public SingleValue()
        {
        }
        public SingleValue(float value)
        {
            this.Value = value;
        }
        /// <summary>
        /// Uses float formatting with the current culture, while ConvertToString and GetString go
        /// through EvalContext.upb on the widened double. The two texts can differ.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }
        public override ValueKind GetValueKind()
        {
            return ValueKind.Single;
        }
        /// <summary>
        /// Returns true only for nonzero values that are not NaN. Example: 0f and NaN give false,
        /// -2.5f gives true. EvaluateBoolArgument uses this result directly as its bool.
        /// </summary>
        public override bool IsEmpty()
        {
            return this.Value != 0f && !float.IsNaN(this.Value);
        }
        public override string ConvertToString(ScriptValue.Builder builder)
        {
            // Widening is exact but exposes the float's binary value: 0.1f reaches upb as
            // 0.10000000149011612.
            return EvalContext.upb((double)this.Value);
        }
        public override double ConvertToDouble(ScriptValue.Builder builder)
        {
            return (double)this.Value;
        }
        public override uint ConvertToUInt()
        {
            // The int from upd is cast to uint, which wraps in an unchecked context: -1 becomes
            // 4294967295.
            return (uint)EvalContext.upd((double)this.Value);
        }
        public override ushort __naabe11c308376f05f6a9a2a9()
        {
            // Casting to ushort keeps only the low 16 bits, so a upd result of 65537 gives 1.
            return (ushort)EvalContext.upd((double)this.Value);
        }
        public override int ConvertToInt()
        {
            return EvalContext.upd((double)this.Value);
        }
        public override bool ConvertToBoolAndInt(out int result)
        {
            // The bool and int come straight from upe; the checked variant below uses upf instead.
            return EvalContext.upe((double)this.Value, out result);
        }
        public override bool ConvertToBoolAndIntChecked(out int result)
        {
            return EvalContext.upf((double)this.Value, out result);
        }
        /// <summary>
        /// None of the Get overloads can fail; each always returns a null error.
        /// </summary>
        public override ScriptValue GetString(EvalContext context, out string result)
        {
            result = EvalContext.upb((double)this.Value);
            return null;
        }
        public override ScriptValue GetNumber(EvalContext context, out double result)
        {
            result = (double)this.Value;
            return null;
        }
        public override ScriptValue GetInt(EvalContext context, out int result)
        {
            result = EvalContext.upd((double)this.Value);
            return null;
        }
        public override ScriptValue GetFlagAndCount(EvalContext context, out bool success, out int result)
        {
            success = EvalContext.upe((double)this.Value, out result);
            return null;
        }
        public override ScriptValue GetFlagAndIndex(EvalContext context, out bool success, out int result)
        {
            success = EvalContext.upf((double)this.Value, out result);
            return null;
        }
        /// <summary>
        /// Boxes the widened double in a new NumberObject on every call.
        /// </summary>
        public override ScriptValue Resolve(ScriptValue.Builder builder, out ScriptValue.JsObject result)
        {
            result = new ScriptValue.NumberObject(builder, (double)this.Value);
            return null;
        }
    }
    /// <summary>
    /// A JsObject subtype. Its public constructor uses builder.regExpPrototype as parent and
    /// builder.eventTargetObject as constructor.
    /// </summary>
    internal class ScriptTarget :
        ScriptValue.JsObject
    {
        protected ScriptTarget(ScriptValue.Realm realm, ScriptValue.JsObject parent, ScriptValue.NativeFunction constructor) :
            base(realm, parent, constructor)
        {
        }
        public ScriptTarget(ScriptValue.Builder builder) :
            base(builder.CreateEngineHandle(), (ScriptValue.JsObject)builder.regExpPrototype, builder.eventTargetObject)
        {
        }
        /// <summary>
        /// Returns an EmptyOperand, which is the only place in this file where the single function
        /// member gets registered.
        /// </summary>
        public static ScriptValue.ScriptTarget Create(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject parent)
        {
            return new ScriptValue.ScriptTarget.EmptyOperand(realm, function, parent);
        }
        internal sealed class EmptyOperand :
            ScriptValue.ScriptTarget
        {
            public EmptyOperand(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject parent) :
                base(realm, parent, (ScriptValue.NativeFunction)null)
            {
                // Adds one ReadOnly function member with declared argument count 2 whose body
                // ignores its arguments.
                this.AddMemberWithFlags(StringTable.adwg(1990513654), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.EvaluateEmpty), 2), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete | ScriptValue.JsObject.BindingKind.ReadOnly);
            }
            private ScriptValue EvaluateEmpty(EvalContext context, ref ScriptValue.CallArguments args)
            {
                // Returns context.urx() for any call, whatever the arguments.
                return context.urx();
            }
        }
    }
    internal sealed class TextConstant :
        ScriptValue.NamedValue
    {
        public TextConstant(ScriptValue.Builder builder, string name) :
            base(builder, name, StringTable.adwg(1990516600))
        {
        }
    }
    internal static partial class ScriptValueAccess
    {
        /// <summary>
        /// Each descriptor pairs a key with a getter and a setter, and array order sets
        /// registration order. The getter and setter of one entry are chosen independently: for
        /// example, ReadSlotSeven reads cell.aigf() while its setter is SetNumberValue.
        /// </summary>
        private static readonly ScriptValue.ScriptValueAccess.MemberDescriptor[] FunctionTablePrimary = new ScriptValue.ScriptValueAccess.MemberDescriptor[]
        {
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519676), new ScriptValue.NativeFunction.Accessor(ReadSlotOne), new ScriptValue.NativeFunction.Accessor(WriteSlotOne)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519685), new ScriptValue.NativeFunction.Accessor(ReadSlotTwo), new ScriptValue.NativeFunction.Accessor(WriteSlotTwo)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519694), new ScriptValue.NativeFunction.Accessor(ReadSlotThree), new ScriptValue.NativeFunction.Accessor(WriteSlotThree)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519708), new ScriptValue.NativeFunction.Accessor(ReadSlotFour), new ScriptValue.NativeFunction.Accessor(WriteSlotFour)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519714), new ScriptValue.NativeFunction.Accessor(ReadSlotSeven), new ScriptValue.NativeFunction.Accessor(SetNumberValue)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519735), new ScriptValue.NativeFunction.Accessor(GetNumberValue), new ScriptValue.NativeFunction.Accessor(SetBoolValue)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519750), new ScriptValue.NativeFunction.Accessor(GetIndexedNumber), new ScriptValue.NativeFunction.Accessor(SetIndexedNumber)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519755), new ScriptValue.NativeFunction.Accessor(GetKeyedNumber), new ScriptValue.NativeFunction.Accessor(SetKeyedNumber)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519769), new ScriptValue.NativeFunction.Accessor(GetSize), new ScriptValue.NativeFunction.Accessor(SetSize)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519785), new ScriptValue.NativeFunction.Accessor(GetLabel), new ScriptValue.NativeFunction.Accessor(SetLabel)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519807), new ScriptValue.NativeFunction.Accessor(GetTitle), new ScriptValue.NativeFunction.Accessor(SetTitle)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519299), new ScriptValue.NativeFunction.Accessor(GetName), new ScriptValue.NativeFunction.Accessor(SetName)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519318), new ScriptValue.NativeFunction.Accessor(GetDescription), new ScriptValue.NativeFunction.Accessor(SetDescriptionIndex)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519329), new ScriptValue.NativeFunction.Accessor(GetRank), new ScriptValue.NativeFunction.Accessor(SetRank)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519344), new ScriptValue.NativeFunction.Accessor(GetCode), new ScriptValue.NativeFunction.Accessor(SetCode)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519366), new ScriptValue.NativeFunction.Accessor(GetOffsetValue), new ScriptValue.NativeFunction.Accessor(SetOffsetValue))
        };
        /// <summary>
        /// Four more descriptors, registered only by RegisterExtended and RegisterAll.
        /// </summary>
        private static readonly ScriptValue.ScriptValueAccess.MemberDescriptor[] FunctionTableSecondary = new ScriptValue.ScriptValueAccess.MemberDescriptor[]
        {
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519380), new ScriptValue.NativeFunction.Accessor(GetOptionalTag), new ScriptValue.NativeFunction.Accessor(SetTag)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519397), new ScriptValue.NativeFunction.Accessor(GetOptionalFlag), new ScriptValue.NativeFunction.Accessor(SetWeight)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519409), new ScriptValue.NativeFunction.Accessor(GetOptionalMark), new ScriptValue.NativeFunction.Accessor(SetMark)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519425), new ScriptValue.NativeFunction.Accessor(GetElementList), new ScriptValue.NativeFunction.Accessor(LoadElements))
        };
        /// <summary>
        /// Four descriptors registered only by RegisterAll.
        /// </summary>
        private static readonly ScriptValue.ScriptValueAccess.MemberDescriptor[] FunctionTableTertiary = new ScriptValue.ScriptValueAccess.MemberDescriptor[]
        {
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519447), new ScriptValue.NativeFunction.Accessor(ReadSlotFive), new ScriptValue.NativeFunction.Accessor(WriteSlotFive)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519459), new ScriptValue.NativeFunction.Accessor(ReadSlotSix), new ScriptValue.NativeFunction.Accessor(WriteSlotSix)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519486), new ScriptValue.NativeFunction.Accessor(GetIfPresent), new ScriptValue.NativeFunction.Accessor(ClearIndex)),
            new ScriptValue.ScriptValueAccess.MemberDescriptor(StringTable.adwg(1990519498), new ScriptValue.NativeFunction.Accessor(GetCaption), new ScriptValue.NativeFunction.Accessor(SetCaption))
        };
        /// <summary>
        /// Prefers the node's own Payload, then the Payload of its NativeHost. It returns null for
        /// a null node or when neither is set, and each accessor treats null as an error.
        /// </summary>
        private static CellReference GetCellFromNode(ScriptValue.JsObject node)
        {
            if (node == null)
            {
                return null;
            }
            if (node.Payload != null)
            {
                return node.Payload;
            }
            if (node.NativeHost != null)
            {
                return node.NativeHost.Payload;
            }
            return null;
        }
        /// <summary>
        /// Adds the 16 primary members.
        /// </summary>
        public static void RegisterBasic(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject target)
        {
            RegisterTable(realm, function, target, FunctionTablePrimary);
        }
        /// <summary>
        /// Adds 16 + 4 = 20 members, primary first.
        /// </summary>
        public static void RegisterExtended(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject target)
        {
            RegisterTable(realm, function, target, FunctionTablePrimary);
            RegisterTable(realm, function, target, FunctionTableSecondary);
        }
        /// <summary>
        /// Adds all 24 members, in the order primary, secondary, tertiary.
        /// </summary>
        public static void RegisterAll(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject target)
        {
            RegisterTable(realm, function, target, FunctionTablePrimary);
            RegisterTable(realm, function, target, FunctionTableSecondary);
            RegisterTable(realm, function, target, FunctionTableTertiary);
        }
        /// <summary>
        /// Each descriptor gets a new AccessorPair sharing realm and function. Every member is
        /// DontEnum | DontDelete and none is ReadOnly.
        /// </summary>
        private static void RegisterTable(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject target, ScriptValue.ScriptValueAccess.MemberDescriptor[] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                target.AddMemberWithFlags(table[i].Name, new Binding.AccessorPair(realm, function, table[i].Getter, table[i].Setter), ScriptValue.JsObject.BindingKind.DontEnum | ScriptValue.JsObject.BindingKind.DontDelete);
            }
        }
        /// <summary>
        /// When there are no arguments, value is ValueConstants.Instance with no error, so a setter
        /// called without an argument converts that object instead of failing.
        /// </summary>
        private static ScriptValue EvaluateFirstArgument(EvalContext context, ref ScriptValue.CallArguments args, out ScriptValue value)
        {
            if (args.GetArgCount() <= 0u)
            {
                value = ScriptValue.ValueConstants.Instance;
                return null;
            }
            return args.Invoke(context, 0u, out value);
        }
        /// <summary>
        /// The bool is value.IsEmpty(); for SingleValue that is true for nonzero, non-NaN values.
        /// </summary>
        private static ScriptValue EvaluateBoolArgument(EvalContext context, ref ScriptValue.CallArguments args, out bool result)
        {
            ScriptValue value;
            ScriptValue error = EvaluateFirstArgument(context, ref args, out value);
            if (error != null)
            {
                result = false;
                return error;
            }
            result = value.IsEmpty();
            return null;
        }
        /// <summary>
        /// An error from reading the argument or from GetString is returned. On the first path
        /// result is null.
        /// </summary>
        private static ScriptValue EvaluateStringArgument(EvalContext context, ref ScriptValue.CallArguments args, out string result)
        {
            ScriptValue value;
            ScriptValue error = EvaluateFirstArgument(context, ref args, out value);
            if (error != null)
            {
                result = null;
                return error;
            }
            return value.GetString(context, out result);
        }
        /// <summary>
        /// An error from either step is returned. When reading fails, result is left at 0.
        /// </summary>
        private static ScriptValue EvaluateNumberArgument(EvalContext context, ref ScriptValue.CallArguments args, out double result)
        {
            ScriptValue value;
            ScriptValue error = EvaluateFirstArgument(context, ref args, out value);
            if (error != null)
            {
                result = 0d;
                return error;
            }
            return value.GetNumber(context, out result);
        }
        /// <summary>
        /// Converts through GetFlagAndIndex, which for SingleValue uses upf.
        /// </summary>
        private static ScriptValue EvaluateBoolAndIntArgument(EvalContext context, ref ScriptValue.CallArguments args, out bool success, out int result)
        {
            ScriptValue value;
            ScriptValue error = EvaluateFirstArgument(context, ref args, out value);
            if (error != null)
            {
                success = false;
                result = 0;
                return error;
            }
            return value.GetFlagAndIndex(context, out success, out result);
        }
        /// <summary>
        /// Same getter pattern as CellReferenceBindings, but the cell comes from GetCellFromNode.
        /// The upj error gets two keys, the class key and this member's key. Otherwise urs wraps
        /// cell.aifx().
        /// </summary>
        private static ScriptValue ReadSlotOne(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519676));
            }
            return context.urs(cell.aifx());
        }
        /// <summary>
        /// The cell is checked before the argument is evaluated, so with no cell the argument is
        /// never read. Conversion errors pass through context.ury, and success returns
        /// context.urx().
        /// </summary>
        private static ScriptValue WriteSlotOne(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519676));
            }
            double value;
            ScriptValue error = EvaluateNumberArgument(context, ref args, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            cell.aify(value);
            return context.urx();
        }
        private static ScriptValue ReadSlotTwo(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519685));
            }
            return context.urs(cell.aifz());
        }
        /// <summary>
        /// Same setter pattern as WriteSlotOne, storing through cell.aiga.
        /// </summary>
        private static ScriptValue WriteSlotTwo(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519685));
            }
            double value;
            ScriptValue error = EvaluateNumberArgument(context, ref args, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            cell.aiga(value);
            return context.urx();
        }
        private static ScriptValue ReadSlotThree(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519694));
            }
            return context.urs(cell.aigb());
        }
        /// <summary>
        /// Same setter pattern, storing through cell.aigc.
        /// </summary>
        private static ScriptValue WriteSlotThree(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519694));
            }
            double value;
            ScriptValue error = EvaluateNumberArgument(context, ref args, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            cell.aigc(value);
            return context.urx();
        }
        private static ScriptValue ReadSlotFour(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519708));
            }
            return context.urs(cell.aigd());
        }
        /// <summary>
        /// Same setter pattern, storing through cell.aige.
        /// </summary>
        private static ScriptValue WriteSlotFour(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519708));
            }
            double value;
            ScriptValue error = EvaluateNumberArgument(context, ref args, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            cell.aige(value);
            return context.urx();
        }
        /// <summary>
        /// When the cell's presence check fails, returns context.urx() without calling the value
        /// getter. That is the same value every setter returns on success.
        /// </summary>
        private static ScriptValue ReadSlotFive(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519447));
            }
            if (!cell.__n338d27f33df798b3607f513a())
            {
                return context.urx();
            }
            return context.urs(cell.__n2bc20e075d122e6aa5d2d129());
        }
        /// <summary>
        /// Converts through EvaluateBoolAndIntArgument and writes only when success is true. A
        /// value that fails the conversion is ignored with no error and still returns
        /// context.urx().
        /// </summary>
        private static ScriptValue WriteSlotFive(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519447));
            }
            bool success;
            int value;
            ScriptValue error = EvaluateBoolAndIntArgument(context, ref args, out success, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            if (success)
            {
                cell.__n2191e8b2a210a5b6542c6c01(value);
            }
            return context.urx();
        }
        /// <summary>
        /// Same presence-check shape as ReadSlotFive, using a different pair of cell methods.
        /// </summary>
        private static ScriptValue ReadSlotSix(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519459));
            }
            if (!cell.__n5eacbb6f36a91fd6911ef642())
            {
                return context.urx();
            }
            return context.urs(cell.__n7d54951d4d6392d43116359e());
        }
        /// <summary>
        /// Same conditional write as WriteSlotFive; a false success leaves the cell unchanged.
        /// </summary>
        private static ScriptValue WriteSlotSix(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519459));
            }
            bool success;
            int value;
            ScriptValue error = EvaluateBoolAndIntArgument(context, ref args, out success, out value);
            if (error != null)
            {
                return context.ury(error);
            }
            if (success)
            {
                cell.__n083ea56cba3c5440ec1ea4d3(value);
            }
            return context.urx();
        }
        /// <summary>
        /// Same getter pattern as ReadSlotOne, reading cell.aigf(). Its error key matches the
        /// primary descriptor that lists it.
        /// </summary>
        private static ScriptValue ReadSlotSeven(EvalContext context, ref ScriptValue.CallArguments args)
        {
            CellReference cell = GetCellFromNode(args.GetObject());
            if (cell == null)
            {
                return context.upj(true, StringTable.adwg(1990519524), StringTable.adwg(1990519714));
            }
            return context.urs(cell.aigf());
        }
    }
}
