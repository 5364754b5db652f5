/*
 * Callback receiving a Document2 together with its EmbedSettings; it returns nothing to callers.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void FontCallback(Document2 document, EmbedSettings settings);
