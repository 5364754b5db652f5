// Namespaces that this part's built files import and use no type of, and that no built file declares: declared
// here, empty, so the imports resolve.
namespace WebAlvetor.IG.Atoms { }
namespace WebAlvetor.IG.Atomics { }
namespace WebAlvetor.IG.Cartesian { }
