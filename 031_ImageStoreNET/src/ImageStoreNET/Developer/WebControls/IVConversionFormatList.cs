/*
 * Renders one ItemTemplate instance per conversion format of a file, each inside its own
 * IVConversionFormatTemplateContainer. Formats looks the formats up lazily from an explicit
 * FileId, else from DataSource, else from the nearest ancestor control that implements
 * IFileSource. It caches them in a field until DataBind clears it and rebuilds the children.
 * FileId is kept in ViewState, while DataSource and the cache last only for the current request.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ImageStoreNET.Developer.WebControls
{
    [ParseChildren(ChildrenAsProperties = true)]
    [ToolboxData("<{0}:IVConversionFormatList runat=server></{0}:IVConversionFormatList>")]
    public class IVConversionFormatList : Control, INamingContainer, IEnumerable
    {
        private static readonly string FILE_ID = "_ivfileid";
        
        private System.Web.UI.ITemplate _itemTemplate;
        private Core.IVConversionFormatCollection _conversionFormatCollection;
        private object _dataSource;
        
        public IVConversionFormatList()
        {
            // -1 marks that no file is chosen. Setting it here also keeps the FileId getter from
            // unboxing a null ViewState entry, which would throw.
            FileId = -1;
        }

        [Bindable(true)]
        public int FileId
        {
            get
            {
                return (int) ViewState[FILE_ID];
            }
            set
            {
                ViewState[FILE_ID] = value;
            }
        }
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        private Core.IVConversionFormatCollection Formats
        {
            get
            {
                if (_conversionFormatCollection == null)
                {
                    _conversionFormatCollection = new Core.IVConversionFormatCollection();

                    // A FileId other than -1 wins: with FileId 42 and a DataSource also set, only
                    // file 42's formats are used.
                    if (FileId != -1)
                    {
                        Core.IVFileData file = new Core.IVFileData(FileId);
                        _conversionFormatCollection = file.ConversionFormats;
                    }
                    else if (_dataSource != null)
                    {
                        // DataSource must be IEnumerable and every item an IVConversionFormat, or
                        // the casts throw InvalidCastException.
                        IEnumerator enumerator = ((IEnumerable)_dataSource).GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            _conversionFormatCollection.Add((Core.IVConversionFormat)enumerator.Current);
                        }
                    }
                    else
                    {
                        // LoadFileSource returns null when no parent implements IFileSource, and
                        // the list then stays empty, as it does when that parent has no file.
                        Core.IFileSource fileSource = LoadFileSource();
                        if (fileSource != null && fileSource.CurrentFile != null)
                        {
                            _conversionFormatCollection = fileSource.CurrentFile.ConversionFormats;
                        }
                    }
                }
                return _conversionFormatCollection;
            }
        }

        // The ItemTemplate defines how to render each row
        [TemplateContainer(typeof(IVConversionFormatTemplateContainer))]
        public ITemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                _itemTemplate = value;
            }

        }

        protected Core.IVConversionFormatCollection GetFormats()
        {
            return Formats;
        }

        /// <summary>
        /// Writes only the children, so the control adds no markup of its own around the templated
        /// rows.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);
        }

        protected override void CreateChildControls()
        {
            // create contained controls using template
            if (this._itemTemplate != null)
            {
                Core.IVConversionFormatCollection collection = GetFormats();
                // Example: a file with three formats yields three containers, added in collection
                // order; no template or no formats yields no children.
                if (collection.Count > 0)
                {
                    for (int i = 0; i < collection.Count; i++)
                    {
                        Control container = new IVConversionFormatTemplateContainer(collection[i]);
                        _itemTemplate.InstantiateIn(container);
                        Controls.Add(container);
                    }

                }
            }
        }


        public override void DataBind()
        {
            // Dropping the cache makes Formats reread its source, so a FileId or DataSource
            // changed since the last build is picked up.
            _conversionFormatCollection = null;

            // raise OnBinding and OnDataBinding events
            base.OnDataBinding(new EventArgs());

            // clear controls and create again based on new dataBinding
            this.Controls.Clear();
            this.ClearChildViewState();
            this.ChildControlsCreated = false;
            this.CreateChildControls();
            // Marking the children as created stops a later EnsureChildControls call from building
            // the rows a second time.
            this.ChildControlsCreated = true;
            this.TrackViewState();

            // also call DataBind for any constructed child controls
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Binding each container runs the data-binding expressions in its template against
                // that container's CurrentFormat.
                this.Controls[i].DataBind();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Formats.GetEnumerator();
        }

        private Core.IFileSource LoadFileSource()
        {
            // Walks upward from the direct parent and stops before the Page, so the Page itself is
            // never checked; the nearest matching ancestor is returned.
            for (Control ctrl = base.Parent; ctrl != base.Page && ctrl != null; ctrl = ctrl.Parent)
            {
                if (ctrl is Core.IFileSource)
                {
                    return (Core.IFileSource)ctrl;
                }
            }

            return null;
        }
    }
}
