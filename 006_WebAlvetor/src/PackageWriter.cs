/*
 * Builds one XML part inside a package and records fonts in it. The constructor creates the part,
 * links it from the main part with a fresh relation id, and starts a document with a root element.
 * RegisterImage loads a FontDescriptor, keys it by native handle and adds an element under the
 * root named by GetUniqueName. For italic fonts without widths, it also writes the font data to a
 * separate part. Dispose saves the XML and disposes the registered fonts, so it must run after all
 * registrations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml;

using WebAlvetor.ImageGlue.Internal;


internal sealed class PackageWriter<To,Eo> : IDisposable where To : PdfImageSupport.ICodec<To,Eo> , new() {
	private PackageExporter<To,Eo> _exporter;
	/// <summary>
	/// Registered fonts keyed by native handle; a later registration with the same handle gets the
	/// first descriptor back.
	/// </summary>
	private SortedDictionary<System.IntPtr,FontDescriptor> _fonts;
	/// <summary>
	/// Name usage: a family name maps to the next suffix number to try, and a generated suffixed
	/// name maps to 1.
	/// </summary>
	private Dictionary<string,int> _nameCounts;
	private XmlDocument _document;
	private System.IO.Packaging.PackagePart _part;
	private XmlElement _root;
	public PackageWriter(PackageExporter<To,Eo> in_Parent) {
		this._exporter=in_Parent;
		this._fonts=new SortedDictionary<System.IntPtr,FontDescriptor>(new NativeIntComparer());
		this._nameCounts=new Dictionary<string,int>();
		// The part exists from construction on, and _part stays non-null until Dispose saves it.
		this._part=this._exporter.GetPackage().CreatePart(new System.Uri(ManifestStrings.ResolveString(-42244191),UriKind.Relative),ManifestStrings.ResolveString(-42244209),this._exporter.GetCompressionOption());
		var relationshipId = ManifestStrings.ResolveString(-42244142)+this._exporter.NextRelationId().ToString();
		this._exporter.GetMainPart().CreateRelationship(new System.Uri(ManifestStrings.ResolveString(-42245080),UriKind.Relative),TargetMode.Internal,ManifestStrings.ResolveString(-42245060),relationshipId);
		this._document=new XmlDocument(in_Parent.GetNamespaces().NameTable);
		this._root=this._document.CreateElement(ManifestStrings.ResolveString(-42245056),ManifestStrings.ResolveString(-42242814));
		this._root.SetAttribute(ManifestStrings.ResolveString(-42245038),ManifestStrings.ResolveString(-42245574));
		this._document.AppendChild(this._root);
		}
	public void Dispose() {
		// The save is guarded by _part, so a second Dispose does not save again; the font
		// dictionary is already empty by then.
		if(this._part!=null) {
			this._exporter.SaveXml(this._document,this._part);
			this._part=null;
			}
		foreach(var font in this._fonts.Values) {if(font != null) font.Dispose();}
		this._fonts.Clear();
		this._nameCounts.Clear();
		}
	/// <summary>
	/// Returns null if the font has no PostScript name, is Type3 or fails to load. Otherwise it
	/// returns the stored descriptor, which may be an earlier instance with the same handle.
	/// </summary>
	public FontDescriptor RegisterImage(XmlBuilder in_Factory , FontDescriptor in_PDFFontContainer ) {
		if(in_PDFFontContainer.GetPostScriptName() == null)return null;
		FontDescriptor existing;
		// A cache hit returns before the Type3 and load checks run.
		if(this._fonts.TryGetValue(in_PDFFontContainer.GetHandle() , out existing)) return existing;
		if(in_PDFFontContainer.GetFontType() == FontDescriptor.FontFileType.Type3 )return null;
		// OpenXps output requires the descriptor. Other formats try the embedded file first and
		// use the descriptor only as a fallback.
		if(this._exporter.GetOutputFormat() == ExportSettings3.OutputFormatKind.OpenXps){
			if(!in_PDFFontContainer.TryLoadDescriptor()) return null;
			}
		else {
			if(!in_PDFFontContainer.TryLoadEmbeddedFile() && !in_PDFFontContainer.TryLoadDescriptor()) return null;
			}
		if(!in_PDFFontContainer.TryLoadMetrics()) return null;
		string iss = null;
		string isr =null;
		// The font part is written only for italic fonts without widths; otherwise iss stays null
		// and no child element is added.
		if(in_PDFFontContainer.IsItalic() && !in_PDFFontContainer.HasWidths()){
			isr = WriteFontPart(in_PDFFontContainer , out iss);
			}
		// Added before GetUniqueName, which indexes _fonts by handle and would throw
		// KeyNotFoundException for an unregistered font.
		this._fonts.Add(in_PDFFontContainer.GetHandle() , in_PDFFontContainer);
		var fontElement = in_Factory.CreateElementWithAttributes(this._document,this._root,in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244948)) , new XmlBuilder.XmlNodeSpec[]{in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244935) , this.GetUniqueName(in_PDFFontContainer))});
		if(iss!=null) {
			// The four branches differ only in the child element's name, chosen by the embedded
			// and fixed-pitch flags. Each carries the same relationship id and formatted GUID.
			if(in_PDFFontContainer.IsEmbedded() && in_PDFFontContainer.IsFixedPitch())
				in_Factory.CreateElementWithAttributes(this._document , fontElement ,
					in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244982))  , new XmlBuilder.XmlNodeSpec[]{in_Factory.CreateSpec(ManifestStrings.ResolveString(-42245375) , isr.ToString() , ManifestStrings.ResolveString(-42245574)) , in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244974) , String.Format(ManifestStrings.ResolveString(-42244894) , iss))}
					);
			else if(in_PDFFontContainer.IsEmbedded())
				in_Factory.CreateElementWithAttributes(this._document , fontElement ,
					in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244868))  , new XmlBuilder.XmlNodeSpec[]{in_Factory.CreateSpec(ManifestStrings.ResolveString(-42245375) , isr.ToString() , ManifestStrings.ResolveString(-42245574)) , in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244974) , String.Format(ManifestStrings.ResolveString(-42244894) , iss))}
					);
			else if(in_PDFFontContainer.IsFixedPitch())
				in_Factory.CreateElementWithAttributes(this._document , fontElement ,
					in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244926))  , new XmlBuilder.XmlNodeSpec[]{in_Factory.CreateSpec(ManifestStrings.ResolveString(-42245375) , isr.ToString() , ManifestStrings.ResolveString(-42245574)) , in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244974) , String.Format(ManifestStrings.ResolveString(-42244894) , iss))}
					);
			else
				in_Factory.CreateElementWithAttributes(this._document , fontElement ,
					in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244906))  , new XmlBuilder.XmlNodeSpec[]{in_Factory.CreateSpec(ManifestStrings.ResolveString(-42245375) , isr.ToString() , ManifestStrings.ResolveString(-42245574)) , in_Factory.CreateSpec(ManifestStrings.ResolveString(-42244974) , String.Format(ManifestStrings.ResolveString(-42244894) , iss))}
					);
			}
		return in_PDFFontContainer;
		}
	/// <summary>
	/// A name is assigned once per handle and stored on the registered descriptor; another
	/// descriptor with the same handle copies it.
	/// </summary>
	internal string GetUniqueName(FontDescriptor in_PDFFontContainer) {
		if(in_PDFFontContainer.GetFileName() == null) {
			var registered = this._fonts[in_PDFFontContainer.GetHandle()];
			if(registered.GetFileName() == null) {
				// Fonts with widths take their display name directly and are not counted.
				if(registered.HasWidths()) registered.SetFileName(registered.GetDisplayName());
				else {
					int count;
					this._nameCounts.TryGetValue(registered.GetFamilyName() , out count);
					// Worked example for family F: the first font gets F and the count becomes 1.
					// The second tries F plus separator plus 1, marks that name used and sets the
					// count to 2. If a generated name is already taken, the count rises until a
					// free one is found.
					if(count <= 0) registered.SetFileName(registered.GetFamilyName());
					else {
						while(true) {
							registered.SetFileName(registered.GetFamilyName() + ManifestStrings.ResolveString(-42244805) + count.ToString());
							int used;
							this._nameCounts.TryGetValue(registered.GetFileName() , out used);
							if(used <= 0)break;
							count++;
							}
						this._nameCounts[registered.GetFileName()] = 1;
						}
					this._nameCounts[registered.GetFamilyName()] = count + 1;
					}
				}
			// A caller's descriptor other than the registered one receives the same file name.
			if(in_PDFFontContainer != registered) in_PDFFontContainer.SetFileName(registered.GetFileName());
			}
		return in_PDFFontContainer.GetFileName();
		}
	private string WriteFontPart(FontDescriptor in_PDFFontContainer , out string out_Id) {
		// Each font part takes a fresh relation id, used both in the part URI and in the
		// relationship id.
		var relationNumber = this._exporter.NextRelationId();
		var relationshipId = ManifestStrings.ResolveString(-42244142)+relationNumber.ToString();
		// The extension and content type depend only on whether the font is TrueType.
		var partUri =new System.Uri(string.Format(ManifestStrings.ResolveString(-42244810), relationNumber , (in_PDFFontContainer.GetFontType()==FontDescriptor.FontFileType.TrueType?ManifestStrings.ResolveString(-42292049):ManifestStrings.ResolveString(-42244845))) , UriKind.Relative);
		var contentType = in_PDFFontContainer.GetFontType()==FontDescriptor.FontFileType.TrueType?ManifestStrings.ResolveString(-42244701):ManifestStrings.ResolveString(-42244756);
		var fontPart =  this._exporter.GetPackage().CreatePart(partUri,contentType,this._exporter.GetCompressionOption());
		// The relationship starts from this writer's part, so this must run before Dispose sets
		// _part to null.
		this._part.CreateRelationship(partUri, TargetMode.Internal , ManifestStrings.ResolveString(-42244724) ,relationshipId );
		// Returns the relationship id and hands back, through out_Id, the upper-case GUID whose
		// hex form keyed the header transform.
		out_Id = WriteObfuscatedFont(in_PDFFontContainer.GetStream() , fontPart.GetStream(FileMode.Create , FileAccess.Write));
		return relationshipId;
		}
	private string WriteObfuscatedFont(Stream in_Input , Stream in_Output) {
		// A new GUID per font supplies the 16-byte key.
		var guid = Guid.NewGuid();
		var hex = guid.ToString(ManifestStrings.ResolveString(-42059125)).ToUpperInvariant();
		var key = new byte[16];
		for(var i = 0;i < key.Length;i++){
			// key[i] is parsed from the i-th pair of hex characters counted from the end: key[0]
			// from the last two, key[1] from the two before them. The hex string must be at least
			// 32 characters long.
			key[i]=System.Convert.ToByte(hex.Substring(hex.Length - (i+1) *2,2),16);
			}
		var header = new byte[32];
		var read = in_Input.Read(header , 0,32);
		// Reads repeat until 32 bytes arrive or a read returns 0. A shorter stream leaves the
		// remaining header bytes zero, and all 32 are still written.
		for(var offset=read;offset < 32 && read > 0;offset+= read){
			read=in_Input.Read(header , offset, 32 - offset);
			}
		// Each of the 32 header bytes is XORed with key[i % 16], so every key byte is used twice;
		// XOR with the same key restores them.
		for(var i=0;i<32;i++){
			var keyIndex= i % key.Length;
			header[i]=(byte)(header[i] ^ key[keyIndex]);
			}
		in_Output.Write(header , 0 , 32);
		// The rest of the input follows the 32-byte header unchanged.
		FileIO.CopyStream(in_Input , in_Output);
		// The default GUID format here differs from the format used to build the key.
		return guid.ToString().ToUpperInvariant();
		}
	}
