using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;

#pragma warning disable

///  <summary>
/// This class represents an embedded file of an imported image.
/// </summary>
[Category("Component")]
internal sealed partial class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile>
{
    internal EmbeddedFile(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }

    internal EmbeddedFile(int index, ObjectCollection collection) : base(collection.GetRawObject(index), collection)
    {
    }

    ///  <summary>
    /// StreamObject constructor.
    /// </summary>
    [Category("Settings"), Description("StreamObject constructor.")]
    public EmbeddedFile(ObjectCollection collection) : base("")
    {
        // The file is added to the collection only when one is given; a null collection leaves it
        // detached.
        if (collection != null)
            collection.AddObject(this);
    }

    ///  <summary>
    /// EmbeddedFile constructor.
    /// </summary>
    [Category("Settings"), Description("EmbeddedFile constructor.")]
    public EmbeddedFile(ObjectCollection collection, string path) : base(path, "")
    {
        if (collection != null)
            collection.AddObject(this);

        // The file information is read from the path before the contents are checked.
        LoadFileInfo(path);
        IsWellFormed();
    }
    ///  <summary>
    /// EmbeddedFile constructor.
    /// </summary>
    [Category("Settings"), Description("EmbeddedFile constructor.")]
    public EmbeddedFile(ObjectCollection collection, byte[] data) : base(data, "")
    {
        if (collection != null)
            collection.AddObject(this);

        IsWellFormed();
    }

    ///  <summary>
    /// Test whether the two EmbeddedFiles are the same.
    /// </summary>
    [Category("Settings"), Description("Test whether the two EmbeddedFiles are the same.")]
    public bool Equals(EmbeddedFile other)
    {
        return base.Equals(other);
    }

    ///  <summary>
    /// Updates the embedded file info for the file at the specified path.
    /// </summary>
    [Category("Settings")]
    public void LoadFileInfo(string path)
    {
        // A null path clears every field that this method sets.
        if (path == null)
        {
            Size = null;
            CreationDate = null;
            ModificationDate = null;
            Checksum = null;
            MacType = null;
            MacCreator = null;
            ResourceFork = null;
            return;
        }

        FileInfo fileInfo = new FileInfo(path);
        // The cast truncates silently for files of 2 GB or more.
        Size = (int)fileInfo.Length;
        CreationDate = fileInfo.CreationTime;
        ModificationDate = fileInfo.LastWriteTime;
        // The checksum and Macintosh fields are cleared for each path rather than computed from
        // the file.
        Checksum = null;
        MacType = null;
        MacCreator = null;
        ResourceFork = null;
    }

    ///  <summary>
    /// The subtype of the embedded file.
    /// </summary>
    [Category("Settings"), Description("The subtype of the embedded file.")]
    public string SubType
    {
        get
        {
            return GetOptionalString("Subtype");
        }
        set
        {
            SetOptionalString("Subtype", value);
        }
    }

    ///  <summary>
    /// The size of the embedded file.
    /// </summary>
    [Category("Settings"), Description("The size of the embedded file.")]
    public int? Size
    {
        get
        {
            return GetOptionalInt("Size");
        }
        set
        {
            SetOptionalInt("Size", value);
        }
    }

    ///  <summary>
    /// The creation date of the embedded file.
    /// </summary>
    [Category("Settings"), Description("The creation date of the embedded file.")]
    public DateTime? CreationDate
    {
        get
        {
            return GetOptionalDate("CreationDate");
        }
        set
        {
            SetOptionalDate("CreationDate", value);
        }
    }

    ///  <summary>
    /// The modification date of the embedded file.
    /// </summary>
    [Category("Settings"), Description("The modification date of the embedded file.")]
    public DateTime? ModificationDate
    {
        get
        {
            return GetOptionalDate("ModDate");
        }
        set
        {
            SetOptionalDate("ModDate", value);
        }
    }

    ///  <summary>
    /// The 16 byte checksum for the embedded file.
    /// </summary>
    [Category("Settings"), Description("The 16 byte checksum for the embedded file.")]
    public string Checksum
    {
        get
        {
            return GetText("Checksum");
        }
        set
        {
            SetText("Checksum", value);
        }
    }

    ///  <summary>
    /// The Macintosh file type - a four char code represented as an integer.
    /// </summary>
    [Category("Settings"), Description("The Macintosh file type - a four char code represented as an integer.")]
    public int? MacType
    {
        get
        {
            // This reads the same "Subtype" key as SubType, but as a number, so setting one of
            // them changes what the other returns.
            return GetOptionalInt("Subtype");
        }
        set
        {
            SetOptionalInt("Subtype", value);
        }
    }

    ///  <summary>
    /// The Macintosh file creator - a four char code represented as an integer.
    /// </summary>
    [Category("Settings"), Description("The Macintosh file creator - a four char code represented as an integer.")]
    public int? MacCreator
    {
        get
        {
            return GetOptionalInt("Creator");
        }
        set
        {
            SetOptionalInt("Creator", value);
        }
    }

    ///  <summary>
    /// The Macintosh resource forks stream for this file.
    /// </summary>
    [Category("Settings"), Description("The Macintosh resource forks stream for this file.")]
    public StreamObject ResourceFork
    {
        get
        {
            return GetObject("ResourceFork") as StreamObject;
        }
        set
        {
            SetObject("ResourceFork", value);
        }
    }
}
