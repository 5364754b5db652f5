// Stand-in for the EPiServer CMS 5 host API: control of a string property.
namespace EPiServer.Web.PropertyControls
{
    public class PropertyStringControl : PropertyDataControl
    {
    }
}
