/*
 * Unread mention count plus the new mentions; NewMentions is stored as given, so a deferred query
 * is re-run on each enumeration.
 */
using System.Collections.Generic;
namespace Renraro.Model
{
	public class NotificationStatus
	{
		public int NumberOfUnreadMentions { get; set; }
		public IEnumerable<NotificationMention> NewMentions { get; set; }
		public NotificationStatus(int numberOfUnreadMentions, IEnumerable<NotificationMention> newMentions)
		{
			NumberOfUnreadMentions = numberOfUnreadMentions;
			NewMentions = newMentions;
		}
	}
}
