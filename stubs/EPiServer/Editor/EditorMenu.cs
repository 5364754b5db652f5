// Stand-in for the EPiServer CMS 5 host API: the editor's menu: scripts run when it renders.
using System.Collections.Generic;

namespace EPiServer.Editor
{
    public class EditorMenu
    {
        public List<string> RenderScripts { get; } = new List<string>();

        public void AddRenderScript(string script, bool first)
        {
            if (first)
                RenderScripts.Insert(0, script);
            else
                RenderScripts.Add(script);
        }
    }
}
