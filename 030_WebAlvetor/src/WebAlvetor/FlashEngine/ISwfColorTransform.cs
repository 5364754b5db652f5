/*
 * Abstracts an SWF colour transform that converts to AlphaColorTransformD or a GDI+ ColorMatrix,
 * or maps one System.Drawing.Color; flags report identity, opacity and channel independence.
 */
using System.Windows.Media;
using System.Security;

namespace WebAlvetor.FlashEngine
{
	internal interface ISwfColorTransform
	{
		SwfColorTransformType TransformType { get; }
		AlphaColorTransformD ToAlphaColorTransformD();
		System.Drawing.Imaging.ColorMatrix ToColorMatrix();
		System.Drawing.Color Transform(System.Drawing.Color v);
		bool IsIdentity { get; }
		bool IsOpaque { get; }
		bool ColorIsIndependent { get; }
		bool AlphaIsIndependent { get; }
		double Alpha { get; }

	}
}
