// Stand-in for the EPiServer CMS 5 host API: a control that shows or edits one property.
namespace EPiServer.Core
{
    public interface IPropertyControl
    {
        PropertyData PropertyData { get; set; }

        RenderType RenderType { get; set; }

        PageData CurrentPage { get; set; }

        void ApplyEditChanges();
    }
}
