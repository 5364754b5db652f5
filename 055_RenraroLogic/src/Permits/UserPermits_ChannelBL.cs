/*
 * Edits the permissions of one channel. The constructor loads that channel's permit rows by its
 * Guid with PermitID2 at 0. New rows get PermitType Channel and the channel id as PermitID, and
 * only the base user column is shown.
 */
using System;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using static Pims.Dal.Admin.UserPermitsDS;

namespace Renraro.Logic.Permits {
	public class UserPermits_ChannelBL : UserPermitsBL {
		private readonly Guid channelId = Guid.Empty;

		public UserPermits_ChannelBL(Guid channelId, ISesInfo sesinfo) {
			this.SesInfo = sesinfo;
			this.channelId = channelId;
			this.Data = this.SesInfo.DAL.LegacyUsers.GetPermitUsers(string.Empty, PermitType.Channel, this.channelId, 0, false);
		}

		protected override PermitType PermitType {
			get { return PermitType.Channel; }
		}

		protected override UserPermitsRow NewPermitsRow(string userID) {
			var newRow = base.NewPermitsRow(userID);
			newRow.PermitID = this.channelId;
			return newRow;
		}
	}
}
