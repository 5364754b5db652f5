namespace WebAlvetor.ABCpdf6 {
	using System.ComponentModel;
	using WebAlvetor.ABCpdf6.Objects;

	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The delegate called during HTML rendering.")]
	internal delegate void HtmlCallback(string stage, object page);

}
