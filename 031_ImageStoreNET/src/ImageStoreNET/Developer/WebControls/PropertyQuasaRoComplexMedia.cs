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
    /// The constructor with media settings keeps them in one editing control, whose settings are
    /// copied into a new control every time CreatePropertyControl is called.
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
            // Only the constructor with media settings sets the field; otherwise the new control
            // reads every setting from the property it is given.
            if (complexMediaControl != null)
            {
                return new PropertyComplexMediaControl
                {
                    DataObjectID = complexMediaControl.DataObjectID,
                    Width = complexMediaControl.Width,
                    Height = complexMediaControl.Height,
                    Loop = complexMediaControl.Loop
                };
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
