/*
 * An abstract type that adds no members to SwfTag.
 */
namespace WebAlvetor.FlashEngine
{
	internal abstract class SwfControlTag : SwfTag
	{
	}
}
