// Stand-in for the Norrovia host API: names the notification a subscriber listens to.
using System;

namespace Norrovia.Extensibility.Notifications
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SubscribeAttribute : Attribute
    {
        public SubscribeAttribute(string notification)
        {
            Notification = notification;
        }

        public string Notification { get; }
    }
}
