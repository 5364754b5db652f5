// Stand-in for the EPiServer CMS 5 host API: control of a number property.
using EPiServer.Core;

namespace EPiServer.Web.PropertyControls
{
    public class PropertyNumberControl : PropertyDataControl
    {
        public int Number
        {
            get { return PropertyData is PropertyNumber ? ((PropertyNumber)PropertyData).Number : 0; }
        }
    }
}
