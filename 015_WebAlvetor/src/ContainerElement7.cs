/*
 * Element type that keeps its base class's keyword lookup but reports Dynamic for any name the
 * base leaves unflagged. It writes itself through the supplied engine and then has the dictionary
 * from akrw write itself.
 */
using System;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable
internal sealed partial class ContainerElement7 : ColorSpaceElement
{
	public ContainerElement7()
	{
	}

	public ContainerElement7(Atom own, ParseContext vis)
		: this()
	{
		if (!IsValid(own, vis))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ContainerElement7(ParseContext vis)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(vis))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// RefreshPath passes true and Annotate passes false to algc, while None leaves it alone; state
	/// is then initialized from the source's algm result.
	/// </summary>
	public ContainerElement7(Element from, InitMode options = InitMode.None)
		: this()
	{
		if (options == InitMode.RefreshPath)
		{
			algc(true);
		}
		if (options == InitMode.Annotate)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(from.algm());
	}

	public override ElementFlags LookupKeyword(string name)
	{
		ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
		if (flags != 0)
		{
			return flags;
		}
		return ElementFlags.Dynamic;
	}

	public override void Write(ElementWriter engine)
	{
		// Exceptions go to the engine instead of propagating. The finally block runs even after
		// the early return, so algk(null) and the closing engine call happen on every path.
		try
		{
			if (!engine.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(engine);
			algk(engine);
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496559));
			im? dictionary = akrw();
			if (dictionary == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			if (dictionary != null)
			{
				dictionary.__nb9b449f3254bc431ac4e9941(engine);
			}
		}
		catch (Exception ex)
		{
			engine.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			engine.__nc727bfa483894b81e42e2a03(this);
		}
	}
}
