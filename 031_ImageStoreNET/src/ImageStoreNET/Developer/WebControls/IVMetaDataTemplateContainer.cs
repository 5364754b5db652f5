/*
 * Holds one IVMetaData value given to the constructor and exposes it read-only through
 * CurrentMetaData. Implementing INamingContainer gives the controls placed inside this container
 * an ID scope of their own, so repeated instances do not clash.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.Classes.Data;


using EPiServer.BaseLibrary;
using EPiServer.Core;


using System.Web.Security;

using ImageStoreNET.Developer.Core;


namespace ImageStoreNET.Developer.WebControls
{
	#region IVMetaDataTemplateContainer
    public class IVMetaDataTemplateContainer : Control, INamingContainer
    {
    	private IVMetaData _metaData;

		public IVMetaData CurrentMetaData
		{
			get { return _metaData; }
		}

    	public IVMetaDataTemplateContainer(IVMetaData metaData)
    	{
    		_metaData = metaData;
    	}
    }
	#endregion
}
