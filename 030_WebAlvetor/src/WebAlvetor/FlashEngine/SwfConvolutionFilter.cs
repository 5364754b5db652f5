/*
 * Data for a convolution filter: a divisor, a bias, a two-dimensional float matrix, a colour and
 * flags; FilterType reports Convolution.
 */
using System.Drawing;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfConvolutionFilter : ISwfFilter
	{
		public float Divisor;
		public float Bias;
		public float[,] Matrix;
		public Color Color;
		public SwfConvolutionFilterFlags FilterFlags;
		public SwfFilterType FilterType
		{
			get
			{
				return SwfFilterType.Convolution;
			}
		}
	}
}
