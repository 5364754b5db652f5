/*
 * Matcher reporting Mode.XObject that returns the first child pattern whose resolved record fits
 * the context. Inside a ContentStream the record must carry Isolated or Knockout, while for an
 * AtomDictionary document it must carry neither. TryMatch drives the children and uses
 * ResolveRecord to find or build that record, caching it in the ReferencePair. A rejected child is
 * undone by resetting the pair and trimming the path list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using WebAlvetor.IG.Atoms;

internal sealed class ContentMatcher : cwl
{
	[SpecialName]
	public override Mode Role()
	{
		return Mode.XObject;
	}

	public ContentMatcher(Options2 type, params ExpressionBuilder[] sub)
		: base(type, sub)
	{
	}
	private ContentMatcher(Options2 type, FlagBase[] text_parts, ContentBase[] párrafos, ExpressionBuilder[] sub)
		: base(type, text_parts, párrafos, sub)
	{
	}

	/// <summary>
	/// Two prebuilt matchers over a FormXObject group. The second passes Optional throughout and
	/// supplies an extra dba built by ahgb.
	/// </summary>
	public static readonly ContentMatcher DefaultMatcher = new ContentMatcher(default(Options2), new ElementGroup5(ExpressionBuilder.GetDefaultPlan(), KnownNames.FormXObject, default(Options2), null, null), dba.ahfz);

	public static readonly ContentMatcher FallbackMatcher = new ContentMatcher(Options2.Optional, new ElementGroup5(ExpressionBuilder.GetDefaultPlan(), KnownNames.FormXObject, Options2.Optional, null, null), dba.ahgb(ExpressionBuilder.GetDefaultPlan(), StringTable.adwg(1990289948), Options2.Optional, azn.smb, new ElementGroup5(ExpressionBuilder.GetDefaultPlan(), KnownNames.FormXObject, Options2.Optional, null, null)));

	public override ExpressionBuilder TryMatch(IAtomTable cpu_config, ParseContext doc_set, Atom document, Atom container, List<ExpressionBuilder> path, ref ExpressionBuilder.ReferencePair possibles)
	{
		if (doc_set is ContentStream)
		{
			// The path length is remembered so a rejected child's additions can be cut off. For
			// example, with length 3, a child that appends 2 entries is undone by RemoveRange(3,
			// 2).
			int count = path.Count;
			for (int i = 0; i < agbu.Length; i++)
			{
				ExpressionBuilder match = agbu[i].__n886cb1ec5a092f57adfc484d(cpu_config, doc_set, document, container, path, ref possibles);
				if (match != null)
				{
					dba record = ResolveRecord(cpu_config, doc_set, document, container, match, ref possibles) as dba;
					if (record != null && (record.ahfs & (chs.Isolated | chs.Knockout)) != 0)
					{
						// This matcher is appended after whatever the successful child already
						// added.
						path.Add(this);
						return match;
					}
					possibles.Reset();
					path.RemoveRange(count, path.Count - count);
				}
			}
		}
		else if (document is AtomDictionary)
		{
			int count2 = path.Count;
			for (int j = 0; j < agbu.Length; j++)
			{
				ExpressionBuilder match2 = agbu[j].__n886cb1ec5a092f57adfc484d(cpu_config, doc_set, document, container, path, ref possibles);
				if (match2 != null)
				{
					dba record2 = ResolveRecord(cpu_config, doc_set, document, container, match2, ref possibles) as dba;
					if (record2 != null && (record2.ahfs & (chs.Isolated | chs.Knockout)) == 0)
					{
						path.Add(this);
						return match2;
					}
					possibles.Reset();
					path.RemoveRange(count2, path.Count - count2);
				}
			}
		}
		return null;
	}

	private static BoundValue ResolveRecord(IAtomTable cpu_config, ParseContext doc_set, Atom document, Atom container, ExpressionBuilder match, ref ExpressionBuilder.ReferencePair possibles)
	{
		// Preference order is the end of a previously followed chain (acus), then its starting
		// record (acur), then the match's own value.
		BoundValue record = possibles.acus ?? possibles.acur ?? match.__ne5b3919943638a94542a069a();
		if (record != null)
		{
			return record;
		}
		ElementGroup5 group = match as ElementGroup5;
		if (group == null)
		{
			return null;
		}
		possibles.acur = record = cpu_config.CreateRecord(group.__n293b52b2e458971f7ba6b74f());
		KnownNames previous = KnownNames.None;
		// Follows the names each record reports, creating one record per step, until a record
		// reports its own ygd or zero. acur keeps the start of the chain and acus keeps the end.
		while (true)
		{
			KnownNames next = record.__n307a92e59c62fceadecb39db(cpu_config, doc_set, document, container, previous);
			if (next == record.ygd || next == 0)
			{
				break;
			}
			previous = record.ygd;
			record = cpu_config.CreateRecord(next);
		}
		possibles.acus = record;
		return record;
	}
}
