// Namespaces that built files of this copy import but of which they use no type: no built file declares them
// (in the repository only 006, which does not build, declares them), so they are declared here so the imports
// resolve.
namespace WebAlvetor.IG.Atoms { }
