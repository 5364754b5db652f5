using System;
using System.IO;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class D3DStream : StreamObject, System.IEquatable<D3DStream> {
	internal D3DStream(NativeThingHandle Doc, ObjectCollection ParentDoc) : base(Doc, ParentDoc) { }

	/// <summary>
	/// D3DStream constructor.
	/// </summary>       
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public D3DStream(ObjectCollection d) : base(ManifestStrings.ResolveString(-42428563)) { if (d!=null) d.AddObject(this); }

	/// <summary>
	/// D3DStream constructor.
	/// </summary>       
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public D3DStream(ObjectCollection d, string ToLoad) : base(ManifestStrings.ResolveString(-42428563)) {this.LoadFile(ToLoad); if (d!=null) d.AddObject(this); }

	/// <summary>
	/// D3DStream constructor.
	/// </summary>       
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public D3DStream(ObjectCollection d, byte[] Buffer) : base(ManifestStrings.ResolveString(-42428563)) {this.SetData(Buffer); if (d!=null) d.AddObject(this); }

	/// <summary>
	/// Test whether the two D3DStream objects are the same.
	/// </summary>    
	[Category("Settings")]
	[Description("Test whether the two D3DStream objects are the same.")]
	public bool Equals(D3DStream other) {
		return base.Equals(other);
	}

	/// <summary>
	/// Sets the buffer to the bytes specified.   
	/// </summary>
	[Category("Settings")]
	internal void LoadFromBytes(byte[] Buffer) {
		// The buffer must start with a U3D or PRC signature; detection also records the matching
		// subtype before the data is stored.
		if (!DetectFormat(Buffer)) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42428556));
		Decode();
		SetData(Buffer);
	}

	/// <summary>
	/// Sets the buffer to the bytes of the file specified.
	/// </summary>
	/// <param name="Filename"> Filesystem file to read into bytes </param>   
	[Category("Settings")]
	public void ConvertFile(string Filename) {
		// The file is opened first so a missing or locked file throws a normal IO error before the
		// native load; the native loader reports failure through an error string.
		using (System.IO.Stream fs = System.IO.File.OpenRead(Filename)) {
			NativeHandle.SetPropString(LookupKeys3.LoadFileKey, 0, Filename);
		}
		string msg = NativeHandle.GetPropString(LookupKeys3.LoadErrorKey, 0);
		if (msg != null && msg.Length>0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(msg);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Discover whether the buffer is D3D (or PRC)
	/// </summary>  
	internal void ValidateHeader() {
		byte[] header = new byte[16];
		int read = Read(header, 0, header.Length);
		// Fewer than five bytes means the stream is too short to hold a signature.
		if (read<5) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42428587));
		if (!DetectFormat(header)) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42428556));
	}

	/// <summary>
	/// Only the first three bytes are compared, but five are required; a match sets the subtype
	/// entry as a side effect, while no match leaves the content unchanged.
	/// </summary>
	internal bool DetectFormat(byte[] header) {
		if (header.Length<5) return false;
		if (header[0]==85 && header[1]==51 && header[2]==68) { // "U3D"
			WebAlvetor.IG.Atoms.Atom.SetChild(Content, ManifestStrings.ResolveString(-42070989), new NameAtom(ManifestStrings.ResolveString(-42011889)));
			return true;
		}
		if (header[0]==80 && header[1]==82 && header[2]==67) { // "PRC"
			WebAlvetor.IG.Atoms.Atom.SetChild(Content, ManifestStrings.ResolveString(-42070989), new NameAtom(ManifestStrings.ResolveString(-42011899)));
			return true;
		}
		return false;
	}
}
