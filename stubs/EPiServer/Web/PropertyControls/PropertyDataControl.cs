// Stand-in for the EPiServer CMS 5 host API: base of the controls that show (view mode) or edit (edit mode) a page property.
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Core;

namespace EPiServer.Web.PropertyControls
{
    public class PropertyDataControl : WebControl, IPropertyControl, INamingContainer
    {
        private WebControl _attributeSourceControl;

        public PropertyDataControl() : base(HtmlTextWriterTag.Span) { }

        public PropertyData PropertyData { get; set; }

        public RenderType RenderType { get; set; }

        public PageData CurrentPage { get; set; }

        public string Name
        {
            get { return PropertyData == null ? null : PropertyData.Name; }
        }

        public bool IsRequired
        {
            get { return PropertyData != null && PropertyData.IsRequired; }
        }

        /// <summary>The control whose attributes (class, alt, style) the rendering copies; this control unless the host sets another.</summary>
        public WebControl AttributeSourceControl
        {
            get { return _attributeSourceControl ?? this; }
            set { _attributeSourceControl = value; }
        }

        public virtual void ApplyEditChanges()
        {
        }

        protected void SetValue(object value)
        {
            PropertyData.Value = value;
        }

        protected void CopyWebAttributes(WebControl target)
        {
            if (!string.IsNullOrEmpty(CssClass))
                target.CssClass = CssClass;
            foreach (string key in Attributes.Keys)
                target.Attributes[key] = Attributes[key];
        }

        protected override void CreateChildControls()
        {
            if (RenderType != RenderType.Edit && PropertyData != null)
                Controls.Add(new LiteralControl(System.Web.HttpUtility.HtmlEncode(PropertyData.ToString())));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            EnsureChildControls();
            RenderChildren(writer);
        }

        public override string ToString()
        {
            return PropertyData == null ? string.Empty : PropertyData.ToString();
        }
    }
}
