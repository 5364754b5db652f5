/*
 * Read-only blur filter settings: X and Y blur amounts and quality.
 */
using System.Security;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBlurFilter : ISwfFilter
	{
		double BlurX { get; }
		double BlurY { get; }
		int Quality { get; }

	}
}
