/*
 * Builds the script-facing parts of three runtime objects: an arguments object that can be copied
 * into a flat argument list or enumerated as string-keyed entries, a drop-shadow settings object
 * whose fields are exposed through accessor pairs, and a function scope template that takes call
 * arguments into named members or registers. ArgumentsObject reads mapped values through
 * parameterMap for indices below knownCount and reads its items array directly above that.
 * DropShadowSettings registers one getter/setter pair per DropShadow field, and every accessor
 * first checks that its call target is a DropShadow. FunctionTemplate first runs Prepare or
 * BindRowValues to fill parameters and build the ArgumentsObject, then runs a Bind overload to add
 * fixed members and optional preloaded registers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

internal abstract partial class Expression2 : RegisterOperandBase
{
    internal sealed partial class ArgumentsObject : ScriptObject
    {
        /// <summary>
        /// Copies this arguments object into a new ArgumentList. It returns the first error from a
        /// property read, number conversion or array clone, and in that case list is null. On
        /// success it returns null. The element count is the smaller of the converted property
        /// value and items.Length.
        /// </summary>
        public Expression2 Materialize(Evaluator2 evaluator, out ArgumentList list)
        {
            Expression2 error;
            uint length;
            Expression2 value;
            uint count;
            uint i, j;
            Expression2[] values;
            // The value read under this key, not items.Length, sets the upper bound for the copy.
            // The holder output is not used later.
            error = GetValue(evaluator, this, ManifestStrings.ResolveString(-42049091), out value, out ScriptObject holder);
            if (error != null)
            {
                list = null;
                return error;
            }

            error = value.ToUInt(evaluator, out count);
            if (error != null)
            {
                list = null;
                return error;
            }

            // The clone is sized by the full converted count and is handed to the ArgumentList
            // with the values. Its prototype comes from this object.
            error = ArrayObject2.CloneWithPrototype(evaluator, this, count, out ArrayObject2 array);
            if (error != null)
            {
                list = null;
                return error;
            }

            // Example: the property converts to 5 but items has 3 slots, so length is 3 and only
            // three values are copied. If the property converts to 0, values is empty and both
            // loops are skipped.
            length = Math.Min(count, (uint)items.Length);
            values = new Expression2[length];
            // count is reused here as the upper bound of the mapped range, min(length,
            // knownCount). After this point it no longer holds the property value.
            for (i = 0u, count = Math.Min(length, knownCount); i < count; i++)
            {
                // A null slot is an absent element, so it becomes Undefined without a parameterMap
                // lookup. This also keeps deleted slots from resolving through the map.
                if (items[i] == null)
                {
                    values[i] = Undefined.Instance;
                    continue;
                }

                // Indices below knownCount are read through parameterMap, so the current value of
                // the linked parameter is used rather than the stale entry in items.
                error = parameterMap.ResolveFieldReference(evaluator, i, out value, out holder);
                if (error != null)
                {
                    list = null;
                    return error;
                }

                values[i] = value;
            }

            // The second range starts at knownCount. If knownCount is larger than length, this
            // loop does not run.
            for (j = knownCount; j < length; j++)
                values[j] = items[j] ?? Undefined.Instance;

            // The trailing 0u is passed as given. The list takes ownership of the freshly built
            // values array and the cloned array.
            list = new ArgumentList(values, array, 0u);
            return null;
        }

        /// <summary>
        /// A hand-written iterator over string-keyed entries. It yields mapped indices first, then
        /// the remaining item indices, then whatever GetBaseEntries returns. A single instance
        /// serves as both the enumerable and the enumerator, and GetEnumerator hands out a fresh
        /// copy when the instance is already in use.
        /// </summary>
        internal sealed class EntryEnumerator : IEnumerable<KeyValuePair<string, ContextPair>>, IEnumerable, IEnumerator<KeyValuePair<string, ContextPair>>, IEnumerator, IDisposable
        {
            /// <summary>
            /// State values: 0 means not started, 1 means paused in the mapped range, 2 means
            /// paused in the item range, 3 means paused inside the base enumerator, -1 means
            /// running or finished, -2 means disposed or idle, and -3 means running inside the base
            /// enumerator.
            /// </summary>
            private int state;

            private KeyValuePair<string, ContextPair> currentPair;

            /// <summary>
            /// Records the creating thread. GetEnumerator reuses this instance only when called on
            /// that same thread.
            /// </summary>
            private int ownerThreadId;

            public ArgumentsObject Owner;

            private NumberFormatInfo formatInfo;

            /// <summary>
            /// The current item index. It is kept as uint so it can be compared directly with
            /// knownCount and converted to the invariant key string.
            /// </summary>
            private uint index;

            /// <summary>
            /// Set only after both index ranges are exhausted. It is disposed through Cleanup.
            /// </summary>
            private IEnumerator<KeyValuePair<string, ContextPair>> innerEnumerator;

            [DebuggerHidden]
            public EntryEnumerator(int initialState)
            {
                // Callers that want the instance to act as a reusable enumerable pass -2.
                // GetEnumerator only recycles an instance in that state.
                state = initialState;
                ownerThreadId = Environment.CurrentManagedThreadId;
            }

            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                // The inner enumerator needs disposal only while the iteration is inside the
                // base-entry phase (state 3 or -3). The empty try with a finally block makes sure
                // Cleanup runs even if the thread is being aborted.
                int current = state;
                if (current == -3 || current == 3)
                    try
                    {
                    }
                    finally
                    {
                        Cleanup();
                    }

                formatInfo = null;
                innerEnumerator = null;
                // Setting -2 makes a later MoveNext fall to the default case and return false. It
                // also lets GetEnumerator reuse the instance.
                state = -2;
            }

            bool IEnumerator.MoveNext()
            {
                // Stays false only if an exception leaves the try block. The finally block then
                // disposes the enumerator so the inner enumerator is not left open.
                bool completed = false;
                try
                {
                    ArgumentsObject owner = Owner;
                    int phase;
                    switch (state)
                    {
                        // First call: sets the invariant format so keys such as "10" do not depend
                        // on the current culture, then starts the mapped range at index 0.
                        case 0:
                            state = -1;
                            formatInfo = NumberFormatInfo.InvariantInfo;
                            index = 0u;
                            phase = 1;
                            break;
                        // Resuming after a yield in the mapped range. The index is advanced first
                        // so the element just returned is not yielded again.
                        case 1:
                            state = -1;
                            index++;
                            phase = 1;
                            break;
                        // Resuming after a yield in the item range. The index is advanced past the
                        // yielded element and the mapped scan is skipped.
                        case 2:
                            state = -1;
                            index++;
                            phase = 2;
                            break;
                        // Resuming inside the base phase. Both index loops are skipped and control
                        // goes straight to innerEnumerator.MoveNext.
                        case 3:
                            state = -3;
                            phase = 3;
                            break;
                        // States -1, -2 and -3 seen here mean finished, disposed or re-entered, so
                        // false is returned with completed set, which avoids a second Dispose.
                        default:
                            completed = true;
                            return false;
                    }

                    if (phase == 1)
                    {
                        // Example: knownCount 2, items of length 4, items[1] null. This loop
                        // yields "0", skips index 1, and hands index 2 to the item range, which
                        // yields "2" and "3" before the base entries.
                        for (; index < owner.knownCount; index++)
                        {
                            if (owner.items[index] == null)
                                continue;

                            // The key is the decimal index. The pair carries the scope returned by
                            // the map, and the value falls back to Undefined when the map entry is
                            // not an Expression2.
                            Expression2 value = owner.parameterMap.GetFieldReferences(index, out _, out ScriptObject scope) as Expression2;
                            currentPair = new KeyValuePair<string, ContextPair>(index.ToString(formatInfo), new ContextPair(scope, value ?? Undefined.Instance));
                            state = 1;
                            completed = true;
                            return true;
                        }

                        // Clamps the index so the item range starts exactly at knownCount even
                        // when the loop above ended early because of state changes.
                        index = owner.knownCount;
                        phase = 2;
                    }

                    if (phase == 2)
                    {
                        for (; index < owner.items.Length; index++)
                        {
                            if (owner.items[index] == null)
                                continue;

                            // Indices at or above knownCount are not linked to parameters, so the
                            // raw item is paired with the owner itself as its scope.
                            currentPair = new KeyValuePair<string, ContextPair>(index.ToString(formatInfo), new ContextPair(owner, owner.items[index]));
                            state = 2;
                            completed = true;
                            return true;
                        }

                        // Both index ranges are done. The base entries are enumerated next, and
                        // state -3 marks that the inner enumerator now needs disposal on an early
                        // exit.
                        innerEnumerator = owner.GetBaseEntries().GetEnumerator();
                        state = -3;
                    }

                    // Each base entry is passed through unchanged. State 3 lets the next call
                    // resume at this point.
                    if (innerEnumerator.MoveNext())
                    {
                        currentPair = innerEnumerator.Current;
                        state = 3;
                        completed = true;
                        return true;
                    }

                    // Normal end of iteration: the inner enumerator is disposed and dropped. The
                    // state then stays -1, so later MoveNext calls return false.
                    Cleanup();
                    innerEnumerator = null;
                    completed = true;
                    return false;
                }
                finally
                {
                    // Any exception on the way up releases resources through Dispose before it
                    // propagates to the caller.
                    if (!completed)
                        ((IDisposable)this).Dispose();
                }
            }

            private void Cleanup()
            {
                // State -1 is set before disposing the inner enumerator, so an exception from that
                // Dispose cannot leave this enumerator still marked as in the base phase.
                state = -1;
                innerEnumerator?.Dispose();
            }

            KeyValuePair<string, ContextPair> IEnumerator<KeyValuePair<string, ContextPair>>.Current
            {
                [DebuggerHidden]
                get
                {
                    return currentPair;
                }
            }

            [DebuggerHidden]
            void IEnumerator.Reset()
            {
                // Restarting is not supported. To enumerate again, callers must obtain a new
                // enumerator from GetEnumerator.
                throw new NotSupportedException();
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return currentPair;
                }
            }

            [DebuggerHidden]
            IEnumerator<KeyValuePair<string, ContextPair>> IEnumerable<KeyValuePair<string, ContextPair>>.GetEnumerator()
            {
                EntryEnumerator enumerator;
                // The instance hands itself out only once, on its creating thread, and only while
                // idle at -2. Any other call gets a separate enumerator sharing the same Owner, so
                // concurrent or nested loops keep independent state.
                if (state == -2 && ownerThreadId == Environment.CurrentManagedThreadId)
                {
                    state = 0;
                    enumerator = this;
                }
                else
                {
                    enumerator = new EntryEnumerator(0)
                    {
                        Owner = Owner
                    };
                }
                return enumerator;
            }

            [DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<KeyValuePair<string, ContextPair>>)this).GetEnumerator();
            }
        }
    }

    internal partial class DropShadow : SelfBoundBase<DropShadow>, IPageSource, IAngleProvider, IPageSettings, IDocumentHolder
    {
        /// <summary>
        /// Default 4.0. Read through GetScaleX and copied in from IPageSource.GetScaleX by the
        /// conversion constructor.
        /// </summary>
        private double distance;

        private double blur;

        /// <summary>
        /// Exposed through GetRotation and filled from IPageSource.GetRotation when converting.
        /// </summary>
        private double spread;

        /// <summary>
        /// Exposed through GetPageIndex and filled from IPageSource.GetPageIndex when converting.
        /// </summary>
        private int iterations;

        /// <summary>
        /// Exposed through IsLandscape. The plain constructor leaves it false.
        /// </summary>
        private bool knockout;

        /// <summary>
        /// Stored in degrees. GetAngleInRadians converts it on each call.
        /// </summary>
        private double angle;

        private double size;

        private BlendMode4 blendMode;

        /// <summary>
        /// Keeps the bit pattern passed to Color32.FromArgb. The conversion constructor keeps only
        /// the low 24 bits, but SetHighlightColor stores any uint unchanged.
        /// </summary>
        private uint highlightColor;

        /// <summary>
        /// A 0–1 fraction. GetCropWidth scales it back up to 0–255.
        /// </summary>
        private double highlightOpacity;

        private uint shadowColor;

        private double shadowOpacity;

        /// <summary>
        /// Used by subclasses such as DropShadowSettings. It sets no fields, so every number stays
        /// at zero rather than taking the defaults set below.
        /// </summary>
        protected DropShadow(Realm realm, ScriptObject prototype, FunctionObject function)
            : base(realm, prototype, function)
        {
        }

        public DropShadow(ConversionContext context)
            : base(context.CreateContext(), context.arrayOps, context.modFunction)
        {
            // Defaults for a new script-created instance. highlightColor and knockout keep their
            // zero and false values.
            distance = 4.0;
            blur = 4.0;
            spread = 1.0;
            iterations = 1;
            angle = 45.0;
            size = 4.0;
            blendMode = BlendMode4.Normal;
            highlightOpacity = 1.0;
            shadowColor = 16777215u;
            shadowOpacity = 1.0;
        }

        /// <summary>
        /// Copies every setting from an IPageSource-typed pair. The angle and colours need unit
        /// conversion, which is applied here.
        /// </summary>
        public DropShadow(ConversionContext context, ScaleLinePair pair)
            : base(context.CreateContext(), context.arrayOps, context.modFunction)
        {
            IPageSource source = pair;
            distance = source.GetScaleX();
            blur = source.GetScaleY();
            spread = source.GetRotation();
            iterations = source.GetPageIndex();
            knockout = source.IsLandscape();
            // Converts a fixed-point radian value to degrees. A raw value equal to π times
            // FixedPoint2.One().Raw gives 180, and half of that gives 90.
            angle = pair.Primary.Raw * 180.0 / (FixedPoint2.One().Raw * Math.PI);
            size = source.__n403c097cdf0d67bcec41e824();
            blendMode = source.GetContentStream();
            // The mask keeps the low 24 bits of the colour. For example, an int value of
            // 0x80FF0000 is stored as 0xFF0000.
            highlightColor = (uint)(pair.startPoint.ToInt32() & 0xFFFFFF);
            // The channel byte is scaled to a fraction: 255 gives 1.0 and 51 gives 0.2.
            // GetCropWidth reverses this with a factor of 255.
            highlightOpacity = pair.startPoint.R / 255.0;
            shadowColor = (uint)(pair.endPoint.ToInt32() & 0xFFFFFF);
            shadowOpacity = pair.endPoint.R / 255.0;
        }

        /// <summary>
        /// The factory returns the nested subclass, so objects built through the script path always
        /// carry the accessor members registered in its constructor.
        /// </summary>
        public static DropShadow Create(Realm realm, FunctionObject function, ScriptObject prototype)
        {
            return new DropShadowSettings(realm, function, prototype);
        }

        /// <summary>
        /// Reports this object's kind to code that dispatches on IDocumentHolder.
        /// </summary>
        ElementKind3 IDocumentHolder.GetDocument()
        {
            return ElementKind3.DropShadow;
        }

        /// <summary>
        /// The IPageSource method names map onto drop-shadow fields: GetScaleX returns distance,
        /// GetRotation returns spread, GetPageIndex returns iterations, IsLandscape returns
        /// knockout and GetContentStream returns blendMode. The paired setters use the drop-shadow
        /// names.
        /// </summary>
        public double GetScaleX()
        {
            return distance;
        }

        public void SetDistance(double value)
        {
            distance = value;
        }

        public double GetBlur()
        {
            return blur;
        }

        public void SetBlur(double value)
        {
            blur = value;
        }

        public double GetRotation()
        {
            return spread;
        }

        public void SetSpread(double value)
        {
            spread = value;
        }

        public int GetPageIndex()
        {
            return iterations;
        }

        public void SetIterations(int value)
        {
            iterations = value;
        }

        public bool IsLandscape()
        {
            return knockout;
        }

        public void SetKnockout(bool value)
        {
            knockout = value;
        }

        public double GetAngle()
        {
            return angle;
        }

        public void SetAngle(double value)
        {
            angle = value;
        }

        /// <summary>
        /// Converts the stored degrees on each call. For example, 45 gives π/4, about 0.785.
        /// </summary>
        double IAngleProvider.GetAngleInRadians()
        {
            return angle * Math.PI / 180.0;
        }

        public double GetSize()
        {
            return size;
        }

        public void SetSize(double value)
        {
            size = value;
        }

        public BlendMode4 GetContentStream()
        {
            return blendMode;
        }

        public void SetBlendMode(BlendMode4 value)
        {
            blendMode = value;
        }

        public uint GetHighlightColor()
        {
            return highlightColor;
        }

        public void SetHighlightColor(uint value)
        {
            highlightColor = value;
        }

        /// <summary>
        /// The uint is cast to int before FromArgb, so values above int.MaxValue become negative
        /// ints with the same bits.
        /// </summary>
        Color32 IPageSource.GetResources()
        {
            return Color32.FromArgb((int)highlightColor);
        }

        public double GetHighlightOpacity()
        {
            return highlightOpacity;
        }

        public void SetHighlightOpacity(double value)
        {
            highlightOpacity = value;
        }

        /// <summary>
        /// Reverses the /255 used by the conversion constructor. For example, 0.2 gives 51.
        /// </summary>
        double IPageSource.GetCropWidth()
        {
            return highlightOpacity * 255.0;
        }

        public uint GetShadowColor()
        {
            return shadowColor;
        }

        public void SetShadowColor(uint value)
        {
            shadowColor = value;
        }

        Color32 IPageSource.GetAnnotations()
        {
            return Color32.FromArgb((int)shadowColor);
        }

        public double GetShadowOpacity()
        {
            return shadowOpacity;
        }

        public void SetShadowOpacity(double value)
        {
            shadowOpacity = value;
        }

        /// <summary>
        /// Same scaling as GetCropWidth, applied to the shadow opacity.
        /// </summary>
        double IPageSource.GetCropHeight()
        {
            return shadowOpacity * 255.0;
        }

        /// <summary>
        /// Copies all twelve settings fields. Any new field must be added here, or copies will
        /// silently keep their old values.
        /// </summary>
        protected override void CopyFrom(DropShadow other)
        {
            distance = other.distance;
            blur = other.blur;
            spread = other.spread;
            iterations = other.iterations;
            knockout = other.knockout;
            angle = other.angle;
            size = other.size;
            blendMode = other.blendMode;
            highlightColor = other.highlightColor;
            highlightOpacity = other.highlightOpacity;
            shadowColor = other.shadowColor;
            shadowOpacity = other.shadowOpacity;
        }

        /// <summary>
        /// The prototype-side object. It carries no meaningful settings of its own and exposes
        /// accessor pairs that act on whatever DropShadow the script call targets.
        /// </summary>
        internal sealed class DropShadowSettings : DropShadow
        {
            public DropShadowSettings(Realm realm, FunctionObject function, ScriptObject prototype) : base(realm, prototype, null)
            {
                // Each property gets a read accessor and a write accessor. They are flagged
                // DontEnum and DontDelete, so the properties are hidden from enumeration and
                // cannot be removed from the prototype.
                AddMember(ManifestStrings.ResolveString(-42043342), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadAngle), new FunctionObject.AccessorFunction(ReferenceAngle)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043378), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadDistance), new FunctionObject.AccessorFunction(ReferenceDistance)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043366), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadBlur), new FunctionObject.AccessorFunction(ReferenceBlur)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043370), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadSize), new FunctionObject.AccessorFunction(ReferenceSize)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043295), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadShadowOpacity), new FunctionObject.AccessorFunction(ReferenceShadowOpacity)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043318), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadShadowColor), new FunctionObject.AccessorFunction(ReferenceShadowColor)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043297), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadKnockout), new FunctionObject.AccessorFunction(ReferenceKnockout)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043218), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadIterations), new FunctionObject.AccessorFunction(ReferenceIterations)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043208), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadHighlightOpacity), new FunctionObject.AccessorFunction(ReferenceHighlightOpacity)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043250), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadHighlightColor), new FunctionObject.AccessorFunction(ReferenceHighlightColor)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043236), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadSpread), new FunctionObject.AccessorFunction(ReferenceSpread)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043153), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(ReadBlendMode), new FunctionObject.AccessorFunction(ReferenceBlendMode)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                // Unlike the accessor pairs, this member is a callable with declared arity 0. It
                // is also flagged ReadOnlyFlag, so scripts cannot replace it.
                AddMember(ManifestStrings.ResolveString(-42043354), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(ReadUnknown), 0), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            }

            /// <summary>
            /// All read accessors follow this pattern: they resolve the call target to a DropShadow
            /// and push the field value. When the target is not a DropShadow, they return an error
            /// value built from three resolved strings instead of throwing.
            /// </summary>
            private Expression2 ReadAngle(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043342));

                return evaluator.PushNumber(target.angle);
            }

            /// <summary>
            /// Write accessors pass the field by reference, so ObjectWrapper can convert the script
            /// argument and store it straight into the target instance.
            /// </summary>
            private Expression2 ReferenceAngle(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043342));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.angle);
            }

            private Expression2 ReadDistance(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043378));

                return evaluator.PushNumber(target.distance);
            }

            private Expression2 ReferenceDistance(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043378));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.distance);
            }

            private Expression2 ReadBlur(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043366));

                return evaluator.PushNumber(target.blur);
            }

            private Expression2 ReferenceBlur(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043366));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.blur);
            }

            private Expression2 ReadSize(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043370));

                return evaluator.PushNumber(target.size);
            }

            private Expression2 ReferenceSize(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043370));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.size);
            }

            private Expression2 ReadShadowOpacity(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043295));

                return evaluator.PushNumber(target.shadowOpacity);
            }

            private Expression2 ReferenceShadowOpacity(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043295));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.shadowOpacity);
            }

            private Expression2 ReadShadowColor(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043318));

                // Colours are pushed as unsigned values, so the top bit does not produce a
                // negative script number.
                return evaluator.PushUnsigned(target.shadowColor);
            }

            private Expression2 ReferenceShadowColor(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043318));

                return ObjectWrapper.ReadUInt(evaluator, ref args, ref target.shadowColor);
            }

            private Expression2 ReadKnockout(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043297));

                // Knockout is exposed to scripts as a boolean.
                return evaluator.PushBool(target.knockout);
            }

            private Expression2 ReferenceKnockout(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043297));

                return ObjectWrapper.ReadBoolean(evaluator, ref args, ref target.knockout);
            }

            private Expression2 ReadIterations(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043218));

                return evaluator.PushInt(target.iterations);
            }

            private Expression2 ReferenceIterations(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043218));

                return ObjectWrapper.ReadInt(evaluator, ref args, ref target.iterations);
            }

            private Expression2 ReadHighlightOpacity(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043208));

                return evaluator.PushNumber(target.highlightOpacity);
            }

            private Expression2 ReferenceHighlightOpacity(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043208));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.highlightOpacity);
            }

            private Expression2 ReadHighlightColor(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043250));

                return evaluator.PushUnsigned(target.highlightColor);
            }

            private Expression2 ReferenceHighlightColor(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043250));

                return ObjectWrapper.ReadUInt(evaluator, ref args, ref target.highlightColor);
            }

            private Expression2 ReadSpread(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043236));

                return evaluator.PushNumber(target.spread);
            }

            private Expression2 ReferenceSpread(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043236));

                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.spread);
            }

            private Expression2 ReadBlendMode(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043153));

                // The enum is presented to scripts as its string form rather than its numeric
                // value.
                return ObjectWrapper.EnumToString(evaluator, ref args, target.blendMode);
            }

            private Expression2 ReferenceBlendMode(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow target = AsDropShadow(args.GetTarget());
                if (target == null)
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043142), ManifestStrings.ResolveString(-42043153));

                // The reverse of EnumToString: the incoming script value is turned back into a
                // BlendMode4 in place.
                return ObjectWrapper.ReadEnum(evaluator, ref args, ref target.blendMode);
            }

            /// <summary>
            /// Does no target check. It delegates to a shared helper with the same type label the
            /// error paths use.
            /// </summary>
            private Expression2 ReadUnknown(Evaluator2 evaluator, ref CallArgs args)
            {
                return SelfBoundBase<DropShadow>.DescribeObject(evaluator, ref args, ManifestStrings.ResolveString(-42043142));
            }
        }
    }

    internal sealed partial class FunctionTemplate : ScriptObject
    {
        /// <summary>
        /// The object used for the member gated by IsSuppressThis and as the first argument of each
        /// ForwardingScope.
        /// </summary>
        public readonly ScriptObject Scope;

        /// <summary>
        /// Parameter names in declaration order. Position i pairs with registerMap[i] and with the
        /// i-th popped argument.
        /// </summary>
        private string[] columnNames;

        public FunctionTemplate(Realm realm, ScriptObject scope, string[] names)
            : base(realm)
        {
            Scope = scope;
            columnNames = names;
        }

        /// <summary>
        /// Adds three fixed members unconditionally and touches no registers, so it is used on the
        /// paths that pass null registers.
        /// </summary>
        private Expression2 Bind(ScriptObject self, ArgumentsObject arguments)
        {
            SetMember(ManifestStrings.ResolveString(-42046485), Scope, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            SetMember(ManifestStrings.ResolveString(-42049331), arguments, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
            SetMember(ManifestStrings.ResolveString(-42046490), new FunctionObject.ForwardingScope(Scope, self), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            return null;
        }

        /// <summary>
        /// Same three members as the simple Bind, each skippable by a suppress flag. Preload flags
        /// then fill registers starting at 1 in a fixed order: this, arguments, super, root,
        /// parent, global.
        /// </summary>
        private Expression2 Bind(Evaluator2 evaluator, ScriptObject self, ArgumentsObject arguments, ScopeFlags flags, Expression2[] registers)
        {
            if (!flags.IsSuppressThis())
                SetMember(ManifestStrings.ResolveString(-42046485), Scope, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);

            if (!flags.IsSuppressArguments())
                SetMember(ManifestStrings.ResolveString(-42049331), arguments, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);

            if (!flags.IsSuppressSuper())
                SetMember(ManifestStrings.ResolveString(-42046490), new FunctionObject.ForwardingScope(Scope, self), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);

            // Register 0 is never preloaded. With a single register nothing is written. Example:
            // three registers with PreloadThis, PreloadArguments and PreloadSuper set give reg1 =
            // Scope and reg2 = arguments, and the method returns before super is stored.
            int register = 1;
            if (register >= registers.Length)
                return null;

            if (flags.IsPreloadThis())
            {
                registers[register] = Scope;
                if (++register >= registers.Length)
                    return null;
            }

            if (flags.IsPreloadArguments())
            {
                registers[register] = arguments;
                if (++register >= registers.Length)
                    return null;
            }

            if (flags.IsPreloadSuper())
            {
                registers[register] = new FunctionObject.ForwardingScope(Scope, self);
                if (++register >= registers.Length)
                    return null;
            }

            if (flags.IsPreloadRoot())
            {
                // If the root object or its context is null, the register gets Undefined rather
                // than null.
                registers[register] = (Expression2)evaluator.GetRootObject()?.GetContext() ?? Undefined.Instance;
                if (++register >= registers.Length)
                    return null;
            }

            if (flags.IsPreloadParent())
            {
                // Same null fallback, applied to the global object's parent.
                registers[register] = (Expression2)evaluator.GetGlobalObject().GetParent()?.GetContext() ?? Undefined.Instance;
                if (++register >= registers.Length)
                    return null;
            }

            if (flags.IsPreloadGlobal())
            {
                // Last slot in the order, so no bounds advance is needed after it.
                registers[register] = evaluator.GetEnvironment();
            }

            return null;
        }

        /// <summary>
        /// Stack-based call without registers: arguments are popped by Prepare, then the simple
        /// Bind adds the fixed members.
        /// </summary>
        public Expression2 Invoke3(Evaluator2 evaluator, FunctionObject callee, FunctionObject caller, ScriptObject self, out ArgumentsObject arguments)
        {
            Expression2 error = Prepare(evaluator, callee, caller, out arguments, null, null);
            if (error != null)
                return error;

            return Bind(self, arguments);
        }

        /// <summary>
        /// Register-aware stack call. Prepare may route named parameters into registers through
        /// registerMap, and Bind applies flags and preloads.
        /// </summary>
        public Expression2 Invoke2(Evaluator2 evaluator, FunctionObject callee, FunctionObject caller, ScriptObject self, out ArgumentsObject arguments, Expression2[] registers, byte[] registerMap, ScopeFlags flags)
        {
            Expression2 error = Prepare(evaluator, callee, caller, out arguments, registers, registerMap);
            if (error != null)
                return error;

            return Bind(evaluator, self, arguments, flags, registers);
        }

        /// <summary>
        /// Pops an argument count and then that many values from the evaluator stack, in order.
        /// Named parameters go into members or registers, and the ArgumentsObject is built. Any pop
        /// error returns early with arguments null.
        /// </summary>
        private Expression2 Prepare(Evaluator2 evaluator, FunctionObject callee, FunctionObject caller, out ArgumentsObject arguments, Expression2[] registers, byte[] registerMap)
        {
            double n = 0.0;
            uint count;
            Expression2 error = evaluator.PopDouble(out n);
            if (error != null)
            {
                arguments = null;
                return error;
            }

            // Rejects a count that is NaN, negative, above 4294967295 or not whole, so 2.5 or -1
            // yields an error value and nothing else is popped.
            if (!(n >= 0.0) || !(n <= 4.294967295E+09) || (count = (uint)Math.Truncate(n)) != n)
            {
                arguments = null;
                return evaluator.CreateBraceError(false, ManifestStrings.ResolveString(-42049331));
            }

            // Only the first min(count, names) pops fill named parameters. For example, a count of
            // 1 with three names fills one name and sets the other two to Undefined below.
            uint named = Math.Min(count, (uint)columnNames.Length);
            for (uint i = 0u; i < named; i++)
            {
                Expression2 value;
                error = evaluator.PopValue(out value);
                if (error != null)
                {
                    arguments = null;
                    return error;
                }

                // A map byte of 0 or one that is out of range means the parameter lives as a scope
                // member. Otherwise it is written into that register. A null map sends every
                // parameter to members.
                if (registerMap == null || registerMap[i] <= 0 || registerMap[i] >= registers.Length)
                {
                    SetMember(columnNames[i], value, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                    continue;
                }

                registers[registerMap[i]] = value;
            }

            // Names with no supplied value still get an entry, as Undefined, so later lookups find
            // the parameter in this scope rather than in an outer one.
            for (uint i = named; i < columnNames.Length; i++)
            {
                if (registerMap == null || registerMap[i] <= 0 || registerMap[i] >= registers.Length)
                {
                    SetMember(columnNames[i], Undefined.Instance, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                    continue;
                }

                registers[registerMap[i]] = Undefined.Instance;
            }

            // The new arguments object links back to this template, and the callee and caller are
            // recorded on it.
            ArgumentsObject result = new ArgumentsObject(evaluator.GetEnvironment(), this, callee, caller);
            // Array storage is capped at int.MaxValue entries. Any further arguments are stored
            // below as string-keyed members.
            uint stored = Math.Min(count, 2147483647u);
            Expression2[] values = new Expression2[stored];
            // Named slots hold Undefined placeholders because their real values were already
            // placed in members or registers. SetArgumentValues receives named so it can tell
            // which slots are linked.
            for (uint i = 0u; i < named; i++)
            {
                values[i] = Undefined.Instance;
            }

            // Unnamed arguments are popped in the same order and stored directly. For example, a
            // count of 3 with two names gives [Undefined, Undefined, third value].
            for (uint i = named; i < stored; i++)
            {
                error = evaluator.PopValue(out var value);
                if (error != null)
                {
                    arguments = null;
                    return error;
                }

                values[i] = value;
            }

            result.SetArgumentValues(count, named, values);
            NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
            // Runs only when count exceeds the array cap. Each extra value gets an invariant
            // decimal key equal to its index, flagged DontEnum.
            for (uint i = stored; i < count; i++)
            {
                error = evaluator.PopValue(out var extra);
                if (error != null)
                {
                    arguments = null;
                    return error;
                }

                result.SetMember(i.ToString(invariantInfo), extra, ScriptObject.PropertyFlags.DontEnum);
            }

            arguments = result;
            return null;
        }

        /// <summary>
        /// Same as Invoke3, but the values come from an ArgumentList through BindRowValues instead
        /// of being popped from the stack.
        /// </summary>
        public Expression2 Invoke5(Evaluator2 evaluator, ArgumentList list, FunctionObject callee, FunctionObject caller, ScriptObject self, out ArgumentsObject arguments)
        {
            Expression2 error = BindRowValues(evaluator, list, callee, caller, out arguments, null, null);
            if (error != null)
                return error;

            return Bind(self, arguments);
        }

        /// <summary>
        /// List-based counterpart of Invoke2: BindRowValues fills parameters and registers, then
        /// the flag-driven Bind applies the fixed members and preloads.
        /// </summary>
        public Expression2 Invoke4(Evaluator2 evaluator, ArgumentList list, FunctionObject callee, FunctionObject caller, ScriptObject self, out ArgumentsObject arguments, Expression2[] registers, byte[] registerMap, ScopeFlags flags)
        {
            Expression2 error = BindRowValues(evaluator, list, callee, caller, out arguments, registers, registerMap);
            if (error != null)
                return error;

            return Bind(evaluator, self, arguments, flags, registers);
        }
    }
}
