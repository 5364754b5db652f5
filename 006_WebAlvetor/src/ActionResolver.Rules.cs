/*
 * Holds per-dictionary validation rules for FontResource entries of ActionResolver; each rule
 * writes an entry through the AtomWriter and returns false when a check fails, and returns true
 * otherwise. The five Validate methods return true at once unless IsFlagFive or IsFlagTwo holds.
 * ValidateFileRule, ValidateDirectoryRule, ValidatePortRange and ValidateHostHeader then run a
 * second check only under IsPrimaryMode or IsFlagThree, which reports a missing entry as an error
 * under IsFlagFive and as a warning otherwise. Streams reached through ResolveChain go to
 * RegisterPageObject, and the instance lists ruleEntries and chunkHandlers grow, so these calls
 * leave state behind.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed partial class ActionResolver : PdfLexerBase
{
	/// <summary>
	/// Checks the parameter dictionary, then, in the second phase, either scans the name tokens of
	/// the filter string (IsFlagTwo) or enumerates character codes first..last through
	/// EnumerateEntries with the probe's CheckName callback.
	/// </summary>
	private bool ValidateFileRule(ref AtomWriter<FontResource> writer, DictAtom dict, OperationQueue queue)
	{
		// The probe is built before the early return because its isValid field decides the final
		// missing-entry message and its CheckName is the enumeration callback.
		ProbeState probe = new ProbeState();

		if (!IsFlagFive() && !IsFlagTwo()) return true;

		bool result = true;
		Atom filter = null;
		// Every parameter-dictionary check below is skipped when this entry is absent or is not a
		// dictionary; the second phase still runs.
		DictAtom parms = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42073340)], null) as DictAtom;
		if (parms != null)
		{
			filter = this.ResolveAtom(parms[ManifestStrings.ResolveString(-42024565)], null);
			// The subset-name warning applies only when the filter entry is absent or a reference,
			// and only under IsFlagTwo.
			if (IsFlagTwo() && PdfLexerBase.IsNullOrReferenceAtom(filter))
			{
				NameAtom subsetName = this.ResolveAtom(parms[ManifestStrings.ResolveString(-42024817)], null) as NameAtom;
				if (subsetName != null && ContentInterpreter.IsSubsetName(subsetName.Text))
				{
					writer.WriteEntry(this, OperatorToken.SubsetNameWarning(), ManifestStrings.ResolveString(-42269599));
					result = false;
				}
			}
			// A failed mapping is an error under IsFlagFive and a warning otherwise, but result is
			// false either way.
			if (!this.ValidateCidMapping(ref writer, dict, queue, parms))
			{
				writer.WriteEntry(this, IsFlagFive() ? OperatorToken.CidMappingError() : OperatorToken.CidMappingWarning(), ManifestStrings.ResolveString(-42269602));
				result = false;
			}

			bool chained = false;
			Atom fallback;
			// If the first key resolves to nothing and its fallback atom is also null or a
			// reference, the chain is resolved again from the second key; chained is reset so the
			// second walk starts clean.
			OperationQueue target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024701)], null, out fallback, ref chained);
			if (target == null && PdfLexerBase.IsNullOrReferenceAtom(fallback))
			{
				chained = false;
				target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024555)], null, out fallback, ref chained);
			}
			// Only stream targets are registered; other resolved targets are ignored.
			if (target != null && target.Source is StreamObject)
			{
				this.RegisterPageObject(target.RootAtom as DictAtom, false);
			}
		}

		// The second phase runs only in primary mode or under IsFlagThree; otherwise result
		// reflects only the checks above.
		if (!IsPrimaryMode() && !IsFlagThree()) return result;
		// No missing-entry check is needed when that entry is present or the dictionary is a
		// standard one.
		if (!PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031258)], null)) || this.IsStandardFontDictionary(ref writer, dict)) return result;
		NameAtom colorName = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42022160)], null) as NameAtom;
		if (colorName != null && this.IsExemptName(colorName.Text)) return result;

		// isValid starts true here, so any failure reported at the end comes from this second
		// phase.
		probe.isValid = true;
		if (IsFlagTwo())
		{
			StringAtom names = filter as StringAtom;
			if (names != null)
			{
				char[] buffer = null;
				string text = names.Text;
				// Each '/' starts a name token; DecodeNameToken reads from just after the slash
				// and moves index through its out parameter, so the scan resumes after that token.
				// One unknown name stops the scan.
				for (int index = 0; index < text.Length; index++)
				{
					if (text[index] == '/')
					{
						index++;
						if (!this.IsKnownValue(ContentStreamParserBase.DecodeNameToken(text, index, text.Length - index, ref buffer, out index)))
						{
							probe.isValid = false;
							break;
						}
					}
				}
			}
		}
		else
		{
			// first and last must each lie in 0..255; an out-of-range value fails the rule and
			// skips enumeration, while first > last skips it without failing.
			int first = 0;
			int last = 0;
			NumberAtom number = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031350)], null) as NumberAtom;
			if (number != null)
			{
				first = number.IntValue;
				if (first < 0 || first >= 256)
				{
					result = false;
					number = null;
				}
				else
				{
					number = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031334)], null) as NumberAtom;
				}
			}
			if (number != null)
			{
				last = number.IntValue;
				if (last < 0 || last >= 256)
				{
					result = false;
					number = null;
				}
				else if (first > last)
				{
					number = null;
				}
			}
			if (number != null)
			{
				// Without a queue, the reference is built from the dictionary, the writer's object
				// id and the definition name; with one, from the queue's source.
				AtomReference reference = queue == null ? new AtomReference(dict, writer.Context.ObjectId, this.ReadDefinitionName<FontResource>(ref writer)) : new AtomReference(queue.Source);
				// The probe's offsets come from the platform sizes of int and IntPtr, so they
				// differ between 32-bit and 64-bit processes.
				probe.offsetStart = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
				probe.offsetLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
				// For first 32 and last 126 this gives 95 codes; enumeration returning fewer than
				// 95 fails the rule.
				int count = last - first + 1;
				if (reader.GetDocumentContext().EnumerateEntries(reader.GetFontSet(), reference.GetKeyBytes(), reference.GetSource(), reference.GetAtom(), (uint)first, (uint)last, new NativeCallback(probe.CheckName)) < count)
				{
					result = false;
				}
			}
		}

		// One message covers both a bad token in the scan and a cleared probe flag.
		if (!probe.isValid)
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.MissingEntryError() : OperatorToken.MissingEntryWarning(), FormatMessage(ManifestStrings.ResolveString(-42269538), new object[] { ManifestStrings.ResolveString(-42031258) }));
			result = false;
		}

		return result;
	}

	/// <summary>
	/// Like ValidateFileRule, but it also checks bit 32 of a flags entry in the parameter
	/// dictionary against the color entry, and it skips the second phase for such entries outside
	/// IsFlagTwo.
	/// </summary>
	private bool ValidateDirectoryRule(ref AtomWriter<FontResource> writer, DictAtom dict, OperationQueue queue)
	{
		if (!IsFlagFive() && !IsFlagTwo()) return true;

		bool result = true;
		bool indexed = false;
		DictAtom parms = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42073340)], null) as DictAtom;
		if (parms != null)
		{
			if (!ValidateCidMapping(ref writer, dict, queue, parms))
			{
				writer.WriteEntry(this, IsFlagFive() ? OperatorToken.CidMappingError() : OperatorToken.CidMappingWarning(), ManifestStrings.ResolveString(-42269602));
				result = false;
			}

			// Without IsFlagTwo the flags are read only to set indexed; all other checks in this
			// block need IsFlagTwo.
			NumberAtom flags = this.ResolveAtom(parms[ManifestStrings.ResolveString(-42024802)], null) as NumberAtom;
			if (!IsFlagTwo())
			{
				// Bit value 32 is 0x20, so for example flags 34 sets indexed and flags 2 does not.
				if (flags != null && (flags.IntValue & 32) != 0) indexed = true;
			}
			else
			{
				bool chained = false;
				Atom fallback;
				OperationQueue target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024571)], null, out fallback, ref chained);
				if (target == null && PdfLexerBase.IsNullOrReferenceAtom(fallback))
				{
					chained = false;
					target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024555)], null, out fallback, ref chained);
				}
				if (target != null)
				{
					if (target.Source is StreamObject)
					{
						this.RegisterPageObject(target.RootAtom as DictAtom, false);
					}
					else
					{
						// A non-stream target is dropped so the entry-value lookup below is not
						// done for it.
						target = null;
					}
				}

				if (flags != null)
				{
					if ((flags.IntValue & 32) != 0)
					{
						NameAtom colorName = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42022160)], null) as NameAtom;
						string colorText = (null == colorName) ? null : colorName.Text;
						// With bit 32 set, the color entry must be one of two names; an absent
						// entry gives null and fails this test.
						if (colorText != ManifestStrings.ResolveString(-42021393) && colorText != ManifestStrings.ResolveString(-42021410))
						{
							writer.WriteEntry(this, OperatorToken.ColorEntryIssue(), ManifestStrings.ResolveString(-42269444));
							result = false;
						}
						indexed = true;
					}
					else
					{
						// With bit 32 clear, any color entry that is present is reported.
						if (!PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(dict[ManifestStrings.ResolveString(-42022160)], null)))
						{
							writer.WriteEntry(this, OperatorToken.ColorEntryIssue(), ManifestStrings.ResolveString(-42269434));
							result = false;
						}
						if (target != null)
						{
							AtomReference reference = queue == null ? new AtomReference(dict, writer.Context.ObjectId, this.ReadDefinitionName<FontResource>(ref writer)) : new AtomReference(queue.Source);
							int entryValue;
							// A failed lookup passes silently; only a found value other than 1 is
							// reported.
							if (reader.GetDocumentContext().TryGetEntryValue(reader.GetFontSet(), reference.GetKeyBytes(), reference.GetSource(), reference.GetAtom(), LookupKeys2.LookupKey032, 0, 0, out entryValue) && entryValue != 1)
							{
								writer.WriteEntry(this, OperatorToken.ColorEntryIssue(), ManifestStrings.ResolveString(-42269316));
								result = false;
							}
						}
					}
				}
			}
		}

		if (!IsPrimaryMode() && !IsFlagThree()) return result;
		// Outside IsFlagTwo, an entry marked by bit 32 needs no missing-entry check.
		if (!IsFlagTwo() & indexed) return result;
		if (PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031258)], null)) && !this.IsStandardFontDictionary(ref writer, dict))
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.MissingEntryError() : OperatorToken.MissingEntryWarning(), FormatMessage(ManifestStrings.ResolveString(-42269538), new object[] { ManifestStrings.ResolveString(-42031258) }));
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Checks that an array entry has at least last - first + 1 items, enumerates those codes into
	/// a new ResourceMap through the AssignValue callback, and, when the entry is missing outside
	/// IsFlagTwo, accepts it only if every key of a looked-up table is accepted.
	/// </summary>
	private bool ValidatePortRange(ref AtomWriter<FontResource> writer, DictAtom dict, OperationQueue queue)
	{
		// owner and fallbackSource are set before the early return because AssignValue and
		// ResolveChain use this state.
		RangeCheckState state = new RangeCheckState();
		state.owner = this;
		state.fallbackSource = queue;

		if (!IsFlagFive() && !IsFlagTwo()) return true;

		int count;
		int first = 0;
		int last = 0;
		bool result = true;
		// count starts as the array length and is set to 0 whenever the range is unusable, which
		// turns off enumeration.
		state.itemList = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031339)], null) as ArrayAtom;
		count = (null == state.itemList) ? 0 : state.itemList.Count;
		if (count > 0)
		{
			NumberAtom number = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031350)], null) as NumberAtom;
			if (number != null)
			{
				first = number.IntValue;
				if (first < 0 || first >= 256)
				{
					result = false;
					number = null;
				}
				else
				{
					number = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031334)], null) as NumberAtom;
				}
			}
			// A missing or out-of-range first value leaves number null; only the out-of-range case
			// fails the rule.
			if (number == null)
			{
				count = 0;
			}
			else
			{
				last = number.IntValue;
				if (last < 0 || last >= 256)
				{
					result = false;
					count = 0;
				}
				else if (first > last)
				{
					count = 0;
				}
				else if (count < last - first + 1)
				{
					// For first 32 and last 126 the array needs at least 95 items; an array of 90
					// fails the rule and skips enumeration.
					result = false;
					count = 0;
				}
			}
		}

		bool valid = true;
		if (IsPrimaryMode() || IsFlagThree())
		{
			if (PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031258)], null)) && !this.IsStandardFontDictionary(ref writer, dict))
			{
				valid = false;
			}
		}
		state.defaultSource = null;
		state.lookupTable = null;
		// The key table check replaces the missing-entry verdict only outside IsFlagTwo; under
		// IsFlagTwo the verdict from the check above stands.
		bool checkKeys = !valid && !IsFlagTwo();
		if (count > 0 | checkKeys)
		{
			bool chained = false;
			Atom fallback;
			state.defaultSource = this.ResolveChain(dict[ManifestStrings.ResolveString(-42031710)], state.fallbackSource, out fallback, ref chained);
			// The table is the fallback atom if ResolveChain gave one, otherwise the root of the
			// resolved target, kept only if it is a dictionary.
			state.lookupTable = (fallback ?? ((state.defaultSource == null) ? null : state.defaultSource.RootAtom)) as DictAtom;
		}
		if (count > 0)
		{
			AtomReference reference = state.fallbackSource == null ? new AtomReference(dict, writer.Context.ObjectId, this.ReadDefinitionName<FontResource>(ref writer)) : new AtomReference(state.fallbackSource.Source);
			state.offsetStart = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
			state.offsetLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
			int expected = last - first + 1;
			// The ResourceMap is kept in chunkHandlers, created on first use, so it stays on the
			// instance after this call returns.
			state.reportState = new ResourceMap(ref writer);
			if (chunkHandlers == null) this.chunkHandlers = new System.Collections.Generic.List<ResourceMap>();
			chunkHandlers.Add(state.reportState);
			// count is reused for the number of entries the enumeration reports.
			count = reader.GetDocumentContext().EnumerateEntries(reader.GetFontSet(), reference.GetKeyBytes(), reference.GetSource(), reference.GetAtom(), (uint)first, (uint)last, new NativeCallback(state.AssignValue));
			if (count < expected)
			{
				result = false;
			}
		}

		if (checkKeys)
		{
			valid = true;
			// An absent or empty table leaves valid true, so no missing-entry message is written
			// in that case.
			int keyCount = (state.lookupTable == null) ? 0 : state.lookupTable.Count;
			for (int index = 0; index < keyCount; index++)
			{
				string key = state.lookupTable.GetKeyAt(index);
				if (string.IsNullOrEmpty(key) || !IsAcceptedKey(key))
				{
					valid = false;
					break;
				}
			}
		}
		if (!valid)
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.MissingEntryError() : OperatorToken.MissingEntryWarning(), FormatMessage(ManifestStrings.ResolveString(-42269538), new object[] { ManifestStrings.ResolveString(-42031258) }));
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Reads a string property of the queue's stream and compares it, as an integer, with a number
	/// in the dictionary.
	/// </summary>
	private bool ValidateProcessName(ref AtomWriter<FontResource> writer, DictAtom dict, OperationQueue queue)
	{

		if (!IsFlagFive() && !IsFlagTwo()) return true;
		// Without a stream source there is nothing to read, so the rule passes.
		if (queue == null || !(queue.Source is StreamObject)) return true;

		string text;
		text = queue.Source.Properties.GetString(LookupKeys3.LookupKey078, 0, 0, null);
		// Keeps queue.Source reachable until the property read has finished, so it cannot be
		// finalized during that call.
		System.GC.KeepAlive(queue.Source);

		if (text == null)
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.ProcessNameError() : OperatorToken.ProcessNameWarning(), ManifestStrings.ResolveString(-42269281));
			return false;
		}

		int value;
		// A property that is not an integer passes without comparison; only a missing property
		// fails.
		if (!Utilities.TryParseInt(text, out value)) return true;

		NumberAtom number = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42073138)], null) as NumberAtom;
		// An absent dictionary number counts as 0, so a property of "3" with no number is
		// reported.
		int expected = (number == null) ? 0 : number.IntValue;
		if (value != expected)
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.ProcessNameError() : OperatorToken.ProcessNameWarning(), ManifestStrings.ResolveString(-42269243));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks the first dictionary of an array entry: its parameter dictionary, then whether two
	/// strings in its info dictionary agree with the outer dictionary's color entry, and then the
	/// missing-entry rule.
	/// </summary>
	private bool ValidateHostHeader(ref AtomWriter<FontResource> writer, DictAtom dict)
	{

		if (!IsFlagFive() && !IsFlagTwo()) return true;

		string colorText, decode;
		NameAtom name;
		bool matched;
		StringAtom entry;
		DictAtom info;
		bool result;
		string range;
		OperationQueue target;
		DictAtom parms;
		bool lenient;
		DictAtom first;
		ArrayAtom items = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031242)], null) as ArrayAtom;
		// An absent or empty array, or a first item that is not a dictionary, passes.
		first = items == null || items.Count <= 0 ? null : this.ResolveAtom(items[0], null) as DictAtom;
		if (first == null) return true;

		result = true;
		parms = this.ResolveAtom(first[ManifestStrings.ResolveString(-42073340)], null) as DictAtom;
		Atom colorSpace;
		if (parms != null)
		{
			// The subset-name check applies only when this parameter entry is absent or a
			// reference.
			if (PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(parms[ManifestStrings.ResolveString(-42024622)], null)))
			{
				name = this.ResolveAtom(parms[ManifestStrings.ResolveString(-42024817)], null) as NameAtom;
				if (name != null && ContentInterpreter.IsSubsetName(name.Text))
				{
					writer.WriteEntry(this, IsFlagFive() ? OperatorToken.SubsetNameError() : OperatorToken.SubsetNameWarning(), ManifestStrings.ResolveString(-42263968));
					result = false;
				}
			}

			target = null;
			bool chained = false;
			Atom fallback = null;
			name = this.ResolveAtom(first[ManifestStrings.ResolveString(-42070989)], null) as NameAtom;
			// The first key is tried only when the subtype name matches; otherwise fallback stays
			// null and the second key is used.
			if (name != null && name.Text == ManifestStrings.ResolveString(-42073170))
			{
				target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024571)], null, out fallback, ref chained);
			}
			if (target == null && PdfLexerBase.IsNullOrReferenceAtom(fallback))
			{
				chained = false;
				target = this.ResolveChain(parms[ManifestStrings.ResolveString(-42024555)], null, out fallback, ref chained);
			}
			if (target != null && target.Source is StreamObject)
			{
				this.RegisterPageObject(target.RootAtom as DictAtom, false);
			}
		}

		// Without an info dictionary the rule returns here and the missing-entry phase does not
		// run.
		info = this.ResolveAtom(first[ManifestStrings.ResolveString(-42073296)], null) as DictAtom;
		if (info == null) return result;
		matched = true;
		lenient = false;
		name = null;
		entry = this.ResolveAtom(info[ManifestStrings.ResolveString(-42073204)], null) as StringAtom;
		range = entry?.Text;
		entry = this.ResolveAtom(info[ManifestStrings.ResolveString(-42073185)], null) as StringAtom;
		decode = entry?.Text;
		// The color entry is checked only when at least one of the two strings is present.
		if (range != null || decode != null)
		{
			matched = false;
			colorSpace = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42022160)], null);
			name = colorSpace as NameAtom;
			if (name != null)
			{
				colorText = name.Text;
				// These two names match any strings; under IsFlagTwo they also lift the
				// missing-entry check.
				if (colorText == ManifestStrings.ResolveString(-42181520) || colorText == ManifestStrings.ResolveString(-42181567))
				{
					if (IsFlagTwo()) lenient = true;
					matched = true;
				}
				else if (range != null && decode != null)
				{
					// Each group of color names requires its own decode value; a name in no group,
					// or only one of the two strings present, leaves matched false.
					if (colorText == ManifestStrings.ResolveString(-42253279) || colorText == ManifestStrings.ResolveString(-42253262)
						|| colorText == ManifestStrings.ResolveString(-42253297) || colorText == ManifestStrings.ResolveString(-42253284)
						|| colorText == ManifestStrings.ResolveString(-42253203) || colorText == ManifestStrings.ResolveString(-42253187)
						|| colorText == ManifestStrings.ResolveString(-42253151) || colorText == ManifestStrings.ResolveString(-42253135)
						|| colorText == ManifestStrings.ResolveString(-42253235) || colorText == ManifestStrings.ResolveString(-42253229)
						|| colorText == ManifestStrings.ResolveString(-42253183) || colorText == ManifestStrings.ResolveString(-42253163)
						|| colorText == ManifestStrings.ResolveString(-42253063) || colorText == ManifestStrings.ResolveString(-42253118))
					{
						matched = decode == ManifestStrings.ResolveString(-42263976);
					}
					else if (colorText == "H" || colorText == "V"
						|| colorText == ManifestStrings.ResolveString(-42247555) || colorText == ManifestStrings.ResolveString(-42247614)
						|| colorText == ManifestStrings.ResolveString(-42247493) || colorText == ManifestStrings.ResolveString(-42247544)
						|| colorText == ManifestStrings.ResolveString(-42252861) || colorText == ManifestStrings.ResolveString(-42247569)
						|| colorText == ManifestStrings.ResolveString(-42252847) || colorText == ManifestStrings.ResolveString(-42247641)
						|| colorText == ManifestStrings.ResolveString(-42247527) || colorText == ManifestStrings.ResolveString(-42247443)
						|| colorText == ManifestStrings.ResolveString(-42247389) || colorText == ManifestStrings.ResolveString(-42247372)
						|| colorText == ManifestStrings.ResolveString(-42247627) || colorText == ManifestStrings.ResolveString(-42247656)
						|| colorText == ManifestStrings.ResolveString(-42247597) || colorText == ManifestStrings.ResolveString(-42247505)
						|| colorText == ManifestStrings.ResolveString(-42247439) || colorText == ManifestStrings.ResolveString(-42247464))
					{
						matched = decode == ManifestStrings.ResolveString(-42263977);
					}
					else if (colorText == ManifestStrings.ResolveString(-42247399) || colorText == ManifestStrings.ResolveString(-42247319)
						|| colorText == ManifestStrings.ResolveString(-42247303) || colorText == ManifestStrings.ResolveString(-42247345)
						|| colorText == ManifestStrings.ResolveString(-42247285)
						|| colorText == ManifestStrings.ResolveString(-42247181) || colorText == ManifestStrings.ResolveString(-42247225)
						|| colorText == ManifestStrings.ResolveString(-42247331) || colorText == ManifestStrings.ResolveString(-42247258)
						|| colorText == ManifestStrings.ResolveString(-42247271) || colorText == ManifestStrings.ResolveString(-42247188))
					{
						matched = decode == ManifestStrings.ResolveString(-42263904);
					}
					else if (colorText == ManifestStrings.ResolveString(-42253007) || colorText == ManifestStrings.ResolveString(-42253050)
						|| colorText == ManifestStrings.ResolveString(-42252937) || colorText == ManifestStrings.ResolveString(-42252988)
						|| colorText == ManifestStrings.ResolveString(-42253033) || colorText == ManifestStrings.ResolveString(-42252953)
						|| colorText == ManifestStrings.ResolveString(-42252821) || colorText == ManifestStrings.ResolveString(-42252801)
						|| colorText == ManifestStrings.ResolveString(-42252879) || colorText == ManifestStrings.ResolveString(-42252924)
						|| colorText == ManifestStrings.ResolveString(-42253097) || colorText == ManifestStrings.ResolveString(-42253018)
						|| colorText == ManifestStrings.ResolveString(-42252971) || colorText == ManifestStrings.ResolveString(-42252889))
					{
						matched = decode == ManifestStrings.ResolveString(-42263875);
					}
					// A decode match counts only if the range string equals the one expected
					// value.
					if (matched && range != ManifestStrings.ResolveString(-42263925)) matched = false;
				}
			}
			else
			{
				// A color entry that is not a name is compared through its own info dictionary;
				// with none to compare against, it counts as a match.
				info = colorSpace as DictAtom;
				if (info != null) info = this.ResolveAtom(info[ManifestStrings.ResolveString(-42073296)], null) as DictAtom;
				if (info == null) matched = true;
				if (!matched)
				{
					entry = this.ResolveAtom(info[ManifestStrings.ResolveString(-42073204)], null) as StringAtom;
					// The range and decode strings must both equal the color entry's own, with
					// absent values equal only to absent values.
					if (range == entry?.Text)
					{
						entry = this.ResolveAtom(info[ManifestStrings.ResolveString(-42073185)], null) as StringAtom;
						if (decode == entry?.Text) matched = true;
					}
				}
			}
			if (!matched)
			{
				writer.WriteEntry(this, OperatorToken.HeaderMismatch(), ManifestStrings.ResolveString(-42263929));
				result = false;
			}
		}

		// This reads as lenient, or neither primary mode nor IsFlagThree, since && binds tighter
		// than ||.
		if (lenient || !IsPrimaryMode() && !IsFlagThree()) return result;
		// The expected range string with any of the four decode values, or a present entry, needs
		// no missing-entry check.
		if (range == ManifestStrings.ResolveString(-42263925) && (decode == ManifestStrings.ResolveString(-42263976) || decode == ManifestStrings.ResolveString(-42263977) || decode == ManifestStrings.ResolveString(-42263904) || decode == ManifestStrings.ResolveString(-42263875))
			|| !PdfLexerBase.IsNullOrReferenceAtom(this.ResolveAtom(dict[ManifestStrings.ResolveString(-42031258)], null)))
		{
			return result;
		}
		// Under IsFlagTwo, one of the two special color names lifts the check when a string is
		// missing; name holds the color entry read earlier, or is read here when both strings are
		// absent.
		if (IsFlagTwo() && !lenient)
		{
			if (range == null || decode == null)
			{
				if (range == null && decode == null)
				{
					name = this.ResolveAtom(dict[ManifestStrings.ResolveString(-42022160)], null) as NameAtom;
				}
				if (name != null)
				{
					colorText = name.Text;
					if (colorText == ManifestStrings.ResolveString(-42181520) || colorText == ManifestStrings.ResolveString(-42181567)) lenient = true;
				}
			}
		}
		if (!lenient)
		{
			writer.WriteEntry(this, IsFlagFive() ? OperatorToken.MissingEntryError() : OperatorToken.MissingEntryWarning(), FormatMessage(ManifestStrings.ResolveString(-42269538), new object[] { ManifestStrings.ResolveString(-42031258) }));
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Scans the '/'-separated segments of the subtype name and records the queue in ruleEntries
	/// once, tagged if a three-character segment matched.
	/// </summary>
	private bool RegisterPathRule(ref AtomWriter<FontResource> writer, DictAtom dict, OperationQueue queue)
	{
		int start;

		// Under IsFlagTwo nothing is recorded.
		if (IsFlagTwo()) return true;
		if (queue == null || !(queue.Source is StreamObject)) return true;
		string subtype;
		int end;
		TaggedValue existing;
		TaggedValue entry = new TaggedValue(queue, false);
		subtype = (this.ResolveAtom(dict[ManifestStrings.ResolveString(-42070989)], null) as NameAtom)?.Text;
		// A subtype with no '/' skips the scan and goes straight to registration.
		start = (subtype == null) ? -1 : subtype.IndexOf('/');
		if (start >= 0)
		{
			start++;
			char[] separators = { '+', ';' };
			while (true)
			{
				end = subtype.IndexOfAny(separators, start);
				if (end < 0) end = subtype.Length;
				// Segments end at '+' or ';' and compare case-insensitively; a tag match stops the
				// scan and marks the entry.
				if (end - start == 3 && string.Compare(subtype, start, ManifestStrings.ResolveString(-42263871), 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
				{
					entry.IsTagged = true;
					break;
				}

				// This twelve-character segment ends the scan without tagging.
				if (end - start == 12 && string.Compare(subtype, start, ManifestStrings.ResolveString(-42295800), 0, 12, StringComparison.OrdinalIgnoreCase) == 0)
				{
					break;
				}

				// The scan ends at the last segment, at a trailing separator or after a ';'; the
				// method then returns before registering, failing only under IsFlagFour.
				if (end >= subtype.Length || end + 1 >= subtype.Length || subtype[end] == ';')
				{
					if (IsFlagFour()) { writer.WriteEntry(this, OperatorToken.UnknownPathRule(), ManifestStrings.ResolveString(-42263841)); return false; }
					return true;
				}

				start = end + 1;
			}
		}

		// An entry with the same value as one already held is not added twice.
		start = (null == ruleEntries) ? -1 : ruleEntries.FindIndex(new Predicate<TaggedValue>(new TaggedValue.TaggedValueBox(ref entry).HasSameValue));
		if (start < 0)
		{
			if (this.ruleEntries == null) this.ruleEntries = new System.Collections.Generic.List<TaggedValue>();
			ruleEntries.Add(entry);
		}
		else
		{
			// A duplicate can only raise the tag, never clear it.
			if (entry.IsTagged)
			{
				existing = ruleEntries[start];
				if (!existing.IsTagged)
				{
					existing.IsTagged = true;
					// Writes the updated copy back at the same index.
					ruleEntries[start] = existing;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Picks a color space from the pair or builder and passes it, with the context, target and
	/// both atoms, to ResolveRoot.
	/// </summary>
	private static ColorSpaceBase2 ResolveTarget(ExpressionBuilder3.StatePair pair, ExpressionBuilder3 builder, DocumentContext context, IndirectObject target, Atom first, Atom second)
	{
		ColorSpaceBase2 colorSpace;
		// The secondary value wins; the primary is used only when no secondary is set.
		if (pair.Secondary != null) return pair.Secondary;
		colorSpace = pair.Primary;
		if (colorSpace == null)
		{
			DerivedStyleNode derived;
			derived = builder as DerivedStyleNode;
			if (derived != null)
			{
				// A DerivedStyleNode goes through its layout; any other builder uses CreateStyle,
				// and a null style returns null without calling ResolveRoot.
				colorSpace = FormulaBuilder.Find(derived.CreateLayout());
			}
			else
			{
				colorSpace = builder.CreateStyle();
				if (colorSpace == null) return null;
			}
		}
		return ActionResolver.ResolveRoot(colorSpace, context, target, first, second);
	}
}
