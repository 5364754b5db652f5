// Namespaces that this part's files import and use no type of, and that no part declares: declared
// here, empty, so the using lines resolve.
namespace Renraro.Model.Threading { }
namespace Pims.OData { }
namespace Renraro.Logic.ClientLinks { }
namespace Renraro.Model.Api { }
namespace Renraro.Model.ClientLinks { }
namespace Renraro.Model.RuleManager { }
