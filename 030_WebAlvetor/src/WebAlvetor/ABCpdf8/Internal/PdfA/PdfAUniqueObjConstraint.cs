/*
 * A PDF/A constraint that also carries an index into a small set of unique-object slots, and
 * reports its type as UniqueObject.
 */
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

// PDF/A-1
//
// PdfAConstraint
//   PdfAUniqueObjConstraint

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal sealed class PdfAUniqueObjConstraint : PdfAConstraint
    {
        #region constructor

        public PdfAUniqueObjConstraint(int index, ConstraintFlags flags, PdfAClause clause,
            int uniqueIndex) : base(index, flags, clause) { UniqueIndex = uniqueIndex; }

        #endregion

        #region properties

        public override PdfAConstraintType PdfAType { get { return PdfAConstraintType.UniqueObject; } }

        #endregion

        #region fields

        /// <summary>
        /// Slot numbers come from the constants below: index 0 is the output intent destination
        /// profile, and the slot count is 1.
        /// </summary>
        public readonly int UniqueIndex;

        public const int OutputIntent_DestOutputProfileSignalIndex = 0;
        public const int UniqueSignalCount = 1;

        #endregion
    }
}
