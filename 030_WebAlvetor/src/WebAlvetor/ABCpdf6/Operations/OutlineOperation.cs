namespace WebAlvetor.ABCpdf6.Operations {
	using System.ComponentModel;

	/// <summary>
	/// Represents the method that handles the event of performing an 
	/// Operation on an IndirectObject.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
	internal delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);

	/// <summary>
	/// Represents the method that handles the event of performing an 
	/// Operation on an IndirectObject.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
	internal delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);

}
