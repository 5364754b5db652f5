/*
 * A filter that carries one SwfColorMatrix; FilterType always reports ColorMatrix.
 */
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfColorMatrixFilter : ISwfFilter
	{
		public SwfColorMatrix ColorMatrix;
		public SwfFilterType FilterType
		{
			get
			{
				return SwfFilterType.ColorMatrix;
			}
		}
	}
}
