/*
 * Declares an empty internal class in the filters namespace; it holds no code.
 */
namespace ImageStoreNET.Developer.Filters
{
	internal class NamespaceDoc
	{
	}
}
