/*
 * Declares an empty non-public class with no members.
 */
namespace ImageStoreNET.Developer.WebControls {
	class NamespaceDoc {
	}
}
