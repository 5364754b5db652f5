/*
 * Builds a list of IVFileData objects that page code or data-bound controls can enumerate.
 * AddFiles fills the list once, in order: from DataSource, then from an album chosen by AlbumId or
 * an album page property, then from a file-list page property. It then passes the list through the
 * Filter event, where handlers attached beforehand run first, followed by built-in sort, skip and
 * count handlers. The result is cached until DataBind discards it. The settings are kept in
 * ViewState so they survive postbacks, while DataSource does not.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ImageStoreNET.Developer.Filters;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.WebControls
{
    [ToolboxData("<{0}:IVFileListData runat=server></{0}:IVFileListData>")]
    [ParseChildren(ChildrenAsProperties = true)]
    public class IVFileListData : Control, IEnumerable
    {
        // Post back data values
        private static readonly string ALBUM_ID = "_ivalbumid";
        private static readonly string ALBUM_PROPERTY = "_ivalbumproperty";
        private static readonly string FILE_LIST_PROPERTY = "_ivfilelistproperty";
        private static readonly string SORT_BY = "_ivsortby";
        private static readonly string SORT_DIRECTION = "_ivsortdirection";
        private static readonly string MAX_COUNT = "_ivmaxcount";
        private static readonly string SKIP_COUNT = "_ivskipcount";
        private static readonly string RECURSIVE = "_ivrecursive";

        // Container for the IVFileData objects
        private IVFileDataCollection _fileDataCollection;

        // Private data source used by the property DataSource
        // The list must contain IVFileData objects
        private object _dataSource;


        // The number of rows controlled by this control
        public int DataCount
        {
            get
            {
                // Reading DataCount builds the list only once children are marked created; before
                // that it reports the cached count, or 0 if nothing is built yet, without loading
                // anything.
                if (ChildControlsCreated)
                    return GetFiles().Count;
                else if (_fileDataCollection != null)
                    return _fileDataCollection.Count;
                else
                    return 0;
            }
        }

        [Bindable(true)]
        public string FileListProperty
        {
            get { return (string)((ViewState[FILE_LIST_PROPERTY] != null) ? ViewState[FILE_LIST_PROPERTY] : null); }
            set { ViewState[FILE_LIST_PROPERTY] = value; }
        }

        [Bindable(true)]
        public IVFileSortBy SortBy
        {
            get { return (IVFileSortBy)ViewState[SORT_BY]; }
            set { ViewState[SORT_BY] = value; }
        }

        [Bindable(true)]
        public IVSortDirection SortDirection
        {
            get { return (IVSortDirection)ViewState[SORT_DIRECTION]; }
            set { ViewState[SORT_DIRECTION] = value; }
        }

        [Bindable(true)]
        public int MaxCount
        {
            get { return (int)ViewState[MAX_COUNT]; }
            set { ViewState[MAX_COUNT] = value; }
        }

        [Bindable(true)]
        public int SkipCount
        {
            get { return (int)ViewState[SKIP_COUNT]; }
            set { ViewState[SKIP_COUNT] = value; }
        }

        [Bindable(true)]
        public bool Recursive
        {
            get { return (bool)ViewState[RECURSIVE]; }
            set { ViewState[RECURSIVE] = value; }
        }

        [Bindable(true)]
        public int AlbumId
        {
            get { return (int)ViewState[ALBUM_ID]; }
            set { ViewState[ALBUM_ID] = value; }
        }

        [Bindable(true)]
        public string AlbumProperty
        {
            get { return (string) ((ViewState[ALBUM_PROPERTY] != null) ? ViewState[ALBUM_PROPERTY] : null); }
            set { ViewState[ALBUM_PROPERTY] = value; }
        }


        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }


        public IVFileListData()
        {
            // Every ViewState-backed value-type property gets a default here, because its getter
            // unboxes the stored value and unboxing a missing entry would throw.
            AlbumId = 0;
            Recursive = false;
            MaxCount = -1; // -1 returns all files
            SkipCount = 0;
            SortBy = IVFileSortBy.Title;
            SortDirection = IVSortDirection.Ascending;
        }


        private void AddFilesFromDataSource(IVFileDataCollection fdc)
        {
            if (DataSource != null)
            {
                // DataSource must be IEnumerable with IVFileData items, or the casts throw
                // InvalidCastException.
                IEnumerator enumerator = ((IEnumerable) DataSource).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    fdc.Add((Core.IVFileData) enumerator.Current);
                }
            }
        }

        private void AddFilesFromImageList(IVFileDataCollection fdc)
        {
            if (FileListProperty != null)
            {
                // The cast assumes the hosting page derives from PageBase; on any other page it
                // throws InvalidCastException.
                PageData page = ((PageBase)Page).CurrentPage;
                PropertyData pdata = null;
                try
                {
                    pdata = page.Property[FileListProperty];
                }
                catch (Exception)
                {
                    // ignore exception, if no properties were found
                }

                if (FileListProperty != null && pdata != null)
                {
                    // The property object is enumerated directly, so it must implement IEnumerable
                    // and yield IVFileData items.
                    IEnumerator enumerator = ((IEnumerable)pdata).GetEnumerator();
                    enumerator.Reset();
                    while (enumerator.MoveNext())
                    {
                        fdc.Add((Core.IVFileData)enumerator.Current);
                    }
                    enumerator.Reset();
                }
            }
        }

        private void AddFilesFromAlbumId(IVFileDataCollection fdc)
        {
            // Only positive ids load files: the default 0 or a negative id adds nothing. A failure
            // inside GetFiles is swallowed, so the list simply gets no album files.
            if (AlbumId > 0)
            {
                IVFileDataCollection col = null;
                try
                {
                    col = IVDataFactory.GetFiles(AlbumId, Recursive);
                }
                catch { }

                if (col != null)
                {
                    IEnumerator enumerator = col.GetEnumerator();
                    enumerator.Reset();
                    while (enumerator.MoveNext())
                    {
                        fdc.Add((Core.IVFileData)enumerator.Current);
                    }
                    enumerator.Reset();
                }
            }            
        }

        private void AddFiles()
        {
            // Runs on every call, even when the list is already cached, so AlbumId is refreshed
            // from the page property each time.
            ParseRootAlbum();

            if (_fileDataCollection == null)
            {
                _fileDataCollection = new IVFileDataCollection();

                AddFilesFromDataSource(_fileDataCollection);
                PopulateFiles(_fileDataCollection);

                // Handlers are added to Filter on each rebuild and removed again once they have run,
                // so repeated DataBind calls do not pile up extra handlers.
                IVFileFilterEventHandler externalFilters = Filter;
                CreatePreSortFilters();
                CreateSortFilters();
                CreatePostSortFilters();
                ExecFilters(_fileDataCollection);
                Filter = externalFilters;
            }
        }


        /// <summary>
        /// Retrieves the root album id from the AlbumProperty property
        /// </summary>
        private void ParseRootAlbum()
        {
            // Leaves AlbumId unchanged when the property is missing, is not a
            // PropertyQuasaRoAlbum, or has a Value that cannot be cast to int, since those
            // exceptions are swallowed.
            if (AlbumProperty != null)
            {
                PageData page = ((PageBase)Page).CurrentPage;
                PropertyQuasaRoAlbum pdata = null;
                try
                {
                    pdata = page.Property[AlbumProperty] as PropertyQuasaRoAlbum;
                }
                catch (Exception)
                {
                    // ignore this exception, if no properties were found
                }

                if (AlbumProperty != null && pdata != null)
                {
                    try
                    {
                        AlbumId = (int)pdata.Value;
                    }
                    catch
                    {
                    }
                }
            }            
        }

        protected IVFileDataCollection GetFiles()
        {
            AddFiles();
            return _fileDataCollection;
        }


        protected virtual void CreatePreSortFilters()
        {
        }

        protected virtual void CreateSortFilters()
        {
            // A SortBy whose underlying value is 0 adds no sort handler, which leaves files in the
            // order the sources added them; the constructor default Title does add one.
            if (SortBy != 0)
            {
                IVFileFilterSort handler = new IVFileFilterSort(SortBy, SortDirection);
                Filter += new IVFileFilterEventHandler(handler.Filter);
            }
        }

        protected virtual void CreatePostSortFilters()
        {
            // The skip handler is attached before the count handler, so the count handler sees the
            // collection after the skip handler has run.
            if (SkipCount > 0)
            {
                IVFileFilterSkipCount handler = new IVFileFilterSkipCount(SkipCount);
                Filter += new IVFileFilterEventHandler(handler.Filter);
            }

            // MaxCount -1 attaches no limit handler, while 0 does attach one, with a limit of 0.
            if (MaxCount >= 0)
            {
                IVFileFilterCount handler = new IVFileFilterCount(MaxCount);
                Filter += new IVFileFilterEventHandler(handler.Filter);
            }
        }

        /// <summary>
        /// Subclasses can override this to change the album and page-property sources; DataSource
        /// items are already in files when this hook runs.
        /// </summary>
        protected virtual void PopulateFiles(IVFileDataCollection files)
        {
            AddFilesFromAlbumId(files);
            AddFilesFromImageList(files);
        }

        public override void DataBind()
        {
            // Discarding the cache forces the next GetFiles or enumeration to rebuild from the
            // current settings and DataSource.
            _fileDataCollection = null;

            // raise OnBinding and OnDataBinding events
            base.OnDataBinding(new EventArgs());

            // clear controls and create again based on new dataBinding
            this.Controls.Clear();
            this.ClearChildViewState();
            this.ChildControlsCreated = false;
            this.CreateChildControls();
            // Once the children are marked as created, DataCount builds and counts the list, and
            // EnsureChildControls does not run CreateChildControls again.
            this.ChildControlsCreated = true;
            this.TrackViewState();

            // also call DataBind for any constructed child controls
            for (int i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].DataBind();
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerating triggers the same lazy build as GetFiles, so a foreach over this control
            // loads and filters the files on first use.
            AddFiles();
            return _fileDataCollection.GetEnumerator();
        }

        /// <summary>
        /// Handlers receive the built collection through IVFileFilterEventArgs. A handler attached
        /// after the list is cached has no effect until DataBind rebuilds it.
        /// </summary>
        public event IVFileFilterEventHandler Filter;

        protected void ExecFilters(IVFileDataCollection files)
        {
            if (Filter != null)
            {
                // One args object wrapping the same collection is passed to every handler in turn.
                // With no handlers, the collection keeps the order and size the sources gave it.
                IVFileFilterEventArgs e = new IVFileFilterEventArgs(files);
                Filter(this, e);
            }
        }
    }
}
