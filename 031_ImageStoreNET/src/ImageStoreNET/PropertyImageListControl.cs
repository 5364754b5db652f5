/*
 * Edits an image list property whose number is the list's id. In edit mode only,
 * CreateChildControls subscribes to the shared page save events, reads the list's columns,
 * thumbnail mode, chosen metadata and images, and renders inputs plus a client script object wired
 * to their ids. On save, SavingPage writes the settings and the comma-separated metadata and image
 * ids from hidden fields and may receive a new list id. SavedPage then links the list to the page
 * and its work version, and OnUnload drops the subscriptions so they do not outlive the request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Web.WebControls;
using Meridium.Web; using Meridium.Web.JScript;
using EPiServer;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes;
using DataFactory = ImageStoreNET.Classes.Data.DataFactory;

namespace ImageStoreNET
{
    public class PropertyImageListControl : EPiServer.Web.PropertyControls.PropertyNumberControl
    {
        /// <summary>
        /// Column count input; its text is parsed on save, and 3 is used when parsing fails.
        /// </summary>
        private TextBox tb_nrOfCols;
        private TextBox tb_nrOfRows;

        /// <summary>
        /// Carries the list id; its ID is the property name, and ApplyEditChanges stores its value.
        /// </summary>
        private HtmlInputHidden hi_propertyId;
        /// <summary>
        /// Comma-separated metadata ids; rendered empty, and SavingPage reads whatever the post
        /// carries.
        /// </summary>
        private HtmlInputHidden hi_selectedMetaData;
        /// <summary>
        /// Comma-separated image ids, read by SavingPage and, for a list that has no id yet, by
        /// CreateChildControls on postback.
        /// </summary>
        private HtmlInputHidden hi_selectedImages;
        /// <summary>
        /// Thumbnail mode: 1 small, 2 large, 0 none, matching the radio button values.
        /// </summary>
        private HtmlInputHidden hi_viewThumbnail;

        /// <summary>
        /// Key for the once-per-page script registration, and also the name of the client
        /// constructor called in the startup script.
        /// </summary>
        public static string CID = "ImageStoreNet_PropertyImageList";
        private string _ePiBasePath = null;
        private string EPiBasePath
        {
            get
            {
                // Resolved once; a null root becomes "/", and a missing trailing slash is added,
                // so "/cms" becomes "/cms/" and script paths can be appended directly.
                if (_ePiBasePath == null)
                {
                    _ePiBasePath = DataFactory.Instance.IConfig.RootDir();
                    if (_ePiBasePath == null)
                    {
                        _ePiBasePath = "/";
                    }
                    else if (!_ePiBasePath.EndsWith("/"))
                    {
                        _ePiBasePath += "/";
                    }
                }
                return _ePiBasePath;
            }
        }

        protected void InitializeData(PropertyDataCollection properties)
        {
            int imageListPropertyId = ((PropertyNumber)PropertyData).Number;
        }

        private void SavingPage(object sender, PageEventArgs e)
        {
            // Fallbacks used when a field fails to parse: 3 columns, 0 rows and small thumbnails.
            int nrOfCols = 3;
            int nrOfRows = 0;
            int thumbNail = 1;
            PageData pageData = e.Page;
            // Uses the event's page, or else a PageData built from the event's page link.
            if (pageData == null)
            {
                pageData = new PageData(e.PageLink);
            }
            if (pageData == null)
                return;

            try
            {
                // Each parse failure is swallowed, so one bad field keeps its default without
                // stopping the save.
                nrOfCols = int.Parse(tb_nrOfCols.Text);
            }
            catch (Exception) { }

            try
            {
                nrOfRows = int.Parse(tb_nrOfRows.Text);
            }
            catch (Exception) { }

            try
            {
                thumbNail = int.Parse(hi_viewThumbnail.Value);
            }
            catch (Exception) { }

            try
            {
                int imageListPropertyId = ((PropertyNumber)PropertyData).Number;
                // UpdateImageList may assign a new list id through ref, and that id is written
                // back into the property; metadata and images are saved only when it returns true.
                if (DataFactory.Instance.UpdateImageList(pageData.PageLink.ID, -1, this.PropertyData.PageDefinitionID, ref imageListPropertyId, nrOfCols, nrOfRows, thumbNail))
                {
                    ((PropertyNumber)PropertyData).Number = imageListPropertyId;
                    // Each empty or non-numeric entry becomes -1, so "4,,x,7" gives 4, -1, -1, 7,
                    // and an empty field gives a single -1.
                    string[] metaIds = hi_selectedMetaData.Value.Split(',');
                    int[] metaDataIds = new int[metaIds.Length];
                    for (int i = 0; i < metaIds.Length; i++)
                    {
                        metaDataIds[i] = -1;
                        if ((metaIds[i] != null) && (metaIds[i].Length > 0))
                        {
                            try
                            {
                                metaDataIds[i] = int.Parse(metaIds[i]);
                            }
                            catch (Exception) { }
                        }
                    }
                    DataFactory.Instance.SetSelectedMetaData(imageListPropertyId, metaDataIds);
                    // Images are parsed the same way and saved against the list id that
                    // UpdateImageList returned.
                    string[] imageIds = hi_selectedImages.Value.Split(',');
                    int[] imageIdList = new int[imageIds.Length];
                    for (int i = 0; i < imageIds.Length; i++)
                    {
                        imageIdList[i] = -1;
                        if ((imageIds[i] != null) && (imageIds[i].Length > 0))
                        {
                            try
                            {
                                imageIdList[i] = int.Parse(imageIds[i]);
                            }
                            catch (Exception) { }
                        }
                    }
                    DataFactory.Instance.SetSelectedImages(imageListPropertyId, imageIdList);
                }
            }
            catch (Exception) { }
        }

        private void SavedPage(object sender, PageEventArgs e)
        {
            // Reads the id that SavingPage wrote into the property, then links the list to the
            // page id and the page's work version id.
            PageData pageData = e.Page;
            if (pageData == null)
            {
                pageData = new PageData(e.PageLink);
            }
            if (pageData == null)
                return;
            int listId = ((PropertyNumber)PropertyData).Number;
            DataFactory.Instance.SetImageListPageIDs(listId, pageData.PageLink.ID, pageData.WorkPageID);
        }
        
        public override void ApplyEditChanges()
        {
            // Stores the hidden field's text, the list id, as the property value.
            SetValue(hi_propertyId.Value);
        }

        protected override void OnUnload(EventArgs e)
        {
            // Removes the same four handlers CreateChildControls adds; otherwise the shared
            // DataFactory instance would keep this control referenced and keep calling its
            // handlers on later saves.
            EPiServer.DataFactory.Instance.SavingPage -= new PageEventHandler(SavingPage);
            EPiServer.DataFactory.Instance.SavedPage -= new PageEventHandler(SavedPage);
            EPiServer.DataFactory.Instance.CreatingPage -= new PageEventHandler(SavingPage);
            EPiServer.DataFactory.Instance.CreatedPage -= new PageEventHandler(SavedPage);
            base.OnUnload(e);
        }

        private string _currentUICultureName;
        public virtual string CurrentUICultureName
        {
            get
            {
                // Only a non-empty language is cached; an empty one is looked up again on the next
                // call.
                if (string.IsNullOrEmpty(_currentUICultureName))
                {
                    _currentUICultureName = DataFactory.Instance.ISecurity.GetCurrentUserLanguage();
                }
                return _currentUICultureName;
            }
        }

        protected override void CreateChildControls()
        {
            // View mode builds no child controls here.
            if (RenderType == RenderType.Edit)
            {
                // The creating and created events reuse the saving and saved handlers, so
                // brand-new pages are handled the same way as edited ones.
                EPiServer.DataFactory.Instance.SavingPage += new PageEventHandler(SavingPage);
                EPiServer.DataFactory.Instance.SavedPage += new PageEventHandler(SavedPage);
                EPiServer.DataFactory.Instance.CreatingPage += new PageEventHandler(SavingPage);
                EPiServer.DataFactory.Instance.CreatedPage += new PageEventHandler(SavedPage);

                PageBase page = (PageBase)Parent.Page;
                int imageListPropertyId = ((PropertyNumber)PropertyData).Number;

                int nrOfCols = 0, nrOfRows = 0;
                byte thumbNail = 0;
                // Fills columns, rows and thumbnail mode for the list id through ref parameters,
                // starting from zero.
                DataFactory.Instance.GetImageList(imageListPropertyId, ref nrOfCols, ref nrOfRows, ref thumbNail);
                // Available metadata ends up as every metadata entry except those already selected
                // for this list.
                MetaDataList avaliableMetaData = DataFactory.Instance.MetaData.Clone;
                MetaDataList selectedMetaData = new MetaDataList();

                DataFactory.Instance.GetSelectedMetaData(imageListPropertyId, selectedMetaData);
                foreach (MetaData mdRemove in selectedMetaData)
                {
                    avaliableMetaData.Remove(mdRemove);
                }

                // Images already in the list; the postback handling below may add more.
                DataObjectList dol = new DataObjectList();

                DataFactory.Instance.GetImageListImages(imageListPropertyId, dol);

                hi_propertyId = new HtmlInputHidden();
                hi_propertyId.ID = PropertyData.Name;
                // Prefixing an empty string turns the number into text, so a list without an id
                // shows "0".
                hi_propertyId.Value = "" + ((PropertyNumber)PropertyData).Number;
                Controls.Add(hi_propertyId);

                hi_selectedMetaData = new HtmlInputHidden();
                hi_selectedMetaData.ID = "hi_selectedMetaData";
                hi_selectedMetaData.Value = "";
                Controls.Add(hi_selectedMetaData);

                hi_selectedImages = new HtmlInputHidden();
                hi_selectedImages.ID = "hi_selectedImages";
                hi_selectedImages.Value = "";
                Controls.Add(hi_selectedImages);

                hi_viewThumbnail = new HtmlInputHidden();
                hi_viewThumbnail.ID = "hi_viewThumbnail";
                hi_viewThumbnail.Value = "" + thumbNail;
                Controls.Add(hi_viewThumbnail);

                #region create new 

                // For a list without an id, a postback's posted image ids are added to the shown
                // list, skipping ids already present and ids with no data object; unparsable ids
                // are skipped by the catch.
                if ((imageListPropertyId <= 0) && (Page.Request[hi_selectedImages.Name] != null))
                {
                    string[] imageIds = Page.Request[hi_selectedImages.Name].Split(',');
                    foreach (string imageId in imageIds)
                    {
                        try
                        {
                            int iId = int.Parse(imageId);
                            DataObject dataO = dol.GetDataObjectById(iId);
                            if (dataO == null)
                            {
                                DataFactory.Instance.GetDataObject(iId, out dataO);
                                if (dataO != null)
                                {
                                    dol.Add(dataO);
                                }
                            }
                        }
                        catch { }
                    }
                }

                // For a list without an id, posted metadata ids move from the available list to
                // the selected list; an id missing from the available list leaves m null, the Name
                // access throws, and the catch skips that id.
                if ((imageListPropertyId <= 0) && (Page.Request[hi_selectedMetaData.Name] != null))
                {
                    string[] metaIds = Page.Request[hi_selectedMetaData.Name].Split(',');
                    foreach (string metaId in metaIds)
                    {
                        try
                        {
                            int mId = int.Parse(metaId);
                            MetaData m = avaliableMetaData.GetMetaDataByMetaDataId(mId);
                            string test = m.Name;
                            if (test != null)
                            {
                                avaliableMetaData.Remove(m);
                                // The selected entry is taken from the full metadata list, not
                                // from the available one.
                                m = DataFactory.Instance.MetaData.GetMetaDataByMetaDataId(mId);
                                if (m != null)
                                {
                                    selectedMetaData.Add(m);
                                }
                            }
                        }
                        catch { }
                    }
                }
                #endregion

                // This markup opens by closing a row and a cell, so it depends on the table the
                // surrounding edit page has open.
                Controls.Add(new LiteralControl("</td></tr>" +
                    "<tr><td colspan=\"2\"><table border=\"0\" width=\"500\"><tr><td colspan=\"4\"><hr></td></tr>" +
                    "<tr><td valign=\"top\"><table>" +
                    "<tr><td class=\"EP-tableCaptionCell\"><span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/NumOfColumnsCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/NumOfColumns") + "</span></td><td colspan=\"2\">"));
                tb_nrOfCols = new TextBox();
                tb_nrOfCols.ID = "tb_nrOfCols";
                tb_nrOfCols.Style.Add("width", "140");
                tb_nrOfCols.Text = "" + nrOfCols;
                tb_nrOfCols.Attributes.Add("value", "" + nrOfCols);
                tb_nrOfCols.CssClass = "EPEdit-inputNumber";
                Controls.Add(tb_nrOfCols);
                ParseValidator pv1 = new ParseValidator();
                pv1.ControlToValidate = tb_nrOfCols.ID;
                Controls.Add(pv1);
                Controls.Add(new LiteralControl("</td></tr>"));

                Controls.Add(new LiteralControl("<tr><td class=\"EP-tableCaptionCell\"><span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNail") + "</span></td><td colspan=\"2\" class=\"EP-tableCaptionCell\">"));
                HtmlInputRadioButton rb_small = new HtmlInputRadioButton();
                rb_small.ID = "rb_small";
                // All three radio buttons share one name, so the browser treats them as one group;
                // their values 1, 2 and 0 match the stored thumbnail mode.
                rb_small.Name = ClientID + "_thumbnail";
                rb_small.Value = "1";
                rb_small.Checked = thumbNail == 1;
                Controls.Add(rb_small);
                Controls.Add(new LiteralControl("<span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailSmallCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailSmall") + "</span> "));
                HtmlInputRadioButton rb_large = new HtmlInputRadioButton();
                rb_large.ID = "rb_large";
                rb_large.Name = ClientID + "_thumbnail";
                rb_large.Value = "2";
                rb_large.Checked = thumbNail == 2;
                Controls.Add(rb_large);
                Controls.Add(new LiteralControl("<span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailLargeCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailLarge") + "</span> "));
                HtmlInputRadioButton rb_none = new HtmlInputRadioButton();
                rb_none.ID = "rb_none";
                rb_none.Name = ClientID + "_thumbnail";
                rb_none.Value = "0";
                rb_none.Checked = thumbNail == 0;
                Controls.Add(rb_none);
                Controls.Add(new LiteralControl("<span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailNoneCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ThumbNailNone") + "</span> "));
                Controls.Add(new LiteralControl("</td></tr>"));

                Controls.Add(new LiteralControl("<tr><td class=\"EP-tableCaptionCell\"><span title=\""+TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataAvailableCaption")+"\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataAvailable") + "</span></td><td></td><td class=\"EP-tableCaptionCell\"><span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataSelectedCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataSelected") + "</span></td></tr>"));
                Controls.Add(new LiteralControl("<tr><td class=\"EP-tableCaptionCell\">"));

                // Available metadata shows Name, while the selected list below shows
                // TranslatedName; both use MetaDataId as the item value.
                ListBox li_avaliableMetaData = new ListBox();
                li_avaliableMetaData.ID = "li_avaliableMetaData";
                li_avaliableMetaData.SelectionMode = ListSelectionMode.Multiple;
                li_avaliableMetaData.Rows = 5;
                li_avaliableMetaData.Style.Add("width", "120px");

                foreach (MetaData avaliableMetaDataItem in avaliableMetaData)
                {
                    li_avaliableMetaData.Items.Add(new ListItem(avaliableMetaDataItem.Name, avaliableMetaDataItem.MetaDataId.ToString()));
                }

                Controls.Add(li_avaliableMetaData);

                Controls.Add(new LiteralControl("</td><td class=\"EP-tableCaptionCell\">"));

                // The add and remove buttons have no server handlers; their ids are passed to the
                // client script.
                HtmlInputButton bu_add = new HtmlInputButton();
                bu_add.ID = "bu_add";
                bu_add.Value = ">";
                bu_add.Attributes.Add("title", TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataAdd"));

                HtmlInputButton bu_remove = new HtmlInputButton();
                bu_remove.Value = "<";
                bu_remove.Attributes.Add("title", TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/MetaDataRemove"));
                bu_remove.ID = "bu_remove";

                Controls.Add(bu_add);
                Controls.Add(new LiteralControl("<br>"));
                Controls.Add(bu_remove);

                Controls.Add(new LiteralControl("</td><td class=\"EP-tableCaptionCell\">"));

                HtmlSelect hs_selectedMetaData = new HtmlSelect();
                hs_selectedMetaData.ID = "hs_selectedMetaData";
                hs_selectedMetaData.Multiple = true;
                hs_selectedMetaData.Size = 5;
                hs_selectedMetaData.Style.Add("width", "120px");

                foreach (MetaData selectedMetaDataItem in selectedMetaData)
                {
                    hs_selectedMetaData.Items.Add(new ListItem(selectedMetaDataItem.TranslatedName, "" + selectedMetaDataItem.MetaDataId));
                }

                Controls.Add(hs_selectedMetaData);
                Controls.Add(new LiteralControl("</td></tr>" +
                     "<tr><td colspan=\"3\" class=\"EP-tableCaptionCell\"><span title=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImagesSelectedCaption") + "\" style=\"cursor: default;\">" + TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImagesSelected") + "</span></td></tr>" +
                    "<tr><td colspan=\"3\" class=\"EP-tableCaptionCell\">"));



                HtmlSelect hs_images = new HtmlSelect();
                hs_images.ID = "hs_images";
                hs_images.Size = 9;
                hs_images.Multiple = true;
                hs_images.Style.Add("width", "265px");
                Controls.Add(hs_images);
                Controls.Add(new LiteralControl("<br>"));

                #region make selection

                // Each entry reads "album name/default metadata value" with the image id as its
                // value, for example "Summer/Beach" for image 42.
                hs_images.Items.Clear();

                for (int i = 0; (dol != null) && (i < dol.Count); i++)
                {
                    string text = dol[i].TranslatedAlbumName + "/" + dol[i].MetaDataDefaultValue;
                    string value = "" + dol[i].Id;
                    hs_images.Items.Add(new ListItem(text, value));
                }
                #endregion

                HtmlInputButton bu_addImage = new HtmlInputButton();
                bu_addImage.ID = "bu_addImage";
                bu_addImage.Value = TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImageAdd");
                bu_addImage.Attributes.Add("title", TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImageAddCaption"));
                Controls.Add(bu_addImage);

                HtmlInputButton bu_removeImage = new HtmlInputButton();
                bu_removeImage.ID = "bu_removeImage";
                bu_removeImage.Value = TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImageRemove");
                bu_removeImage.Attributes.Add("title", TranslateClass.Translate("/ImageStoreEPi/Edit/ImageList/ImageRemoveCaption"));
                Controls.Add(bu_removeImage);

                Controls.Add(new LiteralControl("</td></tr>"));
                Controls.Add(new LiteralControl("</table></td><td style=\"width:100%\" valign=\"top\">"));

                // A hidden preview image whose id is passed to the client script.
                HtmlImage img_preview = new HtmlImage();
                img_preview.ID = "img_preview";
                img_preview.Style.Add("display","none");
                img_preview.Src = "";
                Controls.Add(img_preview);

                Controls.Add(new LiteralControl("</td></tr>" +
                                                    "<tr><td></td></tr></table>" +
                                                "</td></tr>" +
                                                "<tr><td>"));


                // The embed script comes from the host URL with a trailing slash ensured, while
                // the list scripts use EPiBasePath.
                JScriptUtil.RegisterClientScriptIncludeBlock(typeof(Functions), Meridium.UriUtil.EnsureSlashAtEnd(DataFactory.Instance.IConfig.HostUrl()) + "Embed.aspx", page); 

                // ImageList.js is registered once per page; the dialog script and the constructor
                // call are written for each control.
                if (!Page.ClientScript.IsClientScriptBlockRegistered(CID))
                {
                    Page.ClientScript.RegisterClientScriptBlock(typeof(PropertyImageListControl),CID,
                        "<script type=\"text/javascript\" src='" + EPiBasePath + "ImageStoreNet/Scripts/ImageList.js'></script>");
                }
                string script = "<script src='" + EPiBasePath + "ImageStoreNet/Scripts/DialogManager.js' type='text/javascript'></script>";
                // The argument order must match the client constructor: container id, the metadata
                // lists and hidden fields, the image list and its buttons, the preview, the
                // thumbnail field and radio buttons, then base path and culture.
                script += "<script type=\"text/javascript\">new " + CID + "(" +
                            JScriptUtil.GetStringParameterAsJScript(ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(li_avaliableMetaData.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(hs_selectedMetaData.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(hi_selectedMetaData.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(hi_selectedImages.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(hs_images.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(bu_addImage.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(bu_removeImage.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(bu_add.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(bu_remove.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(img_preview.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(hi_viewThumbnail.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(rb_small.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(rb_large.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(rb_none.ClientID) + "," +
                            JScriptUtil.GetStringParameterAsJScript(EPiBasePath) + "," +
                            JScriptUtil.GetStringParameterAsJScript(this.CurrentUICultureName) + 
                            ");</Script>";
                Controls.Add(new LiteralControl(script));

                // For a list that has no id yet, the posted thumbnail mode and column count
                // replace the loaded values, so a postback keeps what the editor entered.
                if (imageListPropertyId <= 0)
                {
                    if (Page.Request[hi_viewThumbnail.Name] != null)
                    {
                        hi_viewThumbnail.Value = Page.Request[hi_viewThumbnail.Name];
                    }
                    // UniqueID is the form key under which the text box's value is posted.
                    if (Page.Request[tb_nrOfCols.UniqueID] != null)
                    {
                        tb_nrOfCols.Text = Page.Request[tb_nrOfCols.UniqueID];
                    }
                }
            }
        }
    }
}
