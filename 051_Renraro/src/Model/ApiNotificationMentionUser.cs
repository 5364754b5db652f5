using Renraro.Lib.Exceptions;

namespace Renraro.Model
{
    /// <summary>
    /// Is serialized back to the user who triggered GET ~/tabular/collections/notifications
    /// </summary>
    public class ApiNotificationMentionUser
    {
        /// <summary>
        /// Create from user.
        /// </summary>
        /// <param name="user"></param>
        public ApiNotificationMentionUser(User user)
        {
            // Fails early on a null user instead of throwing on the property reads below.
            ArgumentValidation.ThrowIfNull(user, nameof(user));
            Id = user.Id;
            Name = user.Name;
        }

        /// <summary>
        /// Id of the user. Used to query for the recipient instances later.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Name of the user. Just for UI purposes.
        /// </summary>
        public string Name { get; set; }
    }
}
