/*
 * Handler taking a sender and CancelArgs, shaped like the standard event handler signature.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void EventHandler(object sender, CancelArgs e);
