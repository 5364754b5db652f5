/*
 * Wraps the import option for existing actions and converts it to and from ImportActionParams.
 */
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Actions
{
	public class ApiImportActionParams
	{
        public ActionHandling ExistingActionHandling { get; set; }

        /// <summary>
        /// An empty instance leaves ExistingActionHandling at its enum default.
        /// </summary>
        public ApiImportActionParams() { }

        public ApiImportActionParams(ImportActionParams importActionParams)
        {
            ExistingActionHandling = importActionParams.ExistingActionHandling;
        }

        public ImportActionParams ToModel()
        {
            return new ImportActionParams(this.ExistingActionHandling);
        }
	}
}
