/*
 * Registers an EPiServer string property type, listed as QuasaRoImage, whose editing control is a
 * new ImageTypeControl on every CreatePropertyControl call.
 */
using System;
using System.Runtime.CompilerServices;
using EPiServer.Core;
using EPiServer.PlugIn;
using ImageStoreNET;

namespace ImageStoreNET
{
    // Custom PropertyData class that supports QuasaRo
    [Serializable()]
    [PageDefinitionTypePlugIn(DisplayName="QuasaRoImage")]
    public class ImageType : EPiServer.Core.PropertyString
    {        
        public override IPropertyControl CreatePropertyControl()
        {
            return new ImageTypeControl();
        }
    }
}
