// Namespaces that this part's built files import and use no type of, and that no built file declares: declared
// here, empty, so the imports resolve.
namespace WebAlvetor.FlashEngine.Execution { }
namespace WebAlvetor.FlashEngine.Internal { }
