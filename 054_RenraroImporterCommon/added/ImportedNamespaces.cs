// Namespaces this part's files import and use no type of, and that no part declares: declared
// here, empty, so the using lines resolve.
namespace CN.Com { }
namespace Pims.Api.Compare { }
namespace Pims.Assets { }
namespace Pims.Dal.Security { }
namespace Pims.FileSystem.Files { }
namespace Renraro.Commons { }
namespace Renraro.CommonImportExport.CommonStandardItems { }
namespace Renraro.Lib.IO { }
namespace Renraro.Lib.Json { }
namespace Renraro.Logic.CommonImportExport { }
namespace Renraro.Logic.Utils { }
namespace Renraro.Model.Account { }
namespace Renraro.Model.DataDB { }
namespace Renraro.Model.Error { }
namespace Renraro.Model.Importer { }
namespace Renraro.Model.ImporterCommon.MetaModel { }
namespace Renraro.Model.Integration { }
namespace Renraro.Model.Keys { }
namespace Renraro.Model.Properties { }
namespace Renraro.Model.QueryParsing.QueryConditions.ConditionActions { }
namespace Renraro.Model.QueryParsing.QueryFeatureReferences { }
namespace Renraro.Model.Resources { }
namespace Renraro.Model.Security { }
namespace Renraro.Model.SourceControl { }
namespace Renraro.Model.Utilities.Conversion { }
namespace RenraroScript.PObject { }
