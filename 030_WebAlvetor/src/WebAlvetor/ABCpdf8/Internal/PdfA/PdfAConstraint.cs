/*
 * Ties a validation signal constraint to the PDF/A-1 clause it enforces. The public constructor
 * yields a constraint checked against the current definition scope's signals. NewGlobal yields one
 * looked up in the validator-wide signal list.
 */
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Resources;
using WebAlvetor.ABCpdf8.Font;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

// PDF/A-1
//
// PdfAConstraint
//   PdfAUniqueObjConstraint

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal class PdfAConstraint : SignalConstraint
    {
        #region constructor

        public PdfAConstraint(int index, ConstraintFlags flags,
            PdfAClause clause) : this(false, index, flags, clause) { }

        private PdfAConstraint(bool global, int index, ConstraintFlags flags,
            PdfAClause clause) : base(global, index, flags) { Clause = clause; }

        #endregion

        #region internal methods

        public static PdfAConstraint NewGlobal(int index, ConstraintFlags flags,
            PdfAClause clause)
        {
            return new PdfAConstraint(true, index, flags, clause);
        }

        #endregion

        #region virtual properties

        /// <summary>
        /// The base answer is None; PdfAUniqueObjConstraint overrides it with UniqueObject.
        /// </summary>
        public virtual PdfAConstraintType PdfAType { get { return PdfAConstraintType.None; } }

        #endregion

        #region fields

        public readonly PdfAClause Clause;

        /// <summary>
        /// Negative pseudo-indices: PdfAValidator answers them from the document's conformance
        /// level instead of from recorded signals. It returns no Signal object for them.
        /// </summary>
        public const int Part1SignalIndex = -2;
        public const int Part1aSignalIndex = -3;

        #endregion
    }
}
