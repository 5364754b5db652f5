using System;
using System.Web;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using ImageStoreNET.Developer.Core;
using ImageStoreNET.Developer.Filters;
using QuasaRo.EPiServer5.Legacy.Developer.Filters;
using ImageStoreNET.Developer;

namespace ImageStoreNET.Developer.WebControls
{
	/// <summary>
	/// Control for fetching album data from QuasaRo.
	/// </summary>
	/// <remarks>
	/// This control does not provide any visually rendering of output.
	/// </remarks>
	[ParseChildren(true)]
	[ToolboxData("<{0}:IVAlbumTreeData runat=server></{0}:IVAlbumTreeData>")]
	public class IVAlbumTreeData : Control, IEnumerable
	{
		internal static readonly string ALBUM_ID = "_ivalbumid";
		internal static readonly string ALBUM_PROPERTY = "_ivalbumproperty";
		internal static readonly string NR_OF_LEVELS = "_ivnrOfLevels";
		internal static readonly string EXPAND_ALL = "_ivexpandAll";
		internal static readonly string OPEN_ALBUM = "_ivopenalbum";
		internal static readonly string SORT_BY = "_ivalbumsortby";
		internal static readonly string SORT_DIRECTION = "_ivalbumsortdirection";

		private IVAlbumDataCollection _albumDataCollection;
		private object _dataSource;
		private IVAlbumData _rootAlbum;
		private IVAlbumFilterEventHandler _filterEventHandler;

		/// <summary>
		/// Number of levels in tree
		/// </summary>
		public int NumberOfLevels
		{
			get 
			{
				// A non-empty request value overrides the view state, so a query string or form
				// field can set the depth; a non-numeric value makes int.Parse throw.
				if (!String.IsNullOrEmpty(HttpContext.Current.Request[NR_OF_LEVELS]))
					return int.Parse(HttpContext.Current.Request[NR_OF_LEVELS]);
				else
					return (int)ViewState[NR_OF_LEVELS];
			}
			set
			{
				ViewState[NR_OF_LEVELS] = value; 
			}
		}

		/// <summary>
		/// Expand all albums
		/// </summary>
		public bool ExpandAll
		{
			get { return (bool)ViewState[EXPAND_ALL]; }
			set { ViewState[EXPAND_ALL] = value; }
		}

		/// <summary>
		/// Open albums id.
		/// If ExpandAll is false, only albums up to this id will be genereated.
		/// </summary>
		public int OpenAlbum
		{
			get 
			{
				// The request value wins over the view state here as well, and int.Parse throws on
				// non-numeric input.
				if (!String.IsNullOrEmpty(HttpContext.Current.Request[OPEN_ALBUM]))
					return int.Parse(HttpContext.Current.Request[OPEN_ALBUM]);
				else
					return (int)ViewState[OPEN_ALBUM];
			}
			set
			{				
				ViewState[OPEN_ALBUM] = value;
			}
		}

		/// <summary>
		/// Id of root album.
		/// 0 means that root album is the same as data source.
		/// </summary>
		[Bindable(true)]
		public int AlbumId
		{
			get 
			{				
				// A request value takes precedence over both the view state and the constructor
				// default of 0.
				if (!String.IsNullOrEmpty(HttpContext.Current.Request[ALBUM_ID]))
					return int.Parse(HttpContext.Current.Request[ALBUM_ID]);
				else
					return (int)ViewState[ALBUM_ID];
			}
			set
			{			
				ViewState[ALBUM_ID] = value;
			}
		}

		/// <summary>
		/// Name of EPiServer property that contains the albumId of the RootAlbum.
		/// If set, it will override the static AlbumId value.
		/// </summary>
		[Bindable(true)]
		public string AlbumProperty
		{
			get 
			{
				if (!String.IsNullOrEmpty(HttpContext.Current.Request[ALBUM_PROPERTY]))
					return HttpContext.Current.Request[ALBUM_PROPERTY];
				else
					return ViewState[ALBUM_PROPERTY] as string;							
			}
			set
			{
				ViewState[ALBUM_PROPERTY] = value;
			}
		}

		/// <summary>
		/// Data source for albums.
		/// Must support IEnumerable interface.
		/// </summary>
		public object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; }
		}

		/// <summary>
		/// Which property the albums should be sorted by.
		/// </summary>
		[Bindable(true)]
		public IVAlbumSortBy SortBy
		{
			get {
					// An unset view state means no sorting, and CreateSortFilters then adds no
					// sort filter.
					if (ViewState[SORT_BY] == null)
					{
						return IVAlbumSortBy.None;
					}
					return (IVAlbumSortBy)ViewState[SORT_BY]; 
				}
			set { ViewState[SORT_BY] = value; }
		}
		
		/// <summary>
		/// Diretion for sorting
		/// </summary>
		[Bindable(true)]
		public IVSortDirection SortDirection
		{
			get {
					// An unset direction reads as Descending, although the parameterless
					// IVAlbumFilterSort constructor defaults to Ascending.
					if (ViewState[SORT_DIRECTION] == null)
					{
						return IVSortDirection.Descending;
					}
					return (IVSortDirection)ViewState[SORT_DIRECTION]; 
				}
			set { ViewState[SORT_DIRECTION] = value; }
		}

		internal IVAlbumData RootAlbum
		{
			get { return _rootAlbum; }
			set { _rootAlbum = value; }
		}
	
		/// <summary>
		/// Intializes new album tree data control.
		/// </summary>
		public IVAlbumTreeData ()
		{
			// These seed the view state so that the getters that cast with (int) and (bool) never
			// unbox null.
			AlbumId = 0;
			NumberOfLevels = -1;
			ExpandAll = false;
			OpenAlbum = 0;
		}

		/// <summary>
		/// The collection is built once and reused until DataBind resets it to null. ParseRootAlbum
		/// runs first so a page property can replace AlbumId before it is used.
		/// </summary>
		private void AddAlbums()
		{
			ParseRootAlbum();
			if( _albumDataCollection == null )
			{
				_albumDataCollection = new IVAlbumDataCollection();
				if( this.DataSource != null )
				{
					// Every item in DataSource must be an IVAlbumData, or the cast throws an
					// InvalidCastException.
					IEnumerator enumer = ((IEnumerable)this.DataSource).GetEnumerator();
					while( enumer.MoveNext() )
					{					
						_albumDataCollection.Add((IVAlbumData)enumer.Current);
					}
				}
				else if( this.AlbumId > 0 )
				{
					if (this.ExpandAll)
					{
						_albumDataCollection.AddRange(IVDataFactory.GetCompleteAlbumTree(this.AlbumId, this.NumberOfLevels));
					}
					else
					{
						_albumDataCollection.AddRange(IVDataFactory.GetAlbumTree(this.AlbumId, this.OpenAlbum, this.NumberOfLevels));
					}
				}
				// RootAlbum is taken before the filters run, so sorting does not change which
				// album counts as the root.
				if (_albumDataCollection.Count > 0)
				{					
					RootAlbum = _albumDataCollection[0];
				}
				// The sort handler is added each time the collection is rebuilt, so every DataBind
				// call adds one more sort handler to Filter.
				CreateSortFilters();
				ExecFilters(_albumDataCollection);
			}
		}

		private void ParseRootAlbum()
		{
			// This needs the control to sit on an EPiServer.PageBase; any other page type makes
			// the cast throw.
			if( this.AlbumProperty != null )
			{
				EPiServer.Core.PageData pd = ((EPiServer.PageBase)this.Page).CurrentPage;
				//Check if property exists
				object obj = null;
				try
				{
					// An indexer failure is swallowed, which leaves AlbumId unchanged.
					obj = pd[this.AlbumProperty];
				}
				catch (Exception)						
				{
					//if error near than the property probably did not exists
				}
				if( this.AlbumProperty != null && obj != null )
				{
					try
					{
						// This only succeeds when the property value is a boxed int; other types
						// are ignored silently.
						this.AlbumId = (int)obj;
					}
					catch
					{
						//if error near than the property probably did not exists
					}
				}
			}
		}

		/// <summary>
		/// Returns the collection of rendered albums
		/// </summary>
		/// <returns>Collection of albums</returns>
		protected IVAlbumDataCollection GetAlbums()
		{
			AddAlbums();
			return _albumDataCollection;
		}	

		/// <summary>
		/// Binds a data source to the invoked server control and all its child controls. 
		/// </summary>
		/// <remarks>
		/// If using this datasource object you need to call this method in order for date to be read.
		/// </remarks>
		public override void DataBind()
		{
			// Clearing the cached collection forces AddAlbums to rebuild it from the current
			// DataSource or AlbumId.
			this._albumDataCollection = null;
			this.OnDataBinding(EventArgs.Empty);
			this.Controls.Clear();
			this.ClearChildViewState();
			this.ChildControlsCreated = false;
			this.CreateChildControls();
			this.ChildControlsCreated = true;
			this.TrackViewState();					
			for (int i = 0; i < this.Controls.Count; i++)
			{
				this.Controls[i].DataBind();
			}
		}

		/// <summary>
		/// Used by ASP.NET for iterating the datasource.
		/// </summary>
		/// <returns>IEnumerator interface for looping the albums.</returns>
		public IEnumerator GetEnumerator()
		{
			AddAlbums();
			return _albumDataCollection.GetEnumerator();
		}		

		/// <summary>
		/// Creates filters for sorting.
		/// </summary>
		protected virtual void CreateSortFilters()
		{			
			// Custom Filter handlers added before this point run before the sort, because handlers
			// run in the order they were added.
			if (this.SortBy != IVAlbumSortBy.None)
			{
				IVAlbumFilterSort filterSort = new IVAlbumFilterSort(this.SortBy, this.SortDirection);
				Filter += new IVAlbumFilterEventHandler(filterSort.Filter);
			}
		}

		#region Events

		/// <summary>
		/// Handle this event to filter the <see cref="IVAlbumTreeData"/> control.
		/// </summary>
		public event IVAlbumFilterEventHandler Filter
		{
			add
			{
				this._filterEventHandler += value;
			}
			remove
			{
				this._filterEventHandler -= value;
			}

		}

		/// <summary>
		/// This method executes the filters
		/// </summary>
		/// <param name="albums">Albums to filter</param>
		protected void ExecFilters( IVAlbumDataCollection albums )
		{
			if (this._filterEventHandler != null)
			{				
				this._filterEventHandler(this, new IVAlbumFilterEventArgs(albums));
			}
		}

		#endregion
	}
}
