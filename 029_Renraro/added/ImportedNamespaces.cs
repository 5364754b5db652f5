// Namespaces that this part's files import and use no type of, and that no part declares: declared
// here, empty, so the using lines resolve.
namespace Pims.PersistenceDal.Queries { }
namespace Renraro.Api.Filtering { }
namespace Renraro.Api.Queries { }
namespace Renraro.Api.Standard.Output { }
namespace Pims.Dal.FolderStructure.DataSets { }
namespace Pims.Logging { }
namespace Renraro.Formatters.Word { }
namespace Renraro.Utilities { }
namespace Renraro.Actions.Logging { }
