/*
 * Holds a string value with a RefreshConversion and converts to and from an HtmlParameterJSON
 * record. The record's Title carries the value, and Priority carries the conversion as an integer.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

using WebAlvetor.ImageGlue.Internal;


[StructLayout(LayoutKind.Auto)]
[Category("Settings")]
internal struct HtmlParameter {
	private string _value;
	private RefreshConversion _conversion;
	[Category("Settings")]
	[Description("HtmlParameter constructor.")]
	public HtmlParameter(HtmlParameter in_Source) {
		this._value=in_Source._value;
		this._conversion=in_Source._conversion;
		}
	internal HtmlParameter(HtmlParameterJSON in_In) {
		this._value=in_In.Title;
		// The enum cast performs no check, so a Priority with no matching RefreshConversion member
		// is kept as is.
		this._conversion=(RefreshConversion)in_In.Priority;
		}
	[Category("Settings")]
	[Description("The parameter value.")]
	public string Value{
		get{return _value;}
		set{_value=value;}
		}
	[Category("Settings")]
	[Description("The conversion for the value.")]
	public RefreshConversion Conversion{
		get{return _conversion;}
		set{_conversion=value;}
		}
	/// <summary>
	/// Round trip: a parameter built from a record gives back the same Title and Priority.
	/// Reserved, Count and Name come from the arguments, not from that record.
	/// </summary>
	internal HtmlParameterJSON ToRecord(int in_Action , int in_Format , string in_Key) {
		return new HtmlParameterJSON() {
			Reserved = in_Action,
			Count = in_Format,
			Name = in_Key,
			Title = _value,
			Priority =(int)_conversion
			};
		}
}
