/*
 * Describes a bitmap fill, usable as plain or morph fill: its bitmap-defining tag and matrix.
 */
using System.Windows.Media;
using System.Security;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBitmapFillStyle : ISwfFillStyle, ISwfMorphFillStyle
	{
		SwfDefineBitsBaseTag Character { get; }
		ISwfMatrix Matrix { get; }

	}
}
