// Stand-in for the EPiServer CMS 5 host API: marks a class as a page property type.
using System;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PageDefinitionTypePlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }
    }
}
