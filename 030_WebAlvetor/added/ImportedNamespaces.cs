// Namespaces that built files of this copy import but of which they use no type: no built file declares them
// (Execution is declared only in files of this copy left out of the build), so they are declared here so the
// imports resolve.
namespace WebAlvetor.FlashEngine.Execution { }
namespace WebAlvetor.FlashEngine.Internal { }
