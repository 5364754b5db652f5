/*
 * Describes a bevel SWF filter: border and colored filter settings plus shadow and highlight
 * colours.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using System.Security;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBevelFilter : ISwfBorderFilter, ISwfColoredFilter, ISwfFilter
	{
		SwfBitmapFilterType Type { get; }
		/// <summary>
		/// System.Drawing is qualified because System.Windows.Media also defines Color.
		/// </summary>
		System.Drawing.Color ShadowColor { get; }
		double ShadowAlpha255 { get; }
		System.Drawing.Color HighlightColor { get; }
		double HighlightAlpha255 { get; }

	}
}
