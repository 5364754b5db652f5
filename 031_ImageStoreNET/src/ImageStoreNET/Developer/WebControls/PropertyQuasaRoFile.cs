/*
 * Registers a page property type that stores a number, inherited from PropertyNumber, and supplies
 * a new PropertyFileControl for editing; RowLayout always reports the default table row layout.
 */
using System;
using EPiServer.Core;
using EPiServer.PlugIn;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Developer.WebControls {
    [Serializable]
    [PageDefinitionTypePlugIn]
    public class PropertyQuasaRoFile : PropertyNumber {
        #region IPropertyControl Members

        public override IPropertyControl CreatePropertyControl() {
            return new PropertyFileControl();
        }

        #endregion

        public TableRowLayout RowLayout {
            get {
                return TableRowLayout.Default;
            }
        }
    }
}
