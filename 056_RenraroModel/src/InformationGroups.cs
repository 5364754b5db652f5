/*
 * Models information groups, each with a type, ordering values, per-language captions and optional
 * user and user-group permits, while AllInformationGroups holds three lists of groups that start
 * empty. Validate applies the group rules in a fixed order and throws
 * InformationGroupValidationException with a localized message at the first one broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Localization;
namespace Renraro.Model
{
	public class AllInformationGroups
	{
		public List<InformationGroup> TopViewGroups { get; set; } = new List<InformationGroup>();
		public List<InformationGroup> ViewGroups { get; set; } = new List<InformationGroup>();
		public List<InformationGroup> SecurityGroups { get; set; } = new List<InformationGroup>();
	}
	public class InformationGroup
	{
		public Guid Id { get; set; }
		public InformationGroupType GroupType { get; set; }
		public int? GroupOrder { get; set; }
		public int? Order { get; set; }
		/// <summary>
		/// Keys compare case-insensitively, so "en" and "EN" name the same caption; the property
		/// has no setter, so callers change the dictionary's contents rather than replace it.
		/// </summary>
		public Dictionary<string, string> LanguageCaptions { get; }
		public List<UserInformationGroupPermit> UserInformationGroupPermits { get; set; }
		public List<UserGroupInformationGroupPermit> UserGroupInformationGroupPermits { get; set; }

		public InformationGroup()
		{
			LanguageCaptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}
		public InformationGroup(Guid id, InformationGroupType groupType, int groupOrder, int order) : this()
		{
			Id = id;
			GroupType = groupType;
			GroupOrder = groupOrder;
			Order = order;
		}
		/// <summary>
		/// Copying into a new dictionary keeps the case-insensitive comparer for captions the
		/// caller supplies; if two supplied keys differ only by case, the copy throws
		/// ArgumentException. The permit lists are stored by reference.
		/// </summary>
		public InformationGroup(Guid id, InformationGroupType groupType, int? groupOrder, int? order, Dictionary<string, string> languageCaptions, List<UserInformationGroupPermit> userInformationGroupPermits, List<UserGroupInformationGroupPermit> userGroupInformationGroupPermits) : this()
		{
			Id = id;
			GroupType = groupType;
			GroupOrder = groupOrder;
			Order = order;
			LanguageCaptions = new Dictionary<string, string>(languageCaptions, StringComparer.OrdinalIgnoreCase);
			UserInformationGroupPermits = userInformationGroupPermits;
			UserGroupInformationGroupPermits = userGroupInformationGroupPermits;
		}
		/// <summary>
		/// Passing false skips only the Id check, and every other rule still applies: at least one
		/// caption, no empty caption key, and every listed permit must carry a user or user group
		/// id.
		/// </summary>
		public void Validate(bool validateId = true)
		{
			if (validateId && (Id == null || Id == Guid.Empty))
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_id));
			}
			if(!Enum.IsDefined(typeof(InformationGroupType), GroupType))
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_typ, GroupType));
			}
			if (LanguageCaptions.Count == 0)
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_lang_caption));
			}
			if (LanguageCaptions.Keys.ToList().Exists(key => string.IsNullOrEmpty(key)))
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_lang_caption_key));
			}
			if (UserInformationGroupPermits != null)
			{
				if (UserInformationGroupPermits.Exists(usp => string.IsNullOrEmpty(usp.User.Id)))
				{
					throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_usp));
				}
			}
			if (UserGroupInformationGroupPermits != null)
			{
				if (UserGroupInformationGroupPermits.Exists(usp => string.IsNullOrEmpty(usp.UserGroup.Id)))
				{
					throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_invalid_ugusp));
				}
			}
			// Only System groups may carry permits; a null or empty permit list is accepted for
			// any group type.
			if (UserInformationGroupPermits != null && UserInformationGroupPermits.Count > 0 && GroupType != InformationGroupType.System)
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_cannot_refer_user_permit));
			}
			if (UserGroupInformationGroupPermits != null && UserGroupInformationGroupPermits.Count > 0 && GroupType != InformationGroupType.System)
			{
				throw new InformationGroupValidationException(LOC.TEXT(LOC.ID.informationgroup_cannot_refer_user_group_permit));
			}
		}
	}
}
