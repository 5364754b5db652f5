/*
 * Keeps a file reference as per-platform entries of one object dictionary. Each platform key holds
 * a string value, one sub-dictionary holds an embedded stream per platform, and another holds
 * arrays of name/stream pairs per platform. The defaultPlatform field chooses which key Url,
 * EmbeddedFile and EmbeddedFiles read and write. When it is the first platform in the list, writes
 * are mirrored to the second key, and reads fall back to the second key if the first is empty.
 * SyncPlatforms collapses all platform entries onto those first two keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

[Category("Component")]
internal sealed class FileSpecification : IndirectObject, IEquatable<FileSpecification>
{
	/// <summary>
	/// Starts as the first entry of the platforms list, the only value that triggers mirroring to
	/// and fallback from the second entry.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string defaultPlatform = ManifestStrings.ResolveString(-42021675);

	/// <summary>
	/// The five accepted platform keys; their order decides which value SyncPlatforms keeps.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<string> platforms = new List<string>(new[] { ManifestStrings.ResolveString(-42021675), ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42021598), ManifestStrings.ResolveString(-42021684), ManifestStrings.ResolveString(-42021576) });


	internal FileSpecification(NativeThingHandle handle, ObjectCollection objects)
		: base(handle, objects) { }
		
	internal FileSpecification(int id, ObjectCollection objects)
		: base(objects.GetRawObject(id), objects) { }

	[Category("Settings")]
	[Description("FileSpecification constructor.")]
	public FileSpecification(ObjectCollection objects) : base(ManifestStrings.ResolveString(-42374302))
	{
		if (objects != null)
			objects.AddObject(this);
	}

	[Category("Settings")]
	[Description("FileSpecification constructor.")]
	public FileSpecification(ObjectCollection objects, string path) : base(ManifestStrings.ResolveString(-42374302))
	{
		objects.AddObject(this);
		this.Url = UrlCodec.UrlEncode(System.IO.Path.GetFileName(path));
		this.EmbeddedFile = new EmbeddedFile(objects, path);
	}


	[Category("Settings")]
	[Description("Test whether the two FileSpecifications are the same.")]
	public bool Equals(FileSpecification other)
		=> base.Equals(other);

	[Category("Settings")]
	[Description("A description of the file for use in a user interface.")]
	public string Description
	{
		get { return this.GetText(ManifestStrings.ResolveString(-42374309)); }
		set { this.SetText(ManifestStrings.ResolveString(-42374309), value); }
	}

	[Category("Settings")]
	[Description("The default platform being used for the file specification.")]
	public string DefaultPlatform
	{
		get { return this.defaultPlatform; }
		set
		{
			// Null or unlisted names are ignored silently, so the field only ever holds one of the
			// listed keys.
			if (value != null && this.platforms.Contains(value))
				this.defaultPlatform = value;
		}
	}

	[Category("Settings")]
	[Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
	public string Url
	{
		get
		{
			string url = this.GetStringValue(this.defaultPlatform);
			// The fallback to the second key applies only when the default is the first platform,
			// matching the mirroring done by the setter.
			if (url == null && this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				url = this.GetStringValue(ManifestStrings.ResolveString(-42070790));
			return url;
		}
		set
		{
			if (value != null)
			{
				// The Uri is built only so that malformed input throws UriFormatException before
				// anything is stored; values for other platforms are not checked.
				if (this.defaultPlatform == ManifestStrings.ResolveString(-42021675) || this.defaultPlatform == ManifestStrings.ResolveString(-42070790))
					new Uri(value, UriKind.RelativeOrAbsolute);
			}
			this.SetStringValue(this.defaultPlatform, value);
			if (this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				this.SetStringValue(ManifestStrings.ResolveString(-42070790), value);
		}
	}

	[Category("Settings")]
	[Description("The embedded file if one has been embedded in the PDF.")]
	public EmbeddedFile EmbeddedFile
	{
		get
		{
			EmbeddedFile file = this.GetEmbeddedFile(this.defaultPlatform);
			if (file == null && this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				file = this.GetEmbeddedFile(ManifestStrings.ResolveString(-42070790));
			return file;
		}
		set
		{
			// The list is cleared first because its setter also resets the single embedded file;
			// doing it afterwards would wipe the file just set.
			this.EmbeddedFiles = null;
			this.SetEmbeddedFile(this.defaultPlatform, value);
			if (this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				this.SetEmbeddedFile(ManifestStrings.ResolveString(-42070790), value);
		}
	}

	[Category("Settings")]
	[Description("The embedded file if one has been embedded in the PDF.")]
	public Tuple<string, EmbeddedFile>[] EmbeddedFiles
	{
		get
		{
			Tuple<string, EmbeddedFile>[] files = this.GetEmbeddedFiles(this.defaultPlatform);
			if (files == null && this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				files = this.GetEmbeddedFiles(ManifestStrings.ResolveString(-42070790));
			return files;
		}
		set
		{
			this.SetEmbeddedFiles(this.defaultPlatform, value);
			if (this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				this.SetEmbeddedFiles(ManifestStrings.ResolveString(-42070790), value);
			// The single embedded file is kept equal to the first pair's file, or removed when the
			// list is null or empty.
			EmbeddedFile first = value != null && value.Length > 0 ? value[0].Item2 : null;
			this.SetEmbeddedFile(this.defaultPlatform, first);
			if (this.defaultPlatform == ManifestStrings.ResolveString(-42021675))
				this.SetEmbeddedFile(ManifestStrings.ResolveString(-42070790), first);
		}
	}

	[Category("Settings")]
	[Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
	public bool IsVolatile
	{
		// An absent entry reads as false.
		get { bool? flag = this.GetOptionalBool(ManifestStrings.ResolveString(-42374313)); return (flag == null) ? false : flag.Value; }
		set { this.SetOptionalBool(ManifestStrings.ResolveString(-42374313), value); }
	}

	[Category("Settings")]
	public void SyncPlatforms()
	{
		// The first non-null value found in platform-list order wins for each of the three kinds
		// (for the file list, the first non-empty one).
		string url = null;
		EmbeddedFile file = null;
		Tuple<string, EmbeddedFile>[] files = null;
		foreach (string platform in this.platforms)
		{
			if (url == null)
				url = this.GetStringValue(platform);
			if (file == null)
				file = this.GetEmbeddedFile(platform);
			if (files == null || files.Length == 0)
				files = this.GetEmbeddedFiles(platform);
		}
		// Every platform other than the first two is then cleared, and the collected values are
		// written to both of those keys. For example, if only the third platform had a URL,
		// afterwards the first two hold it and the third has none.
		foreach (string platform in this.platforms)
			if (platform != ManifestStrings.ResolveString(-42021675) && platform != ManifestStrings.ResolveString(-42070790))
			{
				this.SetStringValue(platform, null);
				this.SetEmbeddedFile(platform, null);
				this.SetEmbeddedFiles(platform, null);
			}
		this.SetStringValue(ManifestStrings.ResolveString(-42021675), url);
		this.SetEmbeddedFile(ManifestStrings.ResolveString(-42021675), file);
		this.SetEmbeddedFiles(ManifestStrings.ResolveString(-42021675), files);
		this.SetStringValue(ManifestStrings.ResolveString(-42070790), url);
		this.SetEmbeddedFile(ManifestStrings.ResolveString(-42070790), file);
		this.SetEmbeddedFiles(ManifestStrings.ResolveString(-42070790), files);
	}

	[Category("Settings")]
	public string GetStringValue(string platform)
	{
		// Entries that are missing or are not string atoms read as null.
		StringAtom atom = this.ResolveAtom(Atom.GetChild(this.Content, platform)) as StringAtom;
		return atom == null ? null : atom.Text;
	}

	[Category("Settings")]
	public string SetStringValue(string platform, string value)
	{
		if (value != null)
		{
			// Values for the second platform are round-tripped through ASCII, so each non-ASCII
			// character becomes '?', and the converted value is what gets returned.
			if (platform == ManifestStrings.ResolveString(-42070790))
				value = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(value));
			this.SetValue(ManifestStrings.ResolveString(-42045708) + platform + ManifestStrings.ResolveString(-42374228), value);
		}
		else
			this.SetValue(ManifestStrings.ResolveString(-42045708) + platform + ManifestStrings.ResolveString(-42071558), string.Empty);
		return value;
	}

	internal EmbeddedFile GetEmbeddedFile(string platform)
	{
		DictAtom dict = this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42023050))) as DictAtom;
		// The stream object is disposed after use; the returned EmbeddedFile is a new wrapper
		// built from its object id and store.
		using (StreamObject stream = this.ResolveObject(Atom.GetChild(dict, platform)) as StreamObject)
			return stream == null ? null : new EmbeddedFile(stream.ObjectId, stream.Document.IndirectObjectStore);
	}

	internal void SetEmbeddedFile(string platform, EmbeddedFile file)
	{
		DictAtom dict = this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42023050))) as DictAtom;
		if (file != null)
		{
			// The sub-dictionary is created only when a file is being set; clearing never creates
			// it.
			if (dict == null)
				dict = Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42023050), new DictAtom()) as DictAtom;
			dict[platform] = new ReferenceAtom2(this.AttachObject(file));
		}
		else if (dict != null)
			dict.RemoveKey(platform);
	}

	internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
	{
		List<Tuple<string, EmbeddedFile>> list = null;
		DictAtom dict = this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42023100))) as DictAtom;
		// A missing sub-dictionary gives null, but a present one with no array for this platform
		// gives an empty array.
		if (dict != null)
		{
			list = new List<Tuple<string, EmbeddedFile>>();
			ArrayAtom array = this.ResolveAtom(Atom.GetChild(dict, platform)) as ArrayAtom;
			// Entries are read as name, stream pairs; an odd trailing entry is ignored, so five
			// entries give two pairs.
			int pairCount = array != null ? array.Count / 2 : 0;
			for (int i = 0; i < pairCount; ++i)
			{
				StringAtom nameAtom = this.ResolveAtom(array[i * 2]) as StringAtom;
				using (StreamObject stream = this.ResolveObject(array[i * 2 + 1]) as StreamObject)
				{
					// Non-string names become empty strings and non-stream entries become null
					// files, so every pair still yields one tuple.
					string name = nameAtom != null ? nameAtom.Text : string.Empty;
					EmbeddedFile file = stream != null ? new EmbeddedFile(stream.ObjectId, stream.Document.IndirectObjectStore) : null;
					list.Add(new Tuple<string, EmbeddedFile>(name, file));
				}
			}
		}
		return list == null ? null : list.ToArray();
	}

	internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
	{
		DictAtom dict = this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42023100))) as DictAtom;
		if (files != null)
		{
			if (dict == null)
				dict = Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42023100), new DictAtom()) as DictAtom;
			// SetChild replaces any earlier array for this platform, so the list is rewritten
			// rather than appended to.
			ArrayAtom array = Atom.SetChild(dict, platform, new ArrayAtom()) as ArrayAtom;
			foreach (Tuple<string, EmbeddedFile> entry in files)
			{
				array.Append(new StringAtom(entry.Item1));
				array.Append(new ReferenceAtom2(this.AttachObject(entry.Item2)));
			}
		}
		else if (dict != null)
			dict.RemoveKey(platform);
	}
}
