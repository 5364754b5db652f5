/*
 * Names the PDF/A-1 clauses that validation messages can cite. Each value pairs a conformance
 * level with the clause's heading text. Every static property builds a fresh value through
 * NewClause1 or NewClause1a, so nothing is cached between calls. None carries the plain Pdf level
 * and a null heading. The static level helpers and IsPart1 decide whether a clause belongs to part
 * 1 at all.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    [StructLayout(LayoutKind.Auto)]
    internal struct PdfAClause
    {
        #region internal

        /// <summary>
        /// True for both part 1 conformance levels, 1a and 1b; the plain Pdf level used by None
        /// gives false.
        /// </summary>
        public static bool LevelIsPart1(PdfALevel level) { return (level == PdfALevel.Part1b || level == PdfALevel.Part1a); }
        /// <summary>
        /// Only level 1a qualifies, so a 1b clause fails this test even though it passes
        /// LevelIsPart1.
        /// </summary>
        public static bool LevelIsPart1a(PdfALevel level) { return (level == PdfALevel.Part1a); }

        #endregion

        #region constructor

        /// <summary>
        /// Private, so clauses come only from the static properties below; clauseNum is stored as
        /// given, including null.
        /// </summary>
        private PdfAClause(PdfALevel level, string clauseNum) { Level = level; ClauseNumber = clauseNum; }

        #endregion

        #region properties
        
        /// <summary>
        /// False for None, since its Pdf level is neither part 1 level; true for every named clause
        /// below, whether 1a or 1b.
        /// </summary>
        public bool IsPart1 { get { return LevelIsPart1(Level); } }

        #endregion

        #region private

        /// <summary>
        /// Every clause below except Part1a_3_8 is built here, so they all carry level 1b.
        /// </summary>
        private static PdfAClause NewClause1(string clauseNum) { return new PdfAClause(PdfALevel.Part1b, clauseNum); }
        /// <summary>
        /// Used only by Part1a_3_8, the single clause tied to level 1a.
        /// </summary>
        private static PdfAClause NewClause1a(string clauseNum) { return new PdfAClause(PdfALevel.Part1a, clauseNum); }

        #endregion

        #region static properties

        /// <summary>
        /// Cited by messages that name no clause, such as the array ordering errors and the silent
        /// trial validation in PdfAValidator; ClauseNumber is null here, so code reading it must
        /// handle null.
        /// </summary>
        public static PdfAClause None { get { return new PdfAClause(PdfALevel.Pdf, null); } }
        /// <summary>
        /// Each getter allocates a new value per call; the string holds the clause number followed
        /// by its title, e.g. "6.1.2 File header", not the number alone.
        /// </summary>
        public static PdfAClause Part1_1_2 { get { return NewClause1("6.1.2 File header"); } }
        public static PdfAClause Part1_1_3 { get { return NewClause1("6.1.3 File trailer"); } }
        public static PdfAClause Part1_1_4 { get { return NewClause1("6.1.4 Cross reference table"); } }
        public static PdfAClause Part1_1_5 { get { return NewClause1("6.1.5 Document information dictionary"); } }
        public static PdfAClause Part1_1_6 { get { return NewClause1("6.1.6 String objects"); } }
        public static PdfAClause Part1_1_7 { get { return NewClause1("6.1.7 Stream objects"); } }
        public static PdfAClause Part1_1_8 { get { return NewClause1("6.1.8 Indirect objects"); } }
        public static PdfAClause Part1_1_9 { get { return NewClause1("6.1.9 Linearized PDF"); } }
        public static PdfAClause Part1_1_10 { get { return NewClause1("6.1.10 Filters"); } }
        public static PdfAClause Part1_1_11 { get { return NewClause1("6.1.11 Embedded files"); } }
        public static PdfAClause Part1_1_12 { get { return NewClause1("6.1.12 Implementation limits"); } }
        public static PdfAClause Part1_1_13 { get { return NewClause1("6.1.13 Optional content"); } }
        public static PdfAClause Part1_2_2 { get { return NewClause1("6.2.2 Output intent"); } }
        public static PdfAClause Part1_2_3_3 { get { return NewClause1("6.2.3.3 Uncalibrated colour spaces"); } }
        public static PdfAClause Part1_2_4 { get { return NewClause1("6.2.4 Images"); } }
        public static PdfAClause Part1_2_5 { get { return NewClause1("6.2.5 Form XObjects"); } }
        public static PdfAClause Part1_2_6 { get { return NewClause1("6.2.6 Reference XObjects"); } }
        public static PdfAClause Part1_2_7 { get { return NewClause1("6.2.7 PostScript XObjects"); } }
        public static PdfAClause Part1_2_8 { get { return NewClause1("6.2.8 Extended graphics state"); } }
        public static PdfAClause Part1_2_9 { get { return NewClause1("6.2.9 Rendering intents"); } }
        public static PdfAClause Part1_2_10 { get { return NewClause1("6.2.10 Content streams"); } }
        public static PdfAClause Part1_3_3_1 { get { return NewClause1("6.3.3.1 Composite fonts--General"); } }
        public static PdfAClause Part1_3_3_2 { get { return NewClause1("6.3.3.2 CIDFonts"); } }
        public static PdfAClause Part1_3_3_3 { get { return NewClause1("6.3.3.3 CMaps"); } }
        public static PdfAClause Part1_3_4 { get { return NewClause1("6.3.4 Embedded font programs"); } }
        public static PdfAClause Part1_3_5 { get { return NewClause1("6.3.5 Font subsets"); } }
        public static PdfAClause Part1_3_6 { get { return NewClause1("6.3.6 Font metrics"); } }
        public static PdfAClause Part1_3_7 { get { return NewClause1("6.3.7 Character encodings"); } }
        /// <summary>
        /// The only part 1a clause: IsPart1 is true for it, and because its level is 1a,
        /// LevelIsPart1a also holds.
        /// </summary>
        public static PdfAClause Part1a_3_8 { get { return NewClause1a("6.3.8 Unicode character maps"); } }
        public static PdfAClause Part1_4 { get { return NewClause1("6.4 Transparency"); } }
        public static PdfAClause Part1_5_2 { get { return NewClause1("6.5.2 Annotation types"); } }
        public static PdfAClause Part1_5_3 { get { return NewClause1("6.5.3 Annotation dictionaries"); } }
        public static PdfAClause Part1_6_1 { get { return NewClause1("6.6.1 Actions--General"); } }
        public static PdfAClause Part1_6_2 { get { return NewClause1("6.6.2 Trigger events"); } }
        public static PdfAClause Part1_7_2 { get { return NewClause1("6.7.2 Properties"); } }	
        public static PdfAClause Part1_7_3 { get { return NewClause1("6.7.3 Document information dictionary"); } }	
        public static PdfAClause Part1_7_5 { get { return NewClause1("6.7.5 XMP header"); } }	
        public static PdfAClause Part1_7_7 { get { return NewClause1("6.7.7 File provenance information"); } }	
        public static PdfAClause Part1_7_8 { get { return NewClause1("6.7.8 Extension schemas"); } }	
        public static PdfAClause Part1_7_9 { get { return NewClause1("6.7.9 Validation"); } }	
        public static PdfAClause Part1_7_11 { get { return NewClause1("6.7.11 Version and conformance level identification"); } }	
        public static PdfAClause Part1_9 { get { return NewClause1("6.9 Interactive Forms"); } }	

        #endregion

        #region fields

        /// <summary>
        /// Public and mutable, like ClauseNumber; because this is a struct, each copy of a clause
        /// can change without affecting the others.
        /// </summary>
        public PdfALevel Level;
        /// <summary>
        /// Despite the name, holds the full heading text rather than just the number, or null for
        /// None.
        /// </summary>
        public string ClauseNumber;

        #endregion
    }
}
