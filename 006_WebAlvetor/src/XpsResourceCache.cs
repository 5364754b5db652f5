using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

/// <summary>
/// Helper routines to manipulate the resources used in Xps document
/// </summary>
[System.Security.SecuritySafeCritical]
internal sealed class XpsResourceCache
{
    /// <summary>
    /// Holds the URIs already referenced by the current page. It is null until StartTracking runs,
    /// so every add or lookup before that call throws.
    /// </summary>
    List<string> m_addedResources;
    /// <summary>
    /// Maps the caller's location key to the resource written once into the package. Later pages
    /// reuse the entry instead of writing a second copy.
    /// </summary>
    Dictionary<string, XpsResource> m_resourcedic = new Dictionary<string, XpsResource>();

    public XpsResourceCache()
    {
    }

    public Dictionary<string, XpsResource> GetResources()
    {
        return m_resourcedic;
    }

    /// <summary>
    /// Turn on automatic resource mapping logic
    /// </summary>
    public void StartTracking()
    {
        // A fresh list per page means each resource is referenced again on the next page without
        // being written again.
        m_addedResources = new List<string>();
    }

    public void StopTracking()
    {
        m_addedResources = null;
    }

    /// <summary>
    /// This index will return the path of XPS resource.
    /// </summary>
    public string this[string name]
    {
        get
        {
            // Returns null for an unknown key instead of throwing.
            if (m_resourcedic.TryGetValue(name, out var val))
            {
                return val.Uri.ToString();
            }
            return null;
        }
    }

    /// <summary>
    /// Add bitmap from BitmapEncoder.
    /// </summary>
    public void AddBitmapImage(IXpsFixedPageWriter w, string strlocation, XpsImageType pImageType, BitmapEncoder encoder)
    {
        // A key already in the cache only gains a page reference here. The encoder is not run
        // again.
        if (!TryWriteResource(w, strlocation))
        {
            XpsImage pImage = w.AddImage(pImageType);
            encoder.Save(pImage.GetStream());
            pImage.Commit();

            // The key is added only after the data is written and committed, so a throw from Save
            // leaves no cache entry.
            m_resourcedic.Add(strlocation, pImage);
            m_addedResources.Add(pImage.Uri.ToString());
        }
    }

    /// <summary>
    /// Add a bitmap from a byte array.
    /// </summary>
    public void AddImageBytes(IXpsFixedPageWriter fixedPageWriter, string strlocation, XpsImageType pImageType, System.Byte[] buff)
    {
        if (!TryWriteResource(fixedPageWriter, strlocation))
        {
            XpsImage xpsImage = fixedPageWriter.AddImage(pImageType);
            // An empty array still creates and commits an empty image part.
            xpsImage.GetStream().Write(buff, 0, buff.Length);
            xpsImage.Commit();

            m_resourcedic.Add(strlocation, xpsImage);
            m_addedResources.Add(xpsImage.Uri.ToString());
        }
    }

    /// <summary>
    /// Add a bitmap from a file.
    /// </summary>
    public void AddImageFile(IXpsFixedPageWriter w, string strlocation, XpsImageType pImageType)
    {
        if (!TryWriteResource(w, strlocation))
        {
            XpsImage pImage = w.AddImage(pImageType);
            AddXpsPart(pImage.GetStream(), strlocation);
            pImage.Commit();

            m_resourcedic.Add(strlocation, pImage);
            m_addedResources.Add(pImage.Uri.ToString());
        }
    }

    /// <summary>
    /// Add a font resource.
    /// </summary>
    public void AddFont(IXpsFixedPageWriter w, string strlocation)
    {
        if (!TryWriteResource(w, strlocation))
        {
            // The font part is left empty. ReplaceContent or ReplaceContentFromFile must later
            // fill it under the same key.
            XpsFont pFont = w.AddFont();
            m_resourcedic.Add(strlocation, pFont);
            m_addedResources.Add(pFont.Uri.ToString());
        }
    }

    /// <summary>
    /// Deobfuscate the embedded font.
    /// </summary>
    public void ReplaceContentFromFile(string pfontname, string strlocation)
    {
        if (m_resourcedic.TryGetValue(pfontname, out var res))
        {
            System.IO.Stream stm = res.GetStream();
            // Truncating first keeps old bytes from trailing the new content when the new font is
            // shorter.
            stm.SetLength(0);
            DeObfuscateCore(res.Uri.ToString(), strlocation, stm);
        }
        else
            throw new InvalidOperationException("Could not find embedded font.");
    }

    /// <summary>
    /// Deobfuscate the embedded font.
    /// </summary>
    public void ReplaceContent(string pfontname, System.IO.Stream stm_in)
    {
        if (m_resourcedic.TryGetValue(pfontname, out var res))
        {
            System.IO.Stream stm = res.GetStream();
            stm.SetLength(0);
            DeObfuscateCore(res.Uri.ToString(), stm_in, stm);
        }
        else
            throw new InvalidOperationException("Could not find embedded font.");
    }

    /// <summary>
    /// Commit resource
    /// </summary>
    public void CommitAll()
    {
        // Commits every cached resource, including those already committed when they were added.
        foreach (XpsResource res in m_resourcedic.Values)
            res.Commit();
    }

    /// <summary>
    /// Add a Icc file.
    /// </summary>
    public void AddColorContextFile(IXpsFixedPageWriter fixedPageWriter, string strLocation)
    {
        if (!TryWriteResource(fixedPageWriter, strLocation))
        {
            //adding profile to the colorcontext part of the fixed page writer
            XpsColorContext colorContext = fixedPageWriter.AddColorContext();
            AddXpsPart(colorContext.GetStream(), strLocation);
            colorContext.Commit();

            m_resourcedic.Add(strLocation, colorContext);
            m_addedResources.Add(colorContext.Uri.ToString());
        }
    }

    /// <summary>
    /// Add a Icc file.
    /// </summary>
    public void AddColorContextStream(IXpsFixedPageWriter fp, string strlocation, System.IO.Stream stmIccIn)
    {
        if (!TryWriteResource(fp, strlocation))
        {
            XpsColorContext pIcc = fp.AddColorContext();
            FileIO.CopyStream(stmIccIn, pIcc.GetStream());
            pIcc.Commit();

            m_resourcedic.Add(strlocation, pIcc);
            m_addedResources.Add(pIcc.Uri.ToString());
        }
    }

    /// <summary>
    /// Fill the package relationship cache.
    /// </summary>
    public void EnsureResourceWritten(IXpsFixedPageWriter w, string strwidget)
    {
        // Unlike TryWriteResource, an unknown key throws KeyNotFoundException here.
        XpsResource xpsResource = m_resourcedic[strwidget];
        String resPath = xpsResource.Uri.ToString();
        // Check if this resource being referenced has already been added to this XML (in the list
        // that keeps track of the resources by path).  If it has already been added, then we don't
        // add another reference.
        if (!m_addedResources.Contains(resPath))
        {
            w.AddResource(xpsResource.GetType(), xpsResource.Uri);
            m_addedResources.Add(resPath);
        }
    }

    /// <summary>
    /// Returns true when the key is cached and a page reference is now ensured. Returns false when
    /// the caller must create the part itself.
    /// </summary>
    public bool TryWriteResource(IXpsFixedPageWriter w, string strwidget)
    {
        if (!m_resourcedic.TryGetValue(strwidget, out var val))
        {
            return false;
        }
        String resPath = val.Uri.ToString();
        // Check if this resource being referenced has already been added to this XML (in the list
        // that keeps track of the resources by path).  If it has already been added, then we don't
        // add another reference.
        if (!m_addedResources.Contains(resPath))
        {
            w.AddResource(val.GetType(), val.Uri);
            m_addedResources.Add(resPath);
        }
        return true;
    }

    /// <summary>
    ///  Add the resource to Xps stream
    /// </summary>
    void AddXpsPart(System.IO.Stream stmOut, String strLocation)
    {
        using (FileStream f1 = new FileStream(strLocation, FileMode.Open, FileAccess.Read))
        {
            FileIO.CopyStream(f1, stmOut);
        }
    }

    /// <summary>
    /// Opens the file read-only and disposes it after the copy, even when the copy throws.
    /// </summary>
    void DeObfuscateCore(string packUriPath, String strLocation, System.IO.Stream stmOut)
    {
        using (FileStream stmIn = (new FileStream(strLocation, FileMode.Open, FileAccess.Read)))
        {
            DeObfuscateCore(packUriPath, stmIn, stmOut);
        }
    }

    /// <summary>
    /// The boiler plate on how to deobfuscate the font embedded in a xps document goes here
    /// </summary>
    void DeObfuscateCore(string packUriPath, System.IO.Stream stmIn, System.IO.Stream stmOut)
    {
        int index = 0;        //  reset variables
        string fontGuid;
        byte[] rawguid;
        byte[] headerchunk;

        // extracting font name from the package URI. Because we only have a uri given, we need to strip away the stuff we don't need
        int matchIndex = packUriPath.LastIndexOf('/') + 1;
        int fileCountindex = packUriPath.LastIndexOf('.');
        int count = fileCountindex - matchIndex;
        packUriPath = packUriPath.Substring(matchIndex, count);

        Guid newguid = new Guid(packUriPath);
        // The "N" format gives 32 hex digits with no dashes, so the loop below reads byte i from
        // characters 2i and 2i+1.
        fontGuid = newguid.ToString("N");

        //extracting font guid from the font path and building an array of it
        rawguid = new byte[16];
        for (index = 0; index < rawguid.Length; index++)
        {
            rawguid[index] = System.Convert.ToByte(fontGuid.Substring(index * 2, 2), 16);
        }

        //read the first 32 bytes for header and xor with guid
        headerchunk = new byte[32];

        // Reads until 32 bytes arrive or the stream ends; a stream that ends first has no header.
        if (stmIn.ReadAtLeast(headerchunk, 32, false) != 32)
        {
            throw new IOException("Xps Embedded Font Stream does not start with Unique Font URI");
        }

        for (index = 0; index < 32; index++)
        {
            int GuidIndex = index % rawguid.Length; // Guid is only 16
            // The key runs backwards. Header byte 0 uses rawguid[15], byte 15 uses rawguid[0], and
            // byte 16 uses rawguid[15] again.
            int n = rawguid.Length - GuidIndex - 1; // index reverses
            headerchunk[index] ^= rawguid[n];
        }
        //writing the de-obfuscated first 32 bytes
        stmOut.Write(headerchunk, 0, 32);

        //everything after the first 32 bytes is the real font; write out last chunks
        FileIO.CopyStream(stmIn, stmOut);
    }
}
