/*
 * Describes one grid column of a permissions editor: its bound field, heading, caption, width and
 * whether it uses a boolean editor; only CaptionWidth can change later.
 */
namespace Renraro.Logic.Permits {

	public class ColumnMetaData {
		public ColumnMetaData(string bindingName, string headingCaption, string caption, int captionWidth, bool boolEditor) {
			this.BindingName = bindingName;
			this.HeadingCaption = headingCaption;
			this.Caption = caption;
			this.CaptionWidth = captionWidth;
			this.BoolEditor = boolEditor;
		}
		public string BindingName { get; private set; }
		public string HeadingCaption { get; private set; }
		public string Caption { get; private set; }
		public int CaptionWidth { get; set; }
		public bool BoolEditor { get; private set; }
	}
}
