/*
 * Matches an array atom against its child templates by the kind of its first element, which it
 * resolves through the document context. A number picks the first child whose TemplateCatalog
 * style has a first child template styled as an AtomType. An array, null or reference picks the
 * first child whose first child template is a CompositeMatcher. On a match the matcher appends
 * itself to path and returns that child.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed partial class SourceMatcher : CompositeMatcher
{
	public readonly RuleMode Mode;

	public SourceMatcher(AtomFlag flag, RuleMode mode, params ExpressionBuilder3[] children)
		: base(flag, children)
	{
		Mode = mode;
	}

	private SourceMatcher(AtomFlag flag, FlaggedBase[] flagged, FlagBase[] flags, RuleMode mode, ExpressionBuilder3[] children)
		: base(flag, flagged, flags, children)
	{
		Mode = mode;
	}

	public override AtomKind CreateFormat()
	{
		return AtomKind.Array;
	}

	/// <summary>
	/// Non-array atoms and any mode other than Default return null. An empty array yields a null
	/// first element, which then goes through the same kind tests.
	/// </summary>
	public override ExpressionBuilder3 Apply(DocumentContext context, IndirectObject obj, Atom atom, Atom parent, List<ExpressionBuilder3> path, ref ExpressionBuilder3.StatePair state)
	{
		if (!(atom is ArrayAtom array))
		{
			return null;
		}
		if (Mode == RuleMode.Default)
		{
			atom = ((array.Count <= 0) ? null : context.ResolveAtom(array[0]));
			if (atom is NumberAtom)
			{
				return FindTypedTemplate(path);
			}
			if (atom is ArrayAtom || PdfLexerBase.IsNullOrReferenceAtom(atom))
			{
				return FindCompositeTemplate(path);
			}
		}
		return null;
	}

	private ExpressionBuilder3 FindTypedTemplate(List<ExpressionBuilder3> path)
	{
		int num = 0;
		while (true)
		{
			if (num < Children.Length)
			{
				if (Children[num].CreateStyle() is TemplateCatalog catalog && catalog.childTemplates != null && catalog.childTemplates[0].CreateStyle() is AtomType)
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		path.Add(this);
		return Children[num];
	}

	private ExpressionBuilder3 FindCompositeTemplate(List<ExpressionBuilder3> path)
	{
		int num = 0;
		while (true)
		{
			if (num < Children.Length)
			{
				if (Children[num].CreateStyle() is TemplateCatalog catalog && catalog.childTemplates != null && catalog.childTemplates[0] is CompositeMatcher)
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		path.Add(this);
		return Children[num];
	}
}
