internal sealed partial class ExportSettings2 {
    /// <summary>
    /// Settings start inactive, disabled and visible at 96 dpi, with a resolved default label, a
    /// context rectangle and an alias map.
    /// </summary>
    protected bool active;
    protected bool enabled;
    protected XRect2 context = new XRect2();
    protected string label = ManifestStrings.ResolveString(-42065746);
    protected double dpi = 96;
    protected System.Collections.Generic.Dictionary<string, string> aliases = new System.Collections.Generic.Dictionary<string, string>();
    protected bool visible = true;
    /// <summary>
    /// Sets the context text and adds one alias entry, so the alias map never starts empty.
    /// </summary>
    public ExportSettings2() {
        context.Text = ManifestStrings.ResolveString(-42214931);
        aliases[ManifestStrings.ResolveString(-42214914)] = ManifestStrings.ResolveString(-42214966);
    }
    /// <summary>
    /// GetContext and GetAliases return the stored objects themselves, so changes made through them
    /// alter these settings.
    /// </summary>
    public XRect2 GetContext() {
        return context;
    }
    internal bool IsActive() {
        return active;
    }
    internal void SetActive(bool value) {
        active = value;
    }
    public string GetLabel() {
        return label;
    }
    public void SetLabel(string value) {
        label = value;
    }
    public double GetDpi() {
        return dpi;
    }
    public void SetDpi(double value) {
        dpi = value;
    }
    public System.Collections.Generic.Dictionary<string, string> GetAliases() {
        return aliases;
    }
    public bool IsVisible() {
        return visible;
    }
    public void SetVisible(bool value) {
        visible = value;
    }
    public bool IsEnabled() {
        return enabled;
    }
    public void SetEnabled(bool value) {
        enabled = value;
    }
}
