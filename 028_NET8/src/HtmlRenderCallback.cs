#pragma warning disable 1591

/// <summary>
/// A delegate that is called during HTML rendering.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("The delegate called during HTML rendering.")]
internal delegate void HtmlRenderCallback(oa sender, bew eRendered);
