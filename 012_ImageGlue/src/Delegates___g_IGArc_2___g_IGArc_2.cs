/// <summary>
/// Callback that receives the document store and the HTML context it runs against.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("The delegate called during HTML rendering.")]
internal delegate void HtmlRenderHandler(DocumentStore store, HtmlContext context);
