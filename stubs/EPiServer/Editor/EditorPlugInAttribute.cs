// Stand-in for the EPiServer CMS 5 host API: marks a class as an editor tool plug-in.
using System;

namespace EPiServer.Editor
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EditorPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string ToolbarName { get; set; }

        public int ToolbarIndex { get; set; }

        public int MenuIndex { get; set; }

        public ToolUsage Usage { get; set; }

        public bool ServerOnly { get; set; }
    }
}
