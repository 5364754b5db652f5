// Namespaces that this part's files import and use no type of, and that no part declares: declared
// here, empty, so the using lines resolve.
namespace Pims.Dal.Security.Clients.Security { }
