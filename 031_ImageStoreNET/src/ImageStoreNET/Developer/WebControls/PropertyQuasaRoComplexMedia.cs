using System;
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.CMS;

namespace ImageStoreNET.Developer.WebControls
{
    /// <summary>
    /// The property keeps one editing control, which is created up front and returned every time
    /// CreatePropertyControl is called.
    /// </summary>
    [Serializable()]
    [EPiServer.PlugIn.PageDefinitionTypePlugIn]
    public class PropertyQuasaRoComplexMedia : PropertyString, IQuasaRoTraceableContent
    {
        // The custom control that is used when editing pages
        private PropertyComplexMediaControl complexMediaControl;
        private List<string> _usedFileURLList;
        
        public PropertyQuasaRoComplexMedia()
        {
            complexMediaControl = new PropertyComplexMediaControl();
        }


        /// <summary>
        /// Fills the editing control with the media settings given here. Width, height and loop are
        /// passed through as strings.
        /// </summary>
        public PropertyQuasaRoComplexMedia(int dataObjectID, string width, string height, string loop)
        {
            complexMediaControl = new PropertyComplexMediaControl
            {
                DataObjectID = dataObjectID,
                Width = width,
                Height = height,
                Loop = loop
            };
        }


        // Creates the control used for editing the properties
        public override IPropertyControl CreatePropertyControl()
        {
            // The constructors always set the field, so the fallback only covers the case where
            // the field is null.
            if (complexMediaControl != null)
            {
                return complexMediaControl;
            }
            else
            {
                return new PropertyComplexMediaControl();
            }
        }

        public TableRowLayout RowLayout
        {
            get
            {
                return TableRowLayout.Default;
            }
        }

        /// <summary>
        /// Built lazily and cached. The list holds the raw property string only when it parses as a
        /// URL. It stays null when the value is null or does not parse, and in that case it is
        /// tried again on the next read.
        /// </summary>
        public List<string> UsedFileURLList
        {
            get
            {
                if (_usedFileURLList == null && String != null)
                {
                    UrlBuilder url = UrlBuilder.ParseUrl(String);
                    if (url != null)
                    {
                        _usedFileURLList = new List<string>() { String };
                    }
                }
                return _usedFileURLList;
            }

        }



    }

}
