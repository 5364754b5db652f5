// Stand-in for the EPiServer CMS 5 host API: integer page property.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyNumber : PropertyData
    {
        public virtual int Number { get; set; }

        public override object Value
        {
            get { return Number == 0 ? null : Number; }
            set { Number = value == null || value.ToString() == "" ? 0 : Convert.ToInt32(value); }
        }

        public override IPropertyControl CreatePropertyControl()
        {
            return new EPiServer.Web.PropertyControls.PropertyNumberControl();
        }
    }
}
