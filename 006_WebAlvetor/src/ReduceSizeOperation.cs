/*
 * Holds the settings for a size-reduction pass over a document and starts it. The settings are an
 * image switch, several boolean options, a default resolution, a compression method, quality and
 * resolution for color and gray images, a compression method, quality and threshold for mono
 * images, and a name list. RunReduction checks the three compression methods, optionally loads the
 * pages, then hands this object to DocumentOptimizer, which reads the settings when it executes.
 * NativeHandleScope, in the same file, swaps the process window station handle for the life of a
 * using block and restores the previous one on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
sealed internal partial class ReduceSizeOperation : OperationBase
{
    /// <summary>
    /// Defaults: images are optimized, and every numbered option is on except option3 and option8.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool optimizeImages = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option2 = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PageContents document;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option4 = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option5 = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option6 = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option7 = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool option8;
    /// <summary>
    /// Resolutions are doubles and defaults are 72, with 150 for color and gray. Qualities are ints
    /// defaulting to 50. Nothing in this class checks their ranges.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double defaultResolution = 72;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    CompressionMethod colorCompression = CompressionMethod.Jpeg;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int colorQuality = 50;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double colorResolution = 150;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    CompressionMethod grayCompression = CompressionMethod.Jpeg;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int grayQuality = 50;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double grayResolution = 150;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    CompressionMethod monoCompression = CompressionMethod.Ccitt;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int monoQuality = 50;
    /// <summary>
    /// Unlike color and gray, mono keeps a threshold instead of a resolution, defaulting to 0.01.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double monoThreshold = 0.01;
    bool option9 = true;
    bool option10 = true;
    /// <summary>
    /// No default is set, so it stays null until SetNameList is called.
    /// </summary>
    List<string> nameList;


    /// <summary>
    /// ReduceSizeOperation constructor.
    /// </summary>
    [Category("Settings"), Description("ReduceSizeOperation constructor.")]
    public ReduceSizeOperation(Document2 controlCenter)
        : base()
    {
        // A fresh PageContents wraps the given Document2. Three of its options are set before any
        // caller can reach it through GetPageContents.
        document = new PageContents(controlCenter);
        document.SetOptionFive(true);
        document.SetOptionThree(false);
        document.SetIsCompressed(true);
    }
    public PageContents GetPageContents()
    {
        return document;
    }
    /// <summary>
    /// Replaces the PageContents built by the constructor, including the three options it set.
    /// </summary>
    public void SetDocument(PageContents value)
    {
        document = value;
    }

    public bool GetOptimizeImages()
    {
        return optimizeImages;
    }
    public void SetOptimizeImages(bool value)
    {
        optimizeImages = value;
    }
    public bool GetOption2()
    {
        return option2;
    }
    public void SetOption2(bool value)
    {
        option2 = value;
    }
    public bool GetOption3()
    {
        return option3;
    }
    public void SetOption3(bool value)
    {
        option3 = value;
    }
    public bool GetOption4()
    {
        return option4;
    }
    public void SetOption4(bool value)
    {
        option4 = value;
    }
    public bool GetOption5()
    {
        return option5;
    }
    public void SetOption5(bool value)
    {
        option5 = value;
    }
    public bool GetOption6()
    {
        return option6;
    }    
    public void SetOption6(bool value)
    {
        option6 = value;
    }    
    public bool GetOption7()
    {
        return option7;
    }    
    public void SetOption7( bool value )
    {
        option7 = value;
    }

    public bool GetOption8()
    {
        return option8;
    }    
    public void SetOption8(bool value)
    {
        option8 = value;
    }    
    public bool GetOption9()
    {
        return option9;
    }    
    public void SetOption9(bool value)
    {
        option9 = value;
    }    
    public bool GetOption10()
    {
        return option10;
    }    
    public void SetOption10(bool value)
    {
        option10 = value;
    }    
    public double GetDefaultResolution()
    {
        return defaultResolution;
    }    
    public void SetDefaultResolution(double value)
    {
        defaultResolution = value;
    }    
    public CompressionMethod GetColorCompression()
    {
        return colorCompression;
    }    
    public void SetColorCompression(CompressionMethod value)
    {
        colorCompression = value;
    }    
    public int GetColorQuality()
    {
        return colorQuality;
    }    
    public void SetColorQuality(int value)
    {
        colorQuality = value;
    }    
    public double GetColorResolution()
    {
        return colorResolution;
    }    
    public void SetColorResolution(double value)
    {
        colorResolution = value;
    }    
    public CompressionMethod GetGrayCompression()
    {
        return grayCompression;
    }    
    public void SetGrayCompression(CompressionMethod value)
    {
        grayCompression = value;
    }    
    public int GetGrayQuality()
    {
        return grayQuality;
    }    
    public void SetGrayQuality(int value)
    {
        grayQuality = value;
    }    
    public double GetGrayResolution()
    {
        return grayResolution;
    }    
    public void SetGrayResolution(double value)
    {
        grayResolution = value;
    }    
    public CompressionMethod GetMonoCompression()
    {
        return monoCompression;
    }    
    public void SetMonoCompression(CompressionMethod value)
    {
        monoCompression = value;
    }    
    public int GetMonoQuality()
    {
        return monoQuality;
    }    
    public void SetMonoQuality(int value)
    {
        monoQuality = value;
    }    
    public double GetMonoThreshold()
    {
        return monoThreshold;
    }    
    public void SetMonoThreshold(double value)
    {
        monoThreshold = value;
    }
    public List<string>  GetNameList()
    {
        return nameList;
    }
    public void SetNameList( List<string> value )
    {
        nameList = value;
    }

    /// <summary>
    /// All three checks run before any page is loaded, so a bad method throws IGException and
    /// leaves the document untouched. Color and gray accept the same seven methods. Mono drops Jpeg
    /// and Jpx and instead allows Ccitt and Jbig2, so its Ccitt default passes while a color
    /// setting of Ccitt throws.
    /// </summary>
    public void RunReduction( bool rename )
    {
        // Sanity check that parameters are set to valid values
        switch( GetColorCompression() )
        {
            case CompressionMethod.None:
            case CompressionMethod.Flate:
            case CompressionMethod.Jpeg:
            case CompressionMethod.Jpx:
            case CompressionMethod.AsciiHex:
            case CompressionMethod.Ascii85:
            case CompressionMethod.RunLength:
                break;
            default:
                throw IGException.Create(ManifestStrings.ResolveString(-42380540));
        }
        switch (GetGrayCompression())
        {
            case CompressionMethod.None:
            case CompressionMethod.Flate:
            case CompressionMethod.Jpeg:
            case CompressionMethod.Jpx:
            case CompressionMethod.AsciiHex:
            case CompressionMethod.Ascii85:
            case CompressionMethod.RunLength:
                break;
            default:
                throw IGException.Create(ManifestStrings.ResolveString(-42380471));
        }
        switch( GetMonoCompression() )
        {
            case CompressionMethod.None:
            case CompressionMethod.Flate:
            case CompressionMethod.Ccitt:
            case CompressionMethod.AsciiHex:
            case CompressionMethod.Ascii85:
            case CompressionMethod.RunLength:
            case CompressionMethod.Jbig2:
                break;
            default:
                throw IGException.Create(ManifestStrings.ResolveString(-42380362));
        }
        // Pages are loaded only when rename is true; otherwise the optimizer works with the
        // PageContents as it stands.
        if( rename )
        {
            GetPageContents().LoadPages();
        }
        // The optimizer receives this object, so settings changed before this line take effect and
        // later changes do not affect this run.
        DocumentOptimizer mf = new DocumentOptimizer(this);
        mf.Execute();
    }

}

sealed internal partial class NativeHandleScope : IDisposable
{
    /// <summary>
    /// Zero means no previous handle was captured, and Dispose then restores nothing.
    /// </summary>
    IntPtr previousHandle = IntPtr.Zero;

    /// <summary>
    /// The current handle is saved before the swap so Dispose can restore it. On failure the
    /// Win32Exception picks up the last Win32 error code and is thrown as the inner exception.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public NativeHandleScope(dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd safeTokenHandle)
    {
        previousHandle = NativeMethods.GetProcessWindowStationHandle();
        if (!NativeMethods.SetProcessWindowStationHandle(safeTokenHandle))
        {
            throw new Exception(ManifestStrings.ResolveString(-42360144), new Win32Exception());
        }
    }
    /// <summary>
    /// Restores the saved handle only when it is non-zero. A failed restore throws from Dispose
    /// itself, so it surfaces at the end of the using block.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void Dispose()
    {
        if (IntPtr.Zero != previousHandle && !NativeMethods.SetProcessWindowStationHandle(
                    new dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd(previousHandle, false)))
        {
            throw new Exception(ManifestStrings.ResolveString(-42360084), new Win32Exception());
        }
    }
}
