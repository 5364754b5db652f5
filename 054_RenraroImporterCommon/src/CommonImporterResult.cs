/*
 * Abstract base for importer results; each subclass supplies its own display text.
 */
using Renraro.Lib;
using Renraro.Lib.Json;
using Renraro.Model.ImporterCommon;
using RenraroScript.PObject;

namespace Renraro.ImporterCommon
{
   public abstract class CommonImporterResult : ICommonImporterResult
   {
      public abstract string ToDisplayString();
   }
}
