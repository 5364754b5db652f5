// Stand-in for the EPiServer CMS 5 host API: a page version and its properties.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PageData
    {
        private readonly PropertyDataCollection _property = new PropertyDataCollection();

        public PageData() { }

        public PageData(PageReference pageLink)
        {
            PageLink = pageLink;
        }

        public PageReference PageLink { get; set; }

        public string PageName { get; set; }

        public bool IsDeleted { get; set; }

        public string LinkURL { get; set; }

        public int WorkPageID
        {
            get { return PageLink == null ? 0 : PageLink.WorkID; }
        }

        public PropertyDataCollection Property
        {
            get { return _property; }
        }

        /// <summary>The value of the named property, null when the page has none.</summary>
        public object this[string name]
        {
            get
            {
                PropertyData property = _property[name];
                return property == null ? null : property.Value;
            }
        }
    }
}
