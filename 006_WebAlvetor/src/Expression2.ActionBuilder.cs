/*
 * Native methods that scripts call on rectangle values, on an object holding a width, a height and
 * a count, and on a sequence-control object. Each is a function taking an Evaluator2 and a
 * CallArgs by reference. Most first cast the call target and return an error built from resolved
 * strings when that cast fails. Arguments are then read with GetArgument, returning early whenever
 * a fetch or conversion yields a non-null Expression2. Missing or mistyped arguments mostly fall
 * back to the number Undefined.Instance gives for the current environment. Results go back through
 * the evaluator's Push calls, and the rectangle mutators change the target in place and push null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text.Json;

internal abstract partial class Expression2 : RegisterOperandBase
{
    internal partial class RectValue : ScriptObject
    {
        internal sealed partial class RectOperations : RectValue
        {
            /// <summary>
            /// Tests whether a point lies in the target rectangle. With no argument, or when the
            /// argument is not a Vector2, both coordinates become the Undefined number, so the same
            /// value is tested as x and as y.
            /// </summary>
            private Expression2 ContainsVector(Evaluator2 evaluator, ref CallArgs args)
            {
                // The target check comes first, so a call on a non-rectangle never reads its
                // arguments.
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042222));
                }
                // Stays null when no argument is given, and the as-cast below also leaves it null
                // for any argument that is not a Vector2; both cases take the fallback branch.
                Vector2 point = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    // GetArgument reports trouble by returning a non-null Expression2 and
                    // otherwise delivers the value through argument; the other methods here repeat
                    // this pattern.
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    point = argument as Vector2;
                }
                if (ReferenceEquals(point, null))
                {
                    // Fallback when no usable point was given: the number that Undefined.Instance
                    // converts to in the evaluator's environment is used for both coordinates.
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    return evaluator.PushBool(rect.Contains(value, value));
                }
                else
                {
                    return evaluator.PushBool(rect.Contains(point.X, point.Y));
                }
            }

            /// <summary>
            /// Asks whether another rectangle, passed on as x, y, width and height, is contained in
            /// the target; what counts as containment is decided by the four-argument Contains
            /// overload. A missing or non-rectangle argument is replaced by a rectangle whose four
            /// components all equal the Undefined number.
            /// </summary>
            private Expression2 ContainsRect(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042138));
                }
                RectValue other = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    other = argument as RectValue;
                }
                if (ReferenceEquals(other, null))
                {
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    return evaluator.PushBool(rect.Contains(value, value, value, value));
                }
                else
                {
                    return evaluator.PushBool(rect.Contains(other.x, other.y, other.width, other.height));
                }
            }

            /// <summary>
            /// Component-wise equality with another rectangle. Unlike the other rectangle methods,
            /// a missing argument pushes false instead of using a fallback. An ErrorValue produced
            /// while fetching the argument is turned into false rather than propagated.
            /// </summary>
            private Expression2 EqualsRect(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041346));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    return evaluator.PushBool(false);
                }
                Expression2 argument;
                Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                if (!ReferenceEquals(result, null))
                {
                    // Results other than an ErrorValue are returned as they are, without the
                    // NullToUndefined step that the other methods apply.
                    if (!(result is ErrorValue))
                    {
                        return result;
                    }
                    return evaluator.PushBool(false);
                }
                RectValue other = argument as RectValue;
                // Uses double ==, so a rectangle with a NaN component never compares equal, not
                // even to itself. Any argument that is not a RectValue gives false.
                return evaluator.PushBool(!ReferenceEquals(other, null) && rect.x == other.x && rect.y == other.y && rect.width == other.width && rect.height == other.height);
            }

            /// <summary>
            /// Grows the target in place by dx on each side horizontally and by dy vertically, then
            /// pushes null. With no arguments both amounts are the Undefined number; with one
            /// argument only dy falls back to it. Example: a rectangle at (10, 20) sized 30 by 40,
            /// inflated by 5 and 2, becomes (5, 18) sized 40 by 44. Negative amounts shrink it:
            /// inflating width 30 by -20 gives -10.
            /// </summary>
            private Expression2 InflateBy(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042162));
                }
                double dx;
                double dy;
                uint count = args.GetArgumentCount();
                if (count <= 0u)
                {
                    dx = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    dy = dx;
                }
                else
                {
                    // Must be assigned before the ?? chain. ToNumber and its out parameter only
                    // run when GetArgument returned null, so the compiler cannot otherwise treat
                    // dx as definitely assigned.
                    dx = 0.0;
                    Expression2 argument;
                    // The ?? runs ToNumber only when the fetch succeeded; whichever of the two
                    // calls yields a non-null Expression2 becomes result.
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToNumber(evaluator, out dx);
                    // Here the check goes through evaluator.IsNullValue, and a failing result is
                    // returned unchanged, without the ReferenceEquals test and NullToUndefined
                    // step that most other methods use.
                    if (!evaluator.IsNullValue(result))
                    {
                        return result;
                    }
                    if (count <= 1u)
                    {
                        dy = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    }
                    else
                    {
                        dy = 0.0;
                        result = args.GetArgument(evaluator, 1u, out argument) ?? argument.ToNumber(evaluator, out dy);
                        if (!evaluator.IsNullValue(result))
                        {
                            return result;
                        }
                    }
                }
                // Each edge moves out by the amount and the size grows by twice that, so the
                // centre stays put: x + w/2 equals (x - dx) + (w + 2dx)/2.
                rect.x -= dx;
                rect.y -= dy;
                rect.width += 2.0 * dx;
                rect.height += 2.0 * dy;
                return evaluator.PushNull();
            }

            /// <summary>
            /// Same growth as InflateBy, but both amounts come from one Vector2 argument, X
            /// horizontally and Y vertically. A missing or non-vector argument uses the Undefined
            /// number on both axes.
            /// </summary>
            private Expression2 InflateByVector(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042152));
                }
                Vector2 amount = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    amount = argument as Vector2;
                }
                if (ReferenceEquals(amount, null))
                {
                    // One fallback value is applied to all four edits, so the rectangle grows
                    // equally in both directions.
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    rect.x -= value;
                    rect.y -= value;
                    rect.width += 2.0 * value;
                    rect.height += 2.0 * value;
                }
                else
                {
                    rect.x -= amount.X;
                    rect.y -= amount.Y;
                    rect.width += 2.0 * amount.X;
                    rect.height += 2.0 * amount.Y;
                }
                return evaluator.PushNull();
            }

            /// <summary>
            /// Builds a new rectangle for the overlap of the target and the argument, leaving both
            /// unchanged. Each axis is handled separately by TryIntersect, which writes the axis
            /// start and length through its ref parameters. A missing or non-rectangle argument is
            /// treated as a rectangle whose components all equal the Undefined number.
            /// </summary>
            private Expression2 GetIntersection(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042065));
                }
                RectValue other = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    other = argument as RectValue;
                }
                // These start at zero, so any axis that TryIntersect is never asked about keeps a
                // zero position and size in the pushed rectangle.
                double resultX = 0.0;
                double resultY = 0.0;
                double resultWidth = 0.0;
                double resultHeight = 0.0;
                if (ReferenceEquals(other, null))
                {
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    // If x overlaps but y does not, the x results are reset, so an overlap on one
                    // axis alone does not survive. When the x test itself fails, && skips the y
                    // test. resultY and resultHeight then stay zero, while resultX and resultWidth
                    // hold whatever TryIntersect wrote.
                    if (RectValue.TryIntersect(rect.x, rect.width, value, value, ref resultX, ref resultWidth) && !RectValue.TryIntersect(rect.y, rect.height, value, value, ref resultY, ref resultHeight))
                    {
                        resultX = 0.0;
                        resultWidth = 0.0;
                    }
                }
                else if (RectValue.TryIntersect(rect.x, rect.width, other.x, other.width, ref resultX, ref resultWidth) && !RectValue.TryIntersect(rect.y, rect.height, other.y, other.height, ref resultY, ref resultHeight))
                {
                    // Same rule as the fallback branch above, applied to a real rectangle
                    // argument.
                    resultX = 0.0;
                    resultWidth = 0.0;
                }
                // The result is a fresh RectValue created in the current environment, so later
                // changes to it do not reach the target.
                return evaluator.PushOrNull(new RectValue(evaluator.GetEnvironment(), resultX, resultY, resultWidth, resultHeight));
            }

            /// <summary>
            /// Pushes true only when the intervals overlap on both axes, each checked by
            /// RectValue.Intersects from a start and a length; the y axis is checked only if x
            /// overlaps. A missing or non-rectangle argument uses the Undefined number for every
            /// component.
            /// </summary>
            private Expression2 IntersectsWith(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042062));
                }
                RectValue other = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    other = argument as RectValue;
                }
                if (ReferenceEquals(other, null))
                {
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    return evaluator.PushBool(RectValue.Intersects(rect.x, rect.width, value, value) && RectValue.Intersects(rect.y, rect.height, value, value));
                }
                else
                {
                    return evaluator.PushBool(RectValue.Intersects(rect.x, rect.width, other.x, other.width) && RectValue.Intersects(rect.y, rect.height, other.y, other.height));
                }
            }

            /// <summary>
            /// Empty means width or height is not strictly positive. Writing the test as !(v &gt;
            /// 0.0) also treats NaN sizes as empty, which a plain &lt;= 0.0 test would not.
            /// Example: 5 by 0 is empty, 5 by 0.1 is not. GetUnion applies the same test to both of
            /// its rectangles.
            /// </summary>
            private Expression2 IsEmpty(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042109));
                }
                return evaluator.PushBool(!(rect.width > 0.0) || !(rect.height > 0.0));
            }

            /// <summary>
            /// Moves the target in place by dx and dy without changing its size, then pushes null.
            /// Arguments follow InflateBy: with none, both amounts are the Undefined number; with
            /// one, dy falls back to it. Example: a rectangle at (1, 2) offset by 3 and 4 moves to
            /// (4, 6).
            /// </summary>
            public Expression2 OffsetBy(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041381));
                }
                double dx;
                double dy;
                uint count = args.GetArgumentCount();
                if (count <= 0u)
                {
                    dx = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    dy = dx;
                }
                else
                {
                    // Pre-assigned for definite assignment, since ToNumber is skipped by the ??
                    // whenever GetArgument returns a value.
                    dx = 0.0;
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToNumber(evaluator, out dx);
                    // Unlike InflateBy, failures here are detected by reference and passed through
                    // NullToUndefined.
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    if (count <= 1u)
                    {
                        dy = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    }
                    else
                    {
                        dy = 0.0;
                        result = args.GetArgument(evaluator, 1u, out argument) ?? argument.ToNumber(evaluator, out dy);
                        if (!ReferenceEquals(result, null))
                        {
                            return evaluator.NullToUndefined(result);
                        }
                    }
                }
                rect.x += dx;
                rect.y += dy;
                return evaluator.PushNull();
            }

            /// <summary>
            /// Moves the target by a Vector2's X and Y. A missing or non-vector argument moves both
            /// coordinates by the Undefined number. The size is left unchanged and null is pushed.
            /// </summary>
            private Expression2 OffsetByVector(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042083));
                }
                Vector2 amount = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    amount = argument as Vector2;
                }
                if (ReferenceEquals(amount, null))
                {
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    rect.x += value;
                    rect.y += value;
                }
                else
                {
                    rect.x += amount.X;
                    rect.y += amount.Y;
                }
                return evaluator.PushNull();
            }

            /// <summary>
            /// Zeroes position and size in place; IsEmpty reports true afterwards because the width
            /// is no longer positive.
            /// </summary>
            private Expression2 SetEmpty(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042013));
                }
                rect.x = 0.0;
                rect.y = 0.0;
                rect.width = 0.0;
                rect.height = 0.0;
                return evaluator.PushNull();
            }

            /// <summary>
            /// Computes the rectangle covering the target and the argument as a new value, leaving
            /// both unchanged. Empty inputs are handled before any union is taken. If the target is
            /// empty, the result copies the other input. If the other input is empty, the result
            /// copies the target. Only two non-empty inputs reach RectValue.Union, which joins each
            /// axis from its start and length pairs.
            /// </summary>
            private Expression2 GetUnion(Evaluator2 evaluator, ref CallArgs args)
            {
                RectValue rect = args.GetTarget() as RectValue;
                if (ReferenceEquals(rect, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041998));
                }
                RectValue other = null;
                if (0u < args.GetArgumentCount())
                {
                    Expression2 argument;
                    Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    other = argument as RectValue;
                }
                // value is shared across branches: it is filled inside the second test's condition
                // and reused by the union branch for a missing argument. Its assignment must stay
                // in that condition or move before both uses.
                double value = 0.0;
                double resultX = 0.0;
                double resultY = 0.0;
                double resultWidth = 0.0;
                double resultHeight = 0.0;
                // Target empty: the result is the other input, copied even when that one is empty
                // too. With no rectangle argument, the fallback rectangle has all four components
                // equal to the Undefined number. It is used only when that number is positive;
                // otherwise the result stays all zeros.
                if (!(rect.width > 0.0) || !(rect.height > 0.0))
                {
                    if (ReferenceEquals(other, null))
                    {
                        value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                        if (value > 0.0)
                        {
                            resultX = value;
                            resultY = value;
                            resultWidth = value;
                            resultHeight = value;
                        }
                    }
                    else
                    {
                        resultX = other.x;
                        resultY = other.y;
                        resultWidth = other.width;
                        resultHeight = other.height;
                    }
                }
                else if (!(ReferenceEquals(other, null) ? (value = Undefined.Instance.GetNumber(evaluator.GetEnvironment())) > 0.0 : other.width > 0.0 && other.height > 0.0))
                {
                    // Reached when the target is non-empty and the other input is empty. That
                    // input is either a real rectangle with a non-positive side, or a fallback
                    // whose Undefined number is not positive. The result is a copy of the target.
                    resultX = rect.x;
                    resultY = rect.y;
                    resultWidth = rect.width;
                    resultHeight = rect.height;
                }
                else if (ReferenceEquals(other, null))
                {
                    // Both inputs are non-empty and no rectangle was passed: value was set by the
                    // previous condition, and each axis of the target is joined with the
                    // fallback's start value and length value.
                    RectValue.Union(rect.x, rect.width, value, value, ref resultX, ref resultWidth);
                    RectValue.Union(rect.y, rect.height, value, value, ref resultY, ref resultHeight);
                }
                else
                {
                    // Each axis is joined independently; RectValue.Union writes the covering start
                    // and length for that axis through its ref parameters.
                    RectValue.Union(rect.x, rect.width, other.x, other.width, ref resultX, ref resultWidth);
                    RectValue.Union(rect.y, rect.height, other.y, other.height, ref resultY, ref resultHeight);
                }
                return evaluator.PushOrNull(new RectValue(evaluator.GetEnvironment(), resultX, resultY, resultWidth, resultHeight));
            }
        }
    }

    /// <summary>
    /// A ScriptObject subclass with no members of its own. The public constructor passes a realm
    /// from CreateContext plus two entries of the ConversionContext to the base constructor.
    /// </summary>
    internal class Slot : ScriptObject
    {
        protected Slot(Realm realm, ScriptObject prototype, FunctionObject constructor) :
            base(realm, prototype, constructor)
        {
        }

        public Slot(ConversionContext context) :
            base(context.CreateContext(), context.compatOps, context.randFunction)
        {
        }

        /// <summary>
        /// Factory for the concrete instance. The realm and prototype reach the base constructor
        /// with a null constructor slot; the function argument is not passed on.
        /// </summary>
        public static Slot CreateSlot(Realm realm, FunctionObject function, ScriptObject prototype)
        {
            return new ConcreteSlot(realm, function, prototype);
        }

        internal sealed class ConcreteSlot : Slot
        {
            public ConcreteSlot(Realm realm, FunctionObject function, ScriptObject prototype) :
                base(realm, prototype, null)
            {
            }
        }
    }

    /// <summary>
    /// An ErrorBase whose third base argument is the same resolved string for every instance, so
    /// only the context and the message vary.
    /// </summary>
    internal sealed class LabeledNode : ErrorBase
    {
        public LabeledNode(ConversionContext context, string message) :
            base(context, message, ManifestStrings.ResolveString(-42053880))
        {
        }
    }

    internal partial class DateObject : SelfBoundBase<DateObject>, ColorAdjustment, IDocumentHolder
    {
        /// <summary>
        /// Per-instance values that scripts read and write through the SpacingAccessors getters and
        /// setters, which access these fields directly rather than through GetWidth and SetWidth.
        /// </summary>
        private double width;
        private double height;
        private int count;

        protected DateObject(Realm realm, ScriptObject prototype, FunctionObject constructor) :
            base(realm, prototype, constructor)
        {
        }

        public DateObject(ConversionContext context) :
            base(context.CreateContext(), context.sumOps, context.sqrtFunction)
        {
            // Default state is width 4, height 4 and count 1.
            width = 4.0;
            height = 4.0;
            count = 1;
        }

        public DateObject(ConversionContext context, ColorTuning tuning) :
            base(context.CreateContext(), context.sumOps, context.sqrtFunction)
        {
            // Copies the three values out of a ColorTuning through the ColorAdjustment interface.
            // This assignment compiles only because ColorTuning is a ColorAdjustment, since C#
            // allows no user-defined conversion to an interface.
            ColorAdjustment adjustment = tuning;
            width = adjustment.GetWidth();
            height = adjustment.GetHeight();
            count = adjustment.GetCount();
        }

        /// <summary>
        /// Factory returning the SpacingAccessors subclass, whose constructor installs the
        /// script-visible members.
        /// </summary>
        public static DateObject CreateSpacing(Realm realm, FunctionObject function, ScriptObject prototype)
        {
            return new SpacingAccessors(realm, function, prototype);
        }

        /// <summary>
        /// Reports the fixed kind ElementKind3.Blur whatever the field values are.
        /// </summary>
        ElementKind3 IDocumentHolder.GetDocument()
        {
            return ElementKind3.Blur;
        }

        public double GetWidth()
        {
            return width;
        }

        public void SetWidth(double value)
        {
            width = value;
        }

        public double GetHeight()
        {
            return height;
        }

        public void SetHeight(double value)
        {
            height = value;
        }

        public int GetCount()
        {
            return count;
        }

        public void SetCount(int value)
        {
            count = value;
        }

        /// <summary>
        /// Copies all three fields, so after the call this instance holds the same width, height
        /// and count as the other.
        /// </summary>
        protected override void CopyFrom(DateObject other)
        {
            width = other.width;
            height = other.height;
            count = other.count;
        }

        internal sealed class SpacingAccessors : DateObject
        {
            /// <summary>
            /// Registers three getter/setter pairs and one zero-argument method, all non-enumerable
            /// and non-deletable; only the method is also read-only. Each accessor's resolved name
            /// is reused as the third error string in its matching getter and setter.
            /// </summary>
            public SpacingAccessors(Realm realm, FunctionObject function, ScriptObject prototype) :
                base(realm, prototype, null)
            {
                AddMember(
                    ManifestStrings.ResolveString(-42043378),
                    new Evaluator.PairEvaluator(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetWidthValue),
                        new FunctionObject.AccessorFunction(SetWidthValue)
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043366),
                    new Evaluator.PairEvaluator(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetHeightValue),
                        new FunctionObject.AccessorFunction(SetHeightValue)
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043218),
                    new Evaluator.PairEvaluator(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetCountValue),
                        new FunctionObject.AccessorFunction(SetCountValue)
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043354),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetSpacingSize),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
            }

            private Expression2 GetWidthValue(Evaluator2 evaluator, ref CallArgs args)
            {
                // Getters resolve the target through DateObject.FromTarget and push the field. A
                // target that does not resolve produces an error instead.
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043378));
                }
                return evaluator.PushNumber(target.width);
            }

            private Expression2 SetWidthValue(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043378));
                }
                // The field is passed to ObjectWrapper.ReadNumber by reference, so the conversion
                // of the assigned value and the store into width both happen there. Its return
                // value becomes the setter's result.
                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.width);
            }

            private Expression2 GetHeightValue(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043366));
                }
                return evaluator.PushNumber(target.height);
            }

            private Expression2 SetHeightValue(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043366));
                }
                return ObjectWrapper.ReadNumber(evaluator, ref args, ref target.height);
            }

            private Expression2 GetCountValue(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043218));
                }
                // count is an int, so it is pushed with PushInt and set through ReadInt rather
                // than the double-based helpers.
                return evaluator.PushInt(target.count);
            }

            private Expression2 SetCountValue(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromTarget(args.GetTarget());
                if (ReferenceEquals(target, null))
                {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043136), ManifestStrings.ResolveString(-42043218));
                }
                return ObjectWrapper.ReadInt(evaluator, ref args, ref target.count);
            }

            private Expression2 GetSpacingSize(Evaluator2 evaluator, ref CallArgs args)
            {
                // Delegates entirely to SelfBoundBase<DateObject>.Clone, passing the same resolved
                // string the accessors use as their second error argument. This method makes no
                // target check of its own.
                return SelfBoundBase<DateObject>.Clone(evaluator, ref args, ManifestStrings.ResolveString(-42043136));
            }
        }
    }

    internal partial class ActionBuilder : ScriptObject
    {
        private NumericSlotBase source;
        private ColorSpaceBase cursorState;

        protected ActionBuilder(Realm realm, ScriptObject prototype, FunctionObject constructor) :
            base(realm, prototype, constructor)
        {
        }

        /// <summary>
        /// Built from a ConversionContext in the same way as Slot and DateObject, with its own pair
        /// of context entries passed to the base constructor.
        /// </summary>
        public ActionBuilder(ConversionContext context) :
            base(context.CreateContext(), context.mathOps, context.vlookupFunction)
        {
        }

        public static ActionBuilder CreateCursor(Realm realm, FunctionObject function, ScriptObject prototype)
        {
            // Factory returning ActionReader, which carries the script-visible methods.
            return new ActionReader(realm, function, prototype);
        }

        internal sealed partial class ActionReader : ActionBuilder
        {
            public ActionReader(Realm realm, FunctionObject function, ScriptObject prototype) :
                base(realm, prototype, null)
            {
                // Shared built-in properties are defined first. Each method below is then added
                // under its resolved name with the integer given as CallDef's last argument, and
                // is made non-enumerable, non-deletable and read-only. That integer does not bound
                // what a method reads: Render reads an optional fourth argument although it is
                // registered with 3.
                BuiltinPropertyTables.DefineAllProperties(realm, function, this);
                AddMember(
                    ManifestStrings.ResolveString(-42043802),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(StepForward),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043786),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(StepBack),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043834),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(EnableFlag),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043811),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(DisableFlag),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043736),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(StepForwardBy),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043714),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(StepBackBy),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42045036),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetFirstName),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42044936),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetSecondName),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043764),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetRemainingCount),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043670),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(Render),
                        3
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043656),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(CreateMatches),
                        2
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043705),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(Evaluate),
                        2
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043604),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(Apply),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043594),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ResetFlag),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043642),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(RenderImage),
                        6
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043544),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(TransformPoint),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043524),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ApplyTransform),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043584),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(SetClipPath),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043566),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(GetBounds),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043486),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(HitTest),
                        1
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043460),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ResetStyle),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043512),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ParseStyle),
                        8
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043496),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(SetGradientStops),
                        2
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043416),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ParseLayerData),
                        5
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043408),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(ResetLayer),
                        0
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043454),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(SetOrigin),
                        2
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42043425),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(AddPoint),
                        2
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
                AddMember(
                    ManifestStrings.ResolveString(-42044376),
                    new FunctionObject.CallDef(realm,
                        function,
                        new FunctionObject.AccessorFunction(AddGradient),
                        4
                    ),
                    ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag
                );
            }

            /// <summary>
            /// The entry methods find their SequenceNode here. A null target, or one whose Source2
            /// is not a SequenceNode, yields null, which the callers turn into an error.
            /// </summary>
            private static SequenceNode AsSource(ScriptObject target)
            {
                if (!ReferenceEquals(target, null))
                {
                    return target.Source2 as SequenceNode;
                }
                return null;
            }

            /// <summary>
            /// Turns auto-advance off and moves the target index one up from its current value, for
            /// example from 3 to 4. SetTargetIndex receives the raw sum.
            /// </summary>
            private Expression2 StepForward(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043802));
                }
                node.SetAutoAdvance(false);
                int index = node.GetTargetIndex() + 1;
                node.SetTargetIndex(index);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Mirror of StepForward: auto-advance off, and the target index moves one lower, for
            /// example from 3 to 2.
            /// </summary>
            private Expression2 StepBack(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043786));
                }
                node.SetAutoAdvance(false);
                int index = node.GetTargetIndex() - 1;
                node.SetTargetIndex(index);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Only switches auto-advance on; the target index is left alone.
            /// </summary>
            private Expression2 EnableFlag(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043834));
                }
                node.SetAutoAdvance(true);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Only switches auto-advance off, the same state StepForward and StepBack leave
            /// behind.
            /// </summary>
            private Expression2 DisableFlag(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043811));
                }
                node.SetAutoAdvance(false);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Jumps to a given position and leaves auto-advance on. StepBackBy makes the same jump
            /// but leaves it off. Step performs the jump.
            /// </summary>
            private Expression2 StepForwardBy(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043736));
                }
                return Step(evaluator, node, ref args, true);
            }

            private Expression2 StepBackBy(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043714));
                }
                return Step(evaluator, node, ref args, false);
            }

            /// <summary>
            /// Resolves its one argument to an index and sets the target index to one less. A
            /// Literal must yield an index through TryGetIndex. Any other value is turned into
            /// text, read as an exact Int32 if possible, and otherwise looked up as a label in the
            /// source's Index dictionary. Example: argument 5, or a label mapped to 5, sets the
            /// target index to 4. No argument, or an index that cannot be found, pushes null
            /// without moving.
            /// </summary>
            private Expression2 Step(Evaluator2 evaluator, SequenceNode node, ref CallArgs args, bool autoAdvance)
            {
                if (args.GetArgumentCount() <= 0u)
                {
                    return evaluator.PushNull();
                }
                Expression2 argument;
                Expression2 result = args.GetArgument(evaluator, 0u, out argument);
                if (!ReferenceEquals(result, null))
                {
                    return evaluator.NullToUndefined(result);
                }
                Literal literal = argument as Literal;
                int index;
                if (!ReferenceEquals(literal, null))
                {
                    // Auto-advance is set before the index is resolved, so a Literal that yields
                    // no index still changes the mode.
                    node.SetAutoAdvance(autoAdvance);
                    if (!literal.TryGetIndex(out index))
                    {
                        return evaluator.PushNull();
                    }
                }
                else
                {
                    string label;
                    result = argument.ToText(evaluator, out label);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    // Set only after ToText succeeded. A failed text conversion leaves
                    // auto-advance untouched, but a failed parse and lookup still changes it.
                    node.SetAutoAdvance(autoAdvance);
                    // The exact integer parse is tried first, so a label spelled as a number is
                    // never looked up in the dictionary.
                    if (!Evaluator2.TryParseInt32Exact(label, out index) && !node.GetSettings().GetSource().Index.TryGetValue(label, out index))
                    {
                        return evaluator.PushNull();
                    }
                }
                // Stored one lower than the resolved index, so 1 becomes 0.
                node.SetTargetIndex(index - 1);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Pushes the length reported by the node's style as an unsigned number.
            /// </summary>
            private Expression2 GetFirstName(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42045036));
                }
                return evaluator.PushUnsigned(node.GetStyle().GetLength());
            }

            /// <summary>
            /// Pushes the same value as GetFirstName: the style's length, unsigned.
            /// </summary>
            private Expression2 GetSecondName(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42044936));
                }
                return evaluator.PushUnsigned(node.GetStyle().GetLength());
            }

            /// <summary>
            /// Pushes the child set's next key minus 16384, clamped at zero: a next key of 16390
            /// gives 6, and any key up to 16384 gives 0. Render and CreateMatches add the same
            /// 16384 to a depth before storing it as _renderMode.
            /// </summary>
            private Expression2 GetRemainingCount(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043764));
                }
                int key = node.GetChildSet().NextKey();
                if (key <= 16384)
                {
                    return evaluator.PushZero();
                }
                return evaluator.PushInt(key - 16384);
            }

            /// <summary>
            /// Creates a child from an exported geometry. Argument 0 names the export, argument 1
            /// is the label, argument 2 gives the depth, and an optional argument 3 is kept in
            /// state.SourceField when it is a ScriptObject. The FieldCallback state carries the
            /// evaluator, the sequence and the record into ScriptDocument.ResolveValue, whose
            /// ApplyField callback is bound to it. Fewer than three arguments push null.
            /// </summary>
            private Expression2 Render(Evaluator2 evaluator, ref CallArgs args)
            {
                FieldCallback state = new FieldCallback();
                state.FieldTarget = evaluator;
                state.Sequence = AsSource(args.GetTarget());
                if (ReferenceEquals(state.Sequence, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043670));
                }
                uint count = args.GetArgumentCount();
                if (count < 3u)
                {
                    return evaluator.PushNull();
                }
                Expression2 argument;
                string exportName = null;
                string label = null;
                // Each step of the ?? chain runs only while every earlier one returned null. The
                // first non-null result stops the chain and is kept in SourceValue, so a failing
                // first argument means the second is never fetched. On success, argument holds the
                // third argument.
                state.SourceValue = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToText(evaluator, out exportName) ?? args.GetArgument(evaluator, 1u, out argument) ?? argument.ToText(evaluator, out label) ?? args.GetArgument(evaluator, 2u, out argument);
                if (!ReferenceEquals(state.SourceValue, null))
                {
                    return evaluator.NullToUndefined(state.SourceValue);
                }
                bool flag;
                int depth;
                // The third argument is converted into a flag and a count; the count becomes the
                // depth used for _renderMode.
                state.SourceValue = argument.ToFlagAndCount(evaluator, out flag, out depth);
                if (!ReferenceEquals(state.SourceValue, null))
                {
                    return evaluator.NullToUndefined(state.SourceValue);
                }
                // Cleared explicitly. It stays null when no fourth argument exists or when that
                // argument is not a ScriptObject.
                state.SourceField = null;
                if (count > 3u)
                {
                    state.SourceValue = args.GetArgument(evaluator, 3u, out argument);
                    if (!ReferenceEquals(state.SourceValue, null))
                    {
                        return evaluator.NullToUndefined(state.SourceValue);
                    }
                    state.SourceField = argument as ScriptObject;
                }
                // The export is looked up in the global object's style by the name from argument
                // 0. A result that is not a GeometryBase gives null, and nothing is created.
                GeometryBase geometry = evaluator.GetGlobalObject().GetStyle().GetExport(exportName) as GeometryBase;
                if (ReferenceEquals(geometry, null))
                {
                    return evaluator.PushNull();
                }
                // A fresh record describes the child to create. It hangs off state so that the
                // bound callback can reach it during ResolveValue.
                state.FieldOwner = new ObjectRecord();
                // Depth is stored offset by 16384, so depth 3 becomes 16387. Apply later acts only
                // on values strictly between 16384 and 1064960, which means depths 1 to 1048575.
                state.FieldOwner._renderMode = depth + 16384;
                state.FieldOwner.Target.SetHasCharacter(true);
                // The name flag and the label are set only for a non-empty label.
                if (label != string.Empty)
                {
                    state.FieldOwner.Target.SetHasName(true);
                    state.FieldOwner.Label = label;
                }
                // Apply requires _isClipped on the owner record, so records made here can qualify
                // for it.
                state.FieldOwner._isClipped = true;
                state.FieldOwner._painter = geometry;
                DiffSet.TargetedNode created = ScriptDocument.ResolveValue(evaluator, state.Sequence, state.FieldOwner, new ScriptDocument.ResultCallback(state.ApplyField));
                // SourceValue is null when ResolveValue starts. A non-null value afterwards was
                // stored through the ApplyField callback bound to state, and it is returned as the
                // call's result.
                if (!ReferenceEquals(state.SourceValue, null))
                {
                    return evaluator.NullToUndefined(state.SourceValue);
                }
                if (ReferenceEquals(created, null))
                {
                    return evaluator.PushNull();
                }
                // The pushed value is the script object of the created node's context, not the
                // node itself.
                return evaluator.PushOrNull(created.GetNode().GetContext());
            }

            /// <summary>
            /// Like Render but without an export. The painter is a StubResolver with an empty
            /// lookup table whose writer is the sequence's style, and only a label and a depth are
            /// read. The owner record gets the same offset depth, character flag, optional name and
            /// clipping as in Render.
            /// </summary>
            private Expression2 CreateMatches(Evaluator2 evaluator, ref CallArgs args)
            {
                NotifyCallback state = new NotifyCallback();
                state.NotifyTarget = evaluator;
                state.Sequence = AsSource(args.GetTarget());
                if (ReferenceEquals(state.Sequence, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043656));
                }
                if (args.GetArgumentCount() < 2u)
                {
                    return evaluator.PushNull();
                }
                Expression2 argument;
                string label = null;
                Expression2 result = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToText(evaluator, out label) ?? args.GetArgument(evaluator, 1u, out argument);
                if (!ReferenceEquals(result, null))
                {
                    return evaluator.NullToUndefined(result);
                }
                bool flag;
                int depth;
                result = argument.ToFlagAndCount(evaluator, out flag, out depth);
                if (!ReferenceEquals(result, null))
                {
                    return evaluator.NullToUndefined(result);
                }
                StubResolver resolver = new StubResolver();
                resolver.Index = 65535;
                // Every table part is created fresh: an empty item list, a one-element code array,
                // and an index that compares label keys ordinally, character by character.
                resolver.Reader = default(LookupTable);
                resolver.Reader.Items = new List<CoreBase>();
                resolver.Reader.Codes = new int[1];
                resolver.Reader.Index = new Dictionary<string, int>(StringComparer.Ordinal);
                resolver.Writer = state.Sequence.GetStyle();
                state.NotifyOwner = new ObjectRecord();
                state.NotifyOwner._renderMode = depth + 16384;
                state.NotifyOwner.Target.SetHasCharacter(true);
                if (label != string.Empty)
                {
                    state.NotifyOwner.Target.SetHasName(true);
                    state.NotifyOwner.Label = label;
                }
                state.NotifyOwner._isClipped = true;
                state.NotifyOwner._painter = resolver;
                DiffSet.TargetedNode created = ScriptDocument.ResolveValue(evaluator, state.Sequence, state.NotifyOwner, new ScriptDocument.ResultCallback(state.ApplyNotify));
                if (ReferenceEquals(created, null))
                {
                    return evaluator.PushNull();
                }
                return evaluator.PushOrNull(created.GetNode().GetContext());
            }

            /// <summary>
            /// Builds a node from the sequence at the given depth and label with the evaluator's
            /// current object, then pushes the script context bound to the resulting ElementNode.
            /// An optional third argument that is a ScriptObject has ResolveIdentifier run against
            /// that context first, and a failure there becomes the return value. Fewer than two
            /// arguments, a null build, or a painter that is not an ElementNode push null.
            /// </summary>
            private Expression2 Evaluate(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043705));
                }
                uint count = args.GetArgumentCount();
                if (count < 2u)
                {
                    return evaluator.PushNull();
                }
                Expression2 argument;
                string label = null;
                Expression2 result = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToText(evaluator, out label) ?? args.GetArgument(evaluator, 1u, out argument);
                if (!ReferenceEquals(result, null))
                {
                    return evaluator.NullToUndefined(result);
                }
                bool flag;
                int depth;
                result = argument.ToFlagAndCount(evaluator, out flag, out depth);
                if (!ReferenceEquals(result, null))
                {
                    return evaluator.NullToUndefined(result);
                }
                ScriptObject initializer = null;
                if (count > 2u)
                {
                    result = args.GetArgument(evaluator, 2u, out argument);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                    initializer = argument as ScriptObject;
                }
                // Unlike Render, no 16384 offset is applied here; the converted depth goes to
                // BuildNode as it is.
                AtomBase built = node.BuildNode(evaluator, evaluator.GetCurrentObject(), depth, label);
                if (ReferenceEquals(built, null))
                {
                    return evaluator.PushNull();
                }
                // The built atom's painter must be a DiffSet.ElementNode, because its Binding
                // supplies the context that is returned.
                DiffSet.ElementNode element = built._painter as DiffSet.ElementNode;
                if (ReferenceEquals(element, null))
                {
                    return evaluator.PushNull();
                }
                ScriptObject context = element.Binding.GetContext();
                if (!ReferenceEquals(initializer, null))
                {
                    // Runs before the push, so the script receives the context only after the
                    // initializer was resolved against it successfully.
                    result = initializer.ResolveIdentifier(evaluator, context);
                    if (!ReferenceEquals(result, null))
                    {
                        return evaluator.NullToUndefined(result);
                    }
                }
                return evaluator.PushOrNull(context);
            }

            /// <summary>
            /// Applies a hit on the node's parent for its owner record, but only if three
            /// conditions hold, checked in order. The node must have a parent, its owner must be
            /// marked clipped, and the owner's _renderMode must lie strictly between 16384 and
            /// 1064960. Null is pushed in every case.
            /// </summary>
            private Expression2 Apply(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043604));
                }
                if (node.GetParent() == null)
                {
                    return evaluator.PushNull();
                }
                // Render and CreateMatches set _isClipped and _renderMode on the records they
                // create; other records pass only if something else sets both.
                AtomBase owner = node.GetOwner();
                if (owner == null || !owner._isClipped)
                {
                    return evaluator.PushNull();
                }
                int depth = owner._renderMode;
                // Example: a _renderMode of 16384 (depth 0) or 1064960 is rejected, while 16385
                // (depth 1) is accepted.
                if (depth <= 16384 || depth >= 1064960)
                {
                    return evaluator.PushNull();
                }
                // The hit goes through the parent's child set, with the parent and the owner
                // record passed along.
                node.GetParent().GetChildSet().ApplyHit(evaluator, node.GetParent(), owner);
                return evaluator.PushNull();
            }

            /// <summary>
            /// Hides the node with SetVisible(false). It is registered with a count of 1 but reads
            /// no argument.
            /// </summary>
            private Expression2 ResetFlag(Evaluator2 evaluator, ref CallArgs args)
            {
                SequenceNode node = AsSource(args.GetTarget());
                if (ReferenceEquals(node, null))
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043594));
                }
                node.SetVisible(false);
                return evaluator.PushNull();
            }
        }
    }
}
