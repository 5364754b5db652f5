/*
 * A serializable string page property, registered as a page definition plug-in type, that edits
 * through a URL control and reports its own value as the single used-file URL when the value
 * parses as an image link.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.PlugIn;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.CMS;

namespace ImageStoreNET.Developer.WebControls
{
    [Serializable]
    [PageDefinitionTypePlugIn]
    public class PropertyQuasaRoURL : PropertyString, IQuasaRoTraceableContent
    {
        private List<string> _usedFileURLList;

        public List<string> UsedFileURLList
        {
            get { 
            // The list is built once, on first read. A null String leaves it null, and so does a
            // value that UrlBuilder cannot parse, so callers can receive null.
            if (_usedFileURLList == null && String != null)
            {
                UrlBuilder u = UrlBuilder.ParseUrl(String);
                if (u != null)
                    _usedFileURLList = new List<string>() { String };
            }
            return _usedFileURLList; }
        }

        public string ValueString
        {
            get
            {
                return String;
            }
            set
            {
                String = value;
            }
        }
        
        public override IPropertyControl CreatePropertyControl()
        {
            return new PropertyURLControl();
        }

        
    }
}
