// Namespaces the models import of which they use no type: declared here so the imports resolve.
namespace Renraro.Model.Models { }
