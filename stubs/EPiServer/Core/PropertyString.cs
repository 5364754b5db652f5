// Stand-in for the EPiServer CMS 5 host API: short string page property.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyString : PropertyData
    {
        protected virtual string String { get; set; }

        public override object Value
        {
            get { return String; }
            set { String = value == null ? null : value.ToString(); }
        }

        public override IPropertyControl CreatePropertyControl()
        {
            return new EPiServer.Web.PropertyControls.PropertyStringControl();
        }
    }
}
