/*
 * Color-space node holding an array of named entries, a caption and an optional map of LookupEntry
 * values sorted by an ordinal comparer. The Create overloads wrap a new node in a
 * ColorSpaceWrapper with a style flag. Primary and Secondary are two such builders that differ
 * only in that flag. GetRawValue exposes the single key when the map holds exactly one entry.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;

using WebAlvetor.ImageGlue.Internal;


internal sealed partial class LookupTableNode:ColorSpaceBase2{
	public readonly NamedEntry[] Items;
	public readonly string Caption;
	public readonly SortedList<string,LookupEntry> Entries;
	public LookupTableNode(SpecVersion in_Table,PdfObjectKind in_Kind,string in_Name,NamedEntry[] in_ColorSpaces,string in_AlternateName,KeyValuePair<string, LookupEntry>[] in_Functions):base(in_Table,in_Kind,in_Name){
		this.Caption=in_AlternateName;
		this.Items=in_ColorSpaces;
		// Entries stays null when in_Functions is null or empty, so readers must check it, as
		// GetRawValue does.
		if(in_Functions != null && in_Functions.Length>0){
			this.Entries=new SortedList<string,LookupEntry>(in_Functions.Length,PdfLexerBase.GetOrdinalComparer());
			// SortedList.Add throws ArgumentException on a duplicate key, so the pairs must have
			// distinct keys under the ordinal comparer.
			for(var i=0;i<in_Functions.Length;i++)this.Entries.Add(in_Functions[i].Key,in_Functions[i].Value);
			}
		}
	/// <summary>
	/// This constructor leaves Items null.
	/// </summary>
	private LookupTableNode(SpecVersion in_Table,string in_Name,string in_AlternateName,KeyValuePair<string, LookupEntry>[] in_Functions):base(in_Table,in_Name){
		this.Caption=in_AlternateName;
		if(in_Functions != null && in_Functions.Length>0){
			this.Entries=new SortedList<string,LookupEntry>(in_Functions.Length,PdfLexerBase.GetOrdinalComparer());
			for(var i=0;i<in_Functions.Length;i++)this.Entries.Add(in_Functions[i].Key,in_Functions[i].Value);
			}
		}
	/// <summary>
	/// Items and Entries are assigned by reference, so this node and the source share the same
	/// array and the same SortedList.
	/// </summary>
	private LookupTableNode(LookupTableNode in_InternalColor,NumberedNode[] in_Streams):base(in_InternalColor,in_Streams){
		this.Items=in_InternalColor.Items;
		this.Caption=in_InternalColor.Caption;
		this.Entries=in_InternalColor.Entries;
		}
	public static readonly ExpressionBuilder3 Primary=Create(ColorSpaceBase2.CreateMinValue(),AtomFlag.None,null,null);
	public static readonly ExpressionBuilder3 Secondary=Create(ColorSpaceBase2.CreateMinValue(),AtomFlag.Secondary,null,null);
	
	public override AtomKind CreateWriter() {return AtomKind.Lookup;}
	public override string GetRawValue() {
		// Example: entries {"A"} give "A"; no entries, two entries or a null map all give null.
		if(this.Entries!=null && this.Entries.Count == 1) return this.Entries.Keys[0];
		return null;
		}
	public static ExpressionBuilder3 Create(SpecVersion in_Table,AtomFlag in_Style , string in_Name , KeyValuePair<string, LookupEntry>[] in_Functions) {
		// This overload uses a fixed node name and passes in_Name on as the caption.
		return new ColorSpaceBase2.ColorSpaceWrapper(new LookupTableNode(in_Table,ManifestStrings.ResolveString(-42055422),in_Name,in_Functions) , in_Style);
		}
	public static ExpressionBuilder3 Create(SpecVersion in_Table,string in_Name , AtomFlag in_Style , string in_AlternateName , KeyValuePair<string, LookupEntry>[] in_Functions) {
		return new ColorSpaceBase2.ColorSpaceWrapper(new LookupTableNode(in_Table,in_Name,in_AlternateName,in_Functions) , in_Style);
		}
	#region Implementation
	[StructLayout(LayoutKind.Auto)]
	internal struct LookupEntry{
		public readonly SpecVersion Owner;
		public readonly NumberedNode[] Body;
		public LookupEntry(SpecVersion in_Owner,NumberedNode[] in_Body) {
			this.Owner=in_Owner;
			this.Body=in_Body;
			}
		}
	#endregion
	}
