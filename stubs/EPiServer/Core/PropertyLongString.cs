// Stand-in for the EPiServer CMS 5 host API: long string page property.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyLongString : PropertyData
    {
        protected virtual string LongString { get; set; }

        public override object Value
        {
            get { return LongString; }
            set { LongString = value == null ? null : value.ToString(); }
        }

        public override IPropertyControl CreatePropertyControl()
        {
            return new EPiServer.Web.PropertyControls.PropertyStringControl();
        }
    }
}
