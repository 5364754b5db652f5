// Stand-in for the EPiServer CMS 5 host API: marks a class whose static Execute() the scheduler runs.
using System;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScheduledPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string LanguagePath { get; set; }
    }
}
