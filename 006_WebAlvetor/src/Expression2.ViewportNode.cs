/*
 * Exposes a document header's Brush frame to scripts as an object with two read-only scaled
 * bounds, read/write unit, mode and active properties, and calls to register and unregister
 * listener objects. Start and end are copied from the frame at construction. Under any mode other
 * than NoScale the getters read the frame directly, and only NoScale uses the stored copies that
 * SetStart and SetEnd change. Unit and mode are held as enums and are turned into text or parsed
 * from it by the accessor pairs, with parsing that retries short inputs in another case. The
 * listener list is created on first registration and shared by Register and Unregister.
 */
using System.Collections.Generic;

internal abstract partial class Expression2
{
    internal sealed partial class ViewportNode : FunctionObject
    {
        /// <summary>
        /// Start and end are copied from the header's Brush once, and the object starts active. The
        /// two scaled values are read-only accessors with no setter, while unit, mode and active
        /// are permanent read/write pairs.
        /// </summary>
        public ViewportNode(ConversionContext context, ScriptDocument document) : base(context, 0)
        {
            frame = document.GetHeader().Brush;
            start = frame.Start;
            end = frame.End;
            active = true;
            Realm realm = context.CreateContext();
            FunctionObject factory = context.nodeFactory;
            AddMember(ManifestStrings.ResolveString(-42042339), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(ScaledStart), null), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42042263), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(ScaledEnd), null), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055065), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(UnitName), new AccessorFunction(ParseUnit)), PermanentMember);
            AddMember(ManifestStrings.ResolveString(-42055053), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(ModeName), new AccessorFunction(ParseMode)), PermanentMember);
            AddMember(ManifestStrings.ResolveString(-42055101), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(IsActive), new AccessorFunction(SetActive)), PermanentMember);
            AddMember(ManifestStrings.ResolveString(-42055086), new CallDef(realm, factory, new AccessorFunction(Register), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055008), new CallDef(realm, factory, new AccessorFunction(Unregister), 1), ConstantMember);
        }

        public override int RequiredArgumentCount()
        {
            return 0;
        }

        /// <summary>
        /// Calling or constructing this object yields an error built from the same resolved string.
        /// </summary>
        public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateQuotedError(true, ManifestStrings.ResolveString(-42045433));
        }

        public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42045433));
        }

        /// <summary>
        /// ReadStart and ReadEnd go straight to the frame, whatever the mode.
        /// </summary>
        public double ReadStart()
        {
            return frame.ReadStart();
        }

        public double ReadEnd()
        {
            return frame.ReadEnd();
        }

        /// <summary>
        /// Under any mode other than NoScale the frame's live Start is returned; only NoScale uses
        /// the stored value that SetStart changes.
        /// </summary>
        public double GetStart()
        {
            if (mode != ScaleMode.NoScale)
            {
                return frame.Start;
            }
            return start;
        }

        public void SetStart(double value)
        {
            start = value;
        }

        /// <summary>
        /// Same rule as GetStart, for the end value.
        /// </summary>
        public double GetEnd()
        {
            if (mode != ScaleMode.NoScale)
            {
                return frame.End;
            }
            return end;
        }

        public void SetEnd(double value)
        {
            end = value;
        }

        public AnchorFlags GetUnit()
        {
            return unit;
        }

        public void SetUnit(AnchorFlags value)
        {
            unit = value;
        }

        public ScaleMode GetMode()
        {
            return mode;
        }

        public void SetMode(ScaleMode value)
        {
            mode = value;
        }

        /// <summary>
        /// Reports GetStart divided by 20, so 6400 becomes 320; ScaledEnd does the same with
        /// GetEnd.
        /// </summary>
        private Expression2 ScaledStart(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushNumber(GetStart() / 20d);
        }

        private Expression2 ScaledEnd(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushNumber(GetEnd() / 20d);
        }

        /// <summary>
        /// Maps the unit to its name; None and any other unmatched value give the empty string.
        /// </summary>
        private Expression2 UnitName(Evaluator2 evaluator, ref CallArgs args)
        {
            string name;
            switch (unit)
            {
                case AnchorFlags.Left:
                    name = ManifestStrings.ResolveString(-42054987);
                    break;
                case AnchorFlags.Right:
                    name = ManifestStrings.ResolveString(-42055027);
                    break;
                case AnchorFlags.Top:
                    name = ManifestStrings.ResolveString(-42055035);
                    break;
                case AnchorFlags.Bottom:
                    name = ManifestStrings.ResolveString(-42055011);
                    break;
                case AnchorFlags.TopLeft:
                    name = ManifestStrings.ResolveString(-42055019);
                    break;
                case AnchorFlags.BottomLeft:
                    name = ManifestStrings.ResolveString(-42054942);
                    break;
                case AnchorFlags.TopRight:
                    name = ManifestStrings.ResolveString(-42054917);
                    break;
                case AnchorFlags.BottomRight:
                    name = ManifestStrings.ResolveString(-42054928);
                    break;
                default:
                    name = string.Empty;
                    break;
            }
            return evaluator.PushString(name);
        }

        /// <summary>
        /// Single characters L, R, T and B map to the four edges. Two-character text is compared
        /// with the same strings UnitName emits for the corners, with the first character choosing
        /// which pair to test. Anything else, including longer text, gives None, and the matching
        /// is case-sensitive.
        /// </summary>
        private static AnchorFlags MatchUnit(string text)
        {
            if (text.Length == 1)
            {
                switch (text[0])
                {
                    case 'L':
                        return AnchorFlags.Left;
                    case 'R':
                        return AnchorFlags.Right;
                    case 'T':
                        return AnchorFlags.Top;
                    case 'B':
                        return AnchorFlags.Bottom;
                }
            }
            else if (text.Length == 2)
            {
                if (text[0] == 'T')
                {
                    if (text == ManifestStrings.ResolveString(-42055019))
                    {
                        return AnchorFlags.TopLeft;
                    }
                    if (text == ManifestStrings.ResolveString(-42054917))
                    {
                        return AnchorFlags.TopRight;
                    }
                }
                else if (text[0] == 'B')
                {
                    if (text == ManifestStrings.ResolveString(-42054942))
                    {
                        return AnchorFlags.BottomLeft;
                    }
                    if (text == ManifestStrings.ResolveString(-42054928))
                    {
                        return AnchorFlags.BottomRight;
                    }
                }
            }
            return AnchorFlags.None;
        }

        /// <summary>
        /// With no argument the unit resets to None. Otherwise the text is matched as given and, if
        /// that finds nothing and the text is at most two characters long, matched again in upper
        /// case, so "l" also selects Left. Unrecognised text sets None.
        /// </summary>
        private Expression2 ParseUnit(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                unit = AnchorFlags.None;
                return evaluator.PushNull();
            }
            string text = null;
            Expression2 value;
            // ToText runs only if reading the argument succeeded, and a failure leaves the unit
            // unchanged.
            Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToText(evaluator, out text);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            AnchorFlags parsed = MatchUnit(text);
            // The length test keeps longer text from being uppercased, since MatchUnit accepts
            // only one or two characters.
            if (parsed == AnchorFlags.None && text.Length <= 2)
            {
                parsed = MatchUnit(text.ToUpperInvariant());
            }
            unit = parsed;
            return evaluator.PushNull();
        }

        /// <summary>
        /// ShowAll and any unlisted mode share the same name.
        /// </summary>
        private Expression2 ModeName(Evaluator2 evaluator, ref CallArgs args)
        {
            string name;
            switch (mode)
            {
                case ScaleMode.ExactFit:
                    name = ManifestStrings.ResolveString(-42054967);
                    break;
                case ScaleMode.NoBorder:
                    name = ManifestStrings.ResolveString(-42054952);
                    break;
                case ScaleMode.NoScale:
                    name = ManifestStrings.ResolveString(-42054869);
                    break;
                default:
                    name = ManifestStrings.ResolveString(-42054875);
                    break;
            }
            return evaluator.PushString(name);
        }

        /// <summary>
        /// Exact names are tried first. Text longer than eight characters that matched none of them
        /// becomes ShowAll, while shorter text is lowered and compared with three alternative
        /// spellings, falling back to ShowAll. Unlike ParseUnit, a call with no argument leaves the
        /// mode unchanged.
        /// </summary>
        private Expression2 ParseMode(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                return evaluator.PushNull();
            }
            string text = null;
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToText(evaluator, out text);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            if (text == ManifestStrings.ResolveString(-42054875))
            {
                mode = ScaleMode.ShowAll;
            }
            else if (text == ManifestStrings.ResolveString(-42054967))
            {
                mode = ScaleMode.ExactFit;
            }
            else if (text == ManifestStrings.ResolveString(-42054952))
            {
                mode = ScaleMode.NoBorder;
            }
            else if (text == ManifestStrings.ResolveString(-42054869))
            {
                mode = ScaleMode.NoScale;
            }
            else if (text.Length > 8)
            {
                mode = ScaleMode.ShowAll;
            }
            else
            {
                // Lowering applies only here, so case-insensitive matching covers only inputs of
                // at most eight characters.
                string lower = text.ToLowerInvariant();
                if (lower == ManifestStrings.ResolveString(-42054857))
                {
                    mode = ScaleMode.ExactFit;
                }
                else if (lower == ManifestStrings.ResolveString(-42054906))
                {
                    mode = ScaleMode.NoBorder;
                }
                else if (lower == ManifestStrings.ResolveString(-42054895))
                {
                    mode = ScaleMode.NoScale;
                }
                else
                {
                    mode = ScaleMode.ShowAll;
                }
            }
            return evaluator.PushNull();
        }

        private Expression2 IsActive(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushBool(active);
        }

        /// <summary>
        /// With no argument, active takes Undefined's boolean value; otherwise it takes the first
        /// argument's ToBool. A read failure goes back through NullToUndefined and leaves active as
        /// it was.
        /// </summary>
        private Expression2 SetActive(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                active = Undefined.Instance.ToBool();
                return evaluator.PushNull();
            }
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            active = value.ToBool();
            return evaluator.PushNull();
        }

        /// <summary>
        /// Adds a ScriptObject argument to the listener list, creating the list on first use with
        /// capacity 1. A missing argument or one that is not a ScriptObject is ignored. The list
        /// does not check for duplicates, so registering the same object twice stores it twice.
        /// </summary>
        private Expression2 Register(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                return evaluator.PushNull();
            }
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            ScriptObject listener = value as ScriptObject;
            if (listener == null)
            {
                return evaluator.PushNull();
            }
            if (listeners == null)
            {
                listeners = new List<ScriptObject>(1);
            }
            listeners.Add(listener);
            return evaluator.PushNull();
        }

        /// <summary>
        /// Removes one occurrence of the given listener and pushes whether List.Remove found it, so
        /// a listener registered twice needs two calls. A missing argument, an ErrorValue while
        /// reading, an argument that is not a ScriptObject, or an empty list pushes false, and
        /// other read failures are returned.
        /// </summary>
        private Expression2 Unregister(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                return evaluator.PushBool(false);
            }
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value);
            if (error != null)
            {
                if (!(error is ErrorValue))
                {
                    return error;
                }
                return evaluator.PushBool(false);
            }
            ScriptObject listener = value as ScriptObject;
            if (listener == null || listeners == null || listeners.Count <= 0)
            {
                return evaluator.PushBool(false);
            }
            return evaluator.PushBool(listeners.Remove(listener));
        }
    }
}
