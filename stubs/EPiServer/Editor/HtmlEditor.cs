// Stand-in for the EPiServer CMS 5 host API: the rich-text editor of a page property; creates its tool plug-ins, asking every
// IToolValidator plug-in first, and initializes the ones that are IInitializableTool.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Editor.Tools;

namespace EPiServer.Editor
{
    public class HtmlEditor : Control
    {
        private readonly EditorMenu _menu = new EditorMenu();

        public PageData CurrentPage { get; set; }

        public EditorMenu Menu
        {
            get { return _menu; }
        }

        public Dictionary<string, string> JavascriptCode { get; } = new Dictionary<string, string>();

        public List<ToolBase> Tools { get; } = new List<ToolBase>();

        public string GetScriptTag(string url, bool defer)
        {
            return "<script type=\"text/javascript\" src=\"" + url + "\"" + (defer ? " defer=\"defer\"" : "") + "></script>";
        }

        public void RegisterJavascriptCode(string key, string code)
        {
            JavascriptCode[key] = code;
        }

        /// <summary>Creates the tools among the given plug-in types that every validator allows.</summary>
        public void CreateTools(IEnumerable<Type> plugInTypes)
        {
            List<Type> types = plugInTypes.Where(t => t.GetCustomAttribute<EditorPlugInAttribute>() != null).ToList();
            List<IToolValidator> validators = types.Where(t => typeof(IToolValidator).IsAssignableFrom(t)).Select(t => (IToolValidator)Activator.CreateInstance(t)).ToList();
            int index = 0;
            foreach (Type type in types.Where(t => typeof(ToolBase).IsAssignableFrom(t) && !typeof(IToolValidator).IsAssignableFrom(t)))
            {
                ToolBase tool = (ToolBase)Activator.CreateInstance(type);
                tool.ID = ID + "_tool" + index++;
                if (validators.Any(v => !v.ValidateToolCreation(this, tool)))
                    continue;
                Controls.Add(tool);
                IInitializableTool initializable = tool as IInitializableTool;
                if (initializable != null)
                    initializable.Initialize(this);
                Tools.Add(tool);
            }
        }

        public static string GetFileManagerBrowserUrl(PageReference page, PageReference parent, int folderId)
        {
            return "/edit/FileManagerBrowser.aspx?id=" + page + "&parent=" + parent + "&folderid=" + folderId;
        }
    }
}
