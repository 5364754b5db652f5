/*
 * Enumerates form field kinds as 0 to 6, from pushbutton through signature, with Unknown as 7.
 * Every value carries Settings category and description attributes, so designers can label it.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("FieldType Enumeration.")]
internal enum FormFieldType : int
{
	[Category("Settings")]
	[Description("Pushbutton Type.")]
	Pushbutton = 0,

	[Category("Settings")]
	[Description("Checkbox Type.")]
	Checkbox = 1,

	[Category("Settings")]
	[Description("Radio Type.")]
	Radio = 2,

	[Category("Settings")]
	[Description("Text Type.")]
	Text = 3,

	[Category("Settings")]
	[Description("List Type.")]
	List = 4,

	[Category("Settings")]
	[Description("Combo Type.")]
	Combo = 5,

	[Category("Settings")]
	[Description("Signature Type.")]
	Signature = 6,

	[Category("Settings")]
	[Description("Unknown Type.")]
	Unknown = 7,
}
