namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>The values of a mention-notification mail.</summary>
    public class MentionMailTemplateModel : MailTemplateModelBase
    {
        public MentionMailTemplateModel(int mentionId, int baseFeatureId, string featureName, int itemId, string itemName,
            string userName, string senderName, string commentText, string webClientUrl)
        {
            Set("Mention", "UserName", userName);
            Set("Mention", "SenderName", senderName);
            Set("Mention", "FeatureName", featureName);
            Set("Mention", "ItemName", itemName);
            Set("Mention", "CommentText", commentText, isHtml: true);
            Set("Mention", "Url", webClientUrl == null ? "" : $"{webClientUrl.TrimEnd('/')}/item/{baseFeatureId}/{itemId}?mention={mentionId}");
        }
    }
}
