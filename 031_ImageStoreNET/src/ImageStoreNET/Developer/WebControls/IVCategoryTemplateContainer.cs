/*
 * Holds a single IVCategory passed to the constructor and exposes it read-only through
 * CurrentCategory. As an ASP.NET INamingContainer, this control gives the child controls placed
 * inside it their own ID scope.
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
	public class IVCategoryTemplateContainer : Control, INamingContainer
	{
		private IVCategory _category;

		public IVCategory CurrentCategory
		{
			get { return _category; }
		}

		public IVCategoryTemplateContainer(IVCategory category)
		{
			_category = category;
		}
	}

}
