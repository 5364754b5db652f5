/*
 * Holds one IVFileData passed to the constructor and exposes it read-only through CurrentFile. As
 * an ASP.NET INamingContainer, the control scopes the IDs of its child controls, and it also
 * declares the IFileSource interface.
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
	#region IVFileTemplateContainer
    public class IVFileTemplateContainer : Control, INamingContainer, IFileSource
    {
        private IVFileData _ivFile;

    	public IVFileData CurrentFile
		{
			get { return _ivFile; }
		}

        public IVFileTemplateContainer(IVFileData ivFile)
        {
            _ivFile = ivFile;
        }
    }
	#endregion
}
