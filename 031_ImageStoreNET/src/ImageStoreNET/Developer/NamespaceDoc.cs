/*
 * Declares an empty, memberless class in the Developer namespace.
 */
namespace ImageStoreNET.Developer
{
    class NamespaceDoc
    {
	
    }
}
