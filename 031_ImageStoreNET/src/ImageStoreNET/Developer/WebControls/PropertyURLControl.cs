/*
 * Edit-mode and view-mode control for a PropertyQuasaRoURL. In Edit mode, CreateChildControls
 * builds a text box, a ParseValidator, a button, and a script that opens the link editor dialog
 * and writes the returned URL back into the box. ApplyEditChanges then copies the box's text into
 * the property. Any other render type only outputs a link when the value is not blank.
 * InitializeData has to run before CreateChildControls for its PageFolderID to reach the dialog
 * URL.
 */
using System;
using System.Web;
using EPiServer.Web.PropertyControls;
using System.Web.UI.WebControls;
using EPiServer.Web.WebControls;
using ImageStoreNET.Classes.Login;
using System.Web.UI;
using EPiServer.Core;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.WebControls {
	/// <summary>
	/// Edit-mode control for an QuasaRo URL property: a text box plus a button that opens the
	/// link editor dialog and writes the chosen URL back.
	/// </summary>
	class PropertyURLControl : PropertyStringControl {
		/// <summary>
		/// Stays 0 unless InitializeData finds and parses a PageFolderID property.
		/// </summary>
		private int pageFolderID = 0;

		/// <summary>
		/// Looked up from ISecurity on first read and cached; an empty or null result is looked up
		/// again on the next read.
		/// </summary>
		virtual public string CurrentUICultureName {
			get {
				if( string.IsNullOrEmpty( _currentUICultureName ) ){
					_currentUICultureName = DataFactory.Instance.ISecurity.GetCurrentUserLanguage();
				}
				return _currentUICultureName;
			}
		}

		private string _currentUICultureName = null;

		public void InitializeData( PropertyDataCollection properties ) {
			if( properties != null ){
				try {
					if( properties["PageFolderID"] != null ){
						// A value that does not parse throws, and the empty catch swallows it,
						// leaving pageFolderID unchanged.
						pageFolderID = int.Parse( properties["PageFolderID"].ToString() );
					}
				} catch { }
			}
		}

		TextBox inp;
		/// <summary>
		/// Relies on inp, which is only assigned in the Edit branch of CreateChildControls.
		/// </summary>
		public override void ApplyEditChanges(){
			this.SetValue( inp.Text );
		}

		protected override void CreateChildControls() {
			switch( RenderType ){
				case RenderType.Edit:

					inp = new TextBox();
					// The cast assumes the property is a PropertyQuasaRoURL; any other property
					// type gives null and a NullReferenceException here.
					inp.Text = ( PropertyData as PropertyQuasaRoURL ).ValueString;
					inp.ID = PropertyData.Name;
					inp.MaxLength = 255;
					inp.Columns = 50;
					inp.CssClass = "EPEdit-inputString";
					CopyWebAttributes( inp );

					Controls.Add( inp );

					ParseValidator pv = new ParseValidator();
					pv.ControlToValidate = inp.ID;

					Controls.Add( pv );

					// The script function name is prefixed with this control's ClientID, so
					// several of these controls on one page each call their own function.
					Controls.Add( new LiteralControl( "<input type=\"button\" value=\"...\" onclick=\"" + ClientID + "SelectPropertyQuasaRoURLTarget('" + inp.ClientID + "')\" />" ) );

					// The dialog URL carries the page folder id, the UI language and the current
					// tick count, so each render produces a different URL. URLCallBack clears the
					// box when the dialog reports clearSelection and otherwise puts ret.url into
					// it.
					Controls.Add( new LiteralControl( @"

			<script src='" + DataFactory.Instance.IConfig.RootDir() + @"ImageStoreNet/Scripts/DialogManager.js' type='text/javascript'></script>

			<script language='JavaScript'>

			function " + ClientID + @"SelectPropertyQuasaRoURLTarget( inpID ){
				var inp = document.getElementById( inpID );
				if( inp ){
					var args = new Object();
					args.anchors = false;
					if( window.editorList ){
						args.anchors = new Array();
						for( var i = 0; i < window.editorList.length; i++ ){
							var editorAnchors = window.editorList[i].editor.document.anchors;
							if( editorAnchors ){
								for( var a = 0; a < editorAnchors.length; a++ ){
									args.anchors[ args.anchors.length ] = editorAnchors[ a ].name;
								}
							}
						}
					}
					args.hideInformation = true;
					var url = escape( inp.value );
					var linkEditorURL = '" + DataFactory.Instance.ApplicationBasePath + "imagestorenet/QuasaRoLinkEditor/MeridiumEPiServerLinkEditor.aspx?pageFolderID=" + pageFolderID + "&lang=" + CurrentUICultureName + "&timestamp=" + DateTime.Now.Ticks + @"&url=' + url;
					//alert( linkEditorURL );
					//var ret = window.showModalDialog( linkEditorURL, args, 'dialogWidth:600px;dialogHeight:320px;edge:raised;resizable:yes;scroll:no;status:no;help:no' );
					IV.OpenDialog(linkEditorURL, URLCallBack, args, 'width=600, height=320, resizable=yes, scroll=no, status=no, help=no', '" + CurrentUICultureName + @"' );
				}

				function URLCallBack( ret ){

					if( ret ){
						if( ret.clearSelection ){
							inp.value = '';
						}else{
							inp.value = ret.url;
						}
					}
				}
			}
			
			</script>
			" ) );
					break;
				default:
					// A null or whitespace-only value renders nothing. Otherwise the value is
					// attribute-encoded into href and the link text is the encoded property name.
					if( ( PropertyData as PropertyQuasaRoURL ).ValueString != null && ( PropertyData as PropertyQuasaRoURL ).ValueString.Trim().Length > 0 ){
						Controls.Add( new LiteralControl( "<a href=\"" + HttpUtility.HtmlAttributeEncode( ( PropertyData as PropertyQuasaRoURL ).ValueString ) + "\">" + HttpUtility.HtmlEncode( PropertyData.Name ) + "</a>" ) );
					}
					break;
			}

		}
	}
}
