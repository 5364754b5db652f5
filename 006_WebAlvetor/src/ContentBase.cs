/*
 * Abstract object-list base with an empty constructor and no members of its own.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal abstract class ContentBase : ObjectListBase
{
	protected ContentBase()
	{

	}


}
