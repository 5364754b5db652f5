/*
 * Pairs a font with a graphics-state snapshot as a hashable key for exported objects. Fill colour,
 * transparency, stroke colour and clip are read straight from that snapshot. Both public
 * constructors set their fields before calling CreateHash, so the hash is built from the final
 * values.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WebAlvetor.ABCpdf8.Helpers;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters
{
	internal class Style : HashableObject
	{
		protected PdfFont mFont = null;
		protected GraphicsStack.Snapshot mGraphicsStack = null;

		/// <summary>
		/// Leaves the font and the snapshot null and does not call CreateHash.
		/// </summary>
		protected Style()
		{
		}

		public Style(GraphicsStack.Snapshot inGraphicsStack)
		{
			mGraphicsStack = inGraphicsStack;
			CreateHash();
		}

		/// <summary>
		/// The one-argument constructor stores the caller's snapshot itself. This one stores a new
		/// Snapshot constructed from it.
		/// </summary>
		public Style(GraphicsStack.Snapshot inGraphicsStack, PdfFont inFont)
		{
			mGraphicsStack = new GraphicsStack.Snapshot(inGraphicsStack);
			mFont = inFont;
			CreateHash();
		}

		public override string ToString()
		{
			// A style without a font prints an empty name before the comma.
			return String.Format("{0},{1}", (mFont == null) ? "" : mFont.FullName, mGraphicsStack.ToString());
		}

		public PdfFont Font
		{
			get { return mFont; }
		}

		public GraphicsStack.Snapshot GraphicsStack
		{
			get { return mGraphicsStack; }
		}

		public System.Windows.Media.Color Fill 
		{ 
			get { return GraphicsStack.Fill.Color; }
		}

		public PdfTransparencyInfo Transparency
		{
			get { return GraphicsStack.Fill.TransparencyInfo; }
		}

		public System.Windows.Media.Color Stroke 
		{
			get { return GraphicsStack.Stroke.Color; }
		}

		public RenderUtils.GeometryProxy Clip
		{
			get { return GraphicsStack.Clip != null ? GraphicsStack.Clip :  null; }
		}
	}
}
