/*
 * Wraps a native metadata stream object whose entries are read and written as strings by key
 * through the base StreamObject. The public constructors create a new native object from a
 * resolved type name, can fill it from a file or a byte array, and then register it with the given
 * collection. The internal constructor wraps a handle that already exists. Each string property
 * maps to one entry key resolved from ManifestStrings and goes straight through GetValue and
 * SetValue, so nothing is cached on the managed side.
 */
using System;
using System.ComponentModel;

[Category("Component")]
internal sealed class DocumentMetadata : StreamObject, IEquatable<DocumentMetadata>
{
    /// <summary>
    /// Wraps an existing native handle and, unlike the public constructors, makes no AddObject call
    /// of its own.
    /// </summary>
    internal DocumentMetadata(NativeThingHandle handle, ObjectCollection collection)
        : base(handle, collection)
    {
    }

    [Category("Settings")]
    [Description("Metadata constructor.")]
    public DocumentMetadata(ObjectCollection collection)
        : base(ManifestStrings.ResolveString(-42374056))
    {
        // A null collection is allowed and leaves the new object unregistered.
        if (collection != null)
        {
            collection.AddObject(this);
        }
    }

    [Category("Settings")]
    [Description("Metadata constructor.")]
    public DocumentMetadata(ObjectCollection collection, string filePath)
        : base(ManifestStrings.ResolveString(-42374056))
    {
        // Loading happens before registration, so if LoadFile throws, the collection never
        // receives the object.
        LoadFile(filePath);
        if (collection != null)
        {
            collection.AddObject(this);
        }
    }

    [Category("Settings")]
    [Description("Metadata constructor.")]
    public DocumentMetadata(ObjectCollection collection, byte[] data)
        : base(ManifestStrings.ResolveString(-42374056))
    {
        // Same order as the file constructor: the bytes are set first, and the object is added
        // only after that call returns.
        SetData(data);
        if (collection != null)
        {
            collection.AddObject(this);
        }
    }

    [Category("Settings")]
    [Description("Test whether the two Metadata objects are the same.")]
    public bool Equals(DocumentMetadata other)
    {
        // Delegates entirely to the base class equality; no entry values are compared here.
        return base.Equals(other);
    }

    [Category("Settings")]
    [Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
    public string Title
    {
        // Every property follows this pattern: the getter and the setter pass the same resolved
        // key. Changing one key without the other would make reads and writes go to two different
        // entries.
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373979));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373979), value);
        }
    }

    [Category("Settings")]
    [Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
    public string Author
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373963));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373963), value);
        }
    }

    [Category("Settings")]
    [Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
    public string Subject
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373990));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373990), value);
        }
    }

    [Category("Settings")]
    [Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
    public string Keywords
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373912));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373912), value);
        }
    }

    [Category("Settings")]
    [Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
    public string Creator
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373889));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373889), value);
        }
    }

    [Category("Settings")]
    [Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
    public string Producer
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373939));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373939), value);
        }
    }

    [Category("Settings")]
    [Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
    public string CreationDate
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373936));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373936), value);
        }
    }

    [Category("Settings")]
    [Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
    public string ModDate
    {
        get
        {
            return GetValue(ManifestStrings.ResolveString(-42373829));
        }
        set
        {
            SetValue(ManifestStrings.ResolveString(-42373829), value);
        }
    }
}
