/*
 * An event delegate taking a sender and IndirectObjectEventArgs, following the standard .NET event
 * pattern.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void IndirectObjectHandler(object sender, IndirectObjectEventArgs e);
