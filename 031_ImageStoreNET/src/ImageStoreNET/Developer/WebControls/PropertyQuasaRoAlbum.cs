/*
 * Declares a numeric page property type that EPiServer lists as QuasaRoAlbum. It keeps
 * PropertyNumber's storage but is edited through a PropertyAlbumControl created on demand.
 */
using System;
using System.ComponentModel;
using EPiServer;
using EPiServer.Core;
using EPiServer.BaseLibrary;
using EPiServer.Editor.WebControls;
using EPiServer.PlugIn;


namespace ImageStoreNET.Developer.WebControls 
{
    [Serializable()]
    [PageDefinitionTypePlugInAttribute(DisplayName = "QuasaRoAlbum")]
	public class PropertyQuasaRoAlbum : PropertyNumber
    {
		public override IPropertyControl CreatePropertyControl() {
			return new PropertyAlbumControl();
		}
    }
}
