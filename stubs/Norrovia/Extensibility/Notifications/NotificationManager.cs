// Stand-in for the Norrovia host API: raises a notification on every NotificationSubscriber
// (in the loaded assemblies) that carries a matching [Subscribe] attribute.
using System;
using System.Linq;
using System.Reflection;

namespace Norrovia.Extensibility.Notifications
{
    public static class NotificationManager
    {
        public static void Notify(string notification, NotificationArgs args)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types)
                {
                    if (type.IsAbstract || !typeof(NotificationSubscriber).IsAssignableFrom(type))
                    {
                        continue;
                    }

                    if (type.GetCustomAttributes<SubscribeAttribute>().Any(a => a.Notification == notification))
                    {
                        ((NotificationSubscriber)Activator.CreateInstance(type)).OnNotify(notification, args);
                    }
                }
            }
        }
    }
}
