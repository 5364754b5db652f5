/*
 * Base types for constraints attached to item definitions. Each constraint reports its kind
 * through Type. SignalConstraint adds the signal index, the scope flag and the behaviour flags
 * that the validator checks.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation
{
    internal abstract class Constraint
    {
        #region constructor

        public Constraint() { }
        /// <summary>
        /// The parameterless constructor leaves IsWarning false; SignalConstraint relies on it, so
        /// signal constraints are never warnings.
        /// </summary>
        public Constraint(bool warn) { IsWarning = warn; }

        #endregion

        #region properties

        public abstract ConstraintType Type { get; }

        #endregion

        #region fields

        public readonly bool IsWarning;

        #endregion
    }

    internal class SignalConstraint : Constraint
    {
        #region constructor

        public SignalConstraint(int index, ConstraintFlags flags) : this(false, index, flags) { }
        /// <summary>
        /// Protected so that only subclasses, such as PdfAConstraint.NewGlobal, can create global
        /// constraints.
        /// </summary>
        protected SignalConstraint(bool global, int index, ConstraintFlags flags)
        {
            Global = global;
            Index = index;
            Flags = flags;
        }

        #endregion

        #region properties

        public override ConstraintType Type { get { return ConstraintType.Signal; } }

        #endregion

        #region fields

        public readonly bool Global;
        public readonly int Index;
        public readonly ConstraintFlags Flags;

        #endregion
    }
}
