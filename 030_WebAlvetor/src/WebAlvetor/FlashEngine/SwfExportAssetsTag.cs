/*
 * Tag holding the array of assets the movie exports; it has no behaviour.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfExportAssetsTag : SwfTag
	{
		public SwfAsset[] Assets;
		
		public SwfExportAssetsTag(): base() { }

		public override SwfTagType TagType
		{
			get { return SwfTagType.ExportAssets; }
		}
	}
}
