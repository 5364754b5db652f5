using ImageStoreNET.Developer.Core;
using ImageStoreNET.Classes.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ImageStoreNET.Developer.Filters;

namespace ImageStoreNET.Developer.WebControls {
	/// <summary>
	/// Class that can be used to create a group of files like a list, table for QuasaRo files
	/// </summary>
	[ToolboxData( "<{0}:IVFileList runat=server></{0}:IVFileList>" )]
	public class IVFileList : IVFileListData, INamingContainer { 

		#region static fields and methods
		/// <summary>
		/// ViewState key for Columns.
		/// </summary>
		private static readonly string NR_OF_COLUMNS = "_ivnrofcolumns";
		#endregion

		#region private fields
		private ITemplate _itemTemplate;
		private ITemplate _documentTemplate;
		private ITemplate _imageTemplate;
		private ITemplate _headerTemplate;
		private ITemplate _footerTemplate;
		private ITemplate _newRowTemplate;
		private ITemplate _newAlbumTemplate;

		private ITemplate _noFilesTemplate;
		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the HeaderTemplate for the list
		/// This template will be rendered once before the files are placed
		/// </summary>
		/// <value>The header template.</value>
		[TemplateContainer(typeof(IVFileTemplateContainer))]
		public ITemplate HeaderTemplate {
			get {
				return _headerTemplate;
			}
			set {
				_headerTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the FooterTemplate for the list
		/// This template will be rendered once when all images has been placed
		/// </summary>
		/// <value>The footer template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate FooterTemplate {
			get {
				return _footerTemplate;
			}
			set {
				_footerTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the FileTemplate for the list, this is a general template
		/// that will be used for Document and Image Template if they are not set
		/// </summary>
		/// <value>The item template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate ItemTemplate {
			get {
				return _itemTemplate;
			}
			set {
				_itemTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the DocumentTemplate for the list
		/// </summary>
		/// <value>The document template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate DocumentTemplate {
			get {
				return _documentTemplate;
			}
			set {
				_documentTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the ImageTemplate for the list
		/// </summary>
		/// <value>The image template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate ImageTemplate {
			get {
				return _imageTemplate;
			}
			set {
				_imageTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the NewRowTemplate for the list
		/// This template will be rendered before an item when the Columns property is a number > 0,
		/// and the row index of the item is divisible by the Columns property
		/// </summary>
		/// <value>The new row template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate NewRowTemplate {
			get {
				return _newRowTemplate;
			}
			set {
				_newRowTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the NewAlbumTemplate. 
		/// This template will be rendered when the SortBy property is set to <see cref="ImageStoreNET.Developer.Filters.IVFileSortBy.AlbumName"/> 
		/// and the current file is the first of a new album
		/// </summary>
		/// <value>The new album template.</value>
		[TemplateContainer( typeof( IVAlbumTemplateContainer ) )]
		public ITemplate NewAlbumTemplate {
			get {
				return _newAlbumTemplate;
			}
			set {
				_newAlbumTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the NoFilesTemplate.
		/// This template will be rendered when there are no files
		/// </summary>
		/// <value>No files template.</value>
		[TemplateContainer( typeof( IVFileTemplateContainer ) )]
		public ITemplate NoFilesTemplate {
			get {
				return _noFilesTemplate;
			}
			set {
				_noFilesTemplate = value;
			}
		}
		/// <summary>
		/// Gets or sets the number of columns when using new row template
		/// </summary>
		/// <value>The columns.</value>
		public int Columns {
			// Defaults to 0, which turns off new-row templates.
			get {
				if( ViewState[ NR_OF_COLUMNS ] != null ) {
					return (int)ViewState[ NR_OF_COLUMNS ];
				}
				return 0;
			}
			set {
				ViewState[ NR_OF_COLUMNS ] = value;
			}
		}
		#endregion

		/// <summary>
		/// Writes only the children, so no wrapping tag is emitted for the control itself.
		/// </summary>
		protected override void Render( HtmlTextWriter writer ) {
			this.RenderChildren( writer );
		}
		
		protected override void CreateChildControls() {
			
			// Renders the template according to values in the properties <see cref="IVFileListData"/>
				// If only ItemTemplate is set, then it will be used for all files
				// if DocumentTemplate or ImageTemplate is not set, then ItemTemplate will be used in its place
				// if NewRowTemplate and Columns is set, then a row will be added every time a file with index only divisible by <see cref="Columns"/> with no rest value
				// if NewAlbumTemplate is set, then a new template will be added every time a new album start...
				// if HeaderTemplate is set, then it will be added once before the files
				// if FooterTemplate is set, then it will be added once the las of the created controls
			if( SetDefaultTemplates() == false ) {
				return;
			}
			IVFileDataCollection files = GetFiles();
			if( files.Count > 0 ) {
				if( _headerTemplate != null ) {
					Control headerTemplateContainer = new IVFileTemplateContainer(null);
					this._headerTemplate.InstantiateIn( headerTemplateContainer );
					this.Controls.Add( headerTemplateContainer );
				}
				int fileRowIndex = 0;
				for( int i = 0; i < files.Count; i++ ) {
					Control containerControl = new IVFileTemplateContainer(files[i]);
					// i > 0 keeps a row break from coming before the first file. fileRowIndex
					// resets at each album break, so with Columns = 3 rows break after the 3rd,
					// 6th and later files within each album.
					if( _newRowTemplate != null && i > 0 && Columns > 0 && fileRowIndex % Columns == 0 ) {
						Control rowControl = new IVFileTemplateContainer(null);
						this._newRowTemplate.InstantiateIn( rowControl );
						this.Controls.Add( rowControl );
					}
					// The _newAlbumTemplate will only be rendered when the SortBy is <see cref="IVFileSortBy.AlbumName"/>
					if( _newAlbumTemplate != null && SortBy == IVFileSortBy.AlbumName ) {
						// Album headers depend on files with the same album being next to each
						// other, which album-name sorting provides.
						if( i == 0 || files[i].AlbumId != files[i - 1].AlbumId ) {
							Control t = new IVAlbumTemplateContainer(files[i].Album);
							this._newAlbumTemplate.InstantiateIn( t );
							this.Controls.Add( t );
							fileRowIndex = 0;
						}
					}
					// Both templates can still be null if only one of them was given, so a file of
					// that kind renders an empty container.
					if( files[i].IsImage ) {
						if( _imageTemplate != null ) {
							_imageTemplate.InstantiateIn( containerControl );
						}
					} else if( _documentTemplate != null ) {
						_documentTemplate.InstantiateIn( containerControl );
					}
					this.Controls.Add( containerControl );
					fileRowIndex++;
				}
				if( _footerTemplate != null ) {
					Control footerTemplateContainer = new IVFileTemplateContainer(null);
					this._footerTemplate.InstantiateIn( footerTemplateContainer );
					this.Controls.Add( footerTemplateContainer );
				}
			} else if( _noFilesTemplate != null ) {
				Control noFilesContainer = new IVFileTemplateContainer(null);
				this._noFilesTemplate.InstantiateIn( noFilesContainer );
				this.Controls.Add( noFilesContainer );
			}
		}

		/// <summary>
		/// Returns true if the templates are valid for rendering
		/// </summary>
		/// <remarks>
		/// If document and image templates are not set the item template will be used,
		/// if item, document and image templates are all null,
		/// then false will be returned...
		/// </remarks>
		/// <returns></returns>
		protected internal bool SetDefaultTemplates() {
			if( _itemTemplate == null && _imageTemplate == null && _documentTemplate == null ) {
				return false;
			}
			if( _documentTemplate == null ) {
				_documentTemplate = _itemTemplate;
			}
			if( _imageTemplate == null ) {
				_imageTemplate = _itemTemplate;
			}
			return true;
		}





	}
	
}
