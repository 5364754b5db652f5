/// <summary>
/// Keeps an ordered list of tiled image encoders and hands out each one's list position as its
/// handle. Callers add encoders built from a tag or a path segment, or ask for the primary or
/// secondary index. Those two are loaded lazily: the first existing file in the folder is used,
/// trying three extensions in turn, and otherwise a built-in 128×128, depth 3 descriptor is used
/// when createDefault allows it. Get turns a handle back into an encoder. SaveAll writes every
/// encoder to a file named after its index, and Dispose releases them all.
/// </summary>
internal sealed class CacheStore<T0, T1> : System.IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
	/// <summary>
	/// Holds the settings CreateDefault passes to the encoder constructor; it can only be set
	/// through its constructor.
	/// </summary>
	private struct CacheDescriptor
	{
		private int width;

		private int height;

		private int depth;

		private string name;

		private ImageFormat2 format;

		public CacheDescriptor(int width, int height, int depth, ImageFormat2 format, string name)
		{
			SetWidth(width);
			SetHeight(height);
			SetDepth(depth);
			SetFormat(format);
			SetName(name);
		}

		public readonly int GetWidth()
		{
			return width;
		}

		private void SetWidth(int value)
		{
			width = value;
		}

		public readonly int GetHeight()
		{
			return height;
		}

		private void SetHeight(int value)
		{
			height = value;
		}

		public readonly int GetDepth()
		{
			return depth;
		}

		private void SetDepth(int value)
		{
			depth = value;
		}

		public readonly string GetName()
		{
			return name;
		}

		private void SetName(string value)
		{
			name = value;
		}

		public readonly ImageFormat2 GetFormat()
		{
			return format;
		}

		private void SetFormat(ImageFormat2 value)
		{
			format = value;
		}
	}

	private System.Collections.Generic.List<TiledImageEncoder<T0, T1>> encoders;

	/// <summary>
	/// -1 means not loaded yet; it also stays -1 when a lookup finds no file and is not allowed to
	/// create a default.
	/// </summary>
	private int primaryIndex;

	private int secondaryIndex;

	private string primaryFileName = ManifestStrings.ResolveString(-42217167);

	private string secondaryFileName = ManifestStrings.ResolveString(-42217189);

	/// <summary>
	/// Entry 0 serves the primary index and entry 1 the secondary index; they differ only in name.
	/// </summary>
	private readonly CacheDescriptor[] defaults = new CacheDescriptor[2]
	{
		new CacheDescriptor(128, 128, 3, ImageFormat2.Default, ManifestStrings.ResolveString(-42217108)),
		new CacheDescriptor(128, 128, 3, ImageFormat2.Default, ManifestStrings.ResolveString(-42215718))
	};

	public CacheStore()
	{
		encoders = new System.Collections.Generic.List<TiledImageEncoder<T0, T1>>();
		primaryIndex = (secondaryIndex = -1);
	}

	public void Dispose()
	{
		if (encoders != null)
		{
			// Encoders are disposed from last registered to first. The list is not cleared
			// afterwards.
			for (int index = encoders.Count; index > 0; index--)
			{
				encoders[index - 1].Dispose();
			}
		}
	}

	public int Add(DeferredTag tag, PdfImageSupport.ImageFlags flags, StateStack<T0, T1>.StackFrame frame, AffineMatrix3 matrix, bool option)
	{
		if (tag == null)
		{
			throw new CacheException(ManifestStrings.ResolveString(-42216421));
		}
		TiledImageEncoder<T0, T1> encoder = new TiledImageEncoder<T0, T1>(tag, flags, frame, matrix, option);
		return Register(encoder);
	}

	public int Add(PathSegment2 segment, StateStack<T0, T1>.StackFrame frame, AffineMatrix3 matrix, bool option)
	{
		if (segment == null)
		{
			throw new CacheException(ManifestStrings.ResolveString(-42216380));
		}
		TiledImageEncoder<T0, T1> encoder = new TiledImageEncoder<T0, T1>(segment, frame, matrix, option);
		return Register(encoder);
	}

	public int GetPrimaryIndex(string folder, bool createDefault)
	{
		if (primaryIndex == -1)
		{
			// If LoadIndex returns -1, the field stays unset and the next call searches the folder
			// again, perhaps now with createDefault true.
			primaryIndex = LoadIndex(folder, primaryFileName, secondary: false, createDefault);
		}
		return primaryIndex;
	}

	public int GetSecondaryIndex(string folder, bool createDefault)
	{
		if (secondaryIndex == -1)
		{
			secondaryIndex = LoadIndex(folder, secondaryFileName, secondary: true, createDefault);
		}
		return secondaryIndex;
	}

	private int LoadIndex(string folder, string fileName, bool secondary, bool createDefault)
	{
		string[] extensions = new string[3]
		{
			ManifestStrings.ResolveString(-42287510),
			ManifestStrings.ResolveString(-42287442),
			ManifestStrings.ResolveString(-42287519)
		};
		// Extensions are tried in array order and the first file that exists wins. Any later
		// matches are ignored, and each successful call registers a new encoder.
		for (int index = 0; index < extensions.Length; index++)
		{
			string path = System.IO.Path.Combine(folder, fileName + extensions[index]);
			if (!System.IO.File.Exists(path))
			{
				continue;
			}
			TiledImageEncoder<T0, T1> encoder = new TiledImageEncoder<T0, T1>(path);
			return Register(encoder);
		}
		if (createDefault)
		{
			return CreateDefault(secondary);
		}
		return -1;
	}

	private int CreateDefault(bool secondary)
	{
		CacheDescriptor descriptor = ((!secondary) ? defaults[0] : defaults[1]);
		TiledImageEncoder<T0, T1> encoder = new TiledImageEncoder<T0, T1>(descriptor.GetName(), descriptor.GetWidth(), descriptor.GetHeight(), descriptor.GetDepth(), descriptor.GetFormat());
		return Register(encoder);
	}

	/// <summary>
	/// Every add path comes through here, so handles are exactly list positions. For example, with
	/// encoders at 0 and 1 already present, this returns 2, the count before the add.
	/// </summary>
	private int Register(TiledImageEncoder<T0, T1> encoder)
	{
		if (encoder == null)
		{
			throw new CacheException(ManifestStrings.ResolveString(-42216296));
		}
		int count = encoders.Count;
		encoders.Add(encoder);
		return count;
	}

	public TiledImageEncoder<T0, T1> Get(int index)
	{
		// Valid handles run from 0 to Count()-1. Anything else, including the -1 'not found'
		// result from the index getters, throws CacheException.
		if (index < 0 || index >= encoders.Count)
		{
			throw new CacheException(ManifestStrings.ResolveString(-42216230));
		}
		return encoders[index];
	}

	public int Count()
	{
		return encoders.Count;
	}

	public string BuildFileName(int index, ImageFormat2 format)
	{
		// The extension is the third one from LoadIndex's list for ImageFormat2.Default and the
		// first one for any other format, so files saved in the default format can be found again
		// by LoadIndex's search.
		return ManifestStrings.ResolveString(-42216188) + index + ((format == ImageFormat2.Default) ? ManifestStrings.ResolveString(-42287519) : ManifestStrings.ResolveString(-42287510));
	}

	public void SaveAll(string folder, in ImageOutput.ExportOptions options, ImageFormat2 format)
	{
		int index = 0;
		while (index < encoders.Count)
		{
			// This builds the same name as BuildFileName(index, format); a change to one naming
			// rule has to be made in both places.
			string path = System.IO.Path.Combine(folder, ManifestStrings.ResolveString(-42216188) + index + ((format == ImageFormat2.Default) ? ManifestStrings.ResolveString(-42287519) : ManifestStrings.ResolveString(-42287510)));
			encoders[index].SaveToFile(path, in options, format);
			index++;
		}
	}
}
