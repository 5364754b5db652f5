/*
 * Draws into a PDF content stream and keeps a copy of the graphics state beside it (matrix, fill
 * and stroke colour, line style, clip ExtGState), so that operators matching the current state are
 * not written again. Save and Restore write the stream's save and restore and also push and pop a
 * copy of that state. Callers pass an outSaved flag: any setter that has to install an ExtGState
 * saves once, sets the flag, and leaves the matching Restore to the caller. Each fill or stroke
 * picks a colour or pen, appends the path, adds its extent to a running bounding box, then fills,
 * strokes or clips. The finished content, resources and bounds can then be packaged as a
 * transparency group XObject and wrapped in a soft-mask ExtGState.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WebAlvetor.FlashEngine
{
	internal abstract class PdfGraphics
	{
		/// <summary>
		/// Holds copies of _state pushed by Save and popped by Restore; its depth must follow the
		/// save/restore nesting written to _content, or the state shown here drifts from the PDF's.
		/// </summary>
		private Stack<PdfGraphicsState> _stateStack;
		/// <summary>
		/// The live state; setters compare requests against it to skip redundant operators, and
		/// Restore replaces it with the popped copy.
		/// </summary>
		private PdfGraphicsState _state;
		private PdfResourceDictionary _resourceDict;
		/// <summary>
		/// Union of everything drawn, each extent mapped through the matrix current at draw time;
		/// null means nothing has been drawn yet.
		/// </summary>
		private RectD _bounds;
		private PdfContentStream _content;
		/// <summary>
		/// Snapshot of the state matrix taken by SetExternalMatrix; IntersectExternalBounds maps
		/// outside clip rectangles through it into the space of _bounds.
		/// </summary>
		private MatrixD _externalMatrix;

		public PdfGraphics(PdfGraphicsCache cache)
		{
			_stateStack = new Stack<PdfGraphicsState>();
			_state = new PdfGraphicsState();
			_resourceDict = new PdfResourceDictionary();
			_content = new PdfContentStream(cache);
			// One slot per byte alpha value, so SetFillAlpha and SetStrokeAlpha index directly by
			// alpha; slots are filled lazily on first use.
			_fillAlphaList = new Resource<IO.Object>[256];
			_strokeAlphaList = new Resource<IO.Object>[256];
		}

		#region OUTER WORLD
		public PdfGraphicsCache Cache
		{
			get { return _content.Cache; }
		}
		public PdfGraphicsState GraphicsState
		{
			get { return _state; }
		}
		public PdfResourceDictionary ResourceDictionary
		{
			get { return _resourceDict; }
		}
		public RectD Bounds
		{
			get { return _bounds; }
		}
		public PdfContentStream ContentStream
		{
			get { return _content; }
		}
		public MatrixD ExternalMatrix
		{
			get { return _externalMatrix; }
		}
		/// <summary>
		/// Resets the stack, state, resources, bounds, stream and both alpha caches;
		/// _externalMatrix is not touched here.
		/// </summary>
		public virtual void ClearContent()
		{
			_stateStack.Clear();
			_state.Clear();
			_resourceDict.Clear();
			_bounds = null;
			_content.Clear();
			Array.Clear(_fillAlphaList, 0, _fillAlphaList.Length);
			Array.Clear(_strokeAlphaList, 0, _strokeAlphaList.Length);
		}
		/// <summary>
		/// A null _bounds stays null, and a null rect drops the bounds entirely. Otherwise rect is
		/// mapped through the external matrix with GetRectBounds before the intersection, or taken
		/// as is when no external matrix was set.
		/// </summary>
		public void IntersectExternalBounds(RectD rect)
		{
			if (_bounds == null)
				return;
			if (rect == null)
			{
				_bounds = null;
				return;
			}
			if (_externalMatrix == null)
			{
				_bounds = RectD.Intersect(_bounds, rect);
				return;
			}
			double x, y, width, height;
			_externalMatrix.GetRectBounds(rect, out x, out y, out width, out height);
			_bounds = RectD.Intersect(_bounds, x, y, width, height);
		}
		private void UnionBounds(RectD rect)
		{
			if (rect == null)
				return;

			UnionBounds(rect.X, rect.Y, rect.Width, rect.Height);
		}
		private void UnionBounds(RectD rect, double lineWidth)
		{
			if (rect == null)
				return;

			UnionBounds(rect.X, rect.Y, rect.Width, rect.Height, lineWidth);
		}
		private void UnionBounds(double x, double y, double width, double height)
		{
			UnionBounds(x, y, width, height, 0);
		}
		/// <summary>
		/// A positive line width pads the box by half the width on every side before mapping, e.g.
		/// width 2 on (10,10,100,50) gives (9,9,102,52). The !(lineWidth &gt; 0) test also sends
		/// NaN down the unpadded branch. The first draw creates _bounds and later draws union into
		/// it.
		/// </summary>
		private void UnionBounds(double x, double y, double width, double height, double lineWidth)
		{
			if (!(lineWidth > 0))
			{
				_state.Matrix.GetRectBounds(x, y, width, height, out x, out y, out width, out height);
			}
			else
			{
				double lineWidthD2 = lineWidth / 2;
				_state.Matrix.GetRectBounds(
					x - lineWidthD2, y - lineWidthD2,
					width + lineWidth, height + lineWidth,
					out x, out y, out width, out height);
			}

			if (_bounds == null)
				_bounds = new RectD(x, y, width, height);
			else
				_bounds.Union(x, y, width, height);
		}
		public bool CompressExternalContent
		{
			get { return GetObjectManager().CompressExternalContent; }
		}
		public string GetInfo(int id, string type)
		{
			return GetObjectManager().GetInfo(id, type);
		}
		public void SetInfo(int id, string type, string info)
		{
			GetObjectManager().SetInfo(id, type, info);
		}
		public void SetInfo(int id, string type, int info)
		{
			GetObjectManager().SetInfo(id, type, info);
		}
		public IO.Stream NewStreamObject(string value)
		{
			return GetObjectManager().NewStreamObject(value);
		}
		public IO.Object NewObject(string value)
		{
			return GetObjectManager().NewObject(value);
		}
		/// <summary>
		/// Every object, stream and alpha ExtGState in this class is created through the manager a
		/// subclass returns here.
		/// </summary>
		public abstract PdfObjectManager GetObjectManager();
		protected PdfName AddXObject(IO.Stream obj)
		{
			return _resourceDict.AddXObject(obj);
		}
		protected PdfName GetXObjectName(IO.Stream obj)
		{
			return _resourceDict.GetXObjectName(obj);
		}
		protected PdfName AddExtGState(IO.Object obj)
		{
			return _resourceDict.AddExtGState(obj);
		}
		protected PdfName GetExtGStateName(IO.Object obj)
		{
			return _resourceDict.GetExtGStateName(obj);
		}
		protected PdfName AddPattern(IO.Object obj)
		{
			return _resourceDict.AddPattern(obj);
		}
		protected PdfName GetPatternName(IO.Object obj)
		{
			return _resourceDict.GetPatternName(obj);
		}
		protected PdfName AddFont(PdfTypeTDObject.FontDict obj)
		{
			return _resourceDict.AddFont(obj);
		}
		protected Resource<PdfTypeTDObject.FontDict> GetFont(PdfTypeTDObject.FontDict obj)
		{
			return _resourceDict.GetFont(obj);
		}

		#endregion
		#region CONTENT WORLD
		/// <summary>
		/// Takes _state.Matrix.Clone() at call time as the reference for later external bounds.
		/// </summary>
		public void SetExternalMatrix()
		{
			_externalMatrix = _state.Matrix.Clone();
		}
		/// <summary>
		/// Each Save must be paired with a Restore; Restore on an empty stack throws
		/// InvalidOperationException from Stack.Pop.
		/// </summary>
		public void Save()
		{
			_content.Save();
			_stateStack.Push(new PdfGraphicsState(_state));
		}
		public void Restore()
		{
			_content.Restore();
			_state = _stateStack.Pop();
		}
		public void DebugMarkState(bool subtractOne)
		{
		}
		public void DebugCheckState(bool subtractOne)
		{
		}
		public bool TryConcatenateMatrix(ISwfMatrix matrix)
		{
			return TryConcatenateMatrix(matrix.ToMatrixD());
		}
		/// <summary>
		/// Multiplies the current matrix by matrix and refuses a product that cannot be inverted
		/// (for example a zero scale), leaving stream and state untouched and returning false so
		/// the caller can skip drawing. While a clip ExtGState is active, MatrixAfterClipExtGState
		/// also collects the matrices concatenated since that ExtGState was set.
		/// </summary>
		public bool TryConcatenateMatrix(MatrixD matrix)
		{
			MatrixD newMatrix = new MatrixD(_state.Matrix, matrix);
			if (!newMatrix.IsInvertible)
				return false;
			_content.ConcatenateMatrix(matrix);
			_state.Matrix = newMatrix;
			if (_state.ClipExtGState.Value != null)
			{
				if (_state.MatrixAfterClipExtGState == null)
					_state.MatrixAfterClipExtGState = matrix.Clone();
				else
					_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
			}
			return true;
		}
		public void TrySaveAndConcatenateMatrix(out bool outSaved, ISwfMatrix matrix)
		{
			TrySaveAndConcatenateMatrix(out outSaved, matrix.ToMatrixD());
		}
		/// <summary>
		/// Same as TryConcatenateMatrix but saves first; when the product is not invertible nothing
		/// is saved and outSaved is false, so the caller must not Restore.
		/// </summary>
		public void TrySaveAndConcatenateMatrix(out bool outSaved, MatrixD matrix)
		{
			MatrixD newMatrix = new MatrixD(_state.Matrix, matrix);
			if (!newMatrix.IsInvertible)
			{
				outSaved = false;
				return;
			}
			Save();
			outSaved = true;
			_content.ConcatenateMatrix(matrix);
			_state.Matrix = newMatrix;
			if (_state.ClipExtGState.Value != null)
			{
				if (_state.MatrixAfterClipExtGState == null)
					_state.MatrixAfterClipExtGState = matrix.Clone();
				else
					_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
			}
		}
		/// <summary>
		/// The callee may set outInvoke to false to cancel; it may also Save and set it to true,
		/// which the caller then restores.
		/// </summary>
		public delegate void InvocationMethod(ref bool outInvoke);
		/// <summary>
		/// The invertibility test runs before invoke, and invoke runs before the matrix is
		/// concatenated, so whatever invoke draws or clips is still in the pre-matrix coordinates.
		/// </summary>
		public void TryInvokeAndConcatenateMatrix(ref bool outInvoke, MatrixD matrix, InvocationMethod invoke)
		{
			MatrixD newMatrix = new MatrixD(_state.Matrix, matrix);
			if (!newMatrix.IsInvertible)
			{
				outInvoke = false;
				return;
			}
			invoke(ref outInvoke);
			if (!outInvoke)
				return;
			_content.ConcatenateMatrix(matrix);
			_state.Matrix = newMatrix;
			if (_state.ClipExtGState.Value != null)
			{
				if (_state.MatrixAfterClipExtGState == null)
					_state.MatrixAfterClipExtGState = matrix.Clone();
				else
					_state.MatrixAfterClipExtGState = new MatrixD(_state.MatrixAfterClipExtGState, matrix);
			}
		}
		/// <summary>
		/// Compared by Value, so passing the ExtGState already in force writes nothing. On a change
		/// the gs operator is written and the matrix accumulation starts over, because later
		/// matrices are relative to the new ExtGState.
		/// </summary>
		public void SetClipExtGState(Resource<IO.Object> resource)
		{
			if (_state.ClipExtGState.Value == resource.Value)
				return;
			_content.SetExtGState(resource.Name);
			_state.ClipExtGState = resource;
			_state.MatrixAfterClipExtGState = null;
		}
		abstract protected Resource<IO.Object> GetMaskExtGStateName(PdfImageColor color, out bool outTransformed);
		abstract protected Resource<IO.Object> GetMaskExtGStateName(PdfPatternColor color, RectD bounds);
		/// <summary>
		/// An image XObject fills the unit square of its own space, so its extent is (0,0,1,1)
		/// under the current matrix.
		/// </summary>
		protected void DoImage(PdfName name)
		{
			_content.DoXObject(name);
			UnionBounds(0, 0, 1, 1);
		}
		public void DoFormXObject(Resource<FormXObject> resource)
		{
			_content.DoXObject(resource.Name);
			UnionBounds(resource.Value.Bounds);
		}
		/// <summary>
		/// The RGB setter never installs a pattern mask, so this overload needs no immediate save;
		/// bounds is taken from the caller and not measured from the text.
		/// </summary>
		public void FillText(Color color, Resource<PdfTypeTDObject.FontDict> resource, double fontSize, string content, RectD bounds, ref bool outSaved)
		{
			if (!SetFillColor(color, ref outSaved))
				return;
			_content.BeginText(resource.Name, fontSize);
			_content.Append(content);
			UnionBounds(bounds);
		}
		public void FillText(PdfColor color, Resource<PdfTypeTDObject.FontDict> resource, double fontSize, string content, RectD bounds,
				ref bool outSaved)
		{
			// Set only when a pattern mask ExtGState is installed; the finally restores it so the
			// mask covers this text alone.
			bool immediateSaved = false;
			try
			{
				if (!SetFillColor(color, ref outSaved, ref immediateSaved, bounds))
					return;
				_content.BeginText(resource.Name, fontSize);
				_content.Append(content);
				UnionBounds(bounds);
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		/// <summary>
		/// Clips with nonzero winding and adds nothing to the bounds.
		/// </summary>
		public void ClipRectangle(RectD rect)
		{
			_content.AddRectangle(rect);
			_content.ClipWinding();
		}
		/// <summary>
		/// An empty path clips to the cache's EmptyRect, so later drawing is hidden rather than the
		/// clip being left unchanged.
		/// </summary>
		public void ClipPathAlternate(PdfGraphicsPath gpath)
		{
			PdfContentStream gpathContent = gpath.ContentStream;
			if (gpathContent.OperationCount <= 0)
			{
				ClipRectangle(_content.Cache.EmptyRect);
				return;
			}
			_content.Append(gpathContent);
			_content.ClipAlternate();
		}
		/// <summary>
		/// Alpha 0 makes SetFillColor return false, so nothing is written or added to the bounds.
		/// </summary>
		public void FillRectangle(Color color, RectD rect, ref bool outSaved)
		{
			if (!SetFillColor(color, ref outSaved))
				return;
			_content.AddRectangle(rect);
			UnionBounds(rect);
			_content.FillWinding();
		}
		public void FillRectangle(PdfColor color, RectD rect, ref bool outSaved)
		{
			// An image colour cannot be used as a fill, so the rectangle becomes a clip and the
			// image is painted through it; the delegate saves first because only a Restore can
			// undo a clip.
			PdfImageColor colorImage = color as PdfImageColor;
			if (colorImage != null)
			{
				DoImage(colorImage, delegate(ref bool outSaved1)
				{
					if (!outSaved1)
					{
						Save();
						outSaved1 = true;
					}
					_content.AddRectangle(rect);
					UnionBounds(rect);
					_content.ClipWinding();
				});
				return;
			}
			bool immediateSaved = false;
			try
			{
				if (!SetFillColor(color, ref outSaved, ref immediateSaved, rect))
					return;
				_content.AddRectangle(rect);
				UnionBounds(rect);
				_content.FillWinding();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		/// <summary>
		/// An empty path writes nothing and leaves colour and bounds unchanged.
		/// </summary>
		public void FillPathWinding(PdfColor color, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream content = gpath.ContentStream;
			if (content.OperationCount <= 0)
				return;
			PdfImageColor colorImage = color as PdfImageColor;
			if (colorImage != null)
			{
				DoImage(colorImage, delegate(ref bool outSaved1)
				{
					if (!outSaved1)
					{
						Save();
						outSaved1 = true;
					}
					_content.Append(content);
					UnionBounds(gpath.Bounds);
					_content.ClipWinding();
				});
				return;
			}
			bool immediateSaved = false;
			try
			{
				if (!SetFillColor(color, ref outSaved, ref immediateSaved, gpath.Bounds))
					return;
				_content.Append(content);
				UnionBounds(gpath.Bounds);
				_content.FillWinding();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		/// <summary>
		/// Same as FillPathWinding but fills and clips by the even-odd rule.
		/// </summary>
		public void FillPathAlternate(PdfColor color, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream content = gpath.ContentStream;
			if (content.OperationCount <= 0)
				return;
			PdfImageColor colorImage = color as PdfImageColor;
			if (colorImage != null)
			{
				DoImage(colorImage, delegate(ref bool outSaved1)
				{
					if (!outSaved1)
					{
						Save();
						outSaved1 = true;
					}
					_content.Append(content);
					UnionBounds(gpath.Bounds);
					_content.ClipAlternate();
				});
				return;
			}
			bool immediateSaved = false;
			try
			{
				if (!SetFillColor(color, ref outSaved, ref immediateSaved, gpath.Bounds))
					return;
				_content.Append(content);
				UnionBounds(gpath.Bounds);
				_content.FillAlternate();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		/// <summary>
		/// When the image has a mask, the subclass resolves an ExtGState for it and the state is
		/// saved. If it reports transformed, the ExtGState is written at once, before the clip and
		/// image matrix; otherwise it is written after both, just before the image is painted.
		/// invoke clips to the shape, the image matrix is concatenated, and the finally restores
		/// whatever was saved.
		/// </summary>
		private void DoImage(PdfImageColor color, InvocationMethod invoke)
		{
			bool saved = false;
			MatrixD matrix = color.Matrix;
			try
			{
				Resource<IO.Object> extGState = new Resource<IO.Object>();
				if (color.Image.Mask != null)
				{
					bool transformed;
					extGState = GetMaskExtGStateName(color, out transformed);
					if (extGState.IsEmpty)
						return;
					Save();
					saved = true;
					if (transformed)
					{
						_content.SetExtGState(extGState.Name);
						extGState = Resource<IO.Object>.Empty;
					}
				}
				if (matrix != null && !matrix.IsIdentity)
				{
					// Invoke clips to the shape and adds it to the bounds before the image
					// matrix is concatenated.
					bool wasSaved = saved;
					// On a non-invertible product or a cancelled invoke, saved comes back false;
					// putting wasSaved back keeps the Save from the mask step paired with the
					// finally's Restore.
					TryInvokeAndConcatenateMatrix(ref saved, matrix, invoke);
					if (!saved)
					{
						saved = wasSaved;
						return;
					}
				}
				else
					invoke(ref saved);
				if (!extGState.IsEmpty)
					_content.SetExtGState(extGState.Name);
				_content.DoXObject(color.Name);
			}
			finally
			{
				if (saved)
					Restore();
			}
		}
		/// <summary>
		/// The pen's width pads the bounds by half on each side, both in SetPen and in UnionBounds.
		/// </summary>
		public void DrawRectangle(PdfPen pen, RectD rect, ref bool outSaved)
		{
			bool immediateSaved = false;
			try
			{
				if (!SetPen(pen, ref outSaved, ref immediateSaved, rect))
					return;
				_content.AddRectangle(rect);
				UnionBounds(rect, pen.Width);
				_content.Stroke();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		public void DrawPath(PdfPen pen, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream content = gpath.ContentStream;
			if (content.OperationCount <= 0)
				return;
			bool immediateSaved = false;
			try
			{
				if (!SetPen(pen, ref outSaved, ref immediateSaved, gpath.Bounds))
					return;
				_content.Append(content);
				UnionBounds(gpath.Bounds, pen.Width);
				_content.Stroke();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		public void DrawClosedPath(PdfPen pen, PdfGraphicsPath gpath, ref bool outSaved)
		{
			PdfContentStream content = gpath.ContentStream;
			if (content.OperationCount <= 0)
				return;
			bool immediateSaved = false;
			try
			{
				if (!SetPen(pen, ref outSaved, ref immediateSaved, gpath.Bounds))
					return;
				_content.Append(content);
				UnionBounds(gpath.Bounds, pen.Width);
				// Closes the last subpath before stroking, so its end joins its start.
				_content.CloseAndStroke();
			}
			finally
			{
				if (immediateSaved)
					Restore();
			}
		}
		private Resource<IO.Object>[] _fillAlphaList;
		private Resource<IO.Object>[] _strokeAlphaList;
		/// <summary>
		/// On a cache miss it asks the object manager for an ExtGState with this alpha, registers
		/// it in the resources and caches its name and object; a later call with the same alpha
		/// reuses the name. A failure returns false before any Save. On success it saves once, if
		/// not already saved, so the caller's Restore also removes the alpha.
		/// </summary>
		public bool SetFillAlpha(byte alpha, ref bool outSaved)
		{
			PdfName name;
			if (!_fillAlphaList[alpha].IsEmpty)
				name = _fillAlphaList[alpha].Name;
			else
			{
				IO.Object extGState = GetObjectManager().GetFillAlphaExtGState(alpha);
				if (extGState == null)
					return false;
				name = AddExtGState(extGState);
				if (name == null)
					return false;
				_fillAlphaList[alpha].Name = name;
				_fillAlphaList[alpha].Value = extGState;
			}
			if (!(outSaved))
			{
				Save();
				outSaved = true;
			}
			_content.SetExtGState(name);
			return true;
		}
		/// <summary>
		/// Stroke counterpart of SetFillAlpha, with its own cache and ExtGState source.
		/// </summary>
		public bool SetStrokeAlpha(byte alpha, ref bool outSaved)
		{
			PdfName name;
			if (!_strokeAlphaList[alpha].IsEmpty)
				name = _strokeAlphaList[alpha].Name;
			else
			{
				IO.Object extGState = GetObjectManager().GetStrokeAlphaExtGState(alpha);
				if (extGState == null)
					return false;
				name = AddExtGState(extGState);
				if (name == null)
					return false;
				_strokeAlphaList[alpha].Name = name;
				_strokeAlphaList[alpha].Value = extGState;
			}
			if (!(outSaved))
			{
				Save();
				outSaved = true;
			}
			_content.SetExtGState(name);
			return true;
		}
		/// <summary>
		/// A colour other than RGB counts as alpha 255. With the same alpha only rg is written.
		/// With a different alpha: if already saved and going from translucent back to opaque,
		/// Restore drops the alpha ExtGState; otherwise alpha 0 fails and any other alpha goes
		/// through SetFillAlpha. Example: current (255,0,0,A=255) to (255,0,0,A=128) writes only
		/// the alpha ExtGState, since RGB is unchanged.
		/// </summary>
		private bool SetFillColor(Color color, ref bool outSaved)
		{
			PdfRgbColor currentColor = _state.FillColor as PdfRgbColor;
			if (currentColor != null && currentColor.Color == color)
				return true;
			if (color.A == (currentColor != null ? currentColor.Color.A : 255))
				_content.SetFillRgbColor(color);
			else
			{
				if (outSaved && color.A >= 255 && currentColor != null && currentColor.Color.A < 255)
				{
					Restore();
					outSaved = false;
				}
				else if (color.A <= 0 || !SetFillAlpha(color.A, ref outSaved))
					return false;
				if (currentColor == null || color.R != currentColor.Color.R || color.G != currentColor.Color.G || color.B != currentColor.Color.B)
					_content.SetFillRgbColor(color);
			}
			_state.FillColor = new PdfRgbColor(color);
			return true;
		}
		/// <summary>
		/// Null bounds fails at once, and an Equals match writes nothing. RGB follows the rules of
		/// the Color overload. Gray and pattern colours must first get rid of a translucent RGB
		/// alpha, by Restore when saved or else by an alpha 255 ExtGState. Any other colour type
		/// returns false.
		/// </summary>
		private bool SetFillColor(PdfColor color, ref bool outSaved, ref bool outImmediateSaved, RectD bounds)
		{
			if (bounds == null)
				return false;
			if (_state.FillColor.Equals(color))
				return true;
			PdfRgbColor currentRgbColor = _state.FillColor as PdfRgbColor;
			PdfRgbColor rgbColor = color as PdfRgbColor;
			if (rgbColor != null)
			{
				if (rgbColor.Color.A == (currentRgbColor != null ? currentRgbColor.Color.A : 255))
					_content.SetFillRgbColor(rgbColor.Color);
				else
				{
					if (outSaved && rgbColor.Color.A >= 255 && currentRgbColor != null && currentRgbColor.Color.A < 255)
					{
						Restore();
						outSaved = false;
					}
					else if (rgbColor.Color.A <= 0 || !SetFillAlpha(rgbColor.Color.A, ref outSaved))
						return false;
					if (currentRgbColor == null || rgbColor.Color.R != currentRgbColor.Color.R || rgbColor.Color.G != currentRgbColor.Color.G || rgbColor.Color.B != currentRgbColor.Color.B)
						_content.SetFillRgbColor(rgbColor.Color);
				}
			}
			else
			{
				PdfGrayColor grayColor = color as PdfGrayColor;
				if (grayColor != null)
				{
					if (currentRgbColor != null)
					{
						if (currentRgbColor.Color.A < 255)
						{
							if (outSaved)
							{
								Restore();
								outSaved = false;
							}
							else if (!SetFillAlpha(255, ref outSaved))
								return false;
						}
					}
					_content.SetFillGrayColor(grayColor.Color);
				}
				else
				{
					PdfPatternColor patternColor = color as PdfPatternColor;
					if (patternColor != null)
					{
						Resource<IO.Object> patternExtGState = new Resource<IO.Object>();
						if (patternColor.Pattern.Mask != null)
						{
							// The subclass builds the mask from bounds; an empty result fails the
							// fill before any operator is written.
							patternExtGState = GetMaskExtGStateName(patternColor, bounds);
							if (patternExtGState.IsEmpty)
								return false;
						}
						if (currentRgbColor != null)
						{
							if (currentRgbColor.Color.A < 255)
							{
								if (outSaved)
								{
									Restore();
									outSaved = false;
								}
								else if (!SetFillAlpha(255, ref outSaved))
									return false;
							}
						}
						// The mask ExtGState gets its own save and sets outImmediateSaved, so the
						// caller restores right after this single paint, separately from outSaved.
						if (!patternExtGState.IsEmpty)
						{
							Save();
							outImmediateSaved = true;
							_content.SetExtGState(patternExtGState.Name);
						}
						// When a pattern is already the fill colour, the pattern-only setter is
						// used; otherwise the full pattern colour setter.
						if (_state.FillColor is PdfPatternColor)
							_content.SetFillPatternColorOnly(patternColor.Name);
						else
							_content.SetFillPatternColor(patternColor.Name);
					}
					else
						return false;
				}
			}
			_state.FillColor = color;
			return true;
		}
		/// <summary>
		/// Stroke mirror of the PdfColor fill setter; it uses SetStrokeAlpha and the stroke
		/// operators and checks and records StrokeColor.
		/// </summary>
		private bool SetStrokeColor(PdfColor color, ref bool outSaved, ref bool outImmediateSaved, RectD bounds)
		{
			if (bounds == null)
				return false;
			if (_state.StrokeColor.Equals(color))
				return true;
			PdfRgbColor currentRgbColor = _state.StrokeColor as PdfRgbColor;
			PdfRgbColor rgbColor = color as PdfRgbColor;
			if (rgbColor != null)
			{
				if (rgbColor.Color.A == (currentRgbColor != null ? currentRgbColor.Color.A : 255))
					_content.SetStrokeRgbColor(rgbColor.Color);
				else
				{
					if (outSaved && rgbColor.Color.A >= 255 && currentRgbColor != null && currentRgbColor.Color.A < 255)
					{
						Restore();
						outSaved = false;
					}
					else if (rgbColor.Color.A <= 0 || !SetStrokeAlpha(rgbColor.Color.A, ref outSaved))
						return false;
					if (currentRgbColor == null || rgbColor.Color.R != currentRgbColor.Color.R || rgbColor.Color.G != currentRgbColor.Color.G || rgbColor.Color.B != currentRgbColor.Color.B)
						_content.SetStrokeRgbColor(rgbColor.Color);
				}
			}
			else
			{
				PdfGrayColor grayColor = color as PdfGrayColor;
				if (grayColor != null)
				{
					if (currentRgbColor != null)
					{
						if (currentRgbColor.Color.A < 255)
						{
							if (outSaved)
							{
								Restore();
								outSaved = false;
							}
							else if (!SetStrokeAlpha(255, ref outSaved))
								return false;
						}
					}
					_content.SetStrokeGrayColor(grayColor.Color);
				}
				else
				{
					PdfPatternColor patternColor = color as PdfPatternColor;
					if (patternColor != null)
					{
						Resource<IO.Object> patternExtGState = new Resource<IO.Object>();
						if (patternColor.Pattern.Mask != null)
						{
							patternExtGState = GetMaskExtGStateName(patternColor, bounds);
							if (patternExtGState.IsEmpty)
								return false;
						}
						if (currentRgbColor != null)
						{
							if (currentRgbColor.Color.A < 255)
							{
								if (outSaved)
								{
									Restore();
									outSaved = false;
								}
								else if (!SetStrokeAlpha(255, ref outSaved))
									return false;
							}
						}
						if (!patternExtGState.IsEmpty)
						{
							Save();
							outImmediateSaved = true;
							_content.SetExtGState(patternExtGState.Name);
						}
						if (_state.StrokeColor is PdfPatternColor)
							_content.SetStrokePatternColorOnly(patternColor.Name);
						else
							_content.SetStrokePatternColor(patternColor.Name);
					}
					else
						return false;
				}
			}
			_state.StrokeColor = color;
			return true;
		}
		/// <summary>
		/// Bounds are padded by half the width on each side before the colour is chosen, so a
		/// pattern mask covers the stroke; width 4 on (0,0,10,10) gives (-2,-2,14,14). Operators
		/// already written stay in force if the result is false, and the caller's finally still
		/// handles immediateSaved.
		/// </summary>
		private bool SetPen(PdfPen pen, ref bool outSaved, ref bool immediateSaved, RectD bounds)
		{
			if (bounds != null && pen.Width > 0)
			{
				double pad = pen.Width / 2;
				bounds = new RectD(bounds.X - pad, bounds.Y - pad, bounds.Width + pen.Width, bounds.Height + pen.Width);
			}
			if (!SetStrokeColor(pen.Color, ref outSaved, ref immediateSaved, bounds))
				return false;
			if (pen.Width != _state.LineWidth)
			{
				// A change between two widths that are both zero or less writes nothing and leaves
				// LineWidth as it was.
				if (pen.Width > 0 || _state.LineWidth > 0)
				{
					_content.SetLineWidth(pen.Width);
					_state.LineWidth = pen.Width;
				}
			}
			if (pen.LineCap != _state.LineCap)
			{
				_content.SetLineCap(pen.LineCap);
				_state.LineCap = pen.LineCap;
			}
			if (pen.LineJoin != _state.LineJoin)
			{
				_content.SetLineJoin(pen.LineJoin);
				_state.LineJoin = pen.LineJoin;
			}
			// Round and bevel joins do not use the miter limit, so it is written and recorded only
			// for other joins.
			if ((pen.LineJoin != LineJoin.Round && pen.LineJoin != LineJoin.Bevel) && pen.MiterLimit != _state.MiterLimit)
			{
				_content.SetMiterLimit(pen.MiterLimit);
				_state.MiterLimit = pen.MiterLimit;
			}
			// Width exactly 0 may be stroked; a nonzero width that
			// StaticMath.DoubleIsZeroRelativeToOne treats as zero returns false and the stroke is
			// skipped.
			return _state.LineWidth == 0 || !StaticMath.DoubleIsZeroRelativeToOne(_state.LineWidth);
		}
		public IO.Stream NewTransparencyGroup()
		{
			return NewTransparencyGroup(true);
		}
		/// <summary>
		/// The whole content stream becomes the body of a new XObject, compressed only when the
		/// manager allows it and the text is longer than 64 characters. For a mask the Group gets a
		/// DeviceGray colour space, and a missing Group dictionary returns null. Resources are
		/// attached only when some were added. BBox comes from Bounds, or is all zeros when nothing
		/// was drawn.
		/// </summary>
		public IO.Stream NewTransparencyGroup(bool isMask)
		{
			PdfObjectManager manager = GetObjectManager();
			IO.Stream stm = manager.NewStreamObject("XObject");
			if (stm == null)
				return null;
			IO.Dictionary dict = stm.AnyObject as IO.Dictionary;
			if (dict == null)
				return null;
			string content = _content.ToString();
			stm.Value = content;
			if (manager.CompressExternalContent && content.Length > 64)
				stm.Compress();
			if (isMask)
			{
				IO.Dictionary group = dict.GetDictionary("Group") as IO.Dictionary;
				if (group == null)
					return null;
				group.SetAny("CS", new IO.Name("DeviceGray"));
			}
			if (_resourceDict.Count > 0)
				dict.SetAny("Resources", _resourceDict.ToAtom());
			PdfTypeKDObject.Rectangle bbox = new PdfTypeKDObject.Rectangle();
			RectD stmBounds = Bounds;
			if (stmBounds == null)
			{
				bbox.Add(0);
				bbox.Add(0);
				bbox.Add(0);
				bbox.Add(0);
			}
			else
			{
				bbox.Add(stmBounds.X);
				bbox.Add(stmBounds.Y);
				bbox.Add(stmBounds.X + stmBounds.Width);
				bbox.Add(stmBounds.Y + stmBounds.Height);
			}
			dict.SetAny("BBox", bbox);
			return stm;
		}
		public IO.Object NewTransparencyExtGState()
		{
			IO.Stream group = NewTransparencyGroup();
			if (group == null)
				return null;
			return NewTransparencyExtGState(group);
		}
		public IO.Object NewTransparencyExtGState(IO.Stream group)
		{
			return NewTransparencyExtGState(group, new IO.Name("Luminosity"), null);
		}
		/// <summary>
		/// Wraps group in an SMask dictionary (Type Mask, subtype S, group G) inside a new
		/// ExtGState, with BM only when blendMode is given. Version is raised to 4 when lower and
		/// never lowered; the one-argument overload passes Luminosity and no blend mode.
		/// </summary>
		public IO.Object NewTransparencyExtGState(IO.Stream group, IO.Atom smaskSubtype, IO.Atom blendMode)
		{
			IO.Object extGState = GetObjectManager().NewObject("ExtGState");
			if (extGState == null)
				return null;
			IO.Dictionary extGStateDict = extGState.AnyObject as IO.Dictionary;
			if (extGStateDict == null)
				return null;
			if (blendMode != null)
				extGStateDict.SetAny("BM", blendMode.Clone());
			IO.Dictionary sMask = new IO.Dictionary();
			sMask.SetAny("Type", new IO.Name("Mask"));
			sMask.SetAny("S", smaskSubtype.Clone());
			sMask.SetAny("G", new IO.Reference(group));
			extGStateDict.SetAny("SMask", sMask);
			if (extGState.Version < 4)
				extGState.Version = 4;
			return extGState;
		}
		#endregion
	}
}
