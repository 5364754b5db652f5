/*
 * Request lifecycle states; an unset value defaults to UnInitialized, value zero.
 */
using Renraro.Model;
using Renraro.Model.MetaData.UI.Tabs;
using Pims.Dal.PropertyExtenders;
using Renraro.ImporterStandardItems;

namespace Renraro.ClientAPI.Models
{
	public enum RequestResultStatus
	{
		UnInitialized, Running, Failed, Finished
	};
}
