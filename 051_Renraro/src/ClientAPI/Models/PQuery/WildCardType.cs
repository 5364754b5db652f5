/*
 * Two wildcard kinds; an unset value defaults to All, value zero.
 */
using Renraro.Model;
using Renraro.Model.Configuration;
using Pims.Dal.Migrations;

namespace Renraro.ClientAPI.Models.PQuery
{
	public enum WildCardType
	{
		All,

		AllNonRemote
	}
}
