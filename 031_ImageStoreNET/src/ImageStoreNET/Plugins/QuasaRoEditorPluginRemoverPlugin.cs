using EPiServer.PlugIn;
using EPiServer.Editor;
using EPiServer.Editor.Tools;
using EPiServer.Security;
namespace ImageStoreNET.Plugins {
	// Removes the QuasaRo editor plugin tool if the current page has a property named
	// after the editor followed by "HideQuasaRo"
    [EditorPlugIn( ServerOnly = true )]
    public class QuasaRoEditorPluginRemoverPlugin : ToolBase, IToolValidator {

		private EPiServer.Core.PageData _currentPage;
		/// <summary>
		/// Set from the first editor passed to ShouldQuasaRoHide and never reset afterwards.
		/// </summary>
		private EPiServer.Core.PageData CurrentPage {
			get {
				return _currentPage;
			}
		}

		private string EditorID;

		private object _hider;
		bool hiderChecked;
		private object Hider {
			get {
				// hiderChecked is never set, so the property lookup runs on every read while a
				// page is known.
				if( !hiderChecked && CurrentPage != null ){
					_hider = CurrentPage.Property[ EditorID + "HideQuasaRo" ];
				}
				return _hider;
			}
		}

		bool ivShouldHide;

		/// <summary>
		/// The hide decision comes from the first editor seen, but the full-access check runs on
		/// every call and can only turn hiding off.
		/// </summary>
		private bool ShouldQuasaRoHide( HtmlEditor editor ){
            if( _currentPage == null ){
				_currentPage = editor.CurrentPage;
                EditorID = editor.ID;

				// Only the presence of the property counts; its value is not looked at.
				ivShouldHide = ( Hider != null );
			}
			if( PrincipalInfo.Current.IsPermitted( EPiServer.Security.Permission.FullAccess ) ){
				ivShouldHide = false;
			}
			return ivShouldHide;
		}

		bool IToolValidator.ValidateToolCreation( HtmlEditor editor, ToolBase tool ){
			// Only QuasaRo editor tools are suppressed; every other tool is always allowed.
			if( ShouldQuasaRoHide( editor ) && tool is QuasaRoEditorPlugin ){
				return false;
			}
			return true;
		}
	}
}
