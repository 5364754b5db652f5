/*
 * Two-valued flag for whether an item is commented out; No is the zero default.
 */
using Pims.Dal.Security.Clients.Security;
using Pims.Dal.Security;

namespace Renraro.ExporterCommon
{
	public enum CommentedOut
	{
		No,
		Yes
	}
}
