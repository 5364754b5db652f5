/*
 * Declares the signal kinds and array constraint kinds used by the PDF validation code. Every
 * signal has a Global flag and an Index and reports its kind through Type. ExistenceSignal and
 * TextSignal can be made global through NewGlobal, while the other signals, and the public
 * constructors, always create non-global ones. Only DefSignal carries a message; the others report
 * null. The two constraint kinds add either a bound index difference or monotone flags to the
 * Constraint base.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation
{
    internal abstract class Signal
    {
        /// <summary>
        /// Reserved negative index values, different from each other and from any non-negative
        /// index.
        /// </summary>
        public const Int32 IsTreeRootIndex = -1;
        public const Int32 UserIndex = -2;

        /// <summary>
        /// Set once in the constructor, and true only when the signal comes from a NewGlobal
        /// factory.
        /// </summary>
        public readonly Boolean Global;
        public readonly Int32 Index;

        protected Signal(bool global, Int32 index)
        {
            this.Global = global;
            this.Index = index;
        }

        public abstract SignalType Type { get; }
        /// <summary>
        /// Null unless overridden, and DefSignal is the only override here.
        /// </summary>
        public virtual string SignalMessage { get { return null; } }
    }

    internal sealed class ExistenceSignal : Signal
    {
        public ExistenceSignal(Int32 index)
            : base(false, index)
        {
        }

        private ExistenceSignal(bool global, Int32 index)
            : base(global, index)
        {
        }

        public static ExistenceSignal NewGlobal(Int32 index)
        {
            return new ExistenceSignal(true, index);
        }

        public override SignalType Type { get { return SignalType.Existence; } }
    }

    internal sealed class SkipValidationSignal : Signal
    {
        public SkipValidationSignal(Int32 index)
            : base(false, index)
        {
        }

        public override SignalType Type { get { return SignalType.SkipValidation; } }
    }


    internal sealed class TextSignal : Signal
    {
        public readonly String Text;

        public TextSignal(Int32 index, String text)
            : this(false, index, text)
        {
        }

        private TextSignal(bool global, Int32 index, String text)
            : base(global, index)
        {
            Text = text;
        }

        public static TextSignal NewGlobal(Int32 index, String text)
        {
            return new TextSignal(true, index, text);
        }

        public override SignalType Type { get { return SignalType.Text; } }
    }

    internal sealed class NumberSignal : Signal
    {
        public readonly Double Number;

        public NumberSignal(Int32 index, Double num)
            : base(false, index)
        {
            Number = num;
        }

        public override SignalType Type { get { return SignalType.Number; } }
    }

    internal sealed class IntegerFlagSignal : Signal
    {
        public readonly Int32 Flag;

        public IntegerFlagSignal(Int32 index, Int32 flag)
            : base(false, index)
        {
            Flag = flag;
        }

        public override SignalType Type { get { return SignalType.IntegerFlag; } }
    }

    internal sealed class DefSignal : Signal
    {
        /// <summary>
        /// The item definition this signal carries; its message is returned through SignalMessage.
        /// </summary>
        public readonly ItemDef Def;
        private string _signalMessage;
        public DefSignal(Int32 index, ItemDef def, string message)
            : base(false, index)
        {
            Def = def;
            _signalMessage = message;
        }

        public override SignalType Type { get { return SignalType.Def; } }

        public override string SignalMessage { get { return _signalMessage; } }

    }

    internal sealed class ArrayIntervalConstraint : Constraint
    {
        /// <summary>
        /// Stored unchanged, while the warn flag goes to the Constraint base.
        /// </summary>
        public readonly Int32 BoundIndexDiff;

        public ArrayIntervalConstraint(bool warn, Int32 indexDiff)
            : base(warn)
        {
            BoundIndexDiff = indexDiff;
        }

        public override ConstraintType Type { get { return ConstraintType.ArrayInterval; } }
    }

    internal sealed class ArrayMonotoneConstraint : Constraint
    {
        public readonly MonotoneConstraintFlags Flags;

        /// <summary>
        /// The constructor is private, so NewLooseIncreasing is the only way to create one, and its
        /// flags are then always Increasing.
        /// </summary>
        private ArrayMonotoneConstraint(MonotoneConstraintFlags flags)
        {
            Flags = flags;
        }

        public override ConstraintType Type { get { return ConstraintType.ArrayMonotone; } }

        public static ArrayMonotoneConstraint NewLooseIncreasing()
        {
            return new ArrayMonotoneConstraint(MonotoneConstraintFlags.Increasing);
        }
    }
}
