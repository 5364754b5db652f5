/// <summary>
/// Holds the settings for HTML conversion: viewport width, live links, CSS media, scripts,
/// background hiding, page timeout and retry count, repaint timeout, a post-load script, and worker
/// and FireShield file-access settings, plus Initialize, Validate and Execute operations. The
/// Category and Description attributes group and label each member for property grids that read
/// System.ComponentModel metadata.
/// </summary>
[System.ComponentModel.Category("Component")]
internal interface IConversionSettings
{
    [System.ComponentModel.Category("Operation")]
    void Initialize();
    
    [System.ComponentModel.Category("Operation")]
    int Validate(int value);

    [System.ComponentModel.Category("Operation")]
    int Execute(awm target);
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The CSS media to use.")]
    jj MediaType { get; set; }
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to hide background graphics on a page.")]
    bool HideBackgrounds { get; set; }
    
    /// <summary>
    /// Both timeouts are in milliseconds, as their Description attributes state, and RepaintTimeout
    /// only caps the wait when RepaintDelay is in use.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int PageTimeout { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
    int PageRetryCount { get; set; }
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    int RepaintTimeout { get; set; }
    
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A script to be run after the page is loaded.")]
    string PostLoadScript { get; set; }
    
    /// <summary>
    /// WorkerOptions and FireShieldSettings have no setter, so callers cannot swap these objects
    /// through this interface and can only change the objects returned.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The options for new worker processes.")]
    qb WorkerOptions { get; }
    
    /// <summary>
    /// The description is joined with + into one string, since attribute arguments must be
    /// compile-time constants.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The FireShield settings that dynamically determine the file access that should be allowed for " +
           "HTML conversion.")]
    baq FireShieldSettings { get; }
}
