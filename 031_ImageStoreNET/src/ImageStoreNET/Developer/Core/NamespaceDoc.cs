/*
 * Declares an empty internal class in the Developer.Core namespace, with no members.
 */
namespace ImageStoreNET.Developer.Core
{
    internal class NamespaceDoc
    {
    }
}
