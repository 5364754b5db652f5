// Stand-in for the EPiServer CMS 5 host API: base class of every page property.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public abstract class PropertyData
    {
        public string Name { get; set; }

        public virtual object Value { get; set; }

        public int PageDefinitionID { get; set; }

        public bool IsRequired { get; set; }

        public virtual bool IsNull
        {
            get { return Value == null; }
        }

        /// <summary>The web control that shows or edits the property.</summary>
        public abstract IPropertyControl CreatePropertyControl();

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}
