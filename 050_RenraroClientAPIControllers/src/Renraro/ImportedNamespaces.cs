// Namespaces the controllers import of which they use no type: declared here so the
// imports resolve.
namespace Renraro.ClientAPI.Models.API { }
namespace Renraro.ClientAPI.Models.Serialization.SerializationHandlers { }
namespace Renraro.Dal.StandardQueries { }
namespace Renraro.DBEngine.Model { }
namespace Renraro.Model.DSL { }
namespace Renraro.Util.PPath { }
namespace Renraro.Attributes { }
namespace Renraro.Authentication.Session { }
namespace Renraro.Lib.EntityFrameworkExtensions { }
