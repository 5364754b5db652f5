using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The users mentioned in notification comments.</summary>
    public interface INotificationMentionsDb
    {
        void InsertNew(int commentId, List<NotificationMention> mentions);
        IEnumerable<NotificationMention> GetAllMentionsForComment(int commentId);
        /// <summary>Mentions on item comments whose e-mail is not processed yet, with their comment's data.</summary>
        IEnumerable<NotificationMention> GetAllUnprocessedItemMentions();
        void UpdateEmailStatus(int mentionId, NotificationMentionEmailStatus status);
    }
}
