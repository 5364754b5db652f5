/*
 * Read-only settings shared by colored SWF filters: X/Y blur, strength, quality and knockout,
 * declared here separately from ISwfBlurFilter.
 */
using System.Security;
using System.Drawing.Imaging;
using System.Windows.Media.Effects;

namespace WebAlvetor.FlashEngine
{
	#region ISwfColoredFilter
	internal interface ISwfColoredFilter : ISwfFilter
	{
		double BlurX { get; }
		double BlurY { get; }
		double Strength { get; }
		int Quality { get; }
		bool Knockout { get; }

	}
	#endregion
}
