/*
 * Extends ISwfColoredFilter with Angle and Distance values, both read-only doubles.
 */
using System.Security;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBorderFilter : ISwfColoredFilter, ISwfFilter
	{
		double Angle { get; }
		double Distance { get; }

	}
}
