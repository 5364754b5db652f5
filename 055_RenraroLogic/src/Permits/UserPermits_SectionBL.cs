/*
 * Edits the permissions of one section. The constructor loads the rows for that section's Guid
 * with PermitID2 at 0. New rows get PermitType Section and the section id as PermitID, and only
 * the base user column is shown.
 */
using System;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using static Pims.Dal.Admin.UserPermitsDS;

namespace Renraro.Logic.Permits {
	public class UserPermits_SectionBL : UserPermitsBL {
		private readonly Guid sectionID = Guid.Empty;

		public UserPermits_SectionBL(Guid sectionID, ISesInfo sesinfo) {
			this.SesInfo = sesinfo;
			this.sectionID = sectionID;

			this.Data = this.SesInfo.DAL.LegacyUsers.GetPermitUsers(string.Empty, this.PermitType, sectionID, 0, false);
		}

		protected override PermitType PermitType {
			get { return PermitType.Section; }
		}

		protected override UserPermitsRow NewPermitsRow(string userID) {
			var newRow = base.NewPermitsRow(userID);
			newRow.PermitID = this.sectionID;
			return newRow;
		}
	}
}
