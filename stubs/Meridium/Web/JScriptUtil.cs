// Stand-in for the Meridium web library (utilities, HTML parser, link editor): writing values into JavaScript and registering script files.
using System;
using System.Web;
using System.Web.UI;

namespace Meridium.Web
{
    public static class JScriptUtil
    {
        /// <summary>A single-quoted JavaScript string literal, or null.</summary>
        public static string GetStringParameterAsJScript(string value)
        {
            return value == null ? "null" : "'" + HttpUtility.JavaScriptStringEncode(value) + "'";
        }

        public static string GetStringParameterAsJScript(int value)
        {
            return GetStringParameterAsJScript(value.ToString());
        }

        public static string GetBoolParameterAsJScript(bool value)
        {
            return value ? "true" : "false";
        }

        public static void RegisterClientScriptIncludeBlock(Type type, string url, Page page)
        {
            if (page != null && !page.ClientScript.IsClientScriptIncludeRegistered(type, url))
                page.ClientScript.RegisterClientScriptInclude(type, url, url);
        }
    }
}
