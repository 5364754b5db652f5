// Stand-in for the EPiServer CMS 5 host API: control of a long string property.
namespace EPiServer.Web.PropertyControls
{
    public class PropertyLongStringControl : PropertyDataControl
    {
    }
}
