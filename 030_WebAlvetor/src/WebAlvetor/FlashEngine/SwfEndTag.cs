/*
 * Carries no data, so the shared Instance is the only End tag ever created.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfEndTag : SwfTag
	{
		private SwfEndTag() : base() { }
		public static readonly SwfEndTag Instance = new SwfEndTag();
		
		public override SwfTagType TagType
		{
			get { return SwfTagType.End; }
		}
	}
}
