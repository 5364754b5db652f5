/*
 * Exposes script-callable handlers for two kinds of object and supplies two value types. The
 * nested Accessors handlers resolve the call target's RichTextElement and return a quoted error
 * when it has none. Otherwise they read or change its text, line-breakable flag, break info,
 * measured size or format, and rebuild the element after a plain-text change. Matrix2 stores a 2D
 * affine transform in six doubles, and MatrixMembers registers its property accessors and methods
 * through ScriptObject's name-keyed member dictionaries; every handler checks that
 * args.GetTarget() is a Matrix2 before touching it. Argument and conversion errors return early,
 * mostly through evaluator.NullToUndefined, while successful setters and mutators return null.
 * FloatValue is a literal holding a float, and ScriptObject keeps member values and their flags by
 * name using the realm's comparer.
 */
using System;
using System.Collections.Generic;

internal abstract partial class Expression2 : RegisterOperandBase
{
    internal partial class DisplayObject : ScriptObject
    {
        internal sealed partial class Accessors : DisplayObject
        {
            /// <summary>
            /// Looks up the rich text state of the call target, rebuilds the element with
            /// BuildElement, then returns its plain text. An element whose plain text is null
            /// yields undefined, a target with no text state yields a quoted error, and a build
            /// error is passed through NullToUndefined before any text is read.
            /// </summary>
            private Expression2 ResolveGet(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;
                Expression2 error;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057207));
                // Building comes first; when it returns an error, GetPlainText is never called and
                // the error becomes the result.
                error = element.BuildElement(evaluator);
                if(null != error)
                    return evaluator.NullToUndefined(error);
                {
                    string text;

                    text = element.GetPlainText();
                    if(null != text)
                        return evaluator.PushString(text);
                }
                return evaluator.PushUndefined();
            }
            /// <summary>
            /// Stores new plain text on the target's text element and rebuilds it with
            /// BuildSimpleElement, returning null on success. No argument and an undefined argument
            /// both store null text. Any other value is converted with ToText, and a conversion
            /// error returns before the stored text or the element changes.
            /// </summary>
            private Expression2 CallMethod(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;
                {
                    Expression2 error;

                    element = GetTextState(args.GetTarget());
                    if(null == element)
                        return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057207));
                    // With zero arguments the text is cleared and the element is still rebuilt, so
                    // this path can also return a build error.
                    if(args.GetArgumentCount() <= 0)
                    {
                        element.SetPlainText(null);
                        error = element.BuildSimpleElement(evaluator);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        return evaluator.PushNull();
                    }
                    {
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        // Undefined is tested by reference against the shared Undefined.Instance,
                        // so it is stored as null text rather than converted to its text form.
                        if(value == Undefined.Instance)
                            element.SetPlainText(null);
                        else
                        {
                            string text;

                            error = value.ToText(evaluator, out text);
                            if(null != error)
                                return evaluator.NullToUndefined(error);
                            element.SetPlainText(text);
                        }
                        // The rebuild follows the text change on every argument path; a build
                        // error replaces the null result.
                        error = element.BuildSimpleElement(evaluator);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Returns the element's source text, or undefined when none is stored. GetSourceText
            /// is read once for the null test and again for the result.
            /// </summary>
            private Expression2 GetText2(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057212));
                if(element.GetSourceText() == null)
                    return evaluator.PushUndefined();
                return evaluator.PushString(element.GetSourceText());
            }
            /// <summary>
            /// Stores the first argument's text form as the element's source text and returns null.
            /// Unlike CallMethod, an undefined argument is converted rather than mapped to null,
            /// and a missing argument stores the text Undefined.Instance gives for the current
            /// environment. Only the source text is set; BuildSimpleElement is not called here.
            /// </summary>
            private Expression2 SetText2(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057212));
                if(args.GetArgumentCount() <= 0)
                {
                    element.SetSourceText(Undefined.Instance.GetText(evaluator.GetEnvironment()));
                    return evaluator.PushNull();
                }
                {
                    string text;

                    text = null;
                    {
                        Expression2 error;

                        {
                            Expression2 value;

                            // The ?? chain runs ToText only when GetArgument returned no error.
                            // Either error leaves text null and returns before SetSourceText.
                            error = args.GetArgument(evaluator, 0, out value)
                            ??  value.ToText(evaluator, out text);
                        }
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                    }
                    element.SetSourceText(text);
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Returns the element's IsLineBreakable result as a script boolean, or a quoted error
            /// when the target has no text state.
            /// </summary>
            private Expression2 GetName(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057193));
                return evaluator.PushBool(element.IsLineBreakable());
            }
            /// <summary>
            /// Sets the element's line-breakable flag from the first argument's truthiness. With no
            /// argument the flag takes Undefined.Instance.ToBool().
            /// </summary>
            private Expression2 SetFlag(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057193));
                if(args.GetArgumentCount() <= 0)
                {
                    element.SetLineBreakable(Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                {
                    Expression2 error;

                    {
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        // Any value type is accepted, and truthiness comes from its own ToBool
                        // override; for example, a FloatValue holding NaN or 0 gives false.
                        element.SetLineBreakable(value.ToBool());
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Returns the element's break info, pushing NullValue.Empty in its place when the
            /// element has none.
            /// </summary>
            private Expression2 GetObject(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057114));
                return (null == (element.GetBreakInfo()))
                ?  evaluator.PushOrNull(NullValue.Empty)
                :  evaluator.PushOrNull(element.GetBreakInfo());
            }
            /// <summary>
            /// Replaces the element's break info. No argument, undefined or NullValue.Empty clear
            /// it, and a DelegateNode is stored. Any other value leaves the existing break info
            /// unchanged and the call still returns null.
            /// </summary>
            private Expression2 SetObject(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057114));
                if(args.GetArgumentCount() <= 0)
                {
                    element.SetBreakInfo(null);
                    return evaluator.PushNull();
                }
                {
                    Expression2 error;

                    {
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        if((value == Undefined.Instance) || (value == NullValue.Empty))
                            element.SetBreakInfo(null);
                        else
                        {
                            DelegateNode node;

                            // The as cast yields null for a value that is not a DelegateNode,
                            // which is what skips the assignment.
                            node = value as DelegateNode;
                            if(null != node)
                                element.SetBreakInfo(node);
                        }
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Measures the element's text with MeasureText, passing null, 20 and false as given,
            /// and returns the width output. A measuring error is returned through NullToUndefined
            /// instead.
            /// </summary>
            private Expression2 GetOffsetX(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057097));
                {
                    Expression2 error;
                    double width;
                    double height;

                    error = element.MeasureText(evaluator, null, 20, false, out width, out height);
                    if(null != error)
                        return evaluator.NullToUndefined(error);
                    return evaluator.PushNumber(width);
                }
            }
            /// <summary>
            /// Makes the same MeasureText call as GetOffsetX with the same fixed arguments and
            /// returns the height output instead of the width, so reading both values measures
            /// twice.
            /// </summary>
            private Expression2 GetOffsetY(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057145));
                {
                    Expression2 error;
                    double width;
                    double height;

                    error = element.MeasureText(evaluator, null, 20, false, out width, out height);
                    if(null != error)
                        return evaluator.NullToUndefined(error);
                    return evaluator.PushNumber(height);
                }
            }
            /// <summary>
            /// Copies the first argument into the element's format when it is a FontObject. With no
            /// argument or a non-font value, nothing changes and null is returned.
            /// </summary>
            private Expression2 AppendItem(Evaluator2 evaluator, ref CallArgs args)
            {
                RichTextElement element;

                element = GetTextState(args.GetTarget());
                if(null == element)
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057132));
                if(args.GetArgumentCount() <= 0)
                    return evaluator.PushNull();
                {
                    Expression2 error;

                    {
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        {
                            FontObject font;

                            font = value as FontObject;
                            // The font is passed to CopyFrom on the object GetFormat returns, not
                            // assigned to the element.
                            if(null != font)
                                element.GetFormat().CopyFrom(font);
                        }
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Accepts up to three arguments and applies only the last one it reads, at index
            /// min(count, 3) - 1, as a font. Each earlier argument is first converted to a number,
            /// so a conversion error stops the call before any format change. With count 2 the font
            /// comes from index 1; with count 5 it comes from index 2, and arguments 3 and 4 are
            /// never read.
            /// </summary>
            private Expression2 AppendItems(Evaluator2 evaluator, ref CallArgs args)
            {
                {
                    RichTextElement element;

                    element = GetTextState(args.GetTarget());
                    if(null == element)
                        return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057025));
                    {
                        uint count;

                        count = args.GetArgumentCount();
                        if(count <= 0)
                            return evaluator.PushNull();
                        {
                            Expression2 value;

                            {
                                Expression2 error;

                                error = args.GetArgument(evaluator, 0, out value);
                                if(null != error)
                                    return evaluator.NullToUndefined(error);
                            }
                            // When a second argument exists, value still holds argument 0 here: it
                            // is converted to a number, and then value is replaced by argument 1.
                            if(count > 1)
                            {
                                Expression2 error;
                                double number;

                                if((null != (error = value.ToNumber(evaluator, out number)))
                                ||  (null != (error = args.GetArgument(evaluator, 1, out value))))
                                    return evaluator.NullToUndefined(error);
                            }
                            // Same step one position later: argument 1 is converted, and argument
                            // 2 becomes the font candidate.
                            if(count > 2)
                            {
                                Expression2 error;
                                double number;

                                if((null != (error = value.ToNumber(evaluator, out number)))
                                ||  (null != (error = args.GetArgument(evaluator, 2, out value))))
                                    return evaluator.NullToUndefined(error);
                            }
                            {
                                FontObject font;

                                font = value as FontObject;
                                if(null != font)
                                    element.GetFormat().CopyFrom(font);
                            }
                        }
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Asks the parent's child set to run ApplyHit for this element's owner. This happens
            /// only when the element has a parent, the owner exists and is clipped, and the owner's
            /// render mode lies strictly between 16384 and 1064960. Every path past the target
            /// check returns null, so the result does not show whether ApplyHit ran.
            /// </summary>
            private Expression2 RenderImage(Evaluator2 evaluator, ref CallArgs args)
            {
                {
                    RichTextElement element;

                    element = GetTextState(args.GetTarget());
                    if(null == element)
                        return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067),  ManifestStrings.ResolveString(-42057085));
                    if(null == element.GetParent())
                        return evaluator.PushNull();
                    {
                        AtomBase owner;

                        owner = element.GetOwner();
                        if((null == owner) || !owner._isClipped)
                            return evaluator.PushNull();
                        {
                            int mode;

                            mode = owner._renderMode;
                            // Both bounds are exclusive: a mode of 16384 or 1064960 returns early,
                            // while 16385 and 1064959 reach ApplyHit.
                            if((mode <= 16384) || (mode >= 1064960))
                                return evaluator.PushNull();
                        }
                        // The parent is used both as the source of the child set and as an
                        // ApplyHit argument, together with the clipped owner.
                        element.GetParent().GetChildSet().ApplyHit(evaluator, element.GetParent(), owner);
                    }
                }
                return evaluator.PushNull();
            }
        }
    }

    /// <summary>
    /// Script object holding a 2D affine transform in six doubles. Points map as x' = ScaleX*x +
    /// SkewX*y + TranslateX and y' = SkewY*x + ScaleY*y + TranslateY, as TransformPointWithOffset
    /// computes. The script-visible behaviour lives in the nested MatrixMembers handlers, which can
    /// reach these private fields because they are nested here.
    /// </summary>
    internal class Matrix2 : ScriptObject
    {
        /// <summary>
        /// Fields follow the public constructor's argument order, which ToText and Clone also use:
        /// ScaleX, SkewY, SkewX, ScaleY, TranslateX, TranslateY.
        /// </summary>
        private double ScaleX;
        private double SkewY;
        private double SkewX;
        private double ScaleY;
        /// <summary>
        /// The translation is added after the linear part in TransformPointWithOffset, and
        /// TransformPoint leaves it out entirely.
        /// </summary>
        private double TranslateX;
        private double TranslateY;

        /// <summary>
        /// Leaves all six components at the double default of 0, so an object built this way, such
        /// as the MatrixMembers object, maps every point to the origin until Identity or the
        /// setters change it.
        /// </summary>
        protected  Matrix2(Realm realm, ScriptObject parent, FunctionObject owner)  
        :   base(realm, parent, owner)
        {
        }
        /// <summary>
        /// Builds a matrix with the given components. The base realm, parent and owner come from
        /// the conversion context's CreateContext(), cubeOps and countIfFunction. Clone uses this
        /// constructor to copy a matrix.
        /// </summary>
        public Matrix2(ConversionContext context, double scaleX, double skewY,
        double skewX, double scaleY,
        double translateX, double translateY):
            base(context.CreateContext(), context.cubeOps, context.countIfFunction)
        {
            this.ScaleX = scaleX;
            this.SkewY = skewY;
            this.SkewX = skewX;
            this.ScaleY = scaleY;
            this.TranslateX = translateX;
            this.TranslateY = translateY;
        }       
        /// <summary>
        /// Returns the member-bearing MatrixMembers object, whose components start at 0 through the
        /// protected constructor.
        /// </summary>
        public static Matrix2 Create(Realm realm, FunctionObject function, ScriptObject parent)
        {
            return new MatrixMembers(realm, function, parent);
        }    
        /// <summary>
        /// Replaces this matrix with N × this, where N has rows [a c e] and [b d f], so N's
        /// transform is applied after the current one. Example: a current translation of (5, 0)
        /// multiplied with a = 2, d = 2 and the rest 0 gives TranslateX = 2*5 + 0*0 + 0 = 10.
        /// </summary>
        private void Multiply(double a, double b, double c, 
        double d, double e, double f)
        {
            double x;

            // The new ScaleX goes into x first because the next line still needs the old ScaleX;
            // the same pattern repeats for the SkewX/ScaleY pair and the translation pair.
            x = a * this.ScaleX + c * this.SkewY;
            this.SkewY = b * this.ScaleX + d * this.SkewY;
            this.ScaleX = x;
            x = a * this.SkewX + c * this.ScaleY;
            this.ScaleY = b * this.SkewX + d * this.ScaleY;
            this.SkewX = x;
            // The translation uses a, b, c and d plus the offsets e and f, so N's own translation
            // is added to the transformed old translation.
            x = a * this.TranslateX + c * this.TranslateY + e;
            this.TranslateY = b * this.TranslateX + d * this.TranslateY + f;
            this.TranslateX = x;
        }
        /// <summary>
        /// Replaces the matrix with its inverse. The linear part is inverted in one of three
        /// branches, then the translation becomes the negated, inverted linear part applied to the
        /// old translation. Example: scales 2 and 4 with zero skews and translation (6, 8) invert
        /// to scales 0.5 and 0.25 with translation (-3, -2), whether the first or the last branch
        /// runs.
        /// </summary>
        private void Invert()
        {
            double divider;
            double temp;
            // When NumericHelper.IsNearZeroSubnormal reports either skew, the determinant is taken
            // as ScaleX*ScaleY with the skew product dropped, while each skew still becomes -skew
            // divided by that product.
            if (NumericHelper.IsNearZeroSubnormal(SkewY)||NumericHelper.IsNearZeroSubnormal(SkewX))
            {
                temp = ScaleX * ScaleY;

                ScaleX = 1 / ScaleX;
                ScaleY = 1 / ScaleY;
                SkewY = -SkewY / temp;
                SkewX = -SkewX / temp;

            }
            else if (NumericHelper.IsNearZeroSubnormal(ScaleX)||NumericHelper.IsNearZeroSubnormal(ScaleY))
            {
                divider = SkewY * SkewX;

                temp = -ScaleX / divider;
                ScaleX = -ScaleY / divider;
                ScaleY = temp;
                // The old SkewY and SkewX swap roles: the new SkewX is 1/old SkewY and the new
                // SkewY is 1/old SkewX, with temp holding one value before it is overwritten.
                temp = 1 / SkewY;
                SkewY = 1 / SkewX;
                SkewX = temp;

            }
            else
            {
                // General case: divider is the full determinant ScaleX*ScaleY - SkewY*SkewX.
                // ScaleX and ScaleY swap through temp and both skews are negated, all divided by
                // it.
                divider = ScaleX * ScaleY - SkewY * SkewX;

                temp = ScaleX / divider;
                ScaleX = ScaleY / divider;
                ScaleY = temp;
                SkewY = -SkewY / divider;
                SkewX = -SkewX / divider;
            }

            // The new TranslateX goes into temp before TranslateY is overwritten, because both
            // formulas need the original translation. Both use the already inverted linear terms.
            temp = -TranslateX * ScaleX - TranslateY * SkewX;

            TranslateY = -TranslateX * SkewY - TranslateY * ScaleY;
            TranslateX = temp;
        }

        /// <summary>
        /// Matrix2 that registers six accessor pairs and twelve methods by name. Each handler works
        /// on args.GetTarget(), so any Matrix2, including clones, can be its target. A target that
        /// is not a Matrix2 gets a quoted three-part error.
        /// </summary>
        internal sealed class MatrixMembers : Matrix2
        {
            /// <summary>
            /// Passes a null owner to Matrix2's protected constructor. AddMember uses
            /// Dictionary.Add, so two registrations resolving to the same name would throw
            /// ArgumentException during construction.
            /// </summary>
            public MatrixMembers(Realm realm, FunctionObject function, ScriptObject parent):
                base(realm, parent, null)
            {   
                // Each accessor pairs a getter with a setter for one component, and that
                // component's resolved name is reused as the third part of its error message.
                AddMember(ManifestStrings.ResolveString(-42041679),
                    new Evaluator.PairEvaluator(realm, function, GetScaleX, SetScaleX),
                    PropertyFlags.Accessor);   
                AddMember(ManifestStrings.ResolveString(-42041719),
                    new Evaluator.PairEvaluator(realm, function, GetSkewY, SetSkewY),
                    PropertyFlags.Accessor);
                AddMember(ManifestStrings.ResolveString(-42046365),
                    new Evaluator.PairEvaluator(realm, function, GetSkewX, SetSkewX),
                    PropertyFlags.Accessor);
                AddMember(ManifestStrings.ResolveString(-42041727),
                    new Evaluator.PairEvaluator(realm, function, GetScaleY, SetScaleY),
                    PropertyFlags.Accessor);
                AddMember(ManifestStrings.ResolveString(-42041703),
                    new Evaluator.PairEvaluator(realm, function, GetTranslateX, SetTranslateX),
                    PropertyFlags.Accessor);
                AddMember(ManifestStrings.ResolveString(-42041706),
                    new Evaluator.PairEvaluator(realm, function, GetTranslateY, SetTranslateY),
                    PropertyFlags.Accessor);
                // Methods are registered through CallDef. The trailing integer differs per method
                // (0, 1 or 2) and is passed through as given.
                AddMember(ManifestStrings.ResolveString(-42047778),
                    new FunctionObject.CallDef(realm, function, ToText, 0),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42043354),
                    new FunctionObject.CallDef(realm, function, Clone, 0),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42049221),
                    new FunctionObject.CallDef(realm, function, SetMatrix, 1),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041617),
                    new FunctionObject.CallDef(realm, function, SetRotation, 2),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041601),
                    new FunctionObject.CallDef(realm, function, SetScaledRotation, 2),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041657),
                    new FunctionObject.CallDef(realm, function, TransformPoint, 1),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041555),
                    new FunctionObject.CallDef(realm, function, Identity, 0),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041540),
                    new FunctionObject.CallDef(realm, function, InvertMatrix, 0),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041591),
                    new FunctionObject.CallDef(realm, function, RotateBy, 1),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041574),
                    new FunctionObject.CallDef(realm, function, ScaleBy, 2),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041578),
                    new FunctionObject.CallDef(realm, function, TransformPointWithOffset, 1),
                    PropertyFlags.Method);
                AddMember(ManifestStrings.ResolveString(-42041477),
                    new FunctionObject.CallDef(realm, function, TranslateBy, 2),
                    PropertyFlags.Method);
            }   
            /// <summary>
            /// Returns ScaleX, the coefficient of the input x in the output x, as a number.
            /// </summary>
            private Expression2 GetScaleX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041679));
                return evaluator.PushNumber(matrix.ScaleX);
            }
            /// <summary>
            /// Passes the field by reference to Vector2.ReadWithOffset with an offset of 0, so the
            /// helper can store the converted argument straight into this matrix; the helper's
            /// return value becomes the call result.
            /// </summary>
            private Expression2 SetScaleX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041679));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.ScaleX, 0d);
            }
            /// <summary>
            /// Returns SkewY, the coefficient of the input x in the output y.
            /// </summary>
            private Expression2 GetSkewY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041719));
                return evaluator.PushNumber(matrix.SkewY);
            }
            /// <summary>
            /// Writes SkewY through the same ReadWithOffset helper and offset as SetScaleX.
            /// </summary>
            private Expression2 SetSkewY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041719));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.SkewY, 0d);
            }
            /// <summary>
            /// Returns SkewX, the coefficient of the input y in the output x.
            /// </summary>
            private Expression2 GetSkewX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42046365));
                return evaluator.PushNumber(matrix.SkewX);
            }
            /// <summary>
            /// Writes SkewX through the same ReadWithOffset helper as the other setters.
            /// </summary>
            private Expression2 SetSkewX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42046365));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.SkewX, 0d);
            }
            /// <summary>
            /// Returns ScaleY, the coefficient of the input y in the output y.
            /// </summary>
            private Expression2 GetScaleY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041727));
                return evaluator.PushNumber(matrix.ScaleY);
            }
            /// <summary>
            /// Writes ScaleY through the same ReadWithOffset helper as the other setters.
            /// </summary>
            private Expression2 SetScaleY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041727));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.ScaleY, 0d);
            }
            /// <summary>
            /// Returns TranslateX, which only TransformPointWithOffset adds to a transformed point.
            /// </summary>
            private Expression2 GetTranslateX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041703));
                return evaluator.PushNumber(matrix.TranslateX);
            }
            /// <summary>
            /// Writes TranslateX by reference, leaving the linear part untouched.
            /// </summary>
            private Expression2 SetTranslateX(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041703));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.TranslateX, 0d);
            }
            /// <summary>
            /// Returns TranslateY, which only TransformPointWithOffset adds to a transformed point.
            /// </summary>
            private Expression2 GetTranslateY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041706));
                return evaluator.PushNumber(matrix.TranslateY);
            }
            /// <summary>
            /// Writes TranslateY by reference, leaving the linear part untouched.
            /// </summary>
            private Expression2 SetTranslateY(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041706));
                return Vector2.ReadWithOffset(evaluator, ref args, ref matrix.TranslateY, 0d);
            }
            /// <summary>
            /// Builds the text by interleaving resolved strings with FormatNumber of each component
            /// and ending with a final resolved string. The numbers appear in the order ScaleX,
            /// SkewY, SkewX, ScaleY, TranslateX, TranslateY.
            /// </summary>
            private Expression2 ToText(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42047778));
                return evaluator.PushString(ManifestStrings.ResolveString(-42041507) + Evaluator2.FormatNumber(matrix.ScaleX)
                +  ManifestStrings.ResolveString(-42041429) + Evaluator2.FormatNumber(matrix.SkewY)
                +  ManifestStrings.ResolveString(-42041434) + Evaluator2.FormatNumber(matrix.SkewX)
                +  ManifestStrings.ResolveString(-42041411) + Evaluator2.FormatNumber(matrix.ScaleY)
                +  ManifestStrings.ResolveString(-42041464) + Evaluator2.FormatNumber(matrix.TranslateX)
                +  ManifestStrings.ResolveString(-42041468) + Evaluator2.FormatNumber(matrix.TranslateY)
                +  ManifestStrings.ResolveString(-42041671));
            }
            /// <summary>
            /// Creates a separate Matrix2 holding copies of the six component values, so later
            /// changes to either matrix leave the other alone. The copy is built with the public
            /// constructor, so it is a plain Matrix2, not a MatrixMembers.
            /// </summary>
            private Expression2 Clone(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42043354));
                return evaluator.PushOrNull( new Matrix2(evaluator.GetEnvironment(), 
                matrix.ScaleX, matrix.SkewY, matrix.SkewX, 
                matrix.ScaleY, matrix.TranslateX, matrix.TranslateY));
            }
            /// <summary>
            /// Multiplies this matrix by the argument matrix, with the argument applied after the
            /// current transform (see Multiply). If the argument is missing or not a Matrix2, all
            /// six multiplier entries are the number Undefined.Instance converts to in the current
            /// environment.
            /// </summary>
            private Expression2 SetMatrix(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42049221));
                {
                    Matrix2 other;

                    other = null;
                    if(args.GetArgumentCount() > 0)
                    {
                        Expression2 error;

                        {
                            Expression2 value;

                            error = args.GetArgument(evaluator, 0, out value);
                            if(null != error)
                                return evaluator.NullToUndefined(error);
                            // The as cast leaves other null for a value that is not a Matrix2,
                            // which sends it to the undefined branch rather than raising an error.
                            other = value as Matrix2;
                        }
                    }
                    if(null == other)
                    {
                        double number;

                        number = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        matrix.Multiply(number, number, number, 
                        number, number, number);
                    }
                    else
                        matrix.Multiply(other.ScaleX, other.SkewY, other.SkewX, 
                        other.ScaleY, other.TranslateX, other.TranslateY);
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reads scale x, scale y, angle and two offsets from arguments 0 to 4. The scales are
            /// out parameters and are set on every path: with no argument both take the undefined
            /// number, and with one argument only scaleY does. Angle and offsets are ref, so the
            /// caller's defaults survive when their argument is absent or is Undefined.Instance.
            /// Reading stops at the first error or the last supplied argument.
            /// </summary>
            private Expression2 ParseArguments(Evaluator2 evaluator, ref CallArgs args, out double scaleX, out double scaleY, 
            ref double angle, ref double offsetX, ref double offsetY)   
            {
                uint count;

                count = args.GetArgumentCount();
                if(count <= 0)
                {
                    scaleX = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    scaleY = scaleX;
                    return null;
                }
                {
                    Expression2 error;
                    Expression2 value;
                    
                    // scaleX is set before the ?? chain because ToNumber, which would assign it,
                    // does not run when GetArgument fails.
                    scaleX = 0;
                    error = args.GetArgument(evaluator, 0, out value)
                    ??  value.ToNumber(evaluator, out scaleX);
                    if(null != error)
                    {   
                        // scaleY must be assigned on this error path too before returning.
                        scaleY = 0;   
                        return error;
                    }
                    // With exactly one argument, scaleY takes the undefined number rather than a
                    // copy of scaleX, and error is null here.
                    if(count <= 1)
                    {   
                        scaleY = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        return error;
                    }
                    scaleY = 0;
                    error = args.GetArgument(evaluator, 1, out value)
                    ??  value.ToNumber(evaluator, out scaleY);
                    // With two arguments the method returns here, leaving angle and the offsets at
                    // the caller's values.
                    if((null != error) || (count <= 2))
                        return error;
                    error = args.GetArgument(evaluator, 2, out value);
                    // An explicit undefined argument is skipped and the caller's value kept; for
                    // example, arguments (2, 3, undefined, 10) keep angle 0 and set offsetX to 10.
                    if((null == error) && (value != Undefined.Instance))   
                        error = value.ToNumber(evaluator, out angle);
                    if((null != error) || (count <= 3))
                        return error;
                    error = args.GetArgument(evaluator, 3, out value);
                    if((null == error) && (value != Undefined.Instance))   
                        error = value.ToNumber(evaluator, out offsetX);
                    if((null != error) || (count <= 4))
                        return error;
                    error = args.GetArgument(evaluator, 4, out value);
                    if((null == error) && (value != Undefined.Instance))   
                        error = value.ToNumber(evaluator, out offsetY);
                    return error;
                }
            }   
            /// <summary>
            /// Overwrites all six components: a rotation by angle in radians (as Math.Cos and
            /// Math.Sin take it), scaled by scaleX and scaleY, with the translation set to the
            /// offsets. The previous matrix plays no part. Example: scales 2 and 3 at angle π/2
            /// give ScaleX ≈ 0, SkewY = 3, SkewX = -2, ScaleY ≈ 0.
            /// </summary>
            private Expression2 SetRotation(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041617));
                {
                    double scaleX;
                    double scaleY;
                    double angle;
                    double offsetX;
                    double offsetY;
                    Expression2 error;

                    // These are the values kept when ParseArguments finds no angle or offset
                    // argument.
                    angle = 0d;
                    offsetX = 0d;
                    offsetY = 0d;
                    error = ParseArguments(evaluator, ref args, out scaleX, out scaleY, ref angle, ref offsetX, ref offsetY);
                    if(null != error)
                        return evaluator.NullToUndefined(error);
                    // The zero-angle branch stores exact zeros; the general formula would store
                    // scaleX * -0, which is -0, in SkewX.
                    if(angle == 0d)
                    {
                        matrix.ScaleX = scaleX;
                        matrix.SkewY = 0;
                        matrix.SkewX = 0;
                        matrix.ScaleY = scaleY;
                    }
                    else
                    {
                        double cos;
                        double sin;

                        cos = System.Math.Cos(angle);
                        sin = System.Math.Sin(angle);
                        // scaleX multiplies the x' row (ScaleX, SkewX) and scaleY the y' row
                        // (SkewY, ScaleY), so the scaling acts after the rotation.
                        matrix.ScaleX = scaleX * cos;
                        matrix.SkewY = scaleY * sin;
                        matrix.SkewX = scaleX * -sin;
                        matrix.ScaleY = scaleY * cos;
                    }
                    matrix.TranslateX = offsetX;
                    matrix.TranslateY = offsetY;
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Like SetRotation, but every linear term is multiplied by 10/16384, and each
            /// translation is half of its raw scale argument plus its offset. Example: scaleX
            /// 1638.4 at angle 0 with offsetX 0 gives ScaleX = 1638.4 * 10 / 16384 = 1 and
            /// TranslateX = 819.2.
            /// </summary>
            private Expression2 SetScaledRotation(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041601));
                {
                    double scaleX;
                    double scaleY;
                    double angle;
                    double offsetX;
                    double offsetY;
                    Expression2 error;

                    angle = 0d;
                    offsetX = 0d;
                    offsetY = 0d;
                    error = ParseArguments(evaluator, ref args, out scaleX, out scaleY, ref angle, ref offsetX, ref offsetY);
                    if(null != error)
                        return evaluator.NullToUndefined(error);
                    if(angle == 0d)
                    {
                        matrix.ScaleX = scaleX * 10d / 16384d;
                        matrix.SkewY = 0;
                        matrix.SkewX = 0;
                        matrix.ScaleY = scaleY * 10d / 16384d;
                    }
                    else
                    {
                        double cos;
                        double sin;

                        cos = System.Math.Cos(angle);
                        sin = System.Math.Sin(angle);
                        matrix.ScaleX = scaleX * cos * 10d / 16384d;
                        matrix.SkewY = scaleY * sin * 10d / 16384d;
                        matrix.SkewX = scaleX * -sin * 10d / 16384d;
                        matrix.ScaleY = scaleY * cos * 10d / 16384d;
                    }
                    // The translation uses the unscaled scale arguments, not the 10/16384-scaled
                    // components stored above.
                    matrix.TranslateX = scaleX / 2d + offsetX;
                    matrix.TranslateY = scaleY / 2d + offsetY;
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Applies only the linear part to a Vector2 argument and returns a new Vector2,
            /// ignoring the translation. Example: ScaleX 2, SkewX 1, SkewY 0 and ScaleY 3 map the
            /// point (3, 4) to (2*3 + 1*4, 0*3 + 3*4) = (10, 12).
            /// </summary>
            private Expression2 TransformPoint(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041657));
                {
                    Vector2 point;

                    point = null;
                    if(args.GetArgumentCount() > 0)
                    {
                        Expression2 error;
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        point = value as Vector2;
                    }
                    // A missing or non-Vector2 argument is treated as a point whose x and y both
                    // equal the undefined number, which is why each row sum is multiplied by that
                    // number.
                    if(null == point)
                    {
                        double number;

                        number = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(),
                        (matrix.ScaleX + matrix.SkewX) * number,
                        (matrix.SkewY + matrix.ScaleY) * number));
                    }
                    return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(),
                    matrix.ScaleX * point.X + matrix.SkewX * point.Y,
                    matrix.SkewY * point.X + matrix.ScaleY * point.Y));
                }
            }
            /// <summary>
            /// Resets to the identity transform: unit scales, zero skews and zero translation,
            /// discarding any previous values.
            /// </summary>
            private Expression2 Identity(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041555));
                    {
                        matrix.ScaleX = 1d;
                        matrix.SkewY = 0;
                        matrix.SkewX = 0;
                        matrix.ScaleY = 1d;
                        matrix.TranslateX = 0;
                        matrix.TranslateY = 0;
                    }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Inverts the target in place through Invert. It reads no arguments and returns null.
            /// </summary>
            private Expression2 InvertMatrix(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041540));
                    {
                        matrix.Invert();
                    }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Applies a rotation by angle radians after the current transform through
            /// Multiply(cos, sin, -sin, cos, 0, 0), so the translation is rotated as well. Example:
            /// a translation of (1, 0) rotated by π/2 becomes approximately (0, 1). With no
            /// argument the angle is the undefined number.
            /// </summary>
            private Expression2 RotateBy(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041591));
                    {
                        double angle;

                        if(args.GetArgumentCount() <= 0)
                        {
                            angle = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        }
                        else
                        {   
                            angle = 0d;
                            {
                                Expression2 result;

                                // result first receives the argument through out. Only when
                                // GetArgument returned null is it converted, and the assignment
                                // then replaces it with ToNumber's error or null.
                                result = args.GetArgument(evaluator, 0, out result)
                                ??  result.ToNumber(evaluator, out angle);
                                if(null != result)   
                                    return evaluator.NullToUndefined(result);
                            }   
                        }   
                        {
                            double cos;
                            double sin;

                            cos = System.Math.Cos(angle);
                            sin = System.Math.Sin(angle);
                            matrix.Multiply(cos, sin, -sin, cos, 0, 0);
                        }
                    }
                return evaluator.PushNull();
            }   
            /// <summary>
            /// Scales after the current transform, the same as Multiply(x, 0, 0, y, 0, 0): x
            /// multiplies the x' row including TranslateX, and y multiplies the y' row including
            /// TranslateY. Example: translation (5, 7) scaled by (2, 3) becomes (10, 21). With no
            /// argument both factors take the undefined number; with one, only y does.
            /// </summary>
            private Expression2 ScaleBy(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041574));
                    {
                        double x;
                        double y;
                        Expression2 error;
                        uint count;

                        count = args.GetArgumentCount();
                        if(count <= 0)
                        {
                            x = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                            y = x;
                        }
                        else
                        {
                            x = 0d;
                            {
                                {
                                    Expression2 value;

                                    error = args.GetArgument(evaluator, 0, out value)
                                    ??  value.ToNumber(evaluator, out x);
                                }
                                // Errors here are tested with evaluator.IsNullValue and returned
                                // as they are, without NullToUndefined.
                                if(!evaluator.IsNullValue(error))
                                    return error;
                            }   
                            if(count <= 1)
                                y =  Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                            else
                            {
                                y = 0d;
                                {
                                    {
                                        Expression2 value;

                                        error = args.GetArgument(evaluator, 1, out value)
                                        ??  value.ToNumber(evaluator, out y);
                                    }   
                                    if(!evaluator.IsNullValue(error))
                                        return error;
                                }   
                            }   
                        }   
                        // The x' row (ScaleX, SkewX, TranslateX) scales by x, and the y' row below
                        // scales by y.
                        matrix.ScaleX *= x;
                        matrix.SkewX *= x;
                        matrix.TranslateX *= x;
                        matrix.SkewY *= y;
                        matrix.ScaleY *= y;
                        matrix.TranslateY *= y;
                    }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Same as TransformPoint but adds TranslateX and TranslateY, giving the full affine
            /// mapping. Example: ScaleX 2, SkewX 1, SkewY 0, ScaleY 3 and translation (5, -1) map
            /// (3, 4) to (6 + 4 + 5, 0 + 12 - 1) = (15, 11).
            /// </summary>
            private Expression2 TransformPointWithOffset(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041578));
                {
                    Vector2 point;

                    point = null;
                    if(args.GetArgumentCount() > 0)
                    {
                        Expression2 error;
                        Expression2 value;

                        error = args.GetArgument(evaluator, 0, out value);
                        if(null != error)
                            return evaluator.NullToUndefined(error);
                        point = value as Vector2;
                    }
                    // For a missing or non-Vector2 argument, both coordinates use the undefined
                    // number and the translation is still added.
                    if(null == point)
                    {
                        double number;

                        number = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(),
                        (matrix.ScaleX + matrix.SkewX) * number + matrix.TranslateX,
                        (matrix.SkewY + matrix.ScaleY) * number + matrix.TranslateY));
                    }
                    return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(),
                    matrix.ScaleX * point.X + matrix.SkewX * point.Y + matrix.TranslateX,
                    matrix.SkewY * point.X + matrix.ScaleY * point.Y + matrix.TranslateY));
                }
            }
            /// <summary>
            /// Adds the offsets to the translation without touching the linear part, so the shift
            /// applies after the current transform. With no argument both offsets take the
            /// undefined number; with one, only offsetY does.
            /// </summary>
            private Expression2 TranslateBy(Evaluator2 evaluator, ref CallArgs args)   
            {
                Matrix2 matrix;

                matrix = args.GetTarget() as Matrix2;
                if(null == matrix)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759),  ManifestStrings.ResolveString(-42041525),  ManifestStrings.ResolveString(-42041477));
                    {
                        double offsetX;
                        double offsetY;

                        if(args.GetArgumentCount() <= 0)
                        {
                            offsetX = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                            offsetY = offsetX;
                        }
                        else
                        {
                            offsetX = 0d;
                            {
                                Expression2 result;

                                // Same out-then-convert pattern as RotateBy; a non-null result, as
                                // judged by IsNullValue, is returned directly.
                                result = args.GetArgument(evaluator, 0, out result)
                                ??  result.ToNumber(evaluator, out offsetX);
                                if(!evaluator.IsNullValue(result))
                                    return result;
                            }   
                            if(args.GetArgumentCount() <= 1)
                                offsetY =  Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                            else
                            {
                                offsetY = 0d;
                                {
                                    Expression2 result;

                                    result = args.GetArgument(evaluator, 1, out result)
                                    ??  result.ToNumber(evaluator, out offsetY);
                                    if(!evaluator.IsNullValue(result))
                                        return result;
                                }   
                            }   
                        }   
                        matrix.TranslateX += offsetX;
                        matrix.TranslateY += offsetY;
                    }
                return evaluator.PushNull();
            }   
        }
    }

    /// <summary>
    /// Literal wrapping a single-precision float. Every conversion widens or converts Value through
    /// Evaluator2 helpers, and every To* method here returns null, so none reports an error.
    /// </summary>
    internal sealed class FloatValue  : Literal
    {   
        /// <summary>
        /// Public and mutable; the parameterless constructor leaves it at 0.
        /// </summary>
        public float Value;

        public FloatValue()
        {
        }
        public FloatValue(float value):
            base()
        {
            Value = value;
        }   
        public override string ToString()
        {
            // Uses float.ToString, which follows the current culture, while GetText and ToText go
            // through Evaluator2.FormatNumber.
            return Value.ToString();
        }
        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.Single;
        }   
        public override bool ToBool()
        {
            // NaN compares unequal to 0, so it needs its own test to map to false. For example, 0,
            // -0 and NaN give false, while -0.5 gives true.
            return (Value != 0) && ( ! float.IsNaN(Value));
        }   
        public override string GetText(ConversionContext context)
        {
            return Evaluator2.FormatNumber(Value);
        }
        public override double GetNumber(ConversionContext context)
        {
            // Widening to double is exact but exposes the float's binary value: 0.1f becomes about
            // 0.10000000149.
            return Value;
        }
        public override uint GetUnsignedValue()
        {
            // The int from ToInt32 is cast to uint; in an unchecked context -1 becomes 4294967295.
            return (uint)Evaluator2.ToInt32(Value);
        }
        public override ushort GetShortValue()
        {
            // Only the low 16 bits survive the ushort cast in an unchecked context, so 65537
            // becomes 1.
            return (ushort)Evaluator2.ToInt32(Value);
        }
        public override int GetInteger()
        {
            return Evaluator2.ToInt32(Value);
        }
        /// <summary>
        /// TryGetInt32 and ToFlagAndInteger use TryConvertToInt32, while TryGetIndex and
        /// ToFlagAndCount use TryTruncateToInt32; the helper's boolean is passed back unchanged.
        /// </summary>
        public override bool TryGetInt32(out int result)
        {
            return Evaluator2.TryConvertToInt32(Value, out result);
        }
        public override bool TryGetIndex(out int result)
        {
            return Evaluator2.TryTruncateToInt32(Value, out result);
        }
        public override Expression2 ToText(Evaluator2 evaluator, out string text)
        {
            text = Evaluator2.FormatNumber(Value);
            return null;
        }
        public override Expression2 ToNumber(Evaluator2 evaluator, out double number)
        {
            number = Value;
            return null;
        }
        public override Expression2 ToInteger(Evaluator2 evaluator, out int number)
        {
            number = Evaluator2.ToInt32(Value);
            return null;
        }
        public override Expression2 ToFlagAndInteger(Evaluator2 evaluator, out bool flag,
        out int number)
        {
            // The helper's success flag and number come back through the out parameters, and the
            // method itself returns no error.
            flag = Evaluator2.TryConvertToInt32(Value, out number);
            return null;
        }
        public override Expression2 ToFlagAndCount(Evaluator2 evaluator, out bool flag,
        out int count)
        {
            flag = Evaluator2.TryTruncateToInt32(Value, out count);
            return null;
        }
        public override Expression2 ToReference(ConversionContext context, out ScriptObject reference)
        {
            {
                // Wraps the value in a new Number object on each call, so two calls give two
                // distinct references.
                reference = new Number(context, Value);
                return null;
            }
        }
    }

    internal partial class ScriptObject : Expression2
    {
        /// <summary>
        /// Parent and Owner are set by the protected realm constructor. Outer, Source2 and Elements
        /// are not set by any constructor here.
        /// </summary>
        public ScriptObject   Parent;
        public FunctionObject   Owner;
        public ScriptObject   Outer;
        public ElementBinding  Source2;
        /// <summary>
        /// Member values are keyed by name with the realm's comparer, and attributes holds flags
        /// for those names. With these methods its keys stay a subset of memberValues' keys,
        /// because only the two-argument AddMember adds a value without flags.
        /// </summary>
        private Dictionary<string, Evaluator> memberValues;
        private Dictionary<string, PropertyFlags> attributes;

        public FunctionObject[]    Elements;

        /// <summary>
        /// Leaves every field at its default, so both dictionaries stay null; the bool argument is
        /// not read.
        /// </summary>
        protected ScriptObject(bool sig)
        {
        }   
        /// <summary>
        /// Both dictionaries use realm.Comparer, so a name is matched the same way for its value
        /// and its flags.
        /// </summary>
        protected ScriptObject(Realm realm, ScriptObject parent, FunctionObject owner)
        {
            this.Parent = parent;
            this.Owner = owner;
            this.memberValues = new Dictionary<string, Evaluator>(realm.Comparer);
            this.attributes = new Dictionary<string, PropertyFlags>(realm.Comparer);
        }   
        public ScriptObject(Realm realm):
            this(realm, null, null)
        {
        }
        /// <summary>
        /// Derives realm, parent and owner from the conversion context's CreateContext(), rootScope
        /// and sumFunction.
        /// </summary>
        public ScriptObject(ConversionContext context):
        this(context.CreateContext(), context.rootScope, context.sumFunction)
        {
        }
        /// <summary>
        /// Returns a RealmScope. Initialize must be called on that same object later, since it
        /// casts this to RealmScope.
        /// </summary>
        public static ScriptObject CreateRoot(Realm realm)
        {
            return new RealmScope(realm);
        }
        /// <summary>
        /// The cast throws InvalidCastException when this is not a RealmScope, so only an object of
        /// that type, such as one from CreateRoot, can be initialized.
        /// </summary>
        public void Initialize(Realm realm, FunctionObject function)
        {
            ((RealmScope)this).RegisterBuiltins(realm, function);
        }
        public static ScriptObject CreateChild(Realm realm, ScriptObject parent, FunctionObject owner)
        {
            return new ScriptObject(realm, parent, owner);
        }
        /// <summary>
        /// Returns the runtime class name, for example MatrixMembers for the object from
        /// Matrix2.Create.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }   
        public virtual string GetTypeName()
        {
            return ManifestStrings.ResolveString(-42044517);
        }  
        /// <summary>
        /// Returns the comparer memberValues was built with, which callers can use to match names
        /// the same way.
        /// </summary>
        internal IEqualityComparer<string> GetComparer()   
        {
            return this.memberValues.Comparer;
        }   
        /// <summary>
        /// Adds a value without flags, so GetMemberFlags later returns 0 for it. Dictionary.Add
        /// throws ArgumentException if the name already exists.
        /// </summary>
        internal void AddMember(string name, Evaluator value)   
        {
            this.memberValues.Add(name, value);
        }   
        internal void AddMember(string name, Evaluator value,
        PropertyFlags flags)   
        {
            // The value is added first; if the name already exists, that Add throws and attributes
            // is left unchanged.
            this.memberValues.Add(name, value);
            this.attributes.Add(name, flags);
        }   
        internal void SetMember(string name, Evaluator value,
        PropertyFlags flags)   
        {
            // Indexer assignment adds or overwrites both entries, so SetMember does not throw on
            // an existing name.
            this.memberValues[name] = value;
            this.attributes[name] = flags;
        }   
        internal Evaluator GetMember(string name)   
        {
            Evaluator value;

            // An unknown name returns null instead of throwing.
            if(this.memberValues.TryGetValue(name, out value))
                return value;
            return null;
        }   
        internal PropertyFlags GetMemberFlags(string name)   
        {
            PropertyFlags flags;

            // A missing name and a member stored with zero flags both give 0, so the result alone
            // cannot tell them apart.
            if(this.attributes.TryGetValue(name, out flags))
                return flags;
            return 0;
        }
    }
}
