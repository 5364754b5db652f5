/*
 * Checks a document against one PDF/A level and keeps what it finds in an error list and a warning
 * list. Overrides of base-class hooks (apok to apph) receive raw bytes, offsets and dictionaries
 * and report structural problems directly. bidk runs ValidateDocument, which wraps the catalog or
 * trailer in a biw holder, queues it, and drains the queue by sending each pending context through
 * CheckConformance to the per-kind checks; CheckValue applies prototype specs, conditions and
 * dependency rules to each entry and element and can queue more holders. Those checks also gather
 * content streams, width arrays and Type 3 width checks, which later phases feed to m_parser
 * before the metadata, font-range and resource-wide checks run. m_objects caches holders by object
 * id, conditions live in per-context state or in m_globalConditions, and setting
 * m_bIsProducingOccurrences silences AddError, AddWarning, bicy and bida.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Internal.PdfA
{
    /// <summary>
    /// Validates a document against the PDF/A conformance levels and collects
    /// the errors and warnings found.
    /// </summary>
	internal sealed partial class PdfAValidator : 
        cpp
    {
		#region ●Fields

        /// <summary>
        /// Conformance level given to the constructor. Only fa.a1, fa.a2 and fa.a3 are accepted,
        /// and bica, bicb and bicc each derive their answer from it through cod.
        /// </summary>
        fa m_level;
	    /// <summary>
	    /// Feature bits for the chosen level, taken from the array filled in the constructor and
	    /// returned unchanged by apog. The constructor refuses a level whose bits lack any bit
	    /// reported by bibz().
	    /// </summary>
	    long m_flags;

	    /// <summary>
	    /// Shared per-validator data: read options and a reference resolver bound to this instance,
	    /// the scratch list CheckValue reuses, and a lazily made empty dictionary. It is a struct
	    /// in a non-readonly field, so GetEmptyDictionary updates this stored copy and later calls
	    /// get the same dictionary.
	    /// </summary>
	    protected Definition PdfADefinition;

	    /// <summary>
	    /// While true, AddError, AddWarning, bicy and bida record nothing. MatchesCondition turns
	    /// it on around a trial CheckConformance so that testing a condition produces no messages,
	    /// then restores the earlier value, so nested trials stay silent.
	    /// </summary>
	    bool m_bIsProducingOccurrences;

        /// <summary>
        /// Our red list.
        /// </summary>
        List<ddt.ddv> m_redErrors;

        /// <summary>
        /// Our yellow list.
        /// </summary>
        List<ddt.ddv> m_yellowWarnings;

		/// <summary>
		/// Header version parts, -1 until apol or CheckVersionAndIds sets them. With both at -1 the
		/// combined value m_majorVersion * 10 + m_minorVersion is -11, below any version the
		/// document reports.
		/// </summary>
		int m_majorVersion;
		int m_minorVersion;
		/// <summary>
		/// Extension level, -1 until CheckVersionAndIds reads one from the document; bidu compares
		/// requirement levels against it.
		/// </summary>
		int m_extensionLevel;
		/// <summary>
		/// Number of apop calls that carried a trailer or were not the last one. It stops rising
		/// once it passes 2, which is all CheckVersionAndIds needs to cancel the linearized flag.
		/// </summary>
		int m_trailerCount;
		/// <summary>
		/// The same capped count as m_trailerCount, kept for apoq calls.
		/// </summary>
		int m_xrefStreamCount;
		/// <summary>
		/// Set by apow from the linearization dictionary and cleared by CheckVersionAndIds when
		/// more than two trailers or cross-reference streams were counted; it decides whether the
		/// first or the last ID is checked.
		/// </summary>
		bool m_isLinearized;
		/// <summary>
		/// ID and encryption state taken from the trailer reported with isLast.
		/// </summary>
		Atom m_lastTrailerId;
		bool m_lastTrailerEncrypted;
		/// <summary>
		/// Offset, ID and encryption state of the trailer with the lowest offset. While the stored
		/// offset is 0 any call replaces it.
		/// </summary>
		ulong m_firstTrailerOffset;
		Atom m_firstTrailerId;
		bool m_firstTrailerEncrypted;
		/// <summary>
		/// Set once apoq sees a stream. It makes ValidateDocument start from the trailer for minor
		/// versions 5 and up, and adds a warning when the version is 1.0 to 1.4.
		/// </summary>
		bool m_hasXrefStream;
		/// <summary>
		/// ID and encryption state from the cross-reference stream reported with isLast.
		/// </summary>
		Atom m_lastStreamId;
		bool m_lastStreamEncrypted;
		/// <summary>
		/// Lowest-offset values for cross-reference streams, taken only from calls not flagged as
		/// last.
		/// </summary>
		ulong m_firstStreamOffset;
		Atom m_firstStreamId;
		bool m_firstStreamEncrypted;
		/// <summary>
		/// Set when apot receives no data for an object; CheckVersionAndIds turns it into a warning
		/// for major version 1 with minor 0 to 4.
		/// </summary>
		bool m_hasMissingObject;

		/// <summary>
		/// Holders cached by object id. FindObject fills it so each object is loaded and wrapped
		/// once per validator; ValidateDocument resets every cached holder with abtb before it
		/// starts.
		/// </summary>
		SortedDictionary<int, biw> m_objects;
		/// <summary>
		/// Holders with pending check contexts. Enqueue skips a holder already in the queue, while
		/// EnqueueAlways adds it again when forced.
		/// </summary>
		Queue<biw> m_queue;
		/// <summary>
		/// Object id recorded per dependency slot by ReportConditions; a later dependency at the
		/// same slot naming a different object is reported. ValidateDocument reads slot 0 back as
		/// the object the final resource checks require.
		/// </summary>
		int[] m_dependencyIds;
		/// <summary>
		/// Five slots indexed by a condition's mzf, created on first use by bibn and read by
		/// IsGlobalConditionSet. Nothing in this class clears a slot once set.
		/// </summary>
		wu[] m_globalConditions;
		/// <summary>
		/// One dzu per Type 3 width check. CheckType3Font adds them, the content-stream phase
		/// removes entries whose measured width matches, and whatever is left is reported.
		/// </summary>
		List<dzu> m_charProcChecks;
		/// <summary>
		/// Width-array bunches built by CheckArray, kept free of duplicates through dw.dx and
		/// parsed in the font-data phase.
		/// </summary>
		List<dw> m_fontDataBunches;
		/// <summary>
		/// Content streams added by AddContentStream and bidr, each kept once per their predicate,
		/// and parsed in the content-stream phase with each entry's mode.
		/// </summary>
		List<cux> m_contentStreams;
		/// <summary>
		/// Metadata stream ids mapped to whether they were found on the catalog. Being sorted,
		/// ValidateDocument checks them in id order; a later RegisterMetadata for the same id
		/// overwrites the flag.
		/// </summary>
		SortedDictionary<int, bool> m_metadataStreams;
		/// <summary>
		/// Phase and list index of the item being parsed, read by apoh to say where a parse problem
		/// came from; PhaseNone makes apoh return false.
		/// </summary>
		int m_currentPhase;
		int m_currentIndex;
		/// <summary>
		/// Created from the document reader in ValidateDocument and disposed in Dispose; font and
		/// content-stream checks query it.
		/// </summary>
		xp m_parser;

		/// <summary>
		/// Values for m_currentPhase, set in order by ValidateDocument.
		/// </summary>
		private const int PhaseNone = 0;
		private const int PhaseFontData = 1;
		private const int PhaseContentStreams = 2;

		/// <summary>
		/// Condition keys that IsConditionSet answers from the level (bicb and bica) instead of a
		/// context, and for which GetCondition returns null.
		/// </summary>
		private const int ExtendedLevelKey = -3;
		private const int StrictLevelKey = -2;

		/// <summary>
		/// Four groups of string keys, each turned into text with car.aive on every comparison.
		/// GetCMapOrdering tries the groups in order and returns one ordering string per group.
		/// </summary>
		private static readonly int[] s_cmapGroup1 = {
			-715346316, -715346365, -715346338, -715346399, -715346384, -715346432, -715346416,
			-715346206, -715346188, -715346236, -715346220, -715346248, -715346292, -715346285 };

		private static readonly int[] s_cmapGroup2 = {
			-715345518, -715345820, -715345802, -715345832, -715345875, -715345858, -715345920,
			-715345901, -715345694, -715345666, -715345718, -715345699, -715243844, -715243852,
			-715345748, -715345744, -715345788, -715345043, -715345038, -715345063 };

		private static readonly int[] s_cmapGroup3 = {
			-715345108, -715345092, -715345140, -715345122, -715344928, -715344905, -715344934,
			-715344980, -715344975, -715345022, -715345002 };

		private static readonly int[] s_cmapGroup4 = {
			-715345562, -715345545, -715345596, -715345577, -715345626, -715345610, -715345658,
			-715345431, -715345416, -715345418, -715345468, -715345495, -715345478, -715345522 };

        #endregion

        #region ●Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAValidator"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="level">The level.</param>
		public PdfAValidator(ctt parent, fa level) : 
            base(parent)
		{
			// The level picks the index into the feature-flag array: a1 is 0, a2 is 1, a3 is 2.
			m_level = level;

			int index;
            switch (m_level)
            {
				case fa.a1:
					index = 0;
					break;
				case fa.a2:
					index = 1;
					break;
				case fa.a3:
					index = 2;
					break;
				// Any other level throws ArgumentException, with a message that car.aive selects
				// by bicc().
				default:
					throw new ArgumentException(
                        bicc() ?
							car.aive(-715331413) :
							car.aive(-715346738),
                        car.aive(-715331448));
            }

			// djd.axyi gets the array and its length and returns a count; an index not below that
			// count ends construction with an exception.
			long[] levelFlags = new long[3];
			if (index >= djd.axyi(levelFlags, levelFlags.Length))
				throw cff.akrf(car.aive(-715331451));

			m_flags = levelFlags[index];

			// The features bibz() reports for this level must all be present in m_flags, or
			// construction fails.
			long bits = (int)bibz();

			if ((m_flags & bits) != bits)
				throw cff.akrf(car.aive(-715330703));

			// Ensure the definitions are initialized.
			ddt.avyg();

			// Built with this instance, so its read options and reference resolver call back into
			// the validator.
			PdfADefinition = new Definition(this);

			// Read out by bict and bicu; bidk passes both to ddt.avyj after the run.
			m_redErrors = new List<ddt.ddv>();
			m_yellowWarnings = new List<ddt.ddv>();

			// -1 marks the versions as unknown, so the first real value wins in CheckVersionAndIds
			// and bidu skips its version test.
			m_majorVersion = -1;
			m_minorVersion = -1;
			m_extensionLevel = -1;

			// All working collections start empty; FindObject, Enqueue and the dictionary checks
			// fill them during ValidateDocument.
			m_objects = new SortedDictionary<int, biw>();
			m_queue = new Queue<biw>();
			m_charProcChecks = new List<dzu>();
			m_fontDataBunches = new List<dw>();
			m_contentStreams = new List<cux>();
			m_metadataStreams = new SortedDictionary<int, bool>();
		}

        #endregion

		/// <summary>
		/// Builds a description from reg(): when the marker string occurs, text up to three
		/// characters past the match is dropped, plus a following "'s ", and the rest is formatted
		/// with the object id and rec. Example: a match at index 4 keeps text from index 7, or from
		/// 10 when characters 7 to 9 are "'s ".
		/// </summary>
		private string GetErrorDescription<DefT>(ref agi<DefT> fallback) where DefT : chs
		{
            string relativeTo = fallback.reg();
            int idx = relativeTo.IndexOf(car.aive(-715330735), StringComparison.Ordinal);
            if (idx >= 0)
            {
                idx += 3;
                // The length test comes first so a text that ends right after the marker is never
                // indexed past its end.
                if (relativeTo.Length >= idx + 3 &&
                    relativeTo[idx] == '\'' &&
                    relativeTo[idx + 1] == 's' &&
                    relativeTo[idx + 2] == ' ')
                {
                    idx += 3;
                }
                relativeTo = relativeTo.Substring(idx);
            }
            return FormatText(relativeTo, fallback.rdz.gpi(), fallback.rec, string.Empty);
		}

		/// <summary>
		/// Same trimming as the overload above, but starting from reh() and putting extra where
		/// that one puts rec.
		/// </summary>
		private string GetErrorDescription<DefT>(ref agi<DefT> fallback, string extra) where DefT : chs
		{
			string relativeTo = fallback.reh();
            int idx = relativeTo.IndexOf(car.aive(-715330735), StringComparison.Ordinal);
            if (idx >= 0)
            {
                idx += 3;
                if (relativeTo.Length >= idx + 3 &&
                    relativeTo[idx] == '\'' &&
                    relativeTo[idx + 1] == 's' &&
                    relativeTo[idx + 2] == ' ')
                {
                    idx += 3;
                }
                relativeTo = relativeTo.Substring(idx);
            }
            return FormatText(relativeTo, fallback.rdz.gpi(), extra, string.Empty);
		}

		/// <summary>
		/// Refines tester with ResolveType through a Resolver with no shingle, checks
		/// explicitTarget against it in a fresh context, and closes that context with avcj before
		/// returning the result.
		/// </summary>
		internal bool biar(chs tester, string failureMessage, string specExtra, fh document, Atom explicitTarget, biw relativeToDoc, biw explicitTargetDoc)
		{
			tester = ResolveType(tester, new Resolver(this, null), relativeToDoc == null ? null : relativeToDoc.abss, explicitTarget, null);
			dck context = new dck(tester, explicitTarget);
			bool result = CheckConformance(new axg(tester, document, context, failureMessage, specExtra), cod.aorm(), explicitTarget, relativeToDoc, explicitTargetDoc);
			context.avcj();
			return result;
		}

		/// <summary>
		/// Checks the conformance.
		/// </summary>
		/// <param name="cc">The cc.</param>
		/// <param name="objKind">Kind of the obj.</param>
		/// <param name="value">The value.</param>
		/// <param name="relativeTo">The relative to.</param>
		/// <param name="explicitTarget">The explicit target.</param>
		/// <returns></returns>
		private bool CheckConformance(axg cc, cod objKind, Atom value, biw relativeTo, biw explicitTarget)
		{
			// When a definition other than ddt.avtc applies to a value held in a ye, the holder is
			// also queued with an avtc context, so it receives both checks.
			if (!object.ReferenceEquals(cc.yad(), ddt.avtc) &&
				relativeTo != null &&
				relativeTo.abss is ye)
			{
				relativeTo.abtd(new dck(ddt.avtc, value));
				Enqueue(relativeTo);
			}

			// A definition flagged by vcq() fails the value outright: the message is a fixed text
			// when alra() is true, otherwise it is built from alqv.
			if (cc.yad().vcq())
			{
				cc.yak(this, objKind, 
					(cc.yad().alra()) ? 
						car.aive(-715330756) :
						FormatText(car.aive(-715330773), cc.yad().alqv));

				return false;
			}

			// A nonzero alqu whose alqt is above ddt.avtg() is reported through yan, and the value
			// is still checked.
			if (cc.yad().alqu != 0 &&
				cc.yad().alqt > ddt.avtg())
			{
				cc.yan(this);
			}

			// Each case casts the value with as, so a value of another kind reaches its checker as
			// null and is reported through rel. A kind not listed here returns false without a
			// message.
			switch (cc.yad().feo())
			{
				case rp.apkd:
					return CheckNull(cc.yaj<dmg>(), objKind, value as ww, relativeTo, explicitTarget);

				case rp.apkf:
					return CheckBoolean(cc.yaj<ceh>(), objKind, value as aop, relativeTo, explicitTarget);

				case rp.apkg:
					return CheckNumber(cc.yaj<ara>(), objKind, value as dqo, false, 0, relativeTo, explicitTarget);

				case rp.apkh:
					return CheckString(cc.yaj<zp>(), objKind, value as dby, relativeTo, explicitTarget);

				case rp.apkj:
					return CheckName(cc.yaj<acy>(), objKind, value as hs, null, relativeTo, explicitTarget);

				case rp.apkk:
					return CheckArray(cc.yaj<ali>(), objKind, value as ahw, relativeTo, explicitTarget);

				case rp.apkl:
					return CheckDictionary(cc.yaj<bnj>(), objKind, value as crn, relativeTo, explicitTarget);
			}

			return false;
		}

		private bool CheckNull(agi<dmg> cc, cod objKind, ww target, biw relativeTo, biw explicitTarget)
		{
			// target is null when the value was missing or not a ww.
			if (target == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			return true;
		}

		private bool CheckBoolean(agi<ceh> cc, cod objKind, aop target, biw relativeTo, biw explicitTarget)
		{
			if (target == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			// akgc, when set, is the only value allowed; the message names that value.
			if (cc.rdy.akgc != null &&
				target.uga() != cc.rdy.akgc.Value)
			{
				cc.rej(this, objKind, 
					FormatText(car.aive(-715330773),
						cc.rdy.akgc.Value ? car.aive(-715258588) : car.aive(-715258575)));

				return false;
			}

			return true;
		}

        /// <summary>
        /// Applies the number.
        /// </summary>
        /// <param name="cc">The cc.</param>
        /// <param name="objKind">Kind of the obj.</param>
        /// <param name="target">The target.</param>
        /// <param name="alreadyGotValue">if set to <c>true</c> [already got value].</param>
        /// <param name="presetValue">The preset value.</param>
        /// <param name="relativeTo">The relative to.</param>
        /// <param name="explicitTarget">The explicit target.</param>
        /// <returns></returns>
		private bool CheckNumber(agi<ara> cc, cod objKind, dqo target, bool alreadyGotValue, double presetValue, biw relativeTo, biw explicitTarget)
		{
            // CheckArray passes alreadyGotValue true with the element count and no target, so the
            // rules below run on a count. Each rule reads an atom value at most once, through
            // baqh, and keeps it in presetValue.
            if (target == null && !alreadyGotValue)
            {
                cc.rel(this, objKind);
                return false;
            }

            bool passed = true;
            ara cd = cc.rdy;

            // apdp demands an integer. Out-of-range values are reported with kind cod.aorx in
            // strict mode and through rek otherwise. The tests are written negated, so NaN fails
            // the first and is reported as too large.
            if (0 != (cd.vde & aci.apdp))
            {
                // This MUST be an integer.
                if (!alreadyGotValue)
                {
                    alreadyGotValue = true;
                    presetValue = target.baqh();
                }

                string err;
                if (!(presetValue <= Int32.MaxValue))
                {
                    err = FormatText(car.aive(-715330815), presetValue, car.aive(-715330581));
                    if (bica())
                        cc.rej(this, cod.aorx(), err);
                    else
                        cc.rek(this, err);
                }
                else if (!(presetValue >= Int32.MinValue))
                {
                    err = FormatText(car.aive(-715330815), presetValue, car.aive(-715330565));
                    if (bica())
                        cc.rej(this, cod.aorx(), err);
                    else
                        cc.rek(this, err);
                }
                else
                {
                    int t = (int)presetValue;
                    // Every bit of vdj must be set and no bit outside vdk may be set. Example with
                    // vdj 4 and vdk 7: 6 passes (6 & 4 = 4, 6 | 7 = 7), 3 fails the first test, 8
                    // fails both.
                    if ((t & cd.vdj) != cd.vdj ||
                        ((t | cd.vdk) != cd.vdk))
                    {
                        cc.rej(this, objKind, FormatText(car.aive(-715330614), presetValue));
                    }
                }
            }

            // A nonzero step vdg is tested by ven. The message depends on step vdg and offset vdf,
            // with fixed texts for step 1 or 2 with no offset and for offset 1 with step 2.
            if (cd.vdg != 0)
            {
                // Check the multiplier.
                if (!alreadyGotValue)
                {
                    alreadyGotValue = true;
                    presetValue = target.baqh();
                }

                if (!cd.ven(presetValue))
                {
                    string mText;
                    if (cd.vdf == 0)
                    {
                        mText = (cd.vdg == 1) ? car.aive(-715330676) :
                                 ((cd.vdg == 2) ? car.aive(-715330629) :
                                    FormatText(car.aive(-715330603), cd.vdg));
                    }
                    else
                    {
                        mText = (cd.vdf == 1 && cd.vdg == 2) ? 
                                    car.aive(-715330949) :
                                    FormatText(car.aive(-715330662), cd.vdg, cd.vdf);
                    }
                    cc.rej(this, objKind, FormatText(car.aive(-715330773), mText));
                    passed = false;
                }
            }

            bool didLowerBounds = false;

            // A NaN lower bound means none; apdr makes it exclusive. Example with vdh 0: exclusive
            // fails 0 and passes 0.5, inclusive passes 0.
            if (!Double.IsNaN(cd.vdh))
            {
                // Check the lower bounds.
                if (!alreadyGotValue)
                {
                    alreadyGotValue = true;
                    presetValue = target.baqh();
                }

                bool exclusive = 0 != (cd.vde & aci.apdr);
                bool resultIsFailure = exclusive ? !(presetValue > cd.vdh) : !(presetValue >= cd.vdh);
                if (resultIsFailure)
                {
                    didLowerBounds = true;
                    string t2;
                    // When both bounds exist one message names both ends and which are exclusive;
                    // with one bound, a bound of zero gets its own texts.
                    if (!Double.IsNaN(cd.vdi))
                        t2 = FormatText(car.aive(-715331072),
                                exclusive ? car.aive(-715198741) : car.aive(-715249717), cd.vdh, cd.vdi,
                                (0 != (cd.vde & aci.apds)) ? car.aive(-715232171) : car.aive(-715249725));
                    else
                    {
                        t2 = (cd.vdh != 0) ? 
                                FormatText(exclusive ? car.aive(-715331024) : car.aive(-715331025), cd.vdh) :
                                (exclusive ? car.aive(-715330978) : car.aive(-715330995));
                    }
                    cc.rej(this, objKind, FormatText(car.aive(-715330773), t2));
                    passed = false;
                }
            }

            // The upper bound is skipped once the lower one failed, so a value gets at most one
            // range message; apds makes this bound exclusive.
            if ( ! didLowerBounds && !Double.IsNaN(cd.vdi))
            {
                // Check the upper bounds.
                if (!alreadyGotValue)
                {
                    alreadyGotValue = true;
                    presetValue = target.baqh();
                }

                bool exclusive = 0 != (cd.vde & aci.apds);
                bool resultIsFailure = exclusive ? !(presetValue < cd.vdi) : !(presetValue <= cd.vdi);
                if (resultIsFailure)
                {
                    string t2;
                    if (!Double.IsNaN(cd.vdh))
                        t2 = FormatText(car.aive(-715331072),
                            (0 != (cd.vde & aci.apdr)) ? car.aive(-715198741) : car.aive(-715249717), cd.vdh, cd.vdi,
                                exclusive ? car.aive(-715232171) : car.aive(-715249725));
                    else
                    {
                        t2 = (cd.vdi != 0) ? 
                                FormatText(exclusive ? car.aive(-715330858) : car.aive(-715330875), cd.vdi) :
                                (exclusive ? car.aive(-715330828) : car.aive(-715330845));
                    }
                    cc.rej(this, objKind, FormatText(car.aive(-715330773), t2));
                    passed = false;
                }
            }

            // vdl lists the only allowed values. A miss reports every key, joined with one
            // separator between items and a different one before the last, chosen by whether there
            // are two entries. Example: keys 1, 2 get the two-item joiner; keys 1, 2, 3 get the
            // middle joiner after 1 and the longer-list joiner before 3.
            if (cd.vdl != null)
            {
                // We've got to ensure that the value fits within the
                // range of meaningful values.
                if (!alreadyGotValue)
                {
                    alreadyGotValue = true;
                    presetValue = target.baqh();
                }

                ara.arb p;
                if (!cd.vdl.TryGetValue(presetValue, out p))
                {
                    IList<double> v = cd.vdl.Keys;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < v.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(i < v.Count - 1 ? car.aive(-715232438) :
                                      (i < 2 ? car.aive(-715330894) : car.aive(-715330906)));
                        }
                        // Numbers are written with the format provider cpp.apnt() returns.
                        sb.Append(v[i].ToString((IFormatProvider)cpp.apnt()));
                    }
                    cc.rej(this, objKind, FormatText(car.aive(-715330773), sb.ToString()));
                    passed = false;
                }
                else
                {
                    // An allowed value that needs a later requirement level than alqt is reported
                    // through ren; an entry carrying apqo is reported through rej even though the
                    // value is in the list.
                    if (p.vew > cd.alqt)
                    {
                        cc.ren(this, p.vew, presetValue.ToString((IFormatProvider)cpp.apnt()));
                    }

                    if (0 != (p.vex & cvp.apqo))
                    {
                        cc.rej(this, objKind, FormatText(car.aive(-715330929), presetValue));
                    }
                }
            }

            return passed;
		}

		private bool CheckString(agi<zp> cc, cod objKind, dby target, biw relativeTo, biw explicitTarget)
		{
			if (target == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			if (cc.rdy.oml != null)
			{
				// The text from auxj is matched against oml; Regex.IsMatch succeeds on a match
				// anywhere in the text unless the pattern anchors itself.
				string z = target.auxj();
				if (!System.Text.RegularExpressions.Regex.IsMatch(z, cc.rdy.oml, System.Text.RegularExpressions.RegexOptions.CultureInvariant))
				{
					cc.rej(this, objKind, FormatText(car.aive(-715330614), z));
					return false;
				}
			}

			return true;
		}

		private bool CheckName(agi<acy> cc, cod objKind, hs target, string val, biw relativeTo, biw explicitTarget)
		{
			// val lets a caller check a key name that has no hs atom, as CheckDictionary does for
			// unknown keys; otherwise the name is read lazily through hgz.
			if (target == null && val == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			acy cd = cc.rdy;

			// Each pqf entry whose llp equals the name is set as a condition on the holder, or on
			// explicitTarget when there is none.
			if (cd.pqf != null)
			{
				if (val == null)
					val = target.hgz();

				for (int i = 0; i < cd.pqf.Length; i++)
				{
					sk cde = cd.pqf[i];

					if (val != cde.llp)
						continue;

					SetCondition(cc.rea, relativeTo ?? explicitTarget, cde);
				}
			}

			// mode accumulates over both dependency loops, so apqo raised among pqg stays set and
			// the first pqp entry then reports at once.
			cvp mode = 0;
			bgf causalHost;

			if (cd.pqg != null)
			{
				for (int i = 0; i < cd.pqg.Length; i++)
				{
					eif resp = EvaluateDependency(cc.rea, cd.pqg[i], ref mode, out causalHost);

					// A dependency answering bclw (after masking with bclx) passes the name
					// immediately, skipping the pattern and list rules.
					if ((resp & eif.bclx) == eif.bclw)
						return true;

					// Once mode gains apqo the error is reported once, with the kind of the causal
					// buq if there is one, and the loop stops.
					if (0 != (mode & cvp.apqo))
					{
						buq cm = causalHost as buq;
						cc.rej(this, cm == null ? objKind : cm.agcu, car.aive(-715330914));
						break;
					}
				}
			}

			bool passed = true;

			if (cd.pqh != null)
			{
				if (val == null)
					val = target.hgz();

				// pqh is a regular expression the whole name must match somewhere, with
				// culture-invariant rules.
				if (!System.Text.RegularExpressions.Regex.IsMatch(val, cd.pqh, System.Text.RegularExpressions.RegexOptions.CultureInvariant))
				{
					cc.rej(this, objKind, FormatText(car.aive(-715330614), val));
					passed = false;
				}
			}

			// pqi is the list of allowed names, reported in the same joined form as CheckNumber
			// when the name is missing. A found entry may need a later level (pqo) and may carry
			// its own dependencies (pqp), checked until the first one raises apqo.
			if (cd.pqi != null)
			{
				if (val == null)
					val = target.hgz();

				acy.acz p;
				if (!cd.pqi.TryGetValue(val, out p))
				{
					IList<string> v = cd.pqi.Keys;
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < v.Count; i++)
					{
						if (i > 0)
						{
							sb.Append(i < v.Count - 1 ? car.aive(-715232438) :
									  (i < 2 ? car.aive(-715330894) : car.aive(-715330906)));
						}
						sb.Append(v[i]);
					}
					cc.rej(this, objKind, FormatText(car.aive(-715330773), sb.ToString()));
					passed = false;
				}
				else
				{
					if (p.pqo > cd.alqt)
					{
						cc.ren(this, p.pqo, val);
					}

					if (p.pqp != null)
					{
						for (int i = 0; i < p.pqp.Length; i++)
						{
							EvaluateDependency(cc.rea, p.pqp[i], ref mode, out causalHost);
							if (0 != (mode & cvp.apqo))
							{
								buq cm = causalHost as buq;
								cc.rej(this, cm == null ? objKind : cm.agcu, FormatText(car.aive(-715330929), val));
								break;
							}
						}
					}
				}
			}

			return passed;
		}

		private bool CheckArray(agi<ali> cc, cod objKind, ahw target, biw relativeTo, biw explicitTarget)
		{
			if (target == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			ali cd = cc.rdy;
			// The length rule is the numeric definition of prototype tca, applied to Count with no
			// target in its own context, which is closed right after.
			cob countProto = cd.tca;
			ara countDefinition = (ara)countProto.ppp();

			dck qContext = cc.rea.avcq(countDefinition, countProto.aoqn, target, false);

			int count = target.Count;

			bool passedNums = CheckNumber(new agi<ara>(countDefinition, cc.rdz, qContext, cc.reh(), car.aive(-715330201)),
								objKind, null, true, count, null, relativeTo ?? explicitTarget);
			qContext.avcj();

			// An empty array ends after the length check.
			if (count <= 0)
				return passedNums;

			// vem() caps how many elements are checked one by one; it is floored, so count 10 with
			// a cap of 4.5 checks indices 0 to 3, and a cap below 1 skips element checks.
			double maxNums = countDefinition.vem();

			if (count > maxNums)
			{
				count = (int)Math.Floor(maxNums);

				if (count <= 0)
					return passedNums;
			}

			cob[] protos = cd.tcb;

			if (protos != null)
			{
				int innerStride = 0, firstItemsToSkip = 0;
				// Step 0, 1 or -1 maps element i to prototype min(i, last). Another step cycles
				// through the last prototypes: with 4 prototypes, step 2 and offset vdf 0,
				// innerStride becomes 0 + ((3 + 2) / 2 - 1) * 2 = 2, so elements map to 2, 3, 2,
				// 3. Out-of-range indexes fall back to the last prototype.
				int step = (int)countDefinition.vdg;
                if (step != 1)
                {
                    if (step == 0 || step == -1)
                    {
                        step = 1;
                    }
                    else
                    {
                        if (step < 0)
                            step = -step;
                        innerStride = Math.Abs((int)countDefinition.vdf) % step;
                        if (innerStride != 0)
						{
							firstItemsToSkip = step - innerStride;
						}
                        innerStride += ((((protos.Length - 1) + (step - innerStride)) / step) - 1) * step;
                    }
				}

				// Element holders are only gathered for a Widths definition whose context answers
				// true to avbv(); they become a font-data bunch.
				List<biw> allDependencies =
					(cd.alqu != au.Widths || !cc.rea.avbv()) ? null : new List<biw>();

				// One derived context from rei() serves every element; each element gets a cub
				// labelled with its index.
				agi<chs> tempContext = cc.rei();
				for (int i = 0; i < count; i++)
				{
					int z;
					if (step == 1)
						z = Math.Min(protos.Length - 1, i);
                    else
                    {
                        z = innerStride + ((i + firstItemsToSkip) % step);
                        if (z >= protos.Length || z < 0)
                            z = (protos.Length - 1);
					}

					biw dependency = null;

					cvp resp;
					if (!CheckValue(false, new cub(ref tempContext, FormatText(car.aive(-715330229), i)),
						protos[z], target[i], relativeTo, explicitTarget, ref dependency, tempContext.rea, new axz(target, i), out resp))
					{
						// apqs in the result aborts the whole array with false, skipping later
						// elements and the bunch.
						if (0 != (resp & cvp.apqs))
						{
							return false;
						}

						passedNums = false;
					}

					if (allDependencies != null && dependency != null)
					{
						allDependencies.Add(dependency);
					}
				}

				// The bunch carries the element objects, their holders and the context's avbw,
				// avbx and avby; it is added only when no existing bunch matches under dw.dx, so
				// the same widths are parsed once.
				if (allDependencies != null && allDependencies.Count > 0)
				{
					fh[] a = new fh[allDependencies.Count];
					for (int z = 0; z < a.Length; z++)
					{
						a[z] = allDependencies[z].abss;
					}

					dw newBunch = new dw(
						cc.rdz,
						a,
						allDependencies.ToArray(),
						tempContext.rea.avbw(),
						cc.rea.avbx(),
						tempContext.rea.avby() as crn);

					if (!m_fontDataBunches.Exists(new Predicate<dw>(new dw.dx(ref newBunch).gaa)))
						m_fontDataBunches.Add(newBunch);
				}
			}

			return passedNums;
		}

		private bool CheckDictionary(agi<bnj> cc, cod objKind, crn target, biw relativeTo, biw explicitTarget)
		{
			if (target == null)
			{
				cc.rel(this, objKind);
				return false;
			}

			// okay collects failures from every part below; only apqs from a nested CheckValue or
			// an avtc misuse returns early.
			bool okay = true;

			bnj cd = cc.rdy;

			// ddt.avtc itself only applies to values held in a ye; anywhere else it fails.
			if (object.ReferenceEquals(cd, ddt.avtc))
			{
				if (relativeTo == null || !(relativeTo.abss is ye))
				{
					cc.rej(this, objKind, FormatText(car.aive(-715330773), cd.alqv));
					return false;
				}
			}
			else if (0 != (cd.adow & (did.apfm | did.apfn)))
			{
				if (relativeTo == null)
				{
					cc.rej(this, objKind, FormatText(car.aive(-715330773), ddt.avtc.alqv));
					okay = false;
				}
				else
				{
					relativeTo.abtd(new dck(ddt.avtc, target));
					Enqueue(relativeTo);
					Atom resources;
					switch (cd.alqu)
					{
						case au.ContentStream:
							AddContentStream(cd, relativeTo, cc.rea.avbw(), cc.rea.avbx(), cc.rea.avby() as crn, avn.Full);
							break;

						// The value under the key car.aive(-715259346) is added to the holder's
						// abti after abtj(true), unless cpp.apnw is true for it.
						case au.FormXObject:
							resources = Resolve(target.aqld(car.aive(-715259346)), relativeTo);
							if (!cpp.apnw(resources))
							{
								relativeTo.abtj(true);
								relativeTo.abti().Add(resources);
							}
							AddContentStream(cd, relativeTo, cc.rea.avbw(), cc.rea.avbx(), cc.rea.avby() as crn, avn.Full);
							break;

						// Same handling as FormXObject, but TilingPattern streams get mode None
						// and Annotation streams Partial.
						case au.TilingPattern:
						case au.Annotation:
							resources = Resolve(target.aqld(car.aive(-715259346)), relativeTo);
							if (!cpp.apnw(resources))
							{
								relativeTo.abtj(true);
								relativeTo.abti().Add(resources);
							}
							AddContentStream(cd, relativeTo, cc.rea.avbw(), cc.rea.avbx(), cc.rea.avby() as crn,
								cd.alqu == au.TilingPattern ? avn.None : avn.Partial);
							break;

						// A CharProc with resources from avcb is recorded with avbz, avca and
						// those resources after abtj(false); without them it falls back to avbw,
						// avbx and avby.
						case au.CharProc:
							if (cpp.apnw(cc.rea.avcb()))
							{
								AddContentStream(cd, relativeTo, cc.rea.avbw(), cc.rea.avbx(), cc.rea.avby() as crn, avn.None);
							}
							else
							{
								relativeTo.abtj(false);
								relativeTo.abti().Add(cc.rea.avcb());
								AddContentStream(cd, relativeTo, cc.rea.avbz(), cc.rea.avca(), cc.rea.avcb() as crn, avn.None);
							}
							break;

						// AppearanceStream always adds one entry to abti, the shared empty
						// dictionary when cpp.apnw is true for the resources, and its stream gets
						// no document, description or resources of its own.
						case au.AppearanceStream:
							relativeTo.abtj(true);
							resources = Resolve(target.aqld(car.aive(-715259346)), relativeTo);
							relativeTo.abti().Add(!cpp.apnw(resources) ? resources : PdfADefinition.GetEmptyDictionary());
							AddContentStream(cd, relativeTo, null, null, null, avn.Full);
							break;
					}
				}
			}

			{
				// These four kinds call abtk on their holder before any entry is walked.
				au t = cd.alqu;
				if (t == au.Page || t == au.Pages || t == au.Group || t == au.Template)
				{
					if (relativeTo != null)
					{
						relativeTo.abtk();
					}
				}
			}

            // This cycles through our list of known dictionary entries.
            KeyValuePair<string, cob>[] xxy = cd.adoy;

            // The entry walk runs when known entries exist, or when rules for other keys exist and
            // the dictionary is not empty.
            if (xxy != null || ((cd.adoz != null || cd.adpa != null) && target.Count > 0))
			{
				agi<chs> tempContext = cc.rei();

				// Each adox condition that matches the dictionary is set. A condition naming a cnk
				// type also brings that type's check: queued on the holder, or run here at once
				// when there is no holder.
				if (cd.adox != null)
				{
                    for (int i = 0; i < cd.adox.Length; i++)
					{
                        aaf condition = cd.adox[i];

						if (MatchesCondition(condition, cc.rdz, target, relativeTo, explicitTarget))
						{
							SetCondition(cc.rea, relativeTo ?? explicitTarget, condition);

							cnk yetAnother = condition.ovu as cnk;
							if (yetAnother != null)
							{
								dck pressure = new dck(ddt.avyh(yetAnother.ppo()), target);
								if (relativeTo != null)
								{
									relativeTo.abtd(pressure);
									Enqueue(relativeTo);
								}
								else
								{
									pressure.avci(cc.rea);
									if (!CheckConformance(new axg(ref tempContext, pressure), cod.aorm(), target, relativeTo, relativeTo ?? explicitTarget))
									{
										okay = false;
									}
									pressure.avcj();
								}
							}
						}
					}
				}

				// shingle (from avcl) records values learnt per key. When it is null, apqj keys
				// are not checked at all and apqk keys are not recorded.
				bqq shingle = cc.rea.avcl();
				int ext = 0;
				if (xxy != null)
				{
					agi<chs> tempContext2 = tempContext;
					biw explicitDependency = relativeTo ?? explicitTarget;
					for (int lm = 0; lm < xxy.Length; lm++)
					{
						string key = xxy[lm].Key;
						cob proto = xxy[lm].Value;

						cvp dp = proto.aoqn & (cvp.apqj | cvp.apqk);
						// The first key that records into the shingle moves tempContext2 to a new
						// context from avcp(); comparing references keeps this to a single switch
						// per dictionary.
						if (shingle != null && object.ReferenceEquals(tempContext2.rea, tempContext.rea))
						{
							if (dp == cvp.apqj || dp == cvp.apqk || 0 != (proto.aoqn & cvp.apql))
							{
								tempContext2 = new agi<chs>(tempContext.rdy, tempContext.rdz,
											tempContext.rea.avcp(), tempContext.reg(), tempContext.rec);
							}
						}

						Atom out6 = target.aqld(key);
						// ext counts known keys that are present; when it equals Count later, the
						// unknown-key pass is skipped.
						if (out6 != null)
							ext++;

						bool learnt = false;
						bool described = false;
						bool isReference = false;
						Atom learntOld = null;
						biw dependency = null;
						fh learntAt = null;
						string description = null;
						bool check = true;

						switch (dp)
						{
							// A present value (a ww counts as absent) is recorded through aewo
							// with its holder or a description; an absent one is taken from the
							// shingle with aewn, along with its location, and then checked like a
							// present value.
							case cvp.apqj:
								// A reserved key, looked up through the shingling when missing.
								if (shingle == null)
									check = false;
								else
								{
									learnt = true;

									dependency = ResolveIndirect(out6, explicitDependency, out learntOld, ref isReference);
									if (dependency != null)
										learntOld = dependency.abst;
									if (learntOld is ww)
										learntOld = null;

									if (learntOld == null)
									{
										out6 = learntOld = shingle.aewn(key, out learntAt, out description, out dependency);
									}
									else
									{
										if (dependency != null)
											learntAt = dependency.abss;
										else
										{
											learntAt = tempContext2.rdz;
											description = GetErrorDescription<chs>(ref tempContext2, key);
										}

										tempContext2.rea.avcl().aewo(key, learntOld, learntAt, description, dependency);
									}
									described = true;
								}
								break;

							// A present value is recorded with its holder; a description is only
							// made for a direct value.
							case cvp.apqk:
								// Only recorded in the shingling; not checked here.
								check = false;
								if (shingle != null)
								{
									learnt = true;

									dependency = ResolveIndirect(out6, explicitDependency, out learntOld, ref isReference);
									if (dependency != null)
										learntOld = dependency.abst;
									if (learntOld is ww)
										learntOld = null;

									if (dependency != null)
									{
										learntAt = dependency.abss;
										described = true;
									}
									else
									{
										learntAt = tempContext2.rdz;
										if (learntOld != null)
										{
											description = GetErrorDescription<chs>(ref tempContext2, key);
											described = true;
										}
									}

									if (learntOld != null)
										tempContext2.rea.avcl().aewo(key, learntOld, learntAt, description, dependency);
								}
								break;

							// A missing value is taken from the shingle, but a present one is not
							// recorded.
							case cvp.apqj | cvp.apqk:
								// A reserved key, taken from the shingling when missing.
								if (shingle == null)
									check = false;
								else
								{
									learnt = true;

									dependency = ResolveIndirect(out6, explicitDependency, out learntOld, ref isReference);
									if (dependency != null)
										learntOld = dependency.abst;
									if (learntOld is ww)
										learntOld = null;

									if (learntOld == null)
									{
										out6 = learntOld = shingle.aewn(key, out learntAt, out description, out dependency);
										described = true;
									}
									else if (dependency != null)
									{
										learntAt = dependency.abss;
										described = true;
									}
									else
										learntAt = tempContext2.rdz;
								}
								break;
						}

						if (!check)
						{
							// A skipped key still sets the first chu condition listed in its
							// prototype's aoqo.
							if (proto.aoqo != null)
							{
								for (int j = 0; j < proto.aoqo.Length; j++)
								{
									chu drop = proto.aoqo[j] as chu;
									if (drop == null)
										continue;
									SetCondition(cc.rea, relativeTo ?? explicitTarget, drop);
									break;
								}
							}
							continue;
						}

						switch (cd.alqu)
						{
							case au.Page:
							case au.Pages:
							case au.Group:
							case au.Template:
								// For these kinds the key car.aive(-715259346) is passed to avcf
								// with its location and a description made only when needed. The
								// context's avby, or the shared empty dictionary when cpp.apnw is
								// true for it, goes into the holder's abth and abti and the
								// dependency's abti.
								if (key == car.aive(-715259346))
								{
									if (!learnt)
									{
										dependency = ResolveIndirect(out6, explicitDependency, out learntOld, ref isReference);
										if (dependency != null)
											learntOld = dependency.abst;
										if (learntOld is ww)
											learntOld = null;

										if (dependency != null)
										{
											learntAt = dependency.abss;
											described = true;
										}
										else
										{
											learntAt = tempContext2.rdz;
										}
									}

									if (!described)
									{
										described = true;
										description = GetErrorDescription<chs>(ref tempContext2, key);
									}

									tempContext2.rea.avcf(learntAt, description, learntOld);

									if (relativeTo != null || dependency != null)
									{
										Atom newKey = !cpp.apnw(tempContext2.rea.avby()) ?
											tempContext2.rea.avby() : PdfADefinition.GetEmptyDictionary();

										if (relativeTo != null)
										{
											relativeTo.abtj(true);
											relativeTo.abth().Add(newKey);
											relativeTo.abti().Add(newKey);
										}

										if (dependency != null)
										{
											dependency.abtj(true);
											dependency.abti().Add(newKey);
										}
									}
								}
								break;

							case au.Type3Font:
								// Type3Font passes the same key to avcg only, without touching the
								// holder lists.
								if (key == car.aive(-715259346))
								{
									if (!learnt)
									{
										dependency = ResolveIndirect(out6, explicitDependency, out learntOld, ref isReference);
										if (dependency != null)
											learntOld = dependency.abst;
										if (learntOld is ww)
											learntOld = null;

										if (dependency != null)
										{
											learntAt = dependency.abss;
											described = true;
										}
										else
										{
											learntAt = tempContext2.rdz;
										}
									}

									if (!described)
									{
										described = true;
										description = GetErrorDescription<chs>(ref tempContext2, key);
									}

									tempContext2.rea.avcg(learntAt, description, learntOld);
								}
								break;
						}

						cvp resp;
						// automaticRepair is true for dictionary entries; the cub carries the key
						// as its label.
						if (!CheckValue(true, new cub(ref tempContext2, key),
								proto, out6, relativeTo, explicitTarget, ref dependency,
								cc.rea, new axz(target, key, false), out resp))
						{
							// apqs aborts the dictionary with false; the context made at the
							// shingle switch is closed first.
							if (0 != (resp & cvp.apqs))
							{
								if (!object.ReferenceEquals(tempContext2.rea, tempContext.rea))
								{
									tempContext2.rea.avcj();
								}
								return false;
							}

							okay = false;
						}
					}
				}

				// Keys that are not in the list of known entries.
				if (cd.adoz != null || cd.adpa != null)
				{
					if (target.Count > ext)
					{
						// adoz is a name rule for keys outside the known list; CheckName gets the
						// key as val and no atom.
						acy ok = cd.adoz == null ? null : (acy)cd.adoz.ppp();
						using (crn.crq walk = target.aqlv())
						{
							while (walk.MoveNext())
							{
								KeyValuePair<string, Atom> ii = walk.Current;

								// Each unknown key is compared against every known key, so n
								// entries and m known keys cost n × m string comparisons.
								if (xxy != null)
								{
									bool ecs = false;
									for (int lm = 0; lm < xxy.Length; lm++)
									{
										if (xxy[lm].Key == ii.Key)
										{
											ecs = true;
											break;
										}
									}

									// Don't catalogue things that we've already catalogued.
									if (ecs)
										continue;
								}

								if (ok != null)
								{
									dck snip = cc.rea.avcq(ok, cd.adoz.aoqn, ii.Value, false);
									if (!CheckName(new agi<acy>(ok, cc.rdz, snip, cc.reh(), car.aive(-715330233) + ii.Key),
										objKind, null, ii.Key, null, relativeTo ?? explicitTarget))
									{
										okay = false;
									}
									snip.avcj();
								}

								// adpa is the value rule for keys outside the known list, with the
								// same apqs abort as known entries.
								if (cd.adpa != null)
								{
									biw dependency = null;

									cvp resp;
									if (!CheckValue(true, new cub(ref tempContext, ii.Key),
										cd.adpa, ii.Value, relativeTo, explicitTarget, ref dependency,
										cc.rea, new axz(target, ii.Key), out resp))
									{
										if (0 != (resp & cvp.apqs))
										{
											return false;
										}

										okay = false;
									}
								}
							}
						}
					}
				}
			}

            // Without apfp no font check runs. Each font check reports its own errors and returns
            // false to mark failure without stopping the others.
            if (0 == (cd.adow & did.apfp))
                return okay;
            switch (cd.alqu)
            {
                case au.Type1Font:
                case au.MMType1Font:
                    if (!CheckType1Font(ref cc, target, relativeTo))
                        okay = false;
                    break;

                case au.TrueTypeFont:
                    if (!CheckTrueTypeFont(ref cc, target, relativeTo))
                        okay = false;
                    break;

                case au.Type3Font:
                    if (!CheckType3Font(ref cc, target, relativeTo))
                        okay = false;
                    break;

                case au.CIDFontType2:
                    if (!CheckCidFont(ref cc, target, relativeTo))
                        okay = false;
                    break;

                case au.Type0Font:
                    if (!CheckType0Font(ref cc, target))
                        okay = false;
                    break;
            }

            return okay;
		}

		private bool HasStandardEncoding(ref agi<bnj> cc, crn target)
		{
			// A named encoding counts as standard when akna accepts the name.
			Atom tObj = Resolve(target.aqld(car.aive(-715247017)), null);
			hs tObj2 = tObj as hs;
			if (tObj2 != null)
				return cew.akna(tObj2.hgz());

			// A dictionary encoding counts when its base name passes akna and the array under
			// car.aive(-715225149) is missing or empty.
			crn tObj3 = tObj as crn;
			if (tObj3 != null)
			{
				tObj2 = Resolve(tObj3.aqld(car.aive(-715225090)), null) as hs;
				if (tObj2 != null)
				{
					if (!cew.akna(tObj2.hgz()))
						return false;

					ahw tObj35 = Resolve(tObj3.aqld(car.aive(-715225149)), null) as ahw;
					return tObj35 == null || !(tObj35.Count > 0);
				}
			}

			// Only Type1Font gets the last chance: the name under car.aive(-715239678), passed
			// through akmz, must satisfy aknb.
			if (cc.rdy.alqu != au.Type1Font)
				return false;

			tObj2 = Resolve(target.aqld(car.aive(-715239678)), null) as hs;
			return tObj2 != null && cew.aknb(cew.akmz(tObj2.hgz()));
		}

		private bool CheckGlyphWidths(ref agi<bnj> cc, crn target, biw druid, crn descriptor)
		{
			// Returns true when there is nothing to compare, and false only for bad
			// FirstChar/LastChar-style values, too few widths, or too few glyphs matching; the
			// walker compares each glyph with the Widths entry.
			WidthWalker their = new WidthWalker();
			their.Validator = this;

			bool isReference = false;
			Atom direct;
			biw fontFile;
			au t = cc.rdy.alqu;
			if (t == au.Type1Font || t == au.MMType1Font)
				fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715224909)), null, out direct, ref isReference);
			else if (t == au.TrueTypeFont)
				fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715224960)), null, out direct, ref isReference);
			else
				return true;

			// A second key is tried only when the first gave no reference and cpp.apnw is true for
			// its direct value.
			if (fontFile == null)
			{
				if (!cpp.apnw(direct))
					return true;
				isReference = false;
				fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715246933)), null, out direct, ref isReference);
				if (fontFile == null)
					return true;
			}

			if (!(fontFile.abss is ye))
				return true;

			their.Widths = Resolve(target.aqld(car.aive(-715199981)), null) as ahw;
			int widthCount = their.Widths == null ? 0 : their.Widths.Count;
			if (widthCount <= 0)
				return true;

			dqo cell = Resolve(target.aqld(car.aive(-715199950)), null) as dqo;
			if (cell == null)
				return true;
			// Both character codes must lie in 0 to 255; a code outside fails the check rather
			// than skipping it.
			int firstChar = cell.baqd();
			if (firstChar < 0 || firstChar >= 256)
				return false;
			cell = Resolve(target.aqld(car.aive(-715199998)), null) as dqo;
			if (cell == null)
				return true;
			int lastChar = cell.baqd();
			if (lastChar < 0 || lastChar >= 256)
				return false;

			if (firstChar > lastChar)
				return true;
			// There must be at least lastChar - firstChar + 1 widths. Example: codes 32 to 126
			// need 95; 94 widths fail.
			if (widthCount <= lastChar - firstChar)
				return false;

			// bmn names the font for the native call: the holder's object when there is one,
			// otherwise the dictionary with its object id and description.
			bmn thinAir = druid == null ? new bmn(target, cc.rdz.gpi(), GetErrorDescription<bnj>(ref cc)) : new bmn(druid.abss);

			their.IntSize = Marshal.SizeOf(typeof(int));
			int wantedChars = lastChar - firstChar + 1;
			// The native call walks codes firstChar to lastChar and calls WidthWalker.OnGlyph for
			// each; the check passes when it reports at least as many characters as requested.
			int charsAvailable = m_parser.nnl().agnv(m_parser.nnm(), thinAir.adil(), thinAir.adii(), thinAir.adif(), 0,
				new uint[] { (uint)firstChar, (uint)lastChar }, 1, new duo(their.OnGlyph));
			return (charsAvailable >= wantedChars);
		}

		private bool CheckType1Font(ref agi<bnj> cc, crn target, biw druid)
		{
			// Outside strict mode Type 1 fonts are not checked here.
			if (!bica())
				return true;

			bool okay = true;
			crn descriptor = Resolve(target.aqld(car.aive(-715246908)), null) as crn;
			Atom charSet = null;
			if (descriptor != null)
			{
				charSet = Resolve(descriptor.aqld(car.aive(-715246292)), null);
				// When cpp.apnw is true for the descriptor's value under car.aive(-715246292), a
				// font name akmy accepts is an error.
				if (cpp.apnw(charSet))
				{
					hs fontName = Resolve(descriptor.aqld(car.aive(-715224979)), null) as hs;
					if (fontName != null && cew.akmy(fontName.hgz()))
					{
						cc.rej(this, cod.aosm(), car.aive(-715330224));
						okay = false;
					}
				}

				if (!CheckGlyphWidths(ref cc, target, druid, descriptor))
				{
					cc.rej(this, cod.aosn(), car.aive(-715330293));
					okay = false;
				}

				bool isReference = false;
				Atom direct;
				// The font file comes from the first key or, when that is absent, the fallback
				// key; a file held in a ye is registered for metadata with isDocument false.
				biw fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715224909)), null, out direct, ref isReference);
				if (fontFile == null && cpp.apnw(direct))
				{
					isReference = false;
					fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715246933)), null, out direct, ref isReference);
				}
				if (fontFile != null && fontFile.abss is ye)
					RegisterMetadata(fontFile.abst as crn, false);
			}

			// The checks below run only when bicb() is true.
			if (!bicb())
				return okay;

			// Nothing more is checked when cpp.apnw is false for the value under
			// car.aive(-715243742) or the encoding passes HasStandardEncoding.
			if (!cpp.apnw(Resolve(target.aqld(car.aive(-715243742)), null)) || HasStandardEncoding(ref cc, target))
				return okay;

			hs encoding = Resolve(target.aqld(car.aive(-715247017)), null) as hs;
			if (encoding != null && cew.akna(encoding.hgz()))
				return okay;

			// Each name in the value, introduced by '/', is decoded with adt.pys and must satisfy
			// aknc; the first failure is reported and ends the check with false.
			dby wantResources = charSet as dby;
			if (wantResources != null)
			{
				char[] buffer = null;

				string decorated = wantResources.auxj();
				for (int i = 0; i < decorated.Length; i++)
				{
					if (decorated[i] != '/')
						continue;

					i++;
					if (!cew.aknc(adt.pys(decorated,
								i, decorated.Length - i,
								ref buffer, out i)))
					{
						cc.rej(this, cod.aosp(), FormatText(car.aive(-715330101), car.aive(-715243742)));
						return false;
					}
				}
			}

			return okay;
		}

		private bool CheckTrueTypeFont(ref agi<bnj> cc, crn target, biw druid)
		{
			// Outside strict mode TrueType fonts are not checked here.
			if (!bica())
				return true;

			bool okay = true;
			crn descriptor = Resolve(target.aqld(car.aive(-715246908)), null) as crn;
			if (descriptor != null)
			{
				if (!CheckGlyphWidths(ref cc, target, druid, descriptor))
				{
					cc.rej(this, cod.aosn(), car.aive(-715330293));
					okay = false;
				}

				bool isReference = false;
				Atom direct;
				biw fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715224960)), null, out direct, ref isReference);
				if (fontFile == null && cpp.apnw(direct))
				{
					isReference = false;
					fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715246933)), null, out direct, ref isReference);
				}

				// Only a font file held in a ye is kept; any other holder is dropped, so the
				// native query below is skipped.
				if (fontFile != null)
				{
					if (fontFile.abss is ye)
					{
						RegisterMetadata(fontFile.abst as crn, false);
					}
					else
					{
						fontFile = null;
					}
				}

				dqo flags = Resolve(descriptor.aqld(car.aive(-715224966)), null) as dqo;
				if (flags != null)
				{
					// With bit 0x20 of the descriptor flags set, the encoding must be a name equal
					// to one of two given names. With the bit clear, an encoding for which
					// cpp.apnw is false is an error, and a native agns query with rd.kwc that
					// succeeds must report a use of 1.
					if ((flags.baqd() & 0x20) != 0)
					{
						hs nKeyColourspace = Resolve(target.aqld(car.aive(-715247017)), null) as hs;
						string kcsName = nKeyColourspace == null ? null : nKeyColourspace.hgz();

						if (kcsName != car.aive(-715259688) &&
							kcsName != car.aive(-715259598))
						{
							cc.rej(this, cod.aoso(), car.aive(-715330131));
							okay = false;
						}
					}
					else
					{
						if (!cpp.apnw(Resolve(target.aqld(car.aive(-715247017)), null)))
						{
							cc.rej(this, cod.aoso(), car.aive(-715330445));
							okay = false;
						}

						if (fontFile != null)
						{
							bmn wagon = druid == null ? new bmn(target, cc.rdz.gpi(), GetErrorDescription<bnj>(ref cc)) : new bmn(druid.abss);
							int use;
							if (m_parser.nnl().agns(m_parser.nnm(), wagon.adil(), wagon.adii(), wagon.adif(),
								rd.kwc, 0, 0, out use) && use != 1)
							{
								cc.rej(this, cod.aoso(), car.aive(-715330515));
								okay = false;
							}
						}
					}
				}
			}

			if (!bicb())
				return okay;

			// Under bicb, a value under car.aive(-715243742) for which cpp.apnw is true fails
			// unless HasStandardEncoding holds.
			if (cpp.apnw(Resolve(target.aqld(car.aive(-715243742)), null)) &&
				!HasStandardEncoding(ref cc, target))
			{
				cc.rej(this, cod.aosp(), FormatText(car.aive(-715330101), car.aive(-715243742)));
				return false;
			}

			return okay;
		}

		private bool CheckType3Font(ref agi<bnj> cc, crn target, biw druid)
		{
			// The context is filled before the strict test because CharProcWalker reads it during
			// the native walk.
			WidthsContext context = new WidthsContext();
			context.Validator = this;
			context.Holder = druid;

			if (!bica())
				return true;

			bool okay = true;
			context.Widths = Resolve(target.aqld(car.aive(-715199981)), null) as ahw;
			int count = context.Widths == null ? 0 : context.Widths.Count;
			if (count > 0)
			{
				// Bad codes or too few widths set okay false and count 0, which skips the glyph
				// walk; firstChar above lastChar skips it without failing.
				int firstChar = 0;
				int lastChar = 0;
				dqo cell = Resolve(target.aqld(car.aive(-715199950)), null) as dqo;
				if (cell != null)
				{
					firstChar = cell.baqd();
					if (firstChar < 0 || firstChar >= 256)
					{
						okay = false;
						cell = null;
					}
					else
					{
						cell = Resolve(target.aqld(car.aive(-715199998)), null) as dqo;
					}
				}

				if (cell == null)
				{
					count = 0;
				}
				else
				{
					lastChar = cell.baqd();
					if (lastChar < 0 || lastChar >= 256)
					{
						okay = false;
						count = 0;
					}
					else if (firstChar > lastChar)
					{
						count = 0;
					}
					else if (count < lastChar - firstChar + 1)
					{
						okay = false;
						count = 0;
					}
				}

				if (count > 0)
				{
					CharProcWalker walker = new CharProcWalker();
					walker.Context = context;

					bool isReference = false;
					Atom direct;
					// The char-proc dictionary may be a reference or a direct value; the walker
					// resolves each glyph's entry relative to its holder or the font's holder.
					walker.CharProcsHolder = ResolveIndirect(target.aqld(car.aive(-715199335)), walker.Context.Holder, out direct, ref isReference);
					walker.CharProcs = (direct ?? (walker.CharProcsHolder == null ? null : walker.CharProcsHolder.abst)) as crn;

					bmn fontRef = walker.Context.Holder == null ?
						new bmn(target, cc.rdz.gpi(), GetErrorDescription<bnj>(ref cc)) :
						new bmn(walker.Context.Holder.abss);

					walker.IntSize = Marshal.SizeOf(typeof(int));
					walker.PointerSize = Marshal.SizeOf(typeof(IntPtr));
					int wantedChars = lastChar - firstChar + 1;
					// The dzu is registered before the walk so ValidateDocument can later match
					// each recorded width with the width measured in that char proc's stream.
					walker.Check = new dzu(ref cc);
					m_charProcChecks.Add(walker.Check);
					count = m_parser.nnl().agnw(m_parser.nnm(), fontRef.adil(), fontRef.adii(), fontRef.adif(),
						(uint)firstChar, (uint)lastChar, new duo(walker.OnGlyph));
					// The native call returns the number of codes walked; fewer than requested
					// fails.
					if (count < wantedChars)
						okay = false;
				}
			}

			if (!bicb())
				return okay;

			if (cpp.apnw(Resolve(target.aqld(car.aive(-715243742)), null)) &&
				!HasStandardEncoding(ref cc, target))
			{
				cc.rej(this, cod.aosp(), FormatText(car.aive(-715330101), car.aive(-715243742)));
				return false;
			}

			return okay;
		}

		private bool CheckCidFont(ref agi<bnj> cc, crn target, biw druid)
		{
			// Only checked in strict mode and when the font file holder is a ye.
			if (!bica() || druid == null || !(druid.abss is ye))
				return true;

			// bddu with yv.ogf returns text about the font program; GC.KeepAlive keeps the
			// holder's object reachable until that call has returned.
			string result = druid.abss.gox.bddu(yv.ogf, 0, 0, null);
			GC.KeepAlive(druid.abss);
			if (result == null)
			{
				cc.rej(this, cod.aosk(), car.aive(-715330358));
				return false;
			}

			int glyphCount;
			// Text that adj.pvy cannot parse as a number is not checked further; a parsed count
			// must equal the declared count, with a missing declaration read as 0.
			if (!adj.pvy(result, out glyphCount))
				return true;

			dqo declared = Resolve(target.aqld(car.aive(-715251293)), null) as dqo;
			int declaredCount = declared == null ? 0 : declared.baqd();
			if (glyphCount != declaredCount)
			{
				cc.rej(this, cod.aosk(), car.aive(-715330380));
				return false;
			}

			return true;
		}

		private bool CheckType0Font(ref agi<bnj> cc, crn target)
		{
			if (!bica())
				return true;

			ahw descendants = Resolve(target.aqld(car.aive(-715247098)), null) as ahw;
			// Only the first descendant is examined; without one there is nothing to check.
			crn descendant = descendants == null || descendants.Count <= 0 ? null : Resolve(descendants[0], null) as crn;
			if (descendant == null)
				return true;

			bool okay = true;
			hs name;
			crn descriptor = Resolve(descendant.aqld(car.aive(-715246908)), null) as crn;
			if (descriptor != null)
			{
				// When cpp.apnw is true for the value under car.aive(-715224213), a font name akmy
				// accepts is an error.
				if (cpp.apnw(Resolve(descriptor.aqld(car.aive(-715224213)), null)))
				{
					name = Resolve(descriptor.aqld(car.aive(-715224979)), null) as hs;
					if (name != null && cew.akmy(name.hgz()))
					{
						cc.rej(this, cod.aosm(), car.aive(-715329711));
						okay = false;
					}
				}

				biw fontFile = null;
				bool isReference = false;
				Atom direct = null;
				name = Resolve(descendant.aqld(car.aive(-715246868)), null) as hs;
				// The first font-file key is used only when the descendant's subtype equals a
				// given name; otherwise the fallback key is tried.
				if (name != null && name.hgz() == car.aive(-715243923))
				{
					fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715224960)), null, out direct, ref isReference);
				}
				if (fontFile == null && cpp.apnw(direct))
				{
					isReference = false;
					fontFile = ResolveIndirect(descriptor.aqld(car.aive(-715246933)), null, out direct, ref isReference);
				}
				if (fontFile != null && fontFile.abss is ye)
					RegisterMetadata(fontFile.abst as crn, false);
			}

			crn systemInfo = Resolve(descendant.aqld(car.aive(-715239661)), null) as crn;
			if (systemInfo == null)
				return okay;

			bool compatible = true;
			bool identity = false;
			name = null;
			// Registry and ordering come from the descendant's system-info dictionary; either may
			// be missing.
			dby text = Resolve(systemInfo.aqld(car.aive(-715239467)), null) as dby;
			string registry = text == null ? null : text.auxj();
			text = Resolve(systemInfo.aqld(car.aive(-715239518)), null) as dby;
			string ordering = text == null ? null : text.auxj();

			if (registry != null || ordering != null)
			{
				compatible = false;
				Atom encoding = Resolve(target.aqld(car.aive(-715247017)), null);
				name = encoding as hs;
				// A named encoding equal to one of two names is identity and compatible. With both
				// strings present, a name in a known group must match its ordering and the
				// registry must equal a fixed string. With only one of the two present it stays
				// incompatible.
				if (name != null)
				{
					string encodingName = name.hgz();
					if (encodingName == car.aive(-715247068) || encodingName == car.aive(-715247049))
					{
						identity = true;
						compatible = true;
					}
					else if (registry != null && ordering != null)
					{
						string expectedOrdering = GetCMapOrdering(encodingName);
						if (expectedOrdering != null)
							compatible = ordering == expectedOrdering;

						if (compatible && registry != car.aive(-715329562))
							compatible = false;
					}
				}
				else
				{
					crn cmap = encoding as crn;
					// A dictionary encoding whose name is one of the two identity names is
					// compatible; otherwise its own system info must match both registry and
					// ordering. A non-dictionary, non-name encoding counts as compatible.
					if (cmap != null)
					{
						name = Resolve(cmap.aqld(car.aive(-715239861)), null) as hs;
						if (name != null)
						{
							string cmapName = name.hgz();
							if (cmapName == car.aive(-715247068) || cmapName == car.aive(-715247049))
								compatible = true;
						}

						if (!compatible)
							cmap = Resolve(cmap.aqld(car.aive(-715239661)), null) as crn;
					}

					if (cmap == null)
						compatible = true;

					if (!compatible)
					{
						text = Resolve(cmap.aqld(car.aive(-715239467)), null) as dby;
						if (registry == (text == null ? null : text.auxj()))
						{
							text = Resolve(cmap.aqld(car.aive(-715239518)), null) as dby;
							if (ordering == (text == null ? null : text.auxj()))
								compatible = true;
						}
					}
				}

				if (!compatible)
				{
					cc.rej(this, cod.aosi(), car.aive(-715329550));
					okay = false;
				}
			}

			// Identity encodings and levels without bicb need no further check.
			if (identity || !bicb())
				return okay;

			// The listed registry and ordering pairs, or a value under car.aive(-715243742) for
			// which cpp.apnw is false, end the check.
			if (registry == car.aive(-715329562) &&
				(ordering == car.aive(-715329783) || ordering == car.aive(-715329790) ||
				 ordering == car.aive(-715329775) || ordering == car.aive(-715329556)) ||
				!cpp.apnw(Resolve(target.aqld(car.aive(-715243742)), null)))
			{
				return okay;
			}

			if (!identity)
			{
				// When registry or ordering is missing, identity can still come from the encoding
				// name, read again when both are missing.
				if (registry == null || ordering == null)
				{
					if (registry == null && ordering == null)
						name = Resolve(target.aqld(car.aive(-715247017)), null) as hs;

					if (name != null)
					{
						string encodingName = name.hgz();
						if (encodingName == car.aive(-715247068) || encodingName == car.aive(-715247049))
							identity = true;
					}
				}
			}

			if (!identity)
			{
				cc.rej(this, cod.aosp(), FormatText(car.aive(-715330101), car.aive(-715243742)));
				return false;
			}

			return okay;
		}

		private static string GetCMapOrdering(string cmapName)
		{
			// Groups are tried in order, so a name in several groups takes the first group's
			// ordering; a name in none gives null, which CheckType0Font treats as no ordering to
			// match.
			if (IsAnyOf(cmapName, s_cmapGroup1))
				return car.aive(-715329783);
			if (IsAnyOf(cmapName, s_cmapGroup2))
				return car.aive(-715329790);
			if (IsAnyOf(cmapName, s_cmapGroup3))
				return car.aive(-715329775);
			if (IsAnyOf(cmapName, s_cmapGroup4))
				return car.aive(-715329556);
			return null;
		}

		private static bool IsAnyOf(string value, int[] keys)
		{
			// Each key is turned into text on every call; the lists are short and scanned
			// linearly.
			for (int i = 0; i < keys.Length; i++)
			{
				if (value == car.aive(keys[i]))
					return true;
			}
			return false;
		}

		private static chs ResolveDefinition(cob.coc temp, cob br, dga resobj, fh relativeTo, Atom explicitTarget, Atom specialTarget)
		{
			// A prepared definition in aorc wins outright; otherwise aorb, then the cnk type
			// lookup, then ppp() supply the start, which ResolveType then refines.
			if (temp.aorc != null)
				return temp.aorc;

			chs output = temp.aorb;
            if (output == null)
            {
                cnk tAsTypical = br as cnk;
                if (tAsTypical != null)
                    output = ddt.avyh(tAsTypical.ppo());
                else
                {
                    output = br.ppp();
                    if (output == null)
                        return null;
                }
            }
			return ResolveType(output, resobj, relativeTo, explicitTarget, specialTarget);
		}

		/// <summary>
		/// Checks the conformance of a given value against a "prototype" value (called proto).
		/// </summary>
		private bool CheckValue(bool automaticRepair, cub cc, cob proto, Atom value, biw relativeToObj, biw explicitTarget, ref biw dependency,
				dck cd, axz relativeToDoc, out cvp modes)
		{
			bool isReference = false;
			Atom finalAtom = null;

			// Unless cpp.apnx accepts the value as it stands, a reference is followed; the
			// holder's abst becomes finalAtom. The holder is passed back through dependency, which
			// CheckArray collects.
			if (!cpp.apnx(value, automaticRepair))
			{
				dependency = ResolveIndirect(value, relativeToObj ?? explicitTarget, out finalAtom, ref isReference);
				if (dependency != null)
					finalAtom = dependency.abst;
			}

			// disc is the context's avck() state; deferred checks are handed to it through allp
			// and its allj is passed to fep.
			chc disc = cc.arsk().avck();
			bool normalPass = true;
			modes = proto.aoqn;

			List<bgf> dependents = null;

			// The missing-value path: rules are evaluated with no value, bclw passes at once, and
			// the result picks between deferring and reporting now.
			if (cpp.apnx(finalAtom, automaticRepair))
			{
				eif statusFlags = EvaluateRules(ref cc, proto, null, ref modes, ref dependents);
				eif outcome = statusFlags & eif.bclx;

				switch (outcome)
				{
					case eif.bclw:
						return true;
					case eif.bclv:
					case eif.bcly:
						normalPass = false;
						break;
				}

				// bclu or bcly defers to DeferredDependencyCheck, which re-runs only the
				// dependencies later; otherwise ReportMissing runs now.
				if (outcome == eif.bclu || outcome == eif.bcly)
				{
					disc.allp(new chc.che(new DeferredDependencyCheck(this,
											 ref cc, proto, modes, dependents).Run));
				}
				else
				{
					if (!ReportMissing(ref cc, proto, modes, dependents))
						normalPass = false;
				}
				return normalPass;
			}

			// The highest ppn() among the specs used is compared with alqt below and reported
			// through arss.
			ate shingle = proto.ppn();
			Atom fallbackKey = disc == null ? null : disc.allj;
			dga ifOld = CreateResolver(cd);
			eif statusFlags2 = 0;
			// The scratch list is shared by every CheckValue call and cleared here. A nested call
			// clears it too, so the specs are copied out of it before anything below can lead
			// back into CheckValue.
			List<cob> localStack = PdfADefinition.ScratchList;
			localStack.Clear();
			cob.coc temporaryContext = default(cob.coc);
			// fep picks the spec for this value, pushing intermediate specs onto the scratch list
			// and filling temporaryContext for ResolveDefinition.
			cob updatedSpecs = proto.fep(ifOld, dependency == null ? null : dependency.abss, finalAtom, fallbackKey, localStack, ref temporaryContext);
			localStack = new List<cob>(localStack);
			if (updatedSpecs != null)
			{
				// Expand out any new specs.
				if (localStack.Count > 0)
				{
					ApplyConditions(ref cc, proto, finalAtom, dependency, relativeToObj ?? explicitTarget);

					// Conditions run for indices Count-2 down to 0, so the last stacked spec is
					// skipped here, while rules below run for all from Count-1 down. Example:
					// three specs apply conditions at 1 and 0, then rules at 2, 1 and 0. Modes and
					// the highest ppn() accumulate.
					int last = localStack.Count - 1;
					while (last > 0)
					{
						last--;

						if (localStack[last].ppn() > shingle)
							shingle = localStack[last].ppn();

						modes |= localStack[last].aoqn;
						ApplyConditions(ref cc, localStack[last], finalAtom, dependency, relativeToObj ?? explicitTarget);
					}

					if (updatedSpecs.ppn() > shingle)
						shingle = updatedSpecs.ppn();

					modes |= updatedSpecs.aoqn;
				}

				// Add it on the end.
				ApplyConditions(ref cc, updatedSpecs, finalAtom, dependency, relativeToObj ?? explicitTarget);

				// In reverse, check them all.
				for (int i = localStack.Count; i > 0;)
				{
					i--;
					eif seaplane = EvaluateRules(ref cc, localStack[i], finalAtom, ref modes, ref dependents);
					switch (seaplane & eif.bclx)
					{
						// bclw from any spec passes the value at once, skipping reports and nested
						// checks.
						case eif.bclw:
							return true;

						case eif.bclv:
						case eif.bcly:
							normalPass = false;
							break;
					}
					statusFlags2 |= seaplane;
				}

				eif mc = EvaluateRules(ref cc, updatedSpecs, finalAtom, ref modes, ref dependents);
				switch (mc & eif.bclx)
				{
					case eif.bclw:
						return true;

					case eif.bclv:
					case eif.bcly:
						normalPass = false;
						break;
				}
				statusFlags2 |= mc;
			}

			if (shingle > cc.arsi().alqt)
			{
				cc.arss(this, shingle);
			}

			chs arbitrary = null;
			// Only direct values resolve a definition here; apfq on it adds apqp, which
			// ReportConditions turns into an error unless the value is a dsj.
			if (updatedSpecs != null && dependency == null)
			{
				arbitrary = ResolveDefinition(temporaryContext, updatedSpecs, ifOld, null, finalAtom, fallbackKey);

				bnj tArb = arbitrary as bnj;
				if (tArb != null &&
					0 != (tArb.adow & did.apfq))
				{
					modes |= cvp.apqp;
				}
			}

			eif statusFlags3 = statusFlags2 & eif.bclx;
			// bclu or bcly defers to DeferredValueCheck, which re-runs the dependencies and then
			// ReportConditions; otherwise conditions are reported now.
			if (statusFlags3 == eif.bclu || statusFlags3 == eif.bcly)
			{
				disc.allp(new chc.che(
						 new DeferredValueCheck(this,
							 ref cc, proto, value,
							 finalAtom, dependency, modes, statusFlags2,
							 dependents).Run));
			}
			else
			{
				if (!ReportConditions(ref cc, modes, statusFlags2,
						dependents, value, finalAtom, dependency))
					normalPass = false;
			}

			// No matching spec means a kind mismatch, reported from the prototype's own
			// definition.
			if (updatedSpecs == null)
			{
				cnk yetAnother = proto as cnk;
				arbitrary = (yetAnother == null) ? proto.ppp() : ddt.avyh(yetAnother.ppo());
				cc.arsq(this, cod.aorm(),
					(arbitrary == null || arbitrary.alra()) ?
						car.aive(-715330756) :
						FormatText(car.aive(-715330773), arbitrary.alqv));
				return false;
			}

			// apqr requires the resolved value to be the same atom (bhcw) as the aewl recorded in
			// the context's bqq.
			if (0 != (modes & cvp.apqr))
			{
				bqq alpha = cd.avcl();
				if (alpha != null && !Atom.bhcw(alpha.aewl, finalAtom))
				{
					cc.arsq(this, cod.aorm(), car.aive(-715329616));
					normalPass = false;
				}
			}
			else
			{
				// A cnk spec on a held value is not checked now: the holder is queued with a new
				// context. EnqueueAlways is forced when FindObject reported the object as newly
				// loaded.
				cnk yetAnother = updatedSpecs as cnk;
				if (yetAnother != null &&
					dependency != null)
				{
					dependency.abtd(cc.arsk().avcq(temporaryContext.aorb ?? ddt.avyh(yetAnother.ppo()),
						yetAnother.aoqn, finalAtom, true));
					EnqueueAlways(dependency, isReference);
				}
				else
				{
					if (arbitrary == null)
					{
						arbitrary = ResolveDefinition(temporaryContext, updatedSpecs, ifOld, dependency == null ? null : dependency.abss, finalAtom, fallbackKey);
						if (arbitrary == null)
							return normalPass;
					}

					bgf specifier = null;
					// With bclt set, the first dependent carrying aatl supplies the error kind,
					// through its agcu when it is a buq.
					if ((statusFlags2 & eif.bclt) != 0 && dependents != null)
					{
						for (int i = 0; i < dependents.Count; i++)
						{
							if ((dependents[i].aatw & brz.aatl) != 0)
							{
								specifier = dependents[i];
								break;
							}
						}
					}

					// avcq builds the nested context; a direct value also gets its location
					// relativeToDoc through avch.
					dck imgData = cc.arsk().avcq(arbitrary, updatedSpecs.aoqn, finalAtom, yetAnother != null);

					if (dependency == null)
					{
						imgData.avch(ref relativeToDoc);
					}

					// A held value is checked against its own object; a direct one uses the
					// parent's document, description and label.
					axg awg = dependency != null ? new axg(arbitrary, dependency.abss, imgData) :
						new axg(arbitrary, cc.arsj(), imgData, cc.arsn(), cc.arsh);
					buq moore = specifier as buq;
					if (!CheckConformance(awg, moore == null ? cod.aorm() : moore.agcu, finalAtom, dependency, relativeToObj ?? explicitTarget))
						normalPass = false;

					imgData.avcj();
				}
			}
			return normalPass;
		}

		private bool ReportMissing(ref cub cc, cob parent, cvp feople, List<bgf> dependents)
		{
			// Reports only when the value is required (apqn) and apqo is not set; otherwise the
			// missing value is accepted.
			if ((feople & (cvp.apqn | cvp.apqo)) == cvp.apqn)
			{
				bgf culler = null;
				wu bulker = null;

				string output;
				if (dependents != null)
				{
					bgf alpha = null;
					wu betta = null;
					// The first dependent with aatu wins; failing that, the first with aatl. Its
					// condition's mzg text is appended to the message between two fixed strings.
					for (int i = 0; i < dependents.Count; i++)
					{
						brz flag = dependents[i].aatw;
						// Take the first required flag.
						if (0 != (flag & brz.aatu))
						{
							culler = dependents[i];
							bulker = GetCondition(cc.arsk(), culler.aatv);
							break;
						}
						else if (alpha == null && 0 != (flag & brz.aatl))
						{
							alpha = dependents[i];
							betta = GetCondition(cc.arsk(), alpha.aatv);
						}
					}

					if (culler == null)
					{
						culler = alpha;
						bulker = betta;
					}
				}

				// The definition's name comes from ppp() or from the type ppo(); type 0 gives no
				// name and the shorter message.
				chs tagged = parent.ppp() ?? ((parent.ppo() == 0) ? null : ddt.avyh(parent.ppo()));
				string name = (tagged == null) ? null : tagged.pql();
				output = (name == null) ?
					FormatText(car.aive(-715330101), cc.arsh) :
					FormatText(car.aive(-715329942), cc.arsh, name);

				if (bulker != null && bulker.mzg() != null)
				{
					output += (car.aive(-715329982) + bulker.mzg() + car.aive(-715232171));
				}

				buq gibbon = culler as buq;
				cc.arso(this, gibbon == null ? cod.aorm() : gibbon.agcu, output);
				return false;
			}

			return true;
		}

		private bool ReportConditions(ref cub cc, cvp fish, eif meat, List<bgf> dependents, Atom relativeToObj, Atom explicitTarget, biw dependency)
		{
			// Reports when apqo is set or a dependency raised bcma. relativeToObj is the value as
			// written and explicitTarget the resolved atom, as CheckValue passes them.
			if (0 != (fish & cvp.apqo) || 0 != (meat & eif.bcma))
			{
				bool saveReport = false;
				bool gotDependencies = false;
				if (dependents != null)
				{
					// The loop stops once both the condition message and the slot check are done.
					for (int i = 0; i < dependents.Count && (!saveReport || !gotDependencies); i++)
					{
						bgf dep = dependents[i];

						brz flags = dep.aatw;
						if (!saveReport && 0 != (flags & brz.aatx))
						{
							string bar = null;
							// The value appears in the message only for required entries whose
							// resolved atom is present and not a dsj: names as text, strings
							// between two quote strings, others through ToString.
							if ((fish & cvp.apqn) == cvp.apqn && !cpp.apnw(explicitTarget) && !(explicitTarget is dsj))
							{
								hs explicitTargetName = explicitTarget as hs;
								if (explicitTargetName != null)
								{
									bar = explicitTargetName.hgz();
								}
								else
								{
									dby explicitTargetString = explicitTarget as dby;
									if (explicitTargetString != null)
									{
										bar = car.aive(-715248763) + explicitTargetString.auxj() + car.aive(-715248763);
									}
									else
									{
										bar = explicitTarget.ToString();
									}
								}
							}

							string fou = (bar == null) ?
								FormatText(car.aive(-715330040), cc.arsh) :
								FormatText(car.aive(-715329955), cc.arsh, bar);

							wu goo = GetCondition(cc.arsk(), dep.aatv);
							if (goo != null && goo.mzg() != null)
							{
								// Add extra spec message.
								fou += (car.aive(-715329982) + goo.mzg() + car.aive(-715232171));
							}

							buq hoo = dep as buq;
							cc.arso(this, hoo == null ? cod.aorm() : hoo.agcu, fou);

							saveReport = true;
						}

						if (!gotDependencies && 0 != (flags & brz.aaua) && dependency != null)
						{
							// Every such constraint has to depend on a single object
							// at a given slot.
							byq pin = (byq)dep;
							int test = pin.aifh;

							if (m_dependencyIds == null)
							{
								m_dependencyIds = new int[1];
								m_dependencyIds[test] = dependency.abss.gpi();
							}
							else if (m_dependencyIds[test] == 0)
							{
								m_dependencyIds[test] = dependency.abss.gpi();
							}
							else if (m_dependencyIds[test] != dependency.abss.gpi())
							{
								string flu = car.aive(-715330017);

								wu futu = GetCondition(cc.arsk(), dep.aatv);
								if (futu != null && futu.mzg() != null)
								{
									// Add extra spec message.
									flu += (car.aive(-715329982) + futu.mzg() + car.aive(-715232171));
								}

								cc.arsq(this, pin.agcu, flu);
								gotDependencies = true;
							}
						}
					}
				}

				// apqo with no dependent message still gets a generic one naming the entry.
				if (0 != (fish & cvp.apqo) && !saveReport)
				{
					cc.arso(this, cod.aorm(), FormatText(car.aive(-715330040), cc.arsh));
				}
			}

			// apqp requires the value as written to be a reference (dsj); apqq forbids it.
			if (0 != (fish & cvp.apqp) && !(relativeToObj is dsj))
			{
				cc.arsq(this, cod.aorm(), car.aive(-715329795));
				return false;
			}

			if (0 != (fish & cvp.apqq) && relativeToObj is dsj)
			{
				cc.arsq(this, cod.aorm(), car.aive(-715329840));
				return false;
			}

			return true;
		}

		private void ApplyConditions(ref cub cc, cob parent, Atom ename, biw dependency, biw skilling)
		{
			wu[] dependents = parent.aoqo;
			if (dependents == null)
				return;

			for (int i = 0; i < dependents.Length; i++)
			{
				wu culler = dependents[i];

				// Conditions already met are skipped, so each is set at most once.
				if (IsConditionMet(cc.arsk(), culler))
					continue;

				bool notifyOnFinish = false;
				switch (culler.llr())
				{
					// pll always applies; pln compares name or string text with llp; plo needs a
					// number equal to pad; plp needs a number sharing a bit with bbkv; plq runs
					// MatchesCondition.
					case ebb.pll:
						notifyOnFinish = true;
						break;

					case ebb.pln:
						string b;
						if (ename is hs)
							b = ((hs)ename).hgz();
						else if (ename is dby)
							b = ((dby)ename).auxj();
						else
							b = null;

						if ((b != null) && (b == ((sk)culler).llp))
						{
							notifyOnFinish = true;
						}
						break;

					case ebb.plo:
						if (ename is dqo && ((dqo)ename).baqh() == ((aar)culler).pad)
						{
							notifyOnFinish = true;
						}
						break;

					case ebb.plp:
						if (ename is dqo && (((dqo)ename).baqd() & ((dsw)culler).bbkv) != 0)
						{
							notifyOnFinish = true;
						}
						break;

					case ebb.plq:
						if (MatchesCondition((aaf)culler, cc.arsj(), ename, dependency, skilling))
						{
							notifyOnFinish = true;
						}
						break;
				}

				if (notifyOnFinish)
				{
					SetCondition(cc.arsk(), dependency, culler);
				}
			}
		}

		private bool MatchesCondition(aaf culler, fh arsj, Atom ename, biw skilling, biw explicitTarget)
		{
			// A condition without a cnk type is tested with a silent trial CheckConformance; the
			// flag is restored afterwards so nested trials keep earlier state.
			cnk reffer = culler.ovu as cnk;
			if (reffer == null)
			{
				bool t = m_bIsProducingOccurrences;
				m_bIsProducingOccurrences = true;

				dck gringo = new dck(culler.ovu.ppp(), ename);
				bool result = CheckConformance(new axg(culler.ovu.ppp(), (skilling == null) ? arsj : skilling.abss, gringo), cod.aorm(), ename, skilling, explicitTarget);
				gringo.avcj();

				m_bIsProducingOccurrences = t;
				return result;
			}

			return MatchesSpecialType(reffer, arsj, ename);
		}

		internal void bibn(biw foo, wu bar)
		{
			// The array has five slots indexed by mzf; the holder is told through abtn only when
			// biw.abtm accepts the condition.
			if (m_globalConditions == null)
			{
				m_globalConditions = new wu[5];
			}

			m_globalConditions[bar.mzf] = bar;

			if (foo != null && biw.abtm(bar))
				foo.abtn(bar);
		}

		private void SetCondition(dck pipefitter, biw relativeToObj, wu atom)
		{
			// Conditions flagged mze are global; all others go to the context's avck() state.
			if (atom.mze)
			{
				bibn(relativeToObj, atom);
				return;
			}

			pipefitter.avck().allu(atom);
		}

		private bool MatchesSpecialType(cnk opObj, fh arsj, Atom ename)
		{
			// Only SoftMask is handled: the name under car.aive(-715246868) must equal one string,
			// or when that key is absent the name under car.aive(-715258810) must equal another.
			if (opObj.ppo() != au.SoftMask)
				return false;

			crn modifier = ename as crn;
			if (modifier == null)
				return false;

			hs subtype = Resolve(modifier.aqld(car.aive(-715246868)), null) as hs;
			if (subtype != null)
				return subtype.hgz() == car.aive(-715256050);

			subtype = Resolve(modifier.aqld(car.aive(-715258810)), null) as hs;
			return subtype != null && subtype.hgz() == car.aive(-715241591);
		}

		private bool IsConditionSet(dck cc, int key)
		{
			// The two negative keys come from the level, so no context can set or clear them.
			switch (key)
			{
				case ExtendedLevelKey:
					return bicb();

				case StrictLevelKey:
					return bica();

				default:
					return cc.avcm(key);
			}
		}

		private bool IsGlobalConditionSet(int longLength)
		{
			return (m_globalConditions != null && m_globalConditions[longLength] != null);
		}

		private bool IsConditionMet(dck cc, wu kyleric)
		{
			// mze picks global slots over context state, as SetCondition stores them.
			if (!kyleric.mze)
				return IsConditionSet(cc, kyleric.mzf);
			return IsGlobalConditionSet(kyleric.mzf);
		}

		private bool IsDependencyMet(dck cc, bgf teeny)
		{
			// aatu on the dependency picks global slots over context state.
			if (!teeny.aatu)
				return IsConditionSet(cc, teeny.aatv);
			return IsGlobalConditionSet(teeny.aatv);
		}

		private wu GetCondition(dck cc, int key)
		{
			// The two level keys have no condition object, so callers append no extra text for
			// them.
			if (key == ExtendedLevelKey || key == StrictLevelKey)
				return null;
			return cc.avcn(key);
		}

		private eif EvaluateRules(ref cub cc, cob proto, Atom value, ref cvp modes, ref List<bgf> dependents)
		{
		    // statusFlags collects every result; bclw from a dependency returns at once. Sequence
		    // and comparison rules keep per-rule state in the context's chc, created through avco
		    // on first need.
		    cju[] list = proto.aoqp;
            if (list == null)
                return 0;

			chc hho = cc.arsk().avck();
			eif statusFlags = 0;
			for (int lm = 0; lm < list.Length; lm++)
			{
				cju item = list[lm];

				switch (item.tkp())
				{
					case ne.Dependency:
					{
                        bgf binns = (bgf)item;
						// aaux dependencies are not evaluated now; they only mark bclu so the
						// caller defers.
						if (0 != (binns.aatw & brz.aaux))
						{
							statusFlags |= eif.bclu;
							break;
						}

						// As long as it's not FAIL, keep scanning for warnings.
						bgf stewart;
						eif satellite = EvaluateDependency(cc.arsk(), binns, ref modes, out stewart);
						if ((satellite & eif.bclx) == eif.bclw)
							return eif.bclw;

						statusFlags |= satellite;
						if (stewart == null)
							break;

						if (dependents == null)
							dependents = new List<bgf>();
						dependents.Add(stewart);
						break;
					}

					case ne.Sequence:
					{
						// allv returns a negative complement when the rule has no state yet, which
						// almc then inserts. The counter cycles 0 to 2*tko-1; values at positions
						// from tko up must not be below the value tko positions earlier. Example
						// with tko 2 and values 1, 2, 0, 5: 0 at position 2 is below 1 at position
						// 0 and is reported; 5 at position 3 is fine against 2.
						dqo cobbling = value as dqo;
						int bobbing = ((amb)item).tko;
						int stname;
						if (hho == null)
						{
							hho = cc.arsk().avco();
							stname = -1;
						}
						else
							stname = hho.allv(item);

						if (stname < 0)
						{
							hho.almc(~stname, item, 0, bobbing * 2,
								(cobbling == null) ? Double.NaN : cobbling.baqh());
							break;
						}

						int ati = hho.allx(stname) + 1;
						// A missing value still advances the counter and stores NaN, wrapping to 0
						// at the end of a cycle.
						if (cobbling == null)
						{
							hho.alma(stname, (ati >= bobbing * 2) ? 0 : ati, Double.NaN);
							break;
						}

						double gma = cobbling.baqh();
						if (ati < bobbing)
						{
							hho.alma(stname, ati, gma);
							break;
						}

						if (ati >= bobbing * 2)
						{
							hho.alma(stname, 0, gma);
							break;
						}

						double eiieei = hho.ally(stname, ati - bobbing);
						if (eiieei > gma)
						{
							string ou;
							if (bobbing > 1)
							{
								ou = FormatText(car.aive(-715329869), gma,
								  bobbing == 3 ? car.aive(-715329203) : (bobbing == 2 ? car.aive(-715329209) : FormatText(car.aive(-715329167), bobbing)), eiieei);
							}
							else
							{
								ou = FormatText(car.aive(-715329199), gma, car.aive(-715329273), eiieei);
							}

							// amrb rules warn through arsr instead of failing.
							if (item.amrb)
							{
								cc.arsr(this, ou);
							}
							else
							{
								cc.arsq(this, cod.aorm(), ou);
								statusFlags |= eif.bclv;
							}
						}
						hho.alma(stname, ati, gma);
						break;
					}

					case ne.Comparison:
					{
						// Compares each value with the previous one for the same rule: apah
						// reports a previous value above the current, apai one below, apaj one at
						// or above, apak one at or below. The new value is then stored.
						dqo cobbling = value as dqo;
						int stname;
						if (hho == null)
						{
							hho = cc.arsk().avco();
							stname = -1;
						}
						else
							stname = hho.allv(item);

						if (stname < 0)
						{
							hho.almb(~stname, item,
								(cobbling == null) ? Double.NaN : cobbling.baqh());
						}
						else if (cobbling == null)
						{
							hho.allz(stname, Double.NaN);
						}
						else
						{
							double gma = cobbling.baqh();
							double eiieei = hho.allw(stname);
							string relation = null;
							switch (((ddx)item).avyy)
							{
								case arw.apah:
									if (eiieei > gma)
										relation = car.aive(-715329273);
									break;

								case arw.apai:
									if (eiieei < gma)
										relation = car.aive(-715329259);
									break;

								case arw.apaj:
									if (eiieei >= gma)
										relation = car.aive(-715329056);
									break;

								case arw.apak:
									if (eiieei <= gma)
										relation = car.aive(-715329037);
									break;
							}

							if (relation != null)
							{
								string zey = FormatText(car.aive(-715329199), gma, relation, eiieei);
								if (item.amrb)
								{
									cc.arsr(this, zey);
								}
								else
								{
									cc.arsq(this, cod.aorm(), zey);
									statusFlags |= eif.bclv;
								}
							}

							hho.allz(stname, gma);
						}
						break;
					}
				}
			}

			return statusFlags;
		}

		private eif EvaluateDependencies(ref cub cc, cob proto, ref cvp modes, ref List<bgf> dependents)
		{
			// Used by the deferred checks: only dependencies are evaluated, results other than
			// bclw are dropped, and modes and dependents are still updated.
			foreach (cju item in proto.aoqp)
			{
				if (item.tkp() != ne.Dependency)
					continue;

				bgf culler;
				if ((EvaluateDependency(cc.arsk(), (bgf)item, ref modes, out culler) & eif.bclx) == eif.bclw)
					return eif.bclw;

				if (culler != null)
				{
					if (dependents == null)
						dependents = new List<bgf>();
					dependents.Add(culler);
				}
			}
			return 0;
		}

		private eif EvaluateDependency(dck cc, bgf dz, ref cvp modeFor, out bgf culler)
		{
			// An unmet dependency with aatl skips the rule; otherwise aatr or aatp clear or set
			// apqn, aatt adds apqo, aatv adds bcma. A met one with aatm skips; aatl names the
			// culler (bclt for a buq), aatq or aatu adjust apqn, aatx adds apqo and aaua adds
			// bcma.
			culler = null;
			eif nem = 0;
			brz flags = dz.aatw;
			if (!IsDependencyMet(cc, dz))
			{
				if ((flags & brz.aatl) != 0)
					return eif.bclw;

				if ((flags & brz.aatr) != 0)
					modeFor &= ~cvp.apqn;
				else if ((flags & brz.aatp) != 0)
					modeFor |= cvp.apqn;

				if ((flags & brz.aatt) != 0)
					modeFor |= cvp.apqo;

				if ((flags & brz.aatv) != 0)
					nem |= eif.bcma;
			}
			else
			{
				if ((flags & brz.aatm) != 0)
					return eif.bclw;

				if ((flags & brz.aatl) != 0)
				{
					culler = dz;
					if (culler is buq)
						nem |= eif.bclt;
				}

				if ((flags & brz.aatq) != 0)
					modeFor &= ~cvp.apqn;
				else if ((flags & brz.aatu) != 0)
				{
					modeFor |= cvp.apqn;
					culler = dz;
				}

				if ((flags & brz.aatx) != 0)
				{
					modeFor |= cvp.apqo;
					culler = dz;
				}

				if ((flags & brz.aaua) != 0)
				{
					culler = dz;
					nem |= eif.bcma;
				}
			}
			return nem;
		}

		private static chs ResolveType(chs definition, dga resolver, fh document, Atom value, Atom key)
		{
			au next;
			// vcr is asked repeatedly until it returns the definition's own alqu or 0; each other
			// answer loads that type's definition and asks again.
			while ((next = definition.vcr(resolver, document, value, key)) != definition.alqu)
			{
				if (next == 0)
					break;
				definition = ddt.avyh(next);
			}
			return definition;
		}

		public override void Dispose()
		{
			// The parser is disposed before the base so nothing uses it afterwards.
			if (m_parser != null)
			{
				m_parser.Dispose();
				m_parser = null;
			}
			base.Dispose();
		}

		public eaq bibz()
		{
			// Strict levels get all features, others the basic set; appd and appe read these.
			if (bica())
				return eaq.AllFeatures;
			return eaq.BasicFeatures;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override long apog()
		{
			return m_flags;
		}

		public override bool apoh(out int objectId, out int generation, out cpp.cpr kind)
		{
			// Reports the object being parsed in the font-data or content-stream phase; outside
			// them it returns false with zeros.
			fh document;
			switch (m_currentPhase)
			{
				case PhaseFontData:
					document = m_fontDataBunches[m_currentIndex].fzr;
					kind = cpp.cpr.FontProgram;
					break;

				case PhaseContentStreams:
					document = m_contentStreams[m_currentIndex].asma.abss;
					kind = cpp.cpr.ContentStream;
					break;

				default:
					objectId = 0;
					generation = 0;
					kind = cpp.cpr.None;
					return false;
			}

			objectId = document.gpi();
			generation = document.gpj();
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bey.bez apoi()
		{
			// The license is checked before read options are handed out.
			EnsureLicensed();
			return PdfADefinition.ReadOptions;
		}

		public bool bica()
		{
			return cod.aorg(m_level);
		}

		public bool bicb()
		{
			return cod.aorh(m_level);
		}

		public bool bicc()
		{
			return cod.aori(m_level);
		}

		private bool IsSuppressingMessages()
		{
			return m_bIsProducingOccurrences;
		}

		private void SetSuppressingMessages(bool value)
		{
			m_bIsProducingOccurrences = value;
		}

		private int GetMajorVersion()
		{
			return m_majorVersion;
		}

		private void SetMajorVersion(int value)
		{
			m_majorVersion = value;
		}

		private int GetMinorVersion()
		{
			return m_minorVersion;
		}

		private void SetMinorVersion(int value)
		{
			m_minorVersion = value;
		}

		private int GetExtensionLevel()
		{
			return m_extensionLevel;
		}

		private void SetExtensionLevel(int value)
		{
			m_extensionLevel = value;
		}

		private bool IsLinearized()
		{
			return m_isLinearized;
		}

		private void SetLinearized(bool value)
		{
			m_isLinearized = value;
		}

		private int QueueCount()
		{
			return m_queue.Count;
		}

		private void ClearQueue()
		{
			m_queue.Clear();
		}

		private biw PeekQueue()
		{
			return m_queue.Peek();
		}

		private biw DequeueQueue()
		{
			return m_queue.Dequeue();
		}

		private void Enqueue(biw holder)
		{
			// Contains scans the whole queue, so each call costs time proportional to its length.
			if (!m_queue.Contains(holder))
				m_queue.Enqueue(holder);
		}

		private void EnqueueAlways(biw holder, bool force)
		{
			if (force || !m_queue.Contains(holder))
				m_queue.Enqueue(holder);
		}

		public void bict(List<string> messages)
		{
			// Capacity is raised once so the copy loop does not grow the list repeatedly.
			if (messages.Capacity < messages.Count + m_redErrors.Count)
				messages.Capacity = messages.Count + m_redErrors.Count;

			for (int i = 0; i < m_redErrors.Count; i++)
				messages.Add(m_redErrors[i].avyp);
		}

		public void bicu(List<string> messages)
		{
			if (messages.Capacity < messages.Count + m_yellowWarnings.Count)
				messages.Capacity = messages.Count + m_yellowWarnings.Count;

			for (int i = 0; i < m_yellowWarnings.Count; i++)
				messages.Add(m_yellowWarnings[i].avyp);
		}

		private dga CreateResolver(dck context)
		{
			// The resolver carries the context's shingle, so awqd can look up keys learnt on the
			// way down.
			return new Resolver(this, context.avcl());
		}

		private static string FormatText(string format, params object[] args)
		{
			// Every message is formatted with the provider cpp.apns() returns.
			return string.Format((IFormatProvider)cpp.apns(), format, args);
		}

		private void AddError(cod kind, string message)
		{
			// Suppressed during trial checks. For a2 and a3 the message gains a prefix and aorf,
			// and positions avys and avyt move by 8 + aorf.Length + 2 to match; an aorf of length
			// 5 moves them by 15.
			if (m_bIsProducingOccurrences)
				return;

			ddt.ddv entry = ddt.avyi(message);
			fa level = kind.aore;
			if (level == fa.a2 || level == fa.a3)
			{
				int prefix = 8 + kind.aorf.Length + 2;
				entry.avys += prefix;
				entry.avyt += prefix;
				entry.avyp = car.aive(-715329083) + kind.aorf + car.aive(-715234645) + message;
			}
			m_redErrors.Add(entry);
		}

		internal void bicy(cod kind, string format, object[] args)
		{
			// The text is only formatted when it will be kept.
			if (!m_bIsProducingOccurrences)
				AddError(kind, FormatText(format, args));
		}

		private void AddWarning(string message)
		{
			if (!m_bIsProducingOccurrences)
				m_yellowWarnings.Add(ddt.avyi(message));
		}

		internal void bida(string format, object[] args)
		{
			if (!m_bIsProducingOccurrences)
				m_yellowWarnings.Add(ddt.avyi(FormatText(format, args)));
		}

		public override void apok(fh document)
		{
			// Reports the object with its id and generation.
			bicy(cod.aorm(), car.aive(-715329070), new object[] { document.gpi(), document.gpj() });
		}

		public override void apol(ulong offset, int major, int minor)
		{
			// An offset of ulong.MaxValue is an error; in strict mode any other nonzero offset
			// gets its own error. Major must be 1 and minor non-negative, with a message for each
			// case; both values are stored even when wrong.
			if (offset >= ulong.MaxValue)
			{
				bicy(cod.aorm(), car.aive(-715329150), new object[0]);
			}
			else if (offset != 0 && bica())
			{
				bicy(cod.aorn(), car.aive(-715329436), new object[] { offset });
			}

			if (major != 1)
			{
				AddError(cod.aorm(), major < 0 ? car.aive(-715329368) :
					minor < 0 ? string.Format((IFormatProvider)cpp.apnt(), car.aive(-715329304), major) :
					string.Format((IFormatProvider)cpp.apnt(), car.aive(-715329449), major, minor));
			}
			else if (minor < 0)
			{
				AddError(cod.aorm(), car.aive(-715329391));
			}

			m_majorVersion = major;
			m_minorVersion = minor;
		}

		public override void apom(IntPtr data, ulong length)
		{
			// Strict only. The data must exist, be at least five bytes and start with '%', and the
			// value efl.bgfg reads at offset 1 must have every bit of 0x80808080 set; each earlier
			// failure stops the later tests.
			if (!bica())
				return;

			if (data == IntPtr.Zero)
			{
				AddError(cod.aorn(), car.aive(-715328676));
				return;
			}

			if (length < 5)
			{
				bicy(cod.aorn(), car.aive(-715328766), new object[] { length });
				return;
			}

			if (efl.bgfc(data) != '%')
			{
				AddError(cod.aorn(), car.aive(-715328600));
				return;
			}

			if ((efl.bgfg(data, 1) & 0x80808080L) != 0x80808080L)
			{
				AddError(cod.aorn(), car.aive(-715328904));
			}
		}

		public override void apon(IntPtr data, ulong length)
		{
			if (data == IntPtr.Zero)
			{
				AddError(cod.aorm(), car.aive(-715328787));
				return;
			}

			if (length < 5)
			{
				AddError(cod.aorm(), car.aive(-715328816));
				return;
			}

			// The data must begin "%%EOF" at every level.
			if (efl.bgfc(data) != '%' || efl.bgfd(data, 1) != '%' || efl.bgfd(data, 2) != 'E' ||
				efl.bgfd(data, 3) != 'O' || efl.bgfd(data, 4) != 'F')
			{
				AddError(cod.aorm(), car.aive(-715328893));
				return;
			}

			// In strict mode only a short ending may follow: length 5 passes, length 6 or 7 passes
			// when byte 5 is '\n', or '\r' followed by '\n' or nothing; anything longer is an
			// error.
			if (bica())
			{
				if (length <= 7)
				{
					if (length <= 5)
						return;

					byte next = efl.bgfd(data, 5);
					if (next == '\n' || next == '\r' && (length <= 6 || efl.bgfd(data, 6) == '\n'))
						return;
				}

				AddError(cod.aoro(), car.aive(-715328143));
			}
		}

		public override void apoo(IntPtr data)
		{
			// The data must begin "startxref" and the next byte must not be one cpp.apoa accepts.
			if (efl.bgfc(data) != 's' || efl.bgfd(data, 1) != 't' || efl.bgfd(data, 2) != 'a' ||
				efl.bgfd(data, 3) != 'r' || efl.bgfd(data, 4) != 't' || efl.bgfd(data, 5) != 'x' ||
				efl.bgfd(data, 6) != 'r' || efl.bgfd(data, 7) != 'e' || efl.bgfd(data, 8) != 'f' ||
				cpp.apoa(efl.bgfd(data, 9)))
			{
				AddError(cod.aorm(), car.aive(-715328225));
			}
		}

		public override void apop(ulong offset, crn trailer, bool isLast)
		{
			// Counting stops after 3, enough for CheckVersionAndIds; a last call without a trailer
			// is not counted.
			if (m_trailerCount <= 2 && (trailer != null || !isLast))
				m_trailerCount++;

			if (trailer == null)
				return;

			// The ID goes through cpp.apnv; encryption means cpp.apnw is false for the value under
			// car.aive(-715213426).
			Atom id = cpp.apnv(trailer.aqld(car.aive(-715248932)));
			bool encrypted = !cpp.apnw(trailer.aqld(car.aive(-715213426)));
			if (isLast)
			{
				m_lastTrailerId = id;
				m_lastTrailerEncrypted = encrypted;
			}

			// The lowest offset supplies the first-trailer values; while the stored offset is 0
			// any call replaces it.
			if (m_firstTrailerOffset <= 0 || offset < m_firstTrailerOffset)
			{
				m_firstTrailerOffset = offset;
				m_firstTrailerId = id;
				m_firstTrailerEncrypted = encrypted;
			}

			base.apop(offset, trailer, isLast);
		}

		public override void apoq(ulong offset, ye stream, bool isLast)
		{
			// Same capped counting as apop, for cross-reference streams.
			if (m_xrefStreamCount <= 2 && (stream != null || !isLast))
				m_xrefStreamCount++;

			if (stream == null)
				return;

			m_hasXrefStream = true;
			crn dict = (crn)stream.gpq();
			Atom id = cpp.apnv(dict.aqld(car.aive(-715248932)));
			bool encrypted = !cpp.apnw(dict.aqld(car.aive(-715213426)));
			// The last stream sets the last values; first values come only from streams not
			// flagged as last.
			if (isLast)
			{
				m_lastStreamId = id;
				m_lastStreamEncrypted = encrypted;
			}
			else if (m_firstStreamOffset <= 0 || offset < m_firstStreamOffset)
			{
				m_firstStreamOffset = offset;
				m_firstStreamId = id;
				m_firstStreamEncrypted = encrypted;
			}

			base.apoq(offset, stream, isLast);
		}

		public override void apor(IntPtr data, IntPtr expected)
		{
			// A position other than the expected one is an error, but the keyword tests still run.
			if (data != expected)
				AddError(cod.aorm(), car.aive(-715328009));

			byte next;
			// The data must begin "xref" and byte 4 must not be one cpp.apoa accepts.
			if (efl.bgfc(data) != 'x' || efl.bgfd(data, 1) != 'r' || efl.bgfd(data, 2) != 'e' ||
				efl.bgfd(data, 3) != 'f' || cpp.apoa(next = efl.bgfd(data, 4)))
			{
				AddError(cod.aorm(), car.aive(-715328068));
				return;
			}

			if (bica())
			{
				bool eolOkay;
				// Strict only: after '\n', byte 5 must satisfy cpp.apoa; after '\r', byte 5 must
				// satisfy it, or be '\n' with byte 6 satisfying it; any other byte fails.
				if (next == '\n')
				{
					eolOkay = cpp.apoa(efl.bgfd(data, 5));
				}
				else if (next != '\r')
				{
					eolOkay = false;
				}
				else
				{
					next = efl.bgfd(data, 5);
					eolOkay = cpp.apoa(next) || (next == '\n' && cpp.apoa(efl.bgfd(data, 6)));
				}

				if (!eolOkay)
					AddError(cod.aorp(), car.aive(-715328111));
			}
		}

		public override void apos(IntPtr data, ulong length, int objectId, int generation)
		{
			long size = (long)length;
			// Lengths above long.MaxValue are reported and clamped so the scan stays in range.
			if (length > long.MaxValue)
			{
				AddError(cod.aorm(), car.aive(-715328509));
				size = long.MaxValue;
			}

			if (bica())
			{
				long pos = 0;
				// Strict only: cpp.apoe must return ' ', apob must succeed and the byte at pos
				// must satisfy cpp.apoa.
				if (cpp.apoe(data, size, ref pos) != ' ' || !cpp.apob(size, ref pos) || !cpp.apoa(cpp.apoc(data, pos)))
					AddError(cod.aorp(), car.aive(-715328310));
			}
		}

		public override void apot(int objectId, int generation, IntPtr data, ulong length)
		{
			// No data marks a missing object for CheckVersionAndIds and skips the other tests.
			if (data == IntPtr.Zero)
			{
				m_hasMissingObject = true;
				return;
			}

			byte c;
			if (bica())
			{
				// In strict mode the byte before the data must be '\n' or '\r'.
				c = efl.bgfd(data, -1);
				if (c != '\n' && c != '\r')
					bicy(cod.aort(), car.aive(-715327665), new object[] { objectId, generation });
			}

			long size = (long)length;
			if (length > long.MaxValue)
			{
				bicy(cod.aorm(), car.aive(-715327520), new object[] { objectId, generation });
				size = long.MaxValue;
			}

			long pos = 0;
			// The object number must be followed by one separator (checked by apny) before the
			// generation; both positions are errors only in strict mode.
			c = cpp.apoe(data, size, ref pos);
			if (!cpp.apny(c) || !cpp.apob(size, ref pos) || !cpp.apoa(cpp.apoc(data, pos)))
			{
				if (bica())
					bicy(cod.aort(), car.aive(-715327550), new object[] { objectId, generation });
			}

			cpp.apod(data, size, ref pos);
			c = cpp.apoe(data, size, ref pos);
			if (!cpp.apny(c) || !cpp.apob(size, ref pos) || !cpp.apoa(cpp.apoc(data, pos)))
			{
				if (bica())
					bicy(cod.aort(), car.aive(-715327881), new object[] { objectId, generation });
			}

			// "obj" must follow the generation at every level; strict mode also wants '\r' or '\n'
			// right after it.
			c = cpp.apod(data, size, ref pos);
			if (pos + 3 > size || c != 'o' || cpp.apoc(data, ++pos) != 'b' || cpp.apoc(data, ++pos) != 'j')
			{
				bicy(cod.aorm(), car.aive(-715327746), new object[] { objectId, generation });
			}
			else if (bica())
			{
				bool eol = false;
				if (cpp.apob(size, ref pos))
				{
					c = cpp.apoc(data, pos);
					eol = c == '\r' || c == '\n';
				}

				if (!eol)
					bicy(cod.aort(), car.aive(-715327838), new object[] { objectId, generation });
			}

			if (length <= long.MaxValue)
			{
				// When the final byte satisfies cpp.apoa, "endobj" is looked for at the very end;
				// otherwise one trailing byte is skipped first. The byte before "endobj" must not
				// satisfy cpp.apoa, and in strict mode must be '\r' or '\n'.
				pos = size - 1;
				if (pos >= 6 && cpp.apoa(cpp.apoc(data, pos)))
					pos++;

				if (pos < 7 || cpp.apoc(data, --pos) != 'j' || cpp.apoc(data, --pos) != 'b' ||
					cpp.apoc(data, --pos) != 'o' || cpp.apoc(data, --pos) != 'd' ||
					cpp.apoc(data, --pos) != 'n' || cpp.apoc(data, --pos) != 'e' ||
					cpp.apoa(c = cpp.apoc(data, --pos)))
				{
					bicy(cod.aorm(), car.aive(-715327116), new object[] { objectId, generation });
					return;
				}

				if (bica() && c != '\n' && c != '\r')
					bicy(cod.aort(), car.aive(-715327171), new object[] { objectId, generation });

				// The final byte must not satisfy cpp.apoa, and in strict mode must be '\r' or
				// '\n'.
				c = cpp.apoc(data, size - 1);
				if (cpp.apoa(c))
				{
					bicy(cod.aorm(), car.aive(-715327116), new object[] { objectId, generation });
					return;
				}

				if (bica() && c != '\n' && c != '\r')
					bicy(cod.aort(), car.aive(-715327040), new object[] { objectId, generation });
			}
		}

		public override void apou(int objectId, int generation, crn dict, IntPtr data, ulong length)
		{
			long dataEnd = (long)length;
			long pos = dataEnd;
			byte c = 0;
			// The data must begin "stream"; strict mode wants '\n' or "\r\n" after it. dataEnd
			// drops those 7 or 8 bytes, except after a strict failure, which also skips the length
			// test below.
			if (length < 6 || efl.bgfc(data) != 's' || efl.bgfd(data, 1) != 't' || efl.bgfd(data, 2) != 'r' ||
				efl.bgfd(data, 3) != 'e' || efl.bgfd(data, 4) != 'a' || efl.bgfd(data, 5) != 'm')
			{
				bicy(cod.aorm(), car.aive(-715327081), new object[] { objectId, generation });
			}
			else
			{
				bool eolOkay = false;
				if (length >= 7)
				{
					c = efl.bgfd(data, 6);
					eolOkay = c == '\n' || c == '\r' && length >= 8 && efl.bgfd(data, 7) == '\n';
				}

				if (!eolOkay && bica())
					bicy(cod.aors(), car.aive(-715327396), new object[] { objectId, generation });
				else
					dataEnd -= c == '\n' ? 7 : 8;
			}

			if (length > long.MaxValue)
			{
				bicy(cod.aorm(), car.aive(-715327520), new object[] { objectId, generation });
			}
			else if (pos < 9 || cpp.apoc(data, --pos) != 'm' || cpp.apoc(data, --pos) != 'a' ||
				cpp.apoc(data, --pos) != 'e' || cpp.apoc(data, --pos) != 'r' ||
				cpp.apoc(data, --pos) != 't' || cpp.apoc(data, --pos) != 's' ||
				cpp.apoc(data, --pos) != 'd' || cpp.apoc(data, --pos) != 'n' ||
				cpp.apoc(data, --pos) != 'e')
			{
				bicy(cod.aorm(), car.aive(-715327466), new object[] { objectId, generation });
			}
			else if (bica())
			{
				int eolLength = 10;
				bool eol = false;
				if (pos > 0)
				{
					c = cpp.apoc(data, --pos);
					eol = c == '\r' || c == '\n';
				}

				if (!eol)
				{
					bicy(cod.aors(), car.aive(-715327280), new object[] { objectId, generation });
					eolLength--;
				}

				if (dataEnd + 7 <= (long)length)
				{
					// Length must equal the bytes between the two markers. Example: 100 bytes with
					// "stream\n" and "\nendstream" give dataEnd 93, minus 10 is 83. A declared 82
					// is also accepted when "\r\n" precedes "endstream"; one more than the count
					// gets its own message.
					dqo lengthValue = dict.aqld(car.aive(-715213736)) as dqo;
					int declared = 0;
					if (lengthValue == null ||
						(declared = lengthValue.baqd()) != (dataEnd -= eolLength) &&
						(c != '\n' || declared + 1 != dataEnd || cpp.apoc(data, --pos) != '\r'))
					{
						if (lengthValue != null && eolLength == 10 && declared == dataEnd + 1)
							bicy(cod.aors(), car.aive(-715326600), new object[] { objectId, generation });
						else
							bicy(cod.aors(), car.aive(-715326692), new object[] { objectId, generation });
					}
				}
			}

			base.apou(objectId, generation, dict, data, length);
		}

		private static string GetLocationName(cpp.cpr kind)
		{
			// Text naming where a problem was found, used in every apov message.
			switch (kind)
			{
				case cpp.cpr.Object:
					return car.aive(-715331158);
				case cpp.cpr.ContentStream:
					return car.aive(-715342414);
				case cpp.cpr.FontProgram:
					return car.aive(-715326545);
				default:
					return car.aive(-715326579);
			}
		}

		private void ReportFormatIssue(cod kind, string format, string location, int objectId, int generation, ulong offset)
		{
			// Strict levels record an error of the given kind; other levels record a warning.
			if (bica())
			{
				bicy(kind, format, new object[] { location, objectId, generation, offset });
				return;
			}
			bida(format, new object[] { location, objectId, generation, offset });
		}

		private void ReportNumberIssue(cod kind, string format, int objectId, long offset, string key)
		{
			if (bica())
			{
				bicy(kind, format, new object[] { objectId, offset, key });
				return;
			}
			bida(format, new object[] { objectId, offset, key });
		}

		public override void apov(cpp.cps problem, int objectId, int generation, cpp.cpr kind, ulong offset)
		{
			string location = GetLocationName(kind);
			// Structural faults are errors at every level; limit faults go through
			// ReportFormatIssue; odd or invalid hex strings are only reported in strict mode.
			switch (problem)
			{
				case cpp.cps.Invalid:
					bicy(cod.aorm(), car.aive(-715326568), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.Unterminated:
					bicy(cod.aorm(), car.aive(-715326889), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.IntegerTooLarge:
					ReportFormatIssue(cod.aorx(), car.aive(-715326746), location, objectId, generation, offset);
					break;
				case cpp.cps.IntegerTooSmall:
					ReportFormatIssue(cod.aorx(), car.aive(-715326811), location, objectId, generation, offset);
					break;
				case cpp.cps.RealTooLarge:
					ReportFormatIssue(cod.aorx(), car.aive(-715326109), location, objectId, generation, offset);
					break;
				case cpp.cps.BadToken:
					bicy(cod.aorm(), car.aive(-715326145), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.RealPrecision:
					ReportFormatIssue(cod.aorx(), car.aive(-715325953), location, objectId, generation, offset);
					break;
				case cpp.cps.StringTooLong:
					ReportFormatIssue(cod.aorx(), car.aive(-715326023), location, objectId, generation, offset);
					break;
				case cpp.cps.HexStringOdd:
					if (bica())
						bicy(cod.aorr(), car.aive(-715326345), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.HexStringInvalid:
					if (bica())
						bicy(cod.aorr(), car.aive(-715326236), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.NameInvalid:
					bicy(cod.aorm(), car.aive(-715326308), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.NameEmpty:
					bicy(cod.aorm(), car.aive(-715325612), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.NameTooLong:
					ReportFormatIssue(cod.aorx(), car.aive(-715325458), location, objectId, generation, offset);
					break;
				case cpp.cps.ArrayUnterminated:
					bicy(cod.aorm(), car.aive(-715325482), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.DictionaryUnterminated:
					bicy(cod.aorm(), car.aive(-715325545), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.ArrayTooLarge:
					ReportFormatIssue(cod.aorx(), car.aive(-715325910), location, objectId, generation, offset);
					break;
				case cpp.cps.DictionaryKeyInvalid:
					bicy(cod.aorm(), car.aive(-715325726), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.DictionaryValueMissing:
					bicy(cod.aorm(), car.aive(-715325786), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.DictionaryTooLarge:
					ReportFormatIssue(cod.aorx(), car.aive(-715341456), location, objectId, generation, offset);
					break;
				case cpp.cps.ReferenceInvalid:
					bicy(cod.aorm(), car.aive(-715341559), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.StreamInvalid:
					bicy(cod.aorm(), car.aive(-715341361), new object[] { location, objectId, generation, offset });
					break;
				case cpp.cps.ObjectInvalid:
					bicy(cod.aorm(), car.aive(-715341413), new object[] { location, objectId, generation, offset });
					break;
			}
		}

		public override void apow(fh document, ulong first, ulong second)
		{
			// A Linearized value in [1, 2) marks the file as linearized; then first plus second
			// above 1024 is an error. Example: 1.0 sets the flag.
			crn dict = document == null ? null : document.gpq() as crn;
			dqo linearized = dict == null ? null : dict.aqld(car.aive(-715225903)) as dqo;
			double value = linearized == null ? 0 : linearized.baqh();
			if (value >= 1 && value < 2)
			{
				m_isLinearized = true;
				if (first + second > 1024)
					AddError(cod.aorm(), car.aive(-715341783));
			}

			base.apow(document, first, second);
		}

		private static bool IsRequiredKey(bnj definition, string key)
		{
			// True only when the key is listed with apqn set; unknown keys and missing definitions
			// count as optional.
			if (definition == null || definition.adoy == null)
				return false;

			for (int i = 0; i < definition.adoy.Length; i++)
			{
				if (definition.adoy[i].Key == key)
					return (definition.adoy[i].Value.aoqn & cvp.apqn) == cvp.apqn;
			}
			return false;
		}

		public override void apox(fh document, au type, string key)
		{
			// No document is only an error for the catalog; otherwise a missing required key is
			// reported, and a present key listed in the definition is checked with CheckValue in
			// its own context.
			if (document == null)
			{
				if (type == au.Catalog)
					AddError(cod.aorm(), car.aive(-715341576));
			}
			else
			{
				chs definition = ddt.avyh(type);
				bnj dictDefinition = definition as bnj;
				crn dict = (crn)document.gpq();
				Atom value = dict.aqld(key);
				if (cpp.apnw(document.gpt(value)))
				{
					if (IsRequiredKey(dictDefinition, key))
					{
						bicy(cod.aorm(), FormatText(car.aive(-715341630), definition.alqw),
							new object[] { document.gpi(), null, FormatText(car.aive(-715330101), key) });
					}
				}
				else
				{
					KeyValuePair<string, cob>[] entries = dictDefinition == null ? null : dictDefinition.adoy;
					if (entries != null)
					{
						for (int i = 0; i < entries.Length; i++)
						{
							if (entries[i].Key != key)
								continue;

							agi<chs> context = new agi<chs>(dictDefinition, document, new dck(dictDefinition, dict));
							biw dependency = null;
							cvp resp;
							CheckValue(true, new cub(ref context, key), entries[i].Value, value, null, null, ref dependency,
								context.rea, new axz(dict, key), out resp);
							context.rea.avcj();
						}
					}
				}
			}

			base.apox(document, type, key);
		}

		public override void apoy(fh document, au type, string key, string expected)
		{
			// A missing required key is reported with its expected name; a present value must be a
			// name equal to expected.
			crn dict = (crn)document.gpq();
			Atom value = document.gpt(dict.aqld(key));
			if (cpp.apnw(value))
			{
				chs definition = ddt.avyh(type);
				if (IsRequiredKey(definition as bnj, key))
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), definition.alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715329942), key, expected) });
				}
			}
			else
			{
				hs name = value as hs;
				if (name == null || name.hgz() != expected)
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), ddt.avyh(type).alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715341655), key, expected) });
				}
			}

			base.apoy(document, type, key, expected);
		}

		public override void apoz(fh document, au type, string key, int expected)
		{
			// Same as apoy for an integer read through baqd.
			crn dict = (crn)document.gpq();
			Atom value = document.gpt(dict.aqld(key));
			if (cpp.apnw(value))
			{
				chs definition = ddt.avyh(type);
				if (IsRequiredKey(definition as bnj, key))
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), definition.alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715329942), key, expected) });
				}
			}
			else
			{
				dqo number = value as dqo;
				if (number == null || number.baqd() != expected)
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), ddt.avyh(type).alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715341655), key, expected) });
				}
			}

			base.apoz(document, type, key, expected);
		}

		public override void appa(fh document, au type, string key, double expected)
		{
			// Same as apoy for a number read through baqh, compared exactly.
			crn dict = (crn)document.gpq();
			Atom value = document.gpt(dict.aqld(key));
			if (cpp.apnw(value))
			{
				chs definition = ddt.avyh(type);
				if (IsRequiredKey(definition as bnj, key))
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), definition.alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715329942), key, expected) });
				}
			}
			else
			{
				dqo number = value as dqo;
				if (number == null || number.baqh() != expected)
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), ddt.avyh(type).alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715341655), key, expected) });
				}
			}

			base.appa(document, type, key, expected);
		}

		public override void appb(fh document, au type, string key, int objectId, int generation)
		{
			// The value must be a dsj with the expected object number and generation; it is read
			// without resolving references.
			Atom value = ((crn)document.gpq()).aqld(key);
			if (cpp.apnw(value))
			{
				chs definition = ddt.avyh(type);
				if (IsRequiredKey(definition as bnj, key))
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), definition.alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715329942), key,
							FormatText(car.aive(-715341648), objectId, generation)) });
				}
			}
			else
			{
				dsj reference = value as dsj;
				if (reference == null || reference.bbfz() != objectId || reference.bbgb() != generation)
				{
					bicy(cod.aorm(), FormatText(car.aive(-715341630), ddt.avyh(type).alqw),
						new object[] { document.gpi(), null, FormatText(car.aive(-715341655), key,
							FormatText(car.aive(-715341648), objectId, generation)) });
				}
			}

			base.appb(document, type, key, objectId, generation);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool appd()
		{
			// Number limits apply only when bibz() includes IntegerLimit or RealLimit.
			return (bibz() & (eaq.IntegerLimit | eaq.RealLimit)) != 0;
		}

		public override bool appe(adt source, string key, double value)
		{
			cpp.cps problem = cpp.cps.RealPrecision;
			eaq features = bibz();
			// IntegerLimit rejects values beyond ±32767; RealLimit, only consulted without
			// IntegerLimit, rejects values beyond ±float.MaxValue. Example: 40000 under
			// IntegerLimit is reported and false is returned; 32767 passes.
			if ((features & eaq.IntegerLimit) != 0)
			{
				if (value > 32767 || value < -32767)
					problem = value >= 0 ? cpp.cps.IntegerTooLarge : cpp.cps.IntegerTooSmall;
			}
			else if ((features & eaq.RealLimit) != 0)
			{
				if (value > float.MaxValue || value < -float.MaxValue)
					problem = value >= 0 ? cpp.cps.IntegerTooLarge : cpp.cps.IntegerTooSmall;
			}

			if (problem == cpp.cps.RealPrecision)
				return true;

			long offset, end;
			fh document = source.pct(out offset, out end);
			switch (problem)
			{
				case cpp.cps.IntegerTooLarge:
					ReportNumberIssue(cod.aorx(), key == null ? car.aive(-715340985) : car.aive(-715341694), document.gpi(), offset, key);
					break;

				case cpp.cps.IntegerTooSmall:
					ReportNumberIssue(cod.aorx(), key == null ? car.aive(-715340851) : car.aive(-715341047), document.gpi(), offset, key);
					break;
			}
			return false;
		}

		public override void appf(adt source, cpp.cpq problem, string key)
		{
			long offset, end;
			// The source supplies the offset and object for the message; deprecated items are
			// errors in strict mode and warnings otherwise.
			fh document = source.pct(out offset, out end);
			switch (problem)
			{
				case cpp.cpq.Missing:
					bicy(cod.aorm(), car.aive(-715340866), new object[] { offset, document.gpi() });
					break;

				case cpp.cpq.Undefined:
					bicy(cod.aorm(), key == null ? car.aive(-715341267) : car.aive(-715341215), new object[] { offset, document.gpi(), key });
					break;

				case cpp.cpq.Deprecated:
					string format = key == null ? car.aive(-715341100) : car.aive(-715341293);
					if (bica())
					{
						bicy(cod.aosh(), format, new object[] { offset, document.gpi(), key });
						return;
					}
					bida(format, new object[] { offset, document.gpi(), key });
					break;
			}
		}

		public override void appg(adt source, string key, string value)
		{
			long offset, end;
			fh document = source.pct(out offset, out end);
			bicy(cod.aorm(), key == null ? car.aive(-715340476) : car.aive(-715341165), new object[] { offset, document.gpi(), value, key });
		}

		public override void apph(adt source, string key)
		{
			long offset, end;
			fh document = source.pct(out offset, out end);
			bicy(cod.aorm(), key == null ? car.aive(-715340293) : car.aive(-715340491), new object[] { offset, document.gpi(), key });
		}

		private Atom Resolve(Atom value, biw parent)
		{
			// Follows a reference to its holder's abst; a direct value is returned as is, and an
			// unresolvable reference gives null.
			bool isReference = false;
			biw holder = ResolveIndirect(value, parent, out value, ref isReference);
			if (value == null && holder != null)
				return holder.abst;
			return value;
		}

		private biw ResolveReference(Atom value, out Atom direct, ref bool isReference)
		{
			return ResolveIndirect(value, null, out direct, ref isReference);
		}

		private biw ResolveIndirect(Atom value, biw parent, out Atom direct, ref bool isReference)
		{
			// Non-references come back as direct values with no holder; a dsj is looked up by
			// object number alone.
			dsj reference = value as dsj;
			if (reference == null)
			{
				direct = value;
				return null;
			}

			direct = null;
			return FindObject(reference.bbfz(), parent, ref isReference);
		}

		public biw bidi(int objectId, biw parent)
		{
			bool isReference = false;
			return FindObject(objectId, parent, ref isReference);
		}

		private biw FindObject(int objectId, biw parent, ref bool isNew)
		{
			// Follows reference chains through the cache, loading missing objects with the read
			// options; more than 11 hops gives null. isNew is set when the first object loaded
			// here is also the final one.
			int firstNew = 0;
			int depth = 0;
			biw holder;
			do
			{
				if (++depth > 11)
					return null;

				if (!m_objects.TryGetValue(objectId, out holder))
				{
					fh document = apnr.arpd().bctv(objectId, false, PdfADefinition.ReadOptions);
					if (document == null)
						return null;

					holder = new biw(document);
					m_objects.Add(objectId, holder);
					if (firstNew == 0)
						firstNew = objectId;
				}

				dsj reference = holder.abst as dsj;
				objectId = reference == null ? 0 : reference.bbfz();
			}
			while (objectId != 0);

			if (firstNew != 0 && firstNew == holder.abss.gpi())
				isNew = true;

			// A holder that abtg says has no lists yet inherits copies from the parent: abth from
			// abth, abti from abti, and from its own abth when abtf is false.
			if (parent != null && !holder.abtg())
			{
				holder.abtj(false);
				if (parent.abth() != null)
				{
					holder.abth().hhh(parent.abth());
					if (!holder.abtf())
						holder.abti().hhh(holder.abth());
				}

				if (!holder.abtf() && parent.abti() != null)
					holder.abti().hhh(parent.abti());
			}

			return holder;
		}

		public void bidk()
		{
			// Licensing is checked before anything is read; both lists go to ddt.avyj after the
			// run.
			EnsureLicensed();
			ValidateDocument();
			ddt.avyj(m_redErrors);
			ddt.avyj(m_yellowWarnings);
		}

		private bool GetErrorKind(char code, out cod kind)
		{
			// Bit 32 is cleared to pick the kind from 2 to 8, anything else giving the general
			// kind; the return value says whether bit 32 was set, meaning a warning. Example: code
			// 35 gives kind aosw and a warning.
			switch (code & ~32)
			{
				case 2:
					kind = cod.aosv();
					break;
				case 3:
					kind = cod.aosw();
					break;
				case 4:
					kind = cod.aosx();
					break;
				case 5:
					kind = cod.aosy();
					break;
				case 6:
					kind = cod.aosz();
					break;
				case 7:
					kind = cod.aota();
					break;
				case 8:
					kind = cod.aotb();
					break;
				default:
					kind = cod.aorm();
					break;
			}
			return (code & 32) != 0;
		}

		private void ReportMetadataResult(string result, bool isDocument, biw holder)
		{
			// One result text means nothing to report; null or empty is an error, and so is text
			// lacking the fixed prefix.
			if (result == car.aive(-715363967))
				return;

			if (string.IsNullOrEmpty(result))
			{
				bicy(cod.aorm(), car.aive(-715340371), new object[] { holder.abss.gpi() });
				return;
			}

			if (!result.StartsWith(car.aive(-715340410), StringComparison.Ordinal))
			{
				bicy(cod.aorm(), car.aive(-715340398), new object[] { holder.abss.gpi(), result });
				return;
			}

			int count = -1;
			// Characters from index 5 up to the first ']' give the entry count; unparsable text
			// gives -1 and the general error.
			int pos = result.IndexOf(']', 5);
			if (pos > 5 && !adj.pvy(result.Substring(5, pos - 5), out count))
				count = -1;
			pos++;

			cod kind;
			// Count 0 with text left means one entry: a kind character, then the message.
			if (count == 0 && pos < result.Length)
			{
				if (GetErrorKind(result[pos], out kind))
					bida(car.aive(-715340735), new object[] { holder.abss.gpi(), result.Substring(pos + 1) });
				else
					bicy(kind, car.aive(-715340735), new object[] { holder.abss.gpi(), result.Substring(pos + 1) });
				return;
			}

			if (count > 0)
			{
				// Each entry is a kind character, its text and a terminating '\0'; after count
				// entries the string must end exactly, else the general error follows.
				string id = null;
				int reported = 0;
				while (true)
				{
					int end = pos >= result.Length ? -1 : result.IndexOf('\0', pos + 1);
					if (end < 0)
						break;

					if (id == null)
						id = holder.abss.gpi().ToString((IFormatProvider)cpp.apnt());

					string message = result.Substring(pos + 1, end - (pos + 1));
					if (GetErrorKind(result[pos], out kind))
						bida(car.aive(-715340735), new object[] { id, message });
					else
						bicy(kind, car.aive(-715340735), new object[] { id, message });

					if (++reported >= count)
					{
						if (end + 1 != result.Length)
							break;
						return;
					}

					pos = end + 1;
				}
			}

			bicy(cod.aorm(), car.aive(-715340759), new object[] { holder.abss.gpi() });
		}

		private string GetInfoString(crn info, string key)
		{
			dby text = Resolve(info.aqld(key), null) as dby;
			if (text != null)
				return text.auxj();
			return null;
		}

		private static string PinString(string value, ref GCHandle handle)
		{
			// A null value becomes a fixed string; other values are pinned, and the caller frees
			// each handle.
			if (value == null)
				return car.aive(-715254681);

			handle = efl.bggg(value, GCHandleType.Pinned);
			return adj.pwu(efl.bggi(ref handle));
		}

		private void ValidateDocument()
		{
			// Without objects or a reader of the expected type nothing can be checked, and one
			// error is recorded.
			if (apnr.aroc() <= 0)
			{
				AddError(cod.aorm(), car.aive(-715340566));
				return;
			}

			bvc reader = apnr.arpd()[apnr.arir()] as bvc;
			if (reader == null)
			{
				AddError(cod.aorm(), car.aive(-715340560));
				return;
			}

			m_parser = new xp(reader);
			ClearQueue();

			// Holders cached from earlier calls are reset so their pending work starts clean.
			foreach (biw holder in m_objects.Values)
				holder.abtb();

			bool isNew = false;
			// The catalog comes from the document's root id and settles the version and IDs before
			// anything is queued.
			biw catalog = FindObject(apnr.arjl(), null, ref isNew);
			if (catalog != null)
				CheckVersionAndIds(catalog.abss);

			// In strict mode, when the catalog's value under one key equals a given name, the
			// object named by another key is examined; its aukm text sets global condition 3 or 4.
			if (bica())
			{
				int outputId = apnr.arls(apnr.arjl(), car.aive(-715340589)) != car.aive(-715225645) ?
					0 : apnr.arlt(apnr.arjl(), car.aive(-715340619));
				biw output = outputId == 0 ? null : bidi(outputId, null);
				dau profile = output == null ? null : output.abss as dau;
				if (profile != null)
				{
					string space = profile.aukm();
					if (space == car.aive(-715346174))
						bibn(output, bst.afmm(3));
					else if (space == car.aive(-715346148))
						bibn(output, bst.afmm(4));
				}
			}

			biw trailer = null;
			// Before minor version 5, or with no cross-reference stream, checking starts from the
			// catalog. Otherwise it starts from the trailer, and the catalog is queued too when
			// the trailer's root does not point at it.
			if (m_minorVersion < 5 || !m_hasXrefStream)
			{
				catalog.abtd(new dck(ddt.avyh(au.Catalog), catalog.abst));
				EnqueueAlways(catalog, isNew);
			}
			else
			{
				ye trailerObject = apnr.arpd().bctw(PdfADefinition.ReadOptions);
				if (trailerObject == null)
				{
					AddError(cod.aorm(), car.aive(-715339931));
				}
				else
				{
					trailer = new biw(trailerObject);
					trailer.abtd(new dck(ddt.avyh(au.Trailer), trailer.abst));
					EnqueueAlways(trailer, true);
				}

				crn trailerDict = trailer == null ? null : trailer.abst as crn;
				dsj root = trailerDict == null ? null : trailerDict.aqld(car.aive(-715213387)) as dsj;
				int rootId = root == null ? 0 : root.bbfz();
				if (rootId == 0 || rootId != apnr.arjl())
				{
					if (catalog == null)
					{
						AddError(cod.aorm(), car.aive(-715341576));
					}
					else
					{
						AddError(cod.aorm(), car.aive(-715339940));
						catalog.abtd(new dck(ddt.avyh(au.Catalog), catalog.abst));
						EnqueueAlways(catalog, isNew);
					}
				}
			}

			// The front holder stays queued until abtc has no more contexts; checks may add
			// contexts to it or add new holders behind it.
			while (QueueCount() > 0)
			{
				biw holder = PeekQueue();
				dck context;
				while (holder.abtc(out context))
				{
					chs definition = ResolveType(context.avbi, CreateResolver(context), holder.abss, holder.abst,
						context.avck() == null ? null : context.avck().allk);
					// A definition refined by ResolveType is pushed back on the holder as a new
					// context instead of being checked, so the next abtc round checks it.
					if (!object.ReferenceEquals(definition, context.avbi))
						holder.abtd(new dck(context, definition));
					else
						CheckConformance(new axg(definition, holder.abss, context), cod.aorm(), holder.abst, holder, null);
					holder.abte();
				}
				DequeueQueue();
			}

			// The catalog's metadata is registered last, as the document's own.
			RegisterMetadata(catalog == null ? null : catalog.abst as crn, true);

			if (bica() && m_metadataStreams.Count > 0)
			{
				crn trailerDict = null;
				crn info = null;
				// Eight key ids read from the info dictionary when checking the document's own
				// metadata; they are only turned into text here.
				int[] infoKeys = { -715211386, -715211374, -715239573, -715211679, -715211650, -715211700, -715239087, -715239101 };
				foreach (KeyValuePair<int, bool> item in m_metadataStreams)
				{
					biw holder = bidi(item.Key, null);
					if (holder == null)
						continue;

					// The info dictionary is found once, from the trailer checked above or,
					// without a cross-reference stream, from the last trailer read.
					if (item.Value && trailerDict == null)
					{
						if (trailer != null)
						{
							trailerDict = trailer.abst as crn;
						}
						else if (!m_hasXrefStream)
						{
							ye lastTrailer = apnr.arpd().bctw(PdfADefinition.ReadOptions);
							if (lastTrailer != null)
								trailerDict = lastTrailer.gpq() as crn;
						}

						info = trailerDict == null ? null : Resolve(trailerDict.aqld(car.aive(-715213720)), null) as crn;
					}

					string result;
					if (!item.Value || info == null)
					{
						// Font-level metadata, or document metadata without info, is checked
						// alone; otherwise the eight info texts go with it, joined by a separator.
						result = holder.abss.gox.bddu(yv.ogg, 0, item.Value ? 1 : 0, car.aive(-715340028));
					}
					else
					{
						string[] values = new string[infoKeys.Length];
						for (int k = 0; k < infoKeys.Length; k++)
							values[k] = GetInfoString(info, car.aive(infoKeys[k]));

						// Strings stay pinned until the native call has returned, and the finally
						// block frees every handle that was allocated, even on an exception.
						GCHandle[] handles = new GCHandle[infoKeys.Length];
						try
						{
							StringBuilder text = new StringBuilder();
							for (int k = 0; k < values.Length; k++)
							{
								if (k > 0)
									text.Append(car.aive(-715252318));
								text.Append(PinString(values[k], ref handles[k]));
							}
							result = holder.abss.gox.bddu(yv.ogg, 0, 1, text.ToString());
						}
						finally
						{
							for (int k = 0; k < handles.Length; k++)
							{
								if (handles[k].IsAllocated)
									efl.bggh(ref handles[k]);
							}
						}
					}

					ReportMetadataResult(result, item.Value, holder);
				}
			}

			Dictionary<string, xp.xq> fonts = null;
			if (bica())
			{
				// In strict mode the parser also collects fonts and gets global condition objects
				// 0, 1 and 2 and full mode.
				fonts = new Dictionary<string, xp.xq>();
				m_parser.nny(fonts);
				m_parser.nns(bst.afmm(0));
				m_parser.nnu(bst.afmm(1));
				m_parser.nnw(bst.afmm(2));
				m_parser.nnq(avn.Full);
			}

			m_currentPhase = PhaseFontData;
			chs widthsDefinition = null;
			// Phase 1: each width bunch with data is parsed against the Widths definition, loaded
			// once.
			for (int n = 0; n < m_fontDataBunches.Count; n++)
			{
				m_currentIndex = n;
				dw bunch = m_fontDataBunches[n];
				adt data = bunch.fzx(this);
				if (data != null)
				{
					m_parser.akne(bunch.fzy(PdfADefinition.ReferenceResolver));
					if (widthsDefinition == null)
						widthsDefinition = ddt.avyh(au.Widths);
					m_parser.noa(widthsDefinition, data);
				}
			}

			m_currentPhase = PhaseContentStreams;
			int pendingCount = 0;
			if (bica())
			{
				// Only incomplete Type 3 checks have widths to match.
				for (int n = 0; n < m_charProcChecks.Count; n++)
				{
					dzu check = m_charProcChecks[n];
					if (!check.bdwu)
						pendingCount += check.bdwt.Count;
				}
			}

			int[] pendingIds = null;
			chp[] pending = null;
			if (pendingCount > 0)
			{
				pendingIds = new int[pendingCount];
				pending = new chp[pendingCount];
				int k = 0;
				for (int n = 0; n < m_charProcChecks.Count; n++)
				{
					dzu check = m_charProcChecks[n];
					if (check.bdwu)
						continue;

					// Pending widths are flattened and sorted by char proc object id, so each
					// parsed stream can find its entries with a binary search.
					foreach (KeyValuePair<string, dzu.dzv> item in check.bdwt)
					{
						pendingIds[k] = item.Value.bdww;
						pending[k].alpt(item.Value.bdwv, check, item.Key);
						k++;
					}
				}
				Array.Sort<int, chp>(pendingIds, pending);
			}

			for (int n = 0; n < m_contentStreams.Count; n++)
			{
				m_currentIndex = n;
				cux stream = m_contentStreams[n];
				adt data = stream.asmf(this);
				if (data == null)
					continue;

				m_parser.akne(stream.asmg(PdfADefinition.ReferenceResolver));
				m_parser.nnq(stream.asme);
				m_parser.noa(stream.aslz, data);

				// nnn() says the stream measured a width; nno() gives it.
				if (pendingIds != null && m_parser.nnn())
				{
					int id = stream.asma.abss.gpi();
					int found = Array.BinarySearch<int>(pendingIds, id);
					if (found >= 0)
					{
						double width = m_parser.nno();
						bool matched = true;
						// BinarySearch can land on any of several equal ids, so the scan runs
						// forward and backward from it; matched entries are removed and the first
						// mismatch stops both scans.
						for (int k = found; matched && k < pendingIds.Length && pendingIds[k] == id; k++)
						{
							if (pending[k].alpq != width)
								matched = false;
							else
								pending[k].alpr.bdwt.Remove(pending[k].alps);
						}

						for (int k = found - 1; matched && k >= 0 && pendingIds[k] == id; k--)
						{
							if (pending[k].alpq != width)
								matched = false;
							else
								pending[k].alpr.bdwt.Remove(pending[k].alps);
						}
					}
				}
			}

			m_currentPhase = PhaseNone;

			if (bica())
			{
				// A check is reported when a char proc was missing (bdwu) or any width stayed
				// unmatched.
				for (int n = 0; n < m_charProcChecks.Count; n++)
				{
					dzu check = m_charProcChecks[n];
					if (check.bdwu || check.bdwt.Count > 0)
						check.bdws.rej(this, cod.aosn(), car.aive(-715330293));
				}
			}

			if (fonts != null)
			{
				uint[] ranges = null;
				foreach (xp.xq font in fonts.Values)
				{
					bmn fontRef;
					// A font with no noi is reported under its object id, or under object and
					// generation from fontRef when it has no object.
					if (font.noi == null)
					{
						fontRef = font.noh;
						if (fontRef.adii() != null)
						{
							bicy(cod.aosl(), FormatText(car.aive(-715341630), car.aive(-715248309)),
								new object[] { fontRef.adii().gpi(), null, car.aive(-715339798) });
						}
						else
						{
							bicy(cod.aosl(), FormatText(car.aive(-715339837), car.aive(-715339858)),
								new object[] { fontRef.adig(), fontRef.adih(), car.aive(-715339798) });
						}
						continue;
					}

					int rangeCount = font.noi.ung();
					if (rangeCount <= 0)
						continue;

					// The range buffer holds start/end pairs and grows to at least 8 or twice the
					// range count.
					if (ranges == null)
						ranges = new uint[Math.Max(8, 2 * rangeCount)];
					else if (ranges.Length < 2 * rangeCount)
						ranges = new uint[2 * Math.Max(ranges.Length, rangeCount)];

					for (int k = 0; k < rangeCount; k++)
						ranges[2 * k] = font.noi.unj(k, out ranges[2 * k + 1]);

					fontRef = font.noh;
					// The native call with mode 1 and an empty callback returns how many ranges it
					// found; fewer than noi.Count is reported.
					rangeCount = m_parser.nnl().agnv(m_parser.nnm(), fontRef.adil(), fontRef.adii(), fontRef.adif(), 1,
						ranges, rangeCount, new duo((args, state) => { }));
					if (rangeCount < font.noi.Count)
					{
						if (fontRef.adii() != null)
						{
							bicy(cod.aosm(), FormatText(car.aive(-715341630), car.aive(-715248309)),
								new object[] { fontRef.adii().gpi(), null, car.aive(-715339843) });
						}
						else
						{
							bicy(cod.aosm(), FormatText(car.aive(-715339837), car.aive(-715339858)),
								new object[] { fontRef.adig(), fontRef.adih(), car.aive(-715339843) });
						}
					}
				}
			}

			if (bica())
			{
				// Runs when any of global conditions 0, 1 or 2 is set; each flag is reset and set
				// again only if a holder's resources leave the matching key missing or naming a
				// fixed default.
				bool usesSpace1 = IsGlobalConditionSet(1);
				bool usesSpace2 = IsGlobalConditionSet(2);
				bool usesSpace0 = IsGlobalConditionSet(0);
				if (usesSpace1 | usesSpace2 | usesSpace0)
				{
					usesSpace1 = false;
					usesSpace2 = false;
					usesSpace0 = false;
					foreach (biw holder in m_objects.Values)
					{
						if (holder.abti() == null)
							continue;

						bool check1 = !usesSpace1 && holder.abto(1);
						bool check2 = !usesSpace2 && holder.abto(2);
						bool check0 = !usesSpace0 && holder.abto(0);
						if (!(check1 | check2 | check0))
							continue;

						// A holder with no resource dictionaries counts as using every space being
						// checked.
						if (holder.abti() == null || holder.abti().Count <= 0)
						{
							if (check1)
								usesSpace1 = true;
							if (check2)
								usesSpace2 = true;
							if (check0)
								usesSpace0 = true;
							break;
						}

						foreach (Atom resourcesAtom in holder.abti())
						{
							crn colorSpaces = resourcesAtom as crn;
							if (colorSpaces != null)
								colorSpaces = Resolve(colorSpaces.aqld(car.aive(-715258292)), null) as crn;

							// A resources entry without a non-empty dictionary under
							// car.aive(-715258292) also counts as using them all.
							if (colorSpaces == null || colorSpaces.Count <= 0)
							{
								if (check1)
									usesSpace1 = true;
								if (check2)
									usesSpace2 = true;
								if (check0)
									usesSpace0 = true;
								break;
							}

							if (check1)
							{
								Atom space = Resolve(colorSpaces.aqld(car.aive(-715340174)), null);
								if (!(space is ahw))
								{
									hs spaceName = space as hs;
									if (spaceName == null || spaceName.hgz() == car.aive(-715245349))
										usesSpace1 = true;
								}
							}

							if (check2)
							{
								Atom space = Resolve(colorSpaces.aqld(car.aive(-715340219)), null);
								if (!(space is ahw))
								{
									hs spaceName = space as hs;
									if (spaceName == null || spaceName.hgz() == car.aive(-715245397))
										usesSpace2 = true;
								}
							}

							if (check0)
							{
								Atom space = Resolve(colorSpaces.aqld(car.aive(-715340201)), null);
								if (!(space is ahw))
								{
									hs spaceName = space as hs;
									if (spaceName == null || spaceName.hgz() == car.aive(-715245368))
										usesSpace0 = true;
								}
							}

							if (usesSpace1 & usesSpace2)
								break;
						}

						if (usesSpace1 & usesSpace2)
							break;
					}

					// Using both 1 and 2 is an error.
					if (usesSpace1 & usesSpace2)
						AddError(cod.aosa(), car.aive(-715340231));

					if (usesSpace1 | usesSpace2 | usesSpace0)
					{
						// Any use needs the object recorded in dependency slot 0; without it an
						// error is recorded and the rest is skipped.
						int intentId = m_dependencyIds == null ? 0 : m_dependencyIds[0];
						biw intent = intentId == 0 ? null : bidi(intentId, null);
						if (intent == null)
						{
							AddError(cod.aosa(), car.aive(-715340062));
							return;
						}

						// With exactly one of 1 and 2 used, that object's aukm text must match the
						// one expected for it.
						if (usesSpace1 != usesSpace2)
						{
							dau profile = intent.abss as dau;
							if (profile != null &&
								profile.aukm() != (usesSpace1 ? car.aive(-715346174) : car.aive(-715346148)))
							{
								bicy(cod.aosa(), car.aive(-715340112), new object[] {
									usesSpace1 ? car.aive(-715245349) : car.aive(-715245397),
									usesSpace1 ? car.aive(-715339480) : car.aive(-715339427) });
							}
						}
					}
				}
			}
		}

		private void AddContentStream(bnj definition, biw holder, fh document, string description, crn resources, avn mode)
		{
			// Outside strict mode the mode is None. An existing entry for the same stream keeps
			// its place and is only raised to a higher mode: Partial stored then Full becomes
			// Full, while a later None changes nothing.
			if (!bica())
				mode = avn.None;

			cux stream = new cux(definition, holder, document == null ? 0 : document.gpi(), description, resources, mode);
			int index = m_contentStreams.FindIndex(new Predicate<cux>(new cux.cuz(ref stream).asmj));
			if (index < 0)
			{
				m_contentStreams.Add(stream);
				return;
			}

			if (mode != avn.None)
			{
				stream = m_contentStreams[index];
				if (stream.asme < mode)
				{
					stream.asme = mode;
					m_contentStreams[index] = stream;
				}
			}
		}

		internal void bidr(biw holder, int documentId, string description, crn resources, avn mode)
		{
			// Same merging as AddContentStream, for a stream named by object id with the
			// FormXObject definition and matched with asmk.
			if (!bica())
				mode = avn.None;

			cux stream = new cux((bnj)ddt.avyh(au.FormXObject), holder, documentId, description, resources, mode);
			int index = m_contentStreams.FindIndex(new Predicate<cux>(new cux.cuz(ref stream).asmk));
			if (index < 0)
			{
				m_contentStreams.Add(stream);
				return;
			}

			if (mode != avn.None)
			{
				stream = m_contentStreams[index];
				if (stream.asme < mode)
				{
					stream.asme = mode;
					m_contentStreams[index] = stream;
				}
			}
		}

		private void RegisterMetadata(crn dict, bool isDocument)
		{
			// Only a metadata value held in a ye is recorded; its id maps to isDocument,
			// overwriting any earlier flag.
			if (dict == null)
				return;

			bool isReference = false;
			Atom direct;
			biw metadata = ResolveIndirect(dict.aqld(car.aive(-715240889)), null, out direct, ref isReference);
			if (metadata != null && metadata.abss is ye)
				m_metadataStreams[metadata.abss.gpi()] = isDocument;
		}

		private void CheckVersionAndIds(fh document)
		{
			Atom id, lastId;
			bool encrypted;

			// gpl gives the version as major * 10 + minor and replaces the header version when
			// higher. Example: header 1.4 gives 14, so 17 makes it 1.7.
			int version = document.gpl();
			if (m_majorVersion * 10 + m_minorVersion < version)
			{
				m_majorVersion = version / 10;
				m_minorVersion = version % 10;
			}

			// An extension entry replaces the minor version and sets the level when the major is
			// below 1, or is 1 and the extension's minor is at least the current one.
			int[] extension = document.gpn();
			if (extension != null)
			{
				if (m_majorVersion < 1 || m_majorVersion == 1 && extension[0] >= m_minorVersion)
				{
					m_minorVersion = extension[0];
					m_extensionLevel = extension[1];
				}
			}

			// More than two trailers or streams cancels the linearized flag.
			if (m_trailerCount > 2 || m_xrefStreamCount > 2)
				m_isLinearized = false;

			// Major 1 with minor 0 to 4 uses trailer IDs; later versions prefer stream IDs,
			// falling back to trailer ones, and treat either as encrypted.
			if (m_majorVersion == 1 && m_minorVersion >= 0 && m_minorVersion <= 4)
			{
				lastId = m_lastTrailerId;
				if (!m_isLinearized)
				{
					id = lastId;
					encrypted = m_lastTrailerEncrypted;
				}
				else
				{
					id = m_firstTrailerId;
					encrypted = m_firstTrailerEncrypted;
				}

				if (m_hasXrefStream)
					AddWarning(car.aive(-715339481));

				if (m_hasMissingObject)
					AddWarning(car.aive(-715339290));
			}
			else
			{
				lastId = m_lastStreamId ?? m_lastTrailerId;
				if (!m_isLinearized)
				{
					id = lastId;
					encrypted = m_lastStreamEncrypted || m_lastTrailerEncrypted;
				}
				else
				{
					id = m_firstStreamId ?? m_firstTrailerId;
					encrypted = m_firstStreamEncrypted || m_firstTrailerEncrypted;
				}
			}

			// In strict mode an ID is required and encryption is an error; a linearized file also
			// needs a last ID equal to the first, by identity or Equals.
			if (bica())
			{
				id = cpp.apnv(Resolve(id, null));
				if (id == null)
					AddError(cod.aoro(), car.aive(-715339346));

				if (encrypted)
					AddError(cod.aoro(), car.aive(-715339369));

				if (m_isLinearized && id != null)
				{
					lastId = cpp.apnv(Resolve(lastId, null));
					if (lastId == null)
					{
						AddError(cod.aoro(), car.aive(-715339685));
						return;
					}

					if (!Atom.bhcw(id, lastId) && !id.Equals(lastId))
						AddError(cod.aoro(), car.aive(-715339551));
				}
			}
		}

		internal bool bidu(ate v, out bool fail)
		{
			// fail is true when a major version of at most 1 with a known minor is below v's
			// minor, or matches it with a positive extension above m_extensionLevel. The report
			// goes ahead on fail, in strict mode, or when v is above ddt.avtl().
			fail = m_majorVersion <= 1 &&
				m_minorVersion >= 0 &&
				(v.wor > m_minorVersion ||
				(v.wor == m_minorVersion && v.wos > 0 && v.wos > m_extensionLevel));
			return fail || bica() || v > ddt.avtl();
		}

        internal void bidv(ate v, string cap, int pageNumber, string pageText, string pText, bool overflowOrUnderflow)
        {
            bool fail;
            if (!bidu(v, out fail))
                return;

            string report;
            // The version message names v's minor, and its extension too when positive; the result
            // becomes a warning with the page details.
            if (v.wos <= 0)
            {
                report = FormatText(
                    fail ?
                        car.aive(-715338814) :
                        car.aive(-715338760),
                    overflowOrUnderflow ? car.aive(-715338783) : car.aive(-715338988),
                    pText,
                    v.wor);
            }
            else
            {
                report = FormatText(
                    fail ?
                        car.aive(-715338923) :
                        car.aive(-715338906),
                    overflowOrUnderflow ? car.aive(-715338783) : car.aive(-715338988),
                    pText,
                    v.wor,
                    v.wos);
            }

            bida(cap, new object[] { pageNumber, pageText, report });
        }

        internal void bidw(chs v, string target, string ka, cod objType, fh kachow)
        {
            // Error naming the object and ka, with alqv; a null target uses a fixed format.
            bicy(objType, target ?? car.aive(-715338832),
                new object[] { kachow.gpi(), ka, FormatText(car.aive(-715330773), v.alqv) });
        }

        internal void bidx(ate v, string cap, int pageNumber, string pageText, string pText)
        {
            bool fail;
            // Same gate as bidv; both message shapes here take pText and v.wor.
            if (!bidu(v, out fail))
                return;

            string report;
            if (v.wos <= 0)
            {
                report = FormatText(
                    fail ?
                        car.aive(-715339015) :
                        car.aive(-715339262),
                    pText,
                    v.wor);
            }
            else
            {
                report = FormatText(
                    fail ?
                        car.aive(-715339188) :
                        car.aive(-715338876),
                    pText,
                    v.wor);
            }

            bida(cap, new object[] { pageNumber, pageText, report });
        }

        internal static string bidy(string recent)
        {
            // Formats text into the shared format car.aive(-715341630).
            return FormatText(car.aive(-715341630), recent);
        }

        internal static string bidz(string sha, string ka)
        {
            // A null ka fills the format with fixed parts; otherwise ka with a suffix goes between
            // them.
            return (ka == null) ?
                FormatText(sha, car.aive(-715339085), string.Empty, car.aive(-715339079)) :
                FormatText(sha, car.aive(-715330735), ka + car.aive(-715339094), car.aive(-715339079));
        }

        internal static string biea(out string b, string ka)
        {
            // Sets b to the bidy text for ka and returns another format built from ka.
            b = bidy(ka);
            return FormatText(car.aive(-715339837), ka);
        }

        internal static string bieb(ref string b, string ka, string ka2)
        {
            // The first call with b null fills it via biea with ka2; later calls format with it.
            if (b == null)
                return biea(out b, ka2);
            return bidz(b, ka);
        }

        private static void EnsureLicensed()
        {
            // Fails with an exception when xg.nfg() is false; bidk and apoi call it first.
            if (!xg.nfg())
                throw cff.akrf(car.aive(-715339133));
        }

        /// <summary>
        /// State shared by CheckType3Font and its CharProcWalker: the validator, the Widths array
        /// and the font's holder.
        /// </summary>
        private sealed class WidthsContext
        {
            public PdfAValidator Validator;
            public ahw Widths;
            public biw Holder;

            public WidthsContext()
            {
            }
        }

        /// <summary>
        /// Kept by the context for later: re-runs the dependencies of a missing value and reports
        /// it unless one answers bclw.
        /// </summary>
        private sealed class DeferredDependencyCheck
        {
            private PdfAValidator m_validator;
            private cub m_context;
            private cob m_proto;
            private cvp m_modes;
            private List<bgf> m_dependents;

            public DeferredDependencyCheck(PdfAValidator validator, ref cub context, cob proto, cvp modes, List<bgf> dependents)
            {
                m_validator = validator;
                m_context = context;
                m_proto = proto;
                m_modes = modes;
                m_dependents = dependents;
            }

            public void Run()
            {
                if ((m_validator.EvaluateDependencies(ref m_context, m_proto, ref m_modes, ref m_dependents) & eif.bclx) != eif.bclw)
                    m_validator.ReportMissing(ref m_context, m_proto, m_modes, m_dependents);
            }
        }

        /// <summary>
        /// Callback state for the Type 3 glyph walk; IntSize and PointerSize locate fields inside
        /// the native argument block.
        /// </summary>
        private sealed class CharProcWalker
        {
            public int IntSize;
            public int PointerSize;
            public crn CharProcs;
            public biw CharProcsHolder;
            public dzu Check;
            public WidthsContext Context;

            public CharProcWalker()
            {
            }

            /// <summary>
            /// A nonzero state skips this glyph and resets it to 0. Glyphs with no numeric width or
            /// no name are ignored; a missing char proc marks the check as failed and sets state to
            /// 1; otherwise the expected width and char proc id are stored under the glyph name,
            /// replacing any earlier entry.
            /// </summary>
            internal void OnGlyph(IntPtr args, IntPtr state)
            {
                if (efl.bgff(state) != 0)
                {
                    efl.bgfq(state, 0);
                    return;
                }

                int index = efl.bgff(args);
                dqo width = Context.Validator.Resolve(Context.Widths[index], null) as dqo;
                if (width == null)
                    return;

                string name = efl.bges(efl.bgfk(args, IntSize), efl.bgfg(args, IntSize + PointerSize));
                if (name == null)
                    return;

                bool isReference = false;
                Atom direct;
                biw charProc = CharProcs == null ? null :
                    Context.Validator.ResolveIndirect(CharProcs.aqld(name), CharProcsHolder ?? Context.Holder, out direct, ref isReference);

                if (charProc == null)
                {
                    Check.bdwu = true;
                    efl.bgfq(state, 1);
                    return;
                }

                Check.bdwt[name] = new dzu.dzv(width.baqh(), charProc.abss.gpi());
            }
        }

        /// <summary>
        /// Shared definition data built once per validator; the read options and resolver delegates
        /// are bound to the validator passed in.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        protected struct Definition
        {
            public readonly bey.bez ReadOptions;
            public readonly dut.duu ReferenceResolver;
            public readonly List<cob> ScratchList;
            private Atom m_emptyDictionary;

            public Definition(PdfAValidator validator)
            {
                ReadOptions = new bey.bez(validator.apoj);
                ReferenceResolver = new dut.duu(validator.ResolveReference);
                ScratchList = new List<cob>();
                m_emptyDictionary = null;
            }

            public Atom GetEmptyDictionary()
            {
                if (m_emptyDictionary == null)
                    m_emptyDictionary = new crn();
                return m_emptyDictionary;
            }
        }

        /// <summary>
        /// Callback state for CheckGlyphWidths; the walker compares each glyph's measured width
        /// with Widths.
        /// </summary>
        private sealed class WidthWalker
        {
            public int IntSize;
            public PdfAValidator Validator;
            public ahw Widths;

            public WidthWalker()
            {
            }

            /// <summary>
            /// A nonzero state skips the glyph. A width of -1 means none is given; otherwise a
            /// Widths entry with a different number sets state to 1.
            /// </summary>
            internal void OnGlyph(IntPtr args, IntPtr state)
            {
                if (efl.bgff(state) != 0)
                {
                    return;
                }

                int width = efl.bgfg(args, IntPtr.Size);
                if (width == -1)
                    return;

                int index = efl.bgfg(args, IntPtr.Size + 2 * IntSize);
                dqo declared = Validator.Resolve(Widths[index], null) as dqo;
                if (declared != null && declared.baqh() != width)
                    efl.bgfq(state, 1);
            }
        }

        /// <summary>
        /// Resolves definitions, indirect values and shingled keys for the
        /// definitions being checked.
        /// </summary>
        private sealed class Resolver : 
            dga
        {
            private PdfAValidator m_validator;
            /// <summary>
            /// Shingle used by awqd; null when the resolver was made without one, as biar does.
            /// </summary>
            private bqq m_shingle;

            public Resolver(PdfAValidator validator, bqq shingle)
            {
                m_validator = validator;
                m_shingle = shingle;
            }

            /// <summary>
            /// Type lookups go straight to ddt.avyh.
            /// </summary>
            public chs awqb(au tkp)
            {
                return ddt.avyh(tkp);
            }

            public Atom awqc(Atom temp)
            {
                return m_validator.Resolve(temp, null);
            }

            public Atom awqd(string ban)
            {
                // Without a shingle no learnt value exists, so the answer is null.
                if (m_shingle != null)
                {
                    fh s1;
                    string s2;
                    biw s3;
                    return m_shingle.aewn(ban, out s1, out s2, out s3);
                }
                return null;
            }
        }

        /// <summary>
        /// Deferred form of CheckValue's condition report: it keeps the status seen then and adds
        /// what the dependencies answer later.
        /// </summary>
        private sealed class DeferredValueCheck
        {
            private PdfAValidator m_validator;
            private cub m_context;
            private cob m_proto;
            private Atom m_value;
            private Atom m_finalAtom;
            private biw m_dependency;
            private cvp m_modes;
            private eif m_status;
            private List<bgf> m_dependents;

            public DeferredValueCheck(PdfAValidator validator, ref cub context, cob proto, Atom value, Atom finalAtom, biw dependency, cvp modes, eif status, List<bgf> dependents)
            {
                m_validator = validator;
                m_context = context;
                m_proto = proto;
                m_value = value;
                m_finalAtom = finalAtom;
                m_dependency = dependency;
                m_modes = modes;
                m_status = status;
                m_dependents = dependents;
            }

            public void Run()
            {
                // Dependencies are re-evaluated when Run is called; bclw drops the report,
                // otherwise the old and new statuses are combined.
                eif status = m_validator.EvaluateDependencies(ref m_context, m_proto, ref m_modes, ref m_dependents);

                if ((status & eif.bclx) != eif.bclw)
                    m_validator.ReportConditions(ref m_context, m_modes, m_status | status, m_dependents, m_value, m_finalAtom, m_dependency);
            }
        }
	}
}
