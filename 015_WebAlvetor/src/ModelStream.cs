/*
 * Content stream that registers with an AtomResolver2 when one is given, and is filled from a file
 * path or a byte array. Supported recognises data by a three-byte signature and records the format
 * name in the stream's properties. InternalInit and Resolve both reject data it refuses with an
 * IGException. Init records a source path in info after the file opens, then throws any error info
 * reports. Equality is delegated to the base stream.
 */
using System;
using System.IO;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;
[Category("Component")]
sealed class ModelStream : ContentStream, IEquatable<ModelStream> {
	internal ModelStream(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) {
	}
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public ModelStream(AtomResolver2 loader) : base(StringTable.Get(1990329923)) {
		// Registration with the resolver is skipped when none is given.
		if (loader is not null)
			loader.AddImage(this);
	}
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public ModelStream(AtomResolver2 import, string path) : base(StringTable.Get(1990329923)) {
		// Load runs before registration, so if it throws, the resolver never receives this stream.
		Load(path);
		if (import is not null)
			import.AddImage(this);
	}
	[Category("Settings")]
	[Description("D3DStream constructor.")]
	public ModelStream(AtomResolver2 import, byte[] initial) : base(StringTable.Get(1990329923)) {
		SetData(initial);
		if (import is not null)
			import.AddImage(this);
	}
	[Category("Settings")]
	[Description("Test whether the two D3DStream objects are the same.")]
	public bool Equals(ModelStream other) {
		return base.Equals(other);
	}
	[Category("Settings")]
	internal void InternalInit(byte[] initial) {
		// Data is checked before Clear, so unsupported bytes throw and leave the current content
		// in place.
		if (!Supported(initial)) throw IGException.Create(StringTable.Get(1990329946));
		Clear();
		SetData(initial);
	}
	[Category("Settings")]
	public void Init(string path) {
		// OpenRead throws if the file cannot be opened, before any path is recorded, and the
		// handle is closed right away.
		using (File.OpenRead(path)) {
			info.Set(InfoKey.SourcePath, 0, path);
		}
		string error = info.GetString(InfoKey.LastError, 0);
		if (error is not null && error.Length > 0)
			throw IGException.Create(error);
		GC.KeepAlive(this);
	}
	internal void Resolve() {
		byte[] header = new byte[16];
		// The 16-byte buffer always passes Supported's length check, so this read count is what
		// rejects input shorter than five bytes.
		if (RawRead(header, 0, header.Length) < 5) throw IGException.Create(StringTable.Get(1990329979));
		if (!Supported(header)) throw IGException.Create(StringTable.Get(1990329946));
	}
	internal bool Supported(byte[] bytes) {
		if (bytes.Length < 5) return false;
		// Only the first three bytes are compared, and a match also writes the format name into
		// _properties as a side effect.
		if (bytes[0] == 85 && bytes[1] == 51 && bytes[2] == 68) {
			Atom.SetEntry(_properties, StringTable.Get(1990499613), new NameAtom(StringTable.Get(1990484513)));
			return true;
		}
		if (bytes[0] == 80 && bytes[1] == 82 && bytes[2] == 67) {
			Atom.SetEntry(_properties, StringTable.Get(1990499613), new NameAtom(StringTable.Get(1990484523)));
			return true;
		}
		return false;
	}
}
