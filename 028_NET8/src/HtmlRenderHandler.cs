/*
 * A callback type that takes a name string and an untyped state object while HTML is rendered.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void HtmlRenderHandler(string name, object state);
