/*
 * A numeric page property whose number is an image list id; it supplies the list editing control
 * and can report a URL for each image in the list.
 */
using EPiServer.Core;
using EPiServer.PlugIn;
using System.Collections.Generic;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.CMS;

namespace ImageStoreNET
{
	[PageDefinitionTypePlugIn(DisplayName = "QuasaRoImageList")]
	public class PropertyImageList : PropertyNumber, IQuasaRoTraceableContent
	{
		private List<string> _usedFileURLList;

		public override IPropertyControl CreatePropertyControl()
		{
			return new PropertyImageListControl();
		}

		public List<string> UsedFileURLList
		{
			get
			{
				// Built once when the id is positive and the list has images; otherwise it stays
				// null and is tried again on the next read.
				if (this._usedFileURLList == null && this.Number > 0)
				{
					DataObjectList imagelist = new DataObjectList();
					DataFactory.Instance.GetImageListImages(this.Number, imagelist, true);

					if (imagelist.Count > 0)
					{
						_usedFileURLList = new List<string>();
						foreach (DataObject dataObject in imagelist)
						{
							_usedFileURLList.Add(UrlFactory.GetUrl(dataObject.Id));
						}
					}
				}

				return _usedFileURLList;
			}
		}
	}
}
