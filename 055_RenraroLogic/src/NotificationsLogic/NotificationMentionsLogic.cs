/*
 * Finds the users mentioned in a notification comment's HTML and stores them as mention records
 * when a comment is created or edited. GetMentions parses the comment text once and collects user
 * ids from spans carrying data-mention-id. It expands each span carrying data-mention-group-id
 * into all members of that group, then drops the ServiceAccount id and any ids already recorded.
 * Results are keyed by user id, so a user mentioned directly and again through a group yields one
 * mention. Create and Update save the comment first, then insert the new mentions under the saved
 * comment's id.
 */
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Renraro.Model;
using Renraro.Utils;
using Pims;
using Pims.Dal;

namespace Renraro.Logic.NotificationsLogic;

public static class NotificationMentionsLogic {

	/// <summary>
	/// When existingMentions is null, every mention found counts as new. Example: text mentioning
	/// user A and a group of A and B, with B already recorded, returns only A.
	/// </summary>
	internal static List<NotificationMention> GetMentions(ISesInfo sesInfo, NotificationComment comment, IEnumerable<NotificationMention>? existingMentions = null) {
		Dictionary<string, NotificationMention> mentionsInComment = new Dictionary<string, NotificationMention>();
			
		HtmlDocument htmlDoc = new HtmlDocument();
		htmlDoc.LoadHtml(comment.CommentText);

		getUserMentions(comment, mentionsInComment, htmlDoc);
		getGroupMentions(sesInfo, comment, mentionsInComment, htmlDoc);
		// Both removals run after both collection steps, so a ServiceAccount reached through a
		// group is also dropped.
		removeServiceAccountMentions(mentionsInComment);
		removeExistingMentions(mentionsInComment, existingMentions);

		return mentionsInComment.Values.ToList();
	}

	private static void getUserMentions(NotificationComment comment, Dictionary<string, NotificationMention> mentionsInComment, HtmlDocument htmlDoc) {
		// SelectNodes returns null rather than an empty collection when nothing matches, hence the
		// early return.
		var userMentions = htmlDoc.DocumentNode.SelectNodes("//span[@data-mention-id]");
		if (userMentions == null) {
			return;
		}
		foreach (var node in userMentions) {
			var attributes = node.ChildAttributes("data-mention-id");
			if (attributes != null) {
				foreach (var attribute in attributes) {
					// TryAdd keeps the first mention for a repeated id instead of throwing on the
					// duplicate key.
					mentionsInComment.TryAdd(attribute.Value, new NotificationMention(attribute.Value, comment));
				}
			}
		}
	}

	private static void getGroupMentions(ISesInfo sesInfo, NotificationComment comment, Dictionary<string, NotificationMention> mentionsInComment, HtmlDocument htmlDoc) {
		var groupMentions = htmlDoc.DocumentNode.SelectNodes("//span[@data-mention-group-id]");
		if (groupMentions == null) {
			return;
		}
		foreach (var node in groupMentions) {
			var attributes = node.ChildAttributes("data-mention-group-id");
			if (attributes != null) {
				foreach (var attribute in attributes) {
					// Each group id costs its own DAL lookup, and its members merge under their
					// own user ids with any direct mentions.
					var group = sesInfo.DAL.UserGroups.GetGroup(attribute.Value);

					foreach (User u in group.Users) {
						mentionsInComment.TryAdd(u.Id, new NotificationMention(u.Id, comment));
					}
				}
			}
		}
	}

	public static NotificationComment CreateItemNotificationComment(ISesInfo sesInfo, NotificationComment notification) {
		var itemNotificationsDb = sesInfo.DAL.NotificationCommentsDb;
		var notificationMentionsDb = sesInfo.DAL.NotificationMentionsDb;
		var notificationComment = itemNotificationsDb.Insert(notification, sesInfo.CommonUserInfo.UserId);

		// Mentions are parsed from the stored comment returned by Insert, not from the argument.
		var mentions = GetMentions(sesInfo, notificationComment);
		if (notificationComment.Id.HasValue) {
			notificationMentionsDb.InsertNew(notificationComment.Id.Value, mentions);
		}
		return notificationComment;
	}

	public static NotificationComment UpdateItemNotificationComment(ISesInfo sesInfo, NotificationComment notification) {
		var itemNotificationsDb = sesInfo.DAL.NotificationCommentsDb;
		var notificationMentionsDb = sesInfo.DAL.NotificationMentionsDb;
		var notificationComment = itemNotificationsDb.UpdateCommentText(notification, sesInfo.CommonUserInfo.UserId);
		// Existing mentions are loaded first, so that only users newly mentioned by the edit are
		// inserted; mentions whose markup was removed stay in place.
		var existing = notificationMentionsDb.GetAllMentionsForComment(notificationComment.Id!.Value);
		var mentions = GetMentions(sesInfo, notificationComment, existing);

		if (notificationComment.Id.HasValue) {
			notificationMentionsDb.InsertNew(notificationComment.Id.Value, mentions);
		}
		return notificationComment;
	}

	private static void removeExistingMentions(Dictionary<string, NotificationMention> mentionsInComment, IEnumerable<NotificationMention>? existingMentions) {
		if (existingMentions != null) {
			foreach (var existingComment in existingMentions) {
				mentionsInComment.Remove(existingComment.UserId);
			}
		}
	}

	private static void removeServiceAccountMentions(Dictionary<string, NotificationMention> mentionsInComment) {
		mentionsInComment.Remove("ServiceAccount");
	}
}
