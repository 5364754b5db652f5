// Example host: renders a page property's control, as the CMS does on its pages (runs in the
// site's ASP.NET application domain).
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Core;
using QuasaRo.EPiServer5;
using PageBase = EPiServer.PageBase;

namespace EPiServerHost
{
    /// <summary>A page with a server form holding one property control.</summary>
    public class PropertyPage : PageBase
    {
        private readonly Control _control;

        public PropertyPage(PageData pageData, Control control)
        {
            CurrentPage = pageData;
            _control = control;
        }

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            form.Controls.Add(_control);
            base.OnInit(e);
        }
    }

    public class Renderer : MarshalByRefObject
    {
        public static PropertyData CreateProperty(string typeName, string name, string value)
        {
            PropertyData property = (PropertyData)Activator.CreateInstance(typeof(ConfigImpl).Assembly.GetType(typeName, true));
            property.Name = name;
            property.Value = value;
            return property;
        }

        /// <summary>The HTML of a property of the given type and value on a page, in view or edit mode.</summary>
        public string Render(string typeName, string value, bool edit)
        {
            PageData pageData = new PageData { PageName = "Start", LinkURL = "/default.aspx?id=0" };
            PropertyData property = CreateProperty(typeName, "MainImage", value);
            pageData.Property.Add(property);
            Control control = (Control)property.CreatePropertyControl();
            IPropertyControl propertyControl = (IPropertyControl)control;
            propertyControl.PropertyData = property;
            propertyControl.CurrentPage = pageData;
            propertyControl.RenderType = edit ? RenderType.Edit : RenderType.Default;
            control.ID = "MainImageControl";
            using (StringWriter html = new StringWriter())
            {
                HttpContext context = new HttpContext(new HttpRequest("default.aspx", "http://localhost/default.aspx", ""), new HttpResponse(html));
                HttpContext.Current = context;
                new PropertyPage(pageData, control).ProcessRequest(context);
                context.Response.Flush();
                return html.ToString();
            }
        }
    }
}
