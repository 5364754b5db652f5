/*
 * Holds a Document2, rendering settings and a list of page numbers, and runs one job at a time
 * against them. StartPageJob turns the queued pages into an ExportWriter. CollectLayoutItems scans
 * the queued pages for PixMap objects and queues those that are large enough in a ThumbnailJob,
 * replacing currentJob. FinishJob then pushes the column count into the job, finishes each pending
 * task and clears the job. The page list is filled beforehand by QueuePageNumbers or AddPageNumber
 * and is not cleared by the job methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

sealed class PageRenderer3
{
    /// <summary>
    /// Set by the public constructor; the private constructor leaves it null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Document2 Source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ExportBase currentJob;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<int> pageNumbers = new List<int>();
    private bool isEnabled = true;

    private PdfColor headerStyle;
    private PdfColor footerStyle;
    private PdfColor leftStyle;
    private PdfColor rightStyle;

    private bool isAutoFit = true;

    private string title = string.Empty;

    /// <summary>
    /// Copied into the current job by FinishJob.
    /// </summary>
    private int columnCount = 3;

    private double pointsPerInch = 72;

    private int marginTop = 10;

    /// <summary>
    /// Also serves as the side length of the minimum image area in CollectLayoutItems.
    /// </summary>
    private int marginBottom = 20;

    private int maxWidth = 1200;

    private Func<string, System.Threading.Tasks.Task<string>> textResolver;

    private PageRenderer3()
    {
    }

    public PageRenderer3(Document2 document)
    {
        if (document == null)
        {
            throw new NullReferenceException(ManifestStrings.ResolveString(-42300138));
        }
        this.Source = document;
    }

    /// <summary>
    /// The HttpClient is held in the static VisionClient.SharedClient, so setting it affects every
    /// renderer.
    /// </summary>
    public static System.Net.Http.HttpClient GetSharedHttpClient()
    {
        return VisionClient.SharedClient;
    }

    public static void SetSharedHttpClient(System.Net.Http.HttpClient client)
    {
        VisionClient.SharedClient = client;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public PdfColor GetHeaderStyle()
    {
        return this.headerStyle;
    }

    public void SetHeaderStyle(PdfColor value)
    {
        this.headerStyle = value;
    }

    public PdfColor GetFooterStyle()
    {
        return this.footerStyle;
    }

    public void SetFooterStyle(PdfColor value)
    {
        this.footerStyle = value;
    }

    public PdfColor GetLeftStyle()
    {
        return this.leftStyle;
    }

    public void SetLeftStyle(PdfColor value)
    {
        this.leftStyle = value;
    }

    public PdfColor GetRightStyle()
    {
        return this.rightStyle;
    }

    public void SetRightStyle(PdfColor value)
    {
        this.rightStyle = value;
    }

    public bool GetIsAutoFit()
    {
        return this.isAutoFit;
    }

    public void SetIsAutoFit(bool value)
    {
        this.isAutoFit = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public int GetColumnCount()
    {
        return this.columnCount;
    }

    public void SetColumnCount(int value)
    {
        this.columnCount = value;
    }

    public double GetPointsPerInch()
    {
        return this.pointsPerInch;
    }

    public void SetPointsPerInch(double value)
    {
        this.pointsPerInch = value;
    }

    public int GetMarginTop()
    {
        return this.marginTop;
    }

    public void SetMarginTop(int value)
    {
        this.marginTop = value;
    }

    public int GetMarginBottom()
    {
        return this.marginBottom;
    }

    public void SetMarginBottom(int value)
    {
        this.marginBottom = value;
    }

    public int GetMaxWidth()
    {
        return this.maxWidth;
    }

    public void SetMaxWidth(int value)
    {
        this.maxWidth = value;
    }

    public Func<string, System.Threading.Tasks.Task<string>> GetTextResolver()
    {
        return this.textResolver;
    }

    public void SetTextResolver(Func<string, System.Threading.Tasks.Task<string>> value)
    {
        this.textResolver = value;
    }

    /// <summary>
    /// Appends 1 through PageCount, so page numbers are one-based; calling it twice queues each
    /// page twice.
    /// </summary>
    public void QueuePageNumbers()
    {
        int count = this.Source.PageCount;
        for (int i = 1; i <= count; i++)
        {
            this.AddPageNumber(i);
        }
    }

    public void AddPageNumber(int pageNumber)
    {
        this.pageNumbers.Add(pageNumber);
    }

    /// <summary>
    /// Duplicates are removed and the rest sorted, so queued pages 3, 1, 3 append pages 1 and then
    /// 3. Any previous job is replaced without being finished.
    /// </summary>
    public void StartPageJob()
    {
        List<int> pages = new List<int>(new System.Collections.Generic.HashSet<int>(this.pageNumbers.ToArray()));
        pages.Sort();
        ExportWriter writer = new ExportWriter(this);
        this.currentJob = writer;
        for (int n = 0; n < pages.Count; n++)
        {
            writer.AppendPage(pages[n]);
        }
    }

    /// <summary>
    /// The threshold is marginBottom squared: with the default 20, a 20x20 image (400) is kept and
    /// a 19x21 image (399) is dropped. Setting Source.PageNumber moves the document to each queued
    /// page in turn and leaves it on the last one. foundProperties is shared by the CollectAtoms
    /// calls for all pages.
    /// </summary>
    public void CollectLayoutItems()
    {
        long minimumArea = this.GetMarginBottom() * this.GetMarginBottom();
        ISet<int> foundProperties = new HashSet<int>();
        List<PixMap> xobjectList = new List<PixMap>();
        for (int n = 0; n < this.pageNumbers.Count; n++)
        {
            this.Source.PageNumber = this.pageNumbers[n];
            PageRef page = (PageRef)this.Source.IndirectObjectStore[this.Source.CurrentPage];
            foreach (var atom in page.CollectAtoms(ManifestStrings.ResolveString(-42064151), true, true, false, true, foundProperties))
            {
                // Atoms that do not resolve to a PixMap are skipped.
                PixMap pixMap = page.ResolveObject(atom) as PixMap;
                if (pixMap != null && pixMap.Width * pixMap.Height >= minimumArea)
                {
                    xobjectList.Add(pixMap);
                }
            }
        }
        ThumbnailJob job = new ThumbnailJob(this);
        this.currentJob = job;
        for (int n = 0; n < xobjectList.Count; n++)
        {
            job.QueueThumbnail(xobjectList[n]);
        }
    }

    /// <summary>
    /// Both job value getters need a current job, since currentJob is dereferenced without a null
    /// check.
    /// </summary>
    public int GetJobValueOne()
    {
        return this.currentJob.dtu();
    }

    public int GetJobValueTwo()
    {
        return this.currentJob.dtt();
    }

    /// <summary>
    /// Returns at once when there is no job. A second call does nothing, because currentJob is
    /// cleared at the end.
    /// </summary>
    public void FinishJob()
    {
        if (this.currentJob == null)
        {
            return;
        }
        this.currentJob.SetColumnCount(this.GetColumnCount());
        ExportBase job = this.currentJob;
        // Count is read on every pass, so tasks added during Finish are also processed. For each
        // OcrTextImporter that found words, Source.FindNext is called when auto-fit is on.
        for (int n = 0; n < job.pendingTasks.Count; n++)
        {
            ContextBase context = job.pendingTasks[n];
            context.Finish();
            if (context is OcrTextImporter importer && importer.WordCount > 0 && this.GetIsAutoFit())
            {
                this.Source.FindNext();
            }
        }
        this.currentJob = null;
    }
}
