/*
 * Edits and renders a page property that stores a media file reference with its width, height and
 * loop settings as one comma-separated string in the order id,width,height,loop. In edit mode
 * CreateChildControls builds a table of inputs and emits client script that keeps a hidden input
 * in step with them, and ApplyEditChanges then saves that hidden input's value. In view mode the
 * referenced file is fetched, a media definition is looked up by its file extension, and the
 * definition's $URL$, $WIDTH$, $HEIGHT$ and $LOOP$ placeholders are filled in and written out.
 * Values parses the stored string once, and the ID, Width, Height and Loop properties read and
 * cache slots 0 to 3 of it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Resources;
using System.Web.UI.HtmlControls;
using ImageStoreNET.Classes;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;
using Meridium;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.Web.PropertyControls;

namespace ImageStoreNET.Developer.WebControls
{
    public class  PropertyComplexMediaControl: PropertyStringControl
	{
		/// <summary>
		/// Parsed parts of the stored value, built on first read of Values and reused afterwards.
		/// </summary>
		private StringList _values = null;        
		/// <summary>
		/// int.MinValue marks the ID as not yet read, so slot 0 is parsed only once; 0 stands for
		/// no file.
		/// </summary>
		private int _dataObjectID = int.MinValue;
        private DataObject _dataObject;
        private string _width = null;        
        private string _height = null;
        private string _currentUICultureName = null;
		private string _loop = null;

		#region Implementation

		/// <summary>
		/// Returns four entries when the property has no value or its value has at most four parts,
		/// so the slot 1 to 3 lookups stay in range; for example "12,320" becomes
		/// ["12","320","",""], and a null value becomes four empty strings.
		/// </summary>
		private StringList Values{
			get{
				if( _values == null ){
					if( base.PropertyData.Value != null ){
						_values = new StringList();
						// A stored value with fewer than three commas gives fewer than four
						// entries, so empty entries are added until indexes 0 to 3 exist for the
						// Width, Height and Loop getters.
						string[] val = base.PropertyData.Value.ToString().Split(',');
						if(val != null){
							foreach(string sval in val){
								_values.Add(sval);
							}
						}
						while (_values.Count < 4)
							_values.Add("");
					}
                    // Reached only when the property value is null, since the branch above always
                    // creates the list otherwise.
                    if (_values == null)
                    {
                        _values = new StringList();
                        for (int i = 0; i < 4; i++)
                            _values.Add("");
                    }
				}
				return _values;
			}
		}

        private DataObject DataObject
        {
            get
            {
                // A lookup is made only for a positive ID; if the out value comes back null, the
                // next read looks it up again.
                if( _dataObject == null && this.DataObjectID > 0 ){
                    DataFactory.Instance.GetDataObject(this.DataObjectID, out _dataObject);
                }
                return _dataObject;
            }
        }
		#endregion

		#region Properties
		public int DataObjectID{
			get{
				if( _dataObjectID == int.MinValue ){
					if( this.Values != null && this.Values.Count > 0 ) {
						// Slot 0 of the stored string holds the file ID.
						_dataObjectID = Meridium.StringUtil.ToInt(this.Values[ 0 ]);
					} else {
                        _dataObjectID = 0;
					}
				}
				return _dataObjectID;
			}
			// Clearing the cached object makes the next DataObject read fetch the object for the
			// new ID.
			set{
				_dataObjectID = value;
                _dataObject = null;		
			}
        }

        /// <summary>
        /// Reads slot 1 on first access; a value set here replaces the stored one for rendering,
        /// and setting null makes the next read fall back to slot 1.
        /// </summary>
        public string Width
        {
            get
            {
                if (_width == null)
                {
                    _width = this.Values[1];
                }
                return _width;
            }
            set
            {
                _width = value;
            }   
        }

        /// <summary>
        /// Same caching rule as Width, using slot 2.
        /// </summary>
        public string Height
        {
            get
            {
                if (_height == null)
                {
                    _height = this.Values[2];
                }
                return _height;
            }            
            set { _height = value; }
        }

        /// <summary>
        /// Re-fetched on every read while empty; the result is passed to the file dialog as the
        /// language to show it in.
        /// </summary>
        public virtual string CurrentUICultureName
        {
            get
            {
                if (string.IsNullOrEmpty(_currentUICultureName))
                    _currentUICultureName = DataFactory.Instance.ISecurity.GetCurrentUserLanguage();
                return _currentUICultureName;
            }
        }

		/// <summary>
		/// Same caching rule as Width, using slot 3.
		/// </summary>
		public string Loop
		{
			get {
				if (_loop == null)
				{
					_loop = this.Values[3];
				}
				return _loop;
			}
			set { _loop = value; }
		}

		#endregion
		#region Methods

		/// <summary>
		/// Builds a key under this control's translation path, e.g. "FileCaption" looks up the path
		/// ending in "/FileCaption" and falls back to "File".
		/// </summary>
		private static string EPiTranslate(string that, string fallback){
			return TranslateClass.Translate ("/ImageStoreEPi/Edit/PropertyQuasaRoComplexMedia/" + that, fallback);
		}


		/// <summary>
		/// The hidden field exists only after an edit-mode CreateChildControls, and holds whatever
		/// the client script last wrote, in id,width,height,loop order.
		/// </summary>
		public override void ApplyEditChanges()
		{
            SetValue(hi_data.Value);
		}

        /// <summary>
        /// Carries the combined value between the client script and ApplyEditChanges.
        /// </summary>
        private HtmlInputText hi_data;

        protected override void CreateChildControls()
		{                    
			if( base.RenderType == RenderType.Edit ){
                hi_data = new HtmlInputText("hidden");
                if( base.PropertyData.Value != null ){
                    // Rejoins the padded list, so a stored "12" is posted back as "12,,," unless
                    // the script rewrites it.
                    hi_data.Value = this.Values.ToString( "," );
                }else{
                    hi_data.Value = "";
                }
                hi_data.ID = base.PropertyData.Name;
                Controls.Add(hi_data);

                // Input fields
                Controls.Add( new LiteralControl("<table>") );

				TextBox inpDisplayValue = new TextBox();
				// The box only shows the file; the ID itself travels in its fileID attribute,
				// which the script reads and replaces.
				inpDisplayValue.Attributes.Add("disabled","true");
                inpDisplayValue.Style.Add( "width", "200px" );
                inpDisplayValue.ID = "inpDisplayValue";
                inpDisplayValue.Attributes.Add("fileID", this.DataObjectID.ToString());

                Controls.Add( new LiteralControl( "<tr><td>"+EPiTranslate( "FileCaption","File" ) + "</td><td>" ) );
                if( this.DataObject != null ) {
                    inpDisplayValue.Text = DataObject.MetaDataDefaultValue + " (" + DataObject.Id +")(" + DataObject.OriginalFileExtension + ")";
                }

                Controls.Add(inpDisplayValue);

                HtmlInputButton btn_addFile = new HtmlInputButton("button");
                btn_addFile.Value = "...";
                // Prefixing script function names with ClientID keeps them distinct when several
                // of these controls share one page.
                btn_addFile.Attributes.Add("onclick",this.ClientID+"selectComplexMediaFile();");
                Controls.Add(btn_addFile);
                Controls.Add(new LiteralControl("&nbsp;"));				

				HtmlInputButton inp_clear = new HtmlInputButton();
                inp_clear.Value = TranslateClass.Translate("/ImageStoreEPi/Edit/Clear", "Clear");				
				inp_clear.Attributes.Add("class", "EPEdit-smallButton");
                inp_clear.Attributes.Add("OnClick", this.ClientID + "Clear( );");

                Controls.Add(inp_clear);
                Controls.Add( new LiteralControl("</td></tr>") );

                TextBox widthInput = new TextBox();
                widthInput.Style.Add("width", "200px");
                widthInput.ID = "widthInput";
                // Leaving any settings box rebuilds the hidden value from all four fields, so
                // typed edits are captured.
                widthInput.Attributes.Add("onblur", this.ClientID + "complexMediaSetValues();");
                Controls.Add( new LiteralControl( "<tr><td>" + EPiTranslate( "WidthCaption","Width" ) +"</td><td>" ) );                
                widthInput.Text = this.Width;
                Controls.Add(widthInput);
                Controls.Add( new LiteralControl( "</td></tr>" ) );

                TextBox heightInput = new TextBox();
                heightInput.Style.Add( "width", "200px" );
                heightInput.ID = "heightInput";
                heightInput.Text = this.Height;
                heightInput.Attributes.Add("onblur", this.ClientID + "complexMediaSetValues();");
                Controls.Add( new LiteralControl( "<tr><td>" + EPiTranslate( "HeightCaption","Height" ) + "</td><td>" ) );                
                Controls.Add(heightInput);
                Controls.Add( new LiteralControl( "</td></tr>" ) );

				TextBox loopInput = new TextBox();
				loopInput.Style.Add( "width", "200px" );
				loopInput.ID = "loopInput";
				loopInput.Text = this.Loop;
				loopInput.Attributes.Add("onblur", this.ClientID + "complexMediaSetValues();");
				Controls.Add( new LiteralControl( "<tr><td>" + EPiTranslate( "LoopCaption","Loop" ) + "</td><td>" ) );                
				Controls.Add(loopInput);
				Controls.Add( new LiteralControl( "</td></tr>" ) );

                Controls.Add( new LiteralControl("</table>") );


                // Sent to the dialog page as its applicationMode2 query value.
                int appMode = 158;


                // The select function opens the dialog, adding imageId only for a positive current
                // ID; the callback writes the first chosen item's title, ID and extension into the
                // display box, or blanks them when nothing comes back, and then resyncs the hidden
                // field. Clear empties every field and the hidden value, so an empty string is
                // saved.
                Controls.Add( new LiteralControl(@"


<script src='" + DataFactory.Instance.IConfig.RootDir() + @"ImageStoreNet/Scripts/DialogManager.js' type='text/javascript'></script>

<script type=""text/javascript"">
	function " + this.ClientID + @"selectComplexMediaFile(){
		//var hiddenInput = document.getElementById( '" + hi_data.ClientID + @"' );
		var displayInput = document.getElementById( '" + inpDisplayValue.ClientID + @"' );
		var fileID = displayInput.getAttribute( 'fileID' );
		if( fileID && parseInt( fileID ) > 0 ){
			fileID = '&imageId=' + fileID;
		}else{
			fileID = '';
		}
		var url = '" + DataFactory.Instance.IConfig.RootDir() + @"ImageStoreNET/Edit/Default2.aspx?applicationMode2=" + appMode + @"&timestamp='+(new Date()).getTime() + fileID;
		IV.OpenDialog( url, " + this.ClientID + @"ComplexMediaCallback, null, 'width=830,height=710,resizable=yes,scrollbars=no','" + this.CurrentUICultureName + @"');	
	}
	function " + this.ClientID + @"ComplexMediaCallback( ret ){
		var displayInput = document.getElementById( '" + inpDisplayValue.ClientID + @"' );
		if( ret && ret.length > 0 ){
			displayInput.value = ret[ 0 ].Title + ' (' + ret[ 0 ].ID + ')(' + ret[ 0 ].OriginalFileExtension + ')';
			displayInput.setAttribute('fileID',ret[ 0 ].ID);
			" + this.ClientID + @"complexMediaSetValues();
		} else {

			// IV-1269 
			displayInput.value = '';
			displayInput.setAttribute('fileID', '');
			" + this.ClientID + @"complexMediaSetValues();
		}
	}
	function " + this.ClientID + @"complexMediaSetValues(){
		var hiddenInput = document.getElementById( '" + hi_data.ClientID +@"' );
		var displayInput = document.getElementById( '" + inpDisplayValue.ClientID +@"' );
		var widthInput = document.getElementById( '" + widthInput.ClientID +@"' );
		var heightInput = document.getElementById( '" + heightInput.ClientID +@"' );
		var loopInput = document.getElementById( '" + loopInput.ClientID +@"' );
		hiddenInput.value = displayInput.getAttribute( 'fileID' ) + ',' + widthInput.value + ',' + heightInput.value + ',' + loopInput.value;
	}

	function " + this.ClientID + @"Clear( ){
		var displayInput = document.getElementById( '" + inpDisplayValue.ClientID +@"' );
		var hiddenInput = document.getElementById( '" + hi_data.ClientID +@"' );
		var widthInput = document.getElementById( '" + widthInput.ClientID +@"' );
		var heightInput = document.getElementById( '" + heightInput.ClientID +@"' );
		var loopInput = document.getElementById( '" + loopInput.ClientID +@"' );
	
		displayInput.value = '';
		displayInput.setAttribute('fileID','');
		hiddenInput.value = '';
		widthInput.value = '';
		heightInput.value = '';
		loopInput.value = '';
	}

</script>"));

                
            } else {

                // View mode renders nothing when no file is referenced or the lookup found none.
                if( this.DataObject != null ){
                    // The definition is chosen by the file's original extension, ignoring case.
                    ComplexMediaDefinition o = DataFactory.Instance.ComplexMediaDefinitions.GetByNameIgnoreCase( DataObject.OriginalFileExtension );
                    if( o != null ){
                        string mediaDef = o.MediaDefinition;
                        if( mediaDef != null )
                        {
                            // The $URL$ placeholder gets a URL built from the object's ID.
                            UrlBuilder url = UrlBuilder.Create();
                            url.Id = DataObject.Id;
                            string urlString = url.ToString();
                            mediaDef = mediaDef.Replace("$URL$", urlString);
                            // Width, height and loop are HTML-encoded before they go into the
                            // markup.
                            mediaDef = mediaDef.Replace("$WIDTH$", HttpUtility.HtmlEncode(this.Width));
                            mediaDef = mediaDef.Replace("$HEIGHT$", HttpUtility.HtmlEncode(this.Height));
							mediaDef = mediaDef.Replace("$LOOP$", HttpUtility.HtmlEncode(this.Loop));
                            Controls.Add(new LiteralControl(mediaDef));
                        }
                    } else if( this.PropertyData != null){
                        string displayMissingDefinition = this.Attributes[ "DisplayMissingDefinitionMessage" ];
                        // The missing-definition message appears only when this attribute is
                        // "true", ignoring case.
                        if ( displayMissingDefinition != null && displayMissingDefinition.ToLower().Equals( "true" ) ){
                            Controls.Add( new LiteralControl( "Missing definition for files of type \"" + DataObject.OriginalFileExtension + "\"" ) );
                        }
                    }
                }
			}
		}
		
		#endregion
	}
}
