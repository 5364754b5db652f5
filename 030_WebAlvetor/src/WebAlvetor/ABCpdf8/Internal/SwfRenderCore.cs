/*
 * Renders the current frame of a SwfMovie into PDF content for a Doc. AdvanceMachine steps the
 * SwfMachine forward to a requested frame count. Render builds a matrix that fits the machine's
 * stage bounds into the target rectangle according to scale mode and alignment, draws the
 * machine's sprite through a SwfPdfRenderer, and writes the drawn text into a new or existing
 * stream object. It then merges resources, sets the bounding box, and can compress the stream.
 * When a page is the target, the resulting stream, or a small stream that paints it as an XObject,
 * is appended to the page's Contents.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.Internal
{

	#region SwfRenderCore<ProcessingInfoT, RenderParamsT>

	/// <summary>
	/// Carries the operation whose callbacks and options steer rendering, the movie, the machine
	/// that plays it, and an info template copied into each per-object processing record.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfRenderCore<ProcessingInfoT, OperationT>
		where ProcessingInfoT : struct, IProcessingInfo
		where OperationT : struct, IOperation<ProcessingInfoT>
	{

		#region constructors etc

		public SwfRenderCore(OperationT operation, SwfMovie movie)
		{
			_operation = operation;
			_movie = movie;
			_machine = new SwfMachine(_movie);
			_infoTemplate = default;
			return;
		}

		public SwfMovie Movie
		{
			get { return _movie; }
		}

		public SwfMachine Machine
		{
			get { return _machine; }
		}

		public ProcessingInfoT InfoTemplate
		{
			get { return _infoTemplate; }
			set { _infoTemplate = value; }
		}

		public Color? BackgroundColor
		{
			get { return _machine.Sprite.DisplayList.BackgroundColor; }
		}

		#endregion constructors etc

		public bool AdvanceMachine(long elapsedFrameCount)
		{
			// Requests below one frame, or below the frames already played, return false because
			// the machine only moves forward; a request equal to the current count returns true
			// without advancing.
			if (elapsedFrameCount < 1L || elapsedFrameCount < _machine.ElapsedFrameCount)
			{
				return false;
			}
			// Deadline for this advance is now plus the operation's timeout value, or none when
			// the operation has no timeout.
			_machine.Timeout = (_operation.HasTimeout ? new DateTime?(DateTime.Now + _operation.TimeoutValue) : null);
			while (_machine.ElapsedFrameCount < elapsedFrameCount)
			{
				_machine.Advance();
			}
			return true;
		}

		private static void AlignMatrix(SwfData.StageAlign align, double scale, DirectRect rect, RectD bounds, MatrixD outMatrix)
		{
			bool sxAssigned = false;
			bool syAssigned = false;
			// A finite scale is used on both axes, with y negated so stage y, which grows
			// downward, maps to PDF y, which grows upward.
			double sx = scale;
			double sy = -scale;
			// Infinite scale picks a fit: NegativeInfinity (ShowAll) keeps the smaller axis scale,
			// PositiveInfinity (NoBorder) the larger. For rect 200x100 and bounds 400x400, sx =
			// 0.5 and sy = -0.25; ShowAll takes 0.25, pins y to rect.Top, and centers a 100-wide
			// image horizontally by default.
			if (double.IsInfinity(scale))
			{
				sx = rect.Width / bounds.Width;
				sy = -rect.Height / bounds.Height;
				// The chosen axis fills the rect exactly, so its offset is pinned to the rect edge
				// and only the other axis goes through the alignment switch below.
				if (double.IsPositiveInfinity(scale) == Math.Abs(sx) > Math.Abs(sy))
				{
					outMatrix.Matrix20 = rect.Left - (bounds.X * sx);
					// Copies the magnitude of the chosen scale while keeping each axis's own sign,
					// so the y flip survives.
					sy = (sx >= 0.0 == sy >= 0.0 ? sx : -sx);
					sxAssigned = true;
				}
				else
				{
					outMatrix.Matrix21 = rect.Top - (bounds.Y * sy);
					sx = (sx >= 0.0 == sy >= 0.0 ? sy : -sy);
					syAssigned = true;
				}
			}
			outMatrix.Matrix00 = sx;
			outMatrix.Matrix11 = sy;
			if (!sxAssigned)
			{
				switch (align & SwfData.StageAlign.HorizontalMask)
				{
					case SwfData.StageAlign.Left:
						// Left maps the stage's left edge to rect.Left, Right maps its right edge
						// to rect.Right, and any other value maps center to center.
						outMatrix.Matrix20 = rect.Left - (bounds.X * sx);
						break;

					case SwfData.StageAlign.Right:
						outMatrix.Matrix20 = rect.Right - ((bounds.X + bounds.Width) * sx);
						break;

					default:
						outMatrix.Matrix20 = (rect.Left + (rect.Width / 2.0))
							- ((bounds.X + (bounds.Width / 2.0)) * sx);
						break;
				}
			}
			if (!syAssigned)
			{
				switch (align & SwfData.StageAlign.VerticalMask)
				{
					case SwfData.StageAlign.Top:
						// Top maps bounds.Y to rect.Top and Bottom maps the stage's lower edge to
						// rect.Bottom; sy is negative in both.
						outMatrix.Matrix21 = rect.Top - (bounds.Y * sy);
						break;

					case SwfData.StageAlign.Bottom:
						outMatrix.Matrix21 = rect.Bottom - ((bounds.Y + bounds.Height) * sy);
						break;

					default:
						outMatrix.Matrix21 = (rect.Bottom + (rect.Height / 2.0))
							- ((bounds.Y + (bounds.Height / 2.0)) * sy);
						break;
				}
			}
		}

		public IndirectObject Render(Doc doc, SwfPdfRenderer renderer, RectD backgroundRegion, RectD clipRegion, int pageId, int streamTypeCode,
									StreamObject streamObj, IndirectObject dictObj, XRect rect, XTransform transform, SwfImportOptions options,
									ref SwfPreRenderData data)
		{
			// Render returns null without drawing when the target dictionary object is not a
			// dictionary, the rect is null, the stage has no area, or the fitted scale is zero.
			if (dictObj != null && !(dictObj.Atom is DictAtom))
			{
				return null;
			}
			if (rect == null)
			{
				return null;
			}
			RectD bounds = _machine.StageBounds;
			if (!(bounds.Width > 0.0 && bounds.Height > 0.0))
			{
				return null;
			}
			DirectRect outsideRect = rect.DirectRect;
			MatrixD internalMatrix = new MatrixD();
			// Scale mode and alignment set on the operation override those recorded in the movie.
			SwfData.ScaleMode sm = (_operation.HasContentScaleMode ? _operation.ContentScaleModeValue : _machine.ScaleMode);
			SwfData.StageAlign sa = (_operation.HasContentAlign ? _operation.ContentAlignValue : _machine.StageAlign);
			switch (sm)
			{
				case SwfData.ScaleMode.ShowAll:
					AlignMatrix(sa, double.NegativeInfinity, outsideRect, bounds, internalMatrix);
					break;

				case SwfData.ScaleMode.NoBorder:
					AlignMatrix(sa, double.PositiveInfinity, outsideRect, bounds, internalMatrix);
					break;

				case SwfData.ScaleMode.ExactFit:
					double sx = outsideRect.Width / bounds.Width;
					double sy = -outsideRect.Height / bounds.Height;
					internalMatrix.Matrix00 = sx;
					internalMatrix.Matrix11 = sy;
					internalMatrix.Matrix20 = outsideRect.Left - (bounds.X * sx);
					internalMatrix.Matrix21 = outsideRect.Top - (bounds.Y * sy);
					break;

				case SwfData.ScaleMode.NoScale:
					// NoScale uses a fixed 0.05 points per stage unit, aligned inside the rect,
					// and then applies any translate and scale carried in the pre-render data.
					AlignMatrix(sa, TWIPS2POINT, outsideRect, bounds, internalMatrix);
					if (data.HasTransform)
					{
						internalMatrix.Translate(data.TranslateX, data.TranslateY);
						internalMatrix.Scale(data.ScaleX, data.ScaleY);
					}
					break;

				default:
					// An unrecognized mode from the movie falls back to ShowAll; one set on the
					// operation falls back to ExactFit.
					if (!_operation.HasContentScaleMode)
					{
						goto case SwfData.ScaleMode.ShowAll;
					}
					goto case SwfData.ScaleMode.ExactFit;
			}
			if (StaticMath.DoubleIsZero(internalMatrix.Matrix00) || StaticMath.DoubleIsZero(internalMatrix.Matrix11))
			{
				return null;
			}
			PdfGraphics graphics = renderer.Graphics;
			graphics.ClearContent();
			graphics.Save();
			if (transform != null)
			{
				double[] e = transform.Elements;
				MatrixD userMatrix = new MatrixD(e[0], e[1], e[2], e[3], e[4], e[5]);
				// The user transform is applied before the fitting matrix, and only when it would
				// change something and can be inverted.
				if (!userMatrix.IsIdentity && userMatrix.IsInvertible)
				{
					if (!graphics.TryConcatenateMatrix(userMatrix))
					{
						return null;
					}
				}
			}
			if (!graphics.TryConcatenateMatrix(internalMatrix))
			{
				return null;
			}
			graphics.SetExternalMatrix();
			StreamObject localStreamObj = null;
			Page localPage = null;
			// pageId 0 adds a new page, -1 uses the current page (adding one if the document has
			// none), a positive value names an existing page, and values below -1 render without a
			// page.
			if (pageId >= -1)
			{
				if (pageId == 0)
				{
					pageId = doc.AddPage();
					localPage = doc.ObjectSoup[pageId] as Page;
				}
				else if (pageId == -1)
				{
					pageId = doc.Page;
					if (pageId == 0)
					{
						doc.Page = pageId = doc.AddPage();
					}
					localPage = doc.ObjectSoup[pageId] as Page;
				}
				else
				{
					localPage = doc.ObjectSoup[pageId] as Page;
				}
				if (localPage == null)
				{
					return null;
				}
				// Unless an XObject is requested, drawing goes straight into the page, so its
				// dictionary receives the resources and any passed stream is dropped.
				if (streamTypeCode != XObjectTypeCode)
				{
					dictObj = localPage;
					streamObj = null;
				}
			}
			if (dictObj == null)
			{
				// With no target, a fresh stream is created; type code 0 selects the default
				// stream type.
				NIndirectObject native = NIndirectObject.NewFromTypeCode(streamTypeCode == 0 ? StreamTypeCode : streamTypeCode);
				localStreamObj = native.IsNull ? null : IndirectObjectFactory.Create(native) as StreamObject;
				if (localStreamObj == null)
				{
					return null;
				}
				streamObj = null;
				doc.ObjectSoup.Add(localStreamObj);
				dictObj = localStreamObj;
			}
			DictAtom mainDict = (DictAtom)dictObj.Atom;
			DictAtom resources = null;
			// Copied to locals because lambdas inside a struct cannot capture this.
			var operation = _operation;
			var infoTemplate = _infoTemplate;
			renderer.ClearObjectEvents();
			renderer.DefaultBackgroundColor = _operation.DefaultBackgroundColor;
			if (_operation.GetRegion(out double x, out double y, out double w, out double h))
			{
				// user region filter
				MatrixD invMatrix = internalMatrix.Clone();
				invMatrix.Invert();
				RectD tmpRegion = new RectD();
				if (!data.HasTransform)
				{
					invMatrix.TransformPoint(x, y, out tmpRegion.X, out tmpRegion.Y);
					invMatrix.TransformVector(w, h, out tmpRegion.Width, out tmpRegion.Height);
				}
				else
				{
					invMatrix.TransformPoint(data.ScaleX * (x + data.TranslateX), data.ScaleY * (y + data.TranslateY), out tmpRegion.X, out tmpRegion.Y);
					invMatrix.TransformVector(data.ScaleX * w, data.ScaleY * h, out tmpRegion.Width, out tmpRegion.Height);
				}
				// The fitting matrix flips y, so the mapped height comes out negative and is
				// negated back.
				tmpRegion.Height = -tmpRegion.Height;
				renderer.BackgroundRegion = tmpRegion;
				renderer.ClipRegion = tmpRegion;
			}
			else
			{
				// Background and clip regions with no positive width and height mean no region.
				if (backgroundRegion == null || backgroundRegion.Width <= 0.0 || backgroundRegion.Height <= 0.0)
				{
					renderer.BackgroundRegion = null;
				}
				else
				{
					renderer.BackgroundRegion = backgroundRegion;
				}
				if (clipRegion == null || clipRegion.Width <= 0.0 || clipRegion.Height <= 0.0)
				{
					renderer.ClipRegion = null;
				}
				else
				{
					renderer.ClipRegion = clipRegion;
				}
			}
			PdfResourceDictionary pdfResourceDict = graphics.ResourceDictionary;
			// Resolves the Resources dictionary on first use and caches it in the captured
			// resources variable, then reports whether the sub-dictionary named dictKey already
			// holds key.
			PdfResourceDictionary.HasKeyMethod hasKeyMethod = (string dictKey, string key) =>
			{
				if (resources == null)
				{
					resources = dictObj.Resolve(mainDict["Resources"]) as DictAtom;
					if (resources == null)
					{
						return false;
					}
				}
				DictAtom dictAtom = dictObj.Resolve(resources[dictKey]) as DictAtom;
				if (dictAtom == null)
				{
					return false;
				}
				return dictAtom.Contains(key);
			};
			// Scans the dictKey sub-dictionary for a reference resolving to obj, matched by
			// identity or by equal ID and Gen, and returns its name, or null if there is none.
			PdfResourceDictionary.FindReferenceMethod findReferenceMethod = (string dictKey, IndirectObject obj) =>
			{
				if (resources == null)
				{
					resources = dictObj.Resolve(mainDict["Resources"]) as DictAtom;
					if (resources == null)
					{
						return null;
					}
				}
				DictAtom dictAtom = dictObj.Resolve(resources[dictKey]) as DictAtom;
				if (dictAtom == null)
				{
					return null;
				}
				ObjectSoup objectSoup = doc.ObjectSoup;
				foreach (var kvp in dictAtom)
				{
					RefAtom refAtom = kvp.Value as RefAtom;
					if (refAtom != null)
					{
						IndirectObject found = refAtom.Resolve(objectSoup);
						if (found == obj || (found != null && found.ID == obj.ID && found.Gen == obj.Gen))
						{
							return kvp.Key;
						}
					}
				}
				return null;
			};
			try
			{
				pdfResourceDict.HasKey = hasKeyMethod;
				pdfResourceDict.FindReference = findReferenceMethod;
				renderer.ProcessingObject += (sender, e) =>
				{
					// Only images and image masks get a processing record; other sources leave
					// info at its default.
					var info = default(ProcessingInfoT);
					switch (e.SourceType)
					{
						case SwfPdfRenderer.ProcessingSourceType.Image:
							info = operation.NewProcessingInfo(Operations.ProcessingSourceType.Image, infoTemplate);
							info.SetWidth(e.Width);
							info.SetHeight(e.Height);
							break;

						case SwfPdfRenderer.ProcessingSourceType.ImageMask:
							info = operation.NewProcessingInfo(Operations.ProcessingSourceType.ImageMask, infoTemplate);
							info.SetWidth(e.Width);
							info.SetHeight(e.Height);
							break;
					}
					if (info.IsNull)
					{
						// Marks the event so ProcessedObject skips the operation callback for it.
						e.Tag = BadEvent.Value;
						return;
					}
					info.SetX(null);
					info.SetY(null);
					info.SetBackgroundColor(null);
					// Whatever the operation returns here is stored in Tag and handed back to it
					// in OnProcessedObject.
					e.Tag = operation.OnProcessingObject(null, info);
					return;
				};
				renderer.ProcessedObject += (sender, e) =>
				{
					if (e.Tag is BadEvent)
					{
						return;
					}
					operation.OnProcessedObject(e.Object, e.Object != null, e.Tag);
					return;
				};
				renderer.Render(_machine.Sprite);
			}
			finally
			{
				// Detaching handlers and lookup delegates keeps later uses of the same renderer
				// and resource dictionary from calling into this document's closures.
				renderer.ClearObjectEvents();
				pdfResourceDict.HasKey = null;
				pdfResourceDict.FindReference = null;
			}
			graphics.Restore();
			string content = graphics.ContentStream.ToString();
			// If nothing was drawn, the passed stream comes back unchanged, which may be null.
			if (string.IsNullOrEmpty(content))
			{
				return streamObj;
			}

			// New resources form a fresh Resources dictionary when the target has none; otherwise
			// they are merged into the existing one.
			if (graphics.ResourceDictionary.Count > 0)
			{
				if (resources == null)
				{
					resources = dictObj.Resolve(mainDict["Resources"]) as DictAtom;
				}
				if (resources == null)
				{
					mainDict["Resources"] = pdfResourceDict.ToAtom();
				}
				else
				{
					pdfResourceDict.FillAtom(dictObj, resources);
				}
			}
			RectD newBounds = graphics.Bounds;
			if (streamObj == null)
			{
				if (localStreamObj == null)
				{
					NIndirectObject native = NIndirectObject.NewFromTypeCode(StreamTypeCode);
					localStreamObj = native.IsNull ? null : IndirectObjectFactory.Create(native) as StreamObject;
					if (localStreamObj == null)
					{
						return null;
					}
					doc.ObjectSoup.Add(localStreamObj);
				}
				streamObj = localStreamObj;
				// The bounding box is the target rect when UseRectAsBBox is set, otherwise the
				// drawn bounds; graphic layers take it through SetRect, while XObject streams get
				// a BBox array of left, bottom, right, top.
				if ((options & SwfImportOptions.UseRectAsBBox) != 0 || newBounds != null)
				{
					GraphicLayer target = localStreamObj as GraphicLayer;
					if (target != null)
					{
						if ((options & SwfImportOptions.UseRectAsBBox) != 0)
						{
							target.SetRect(outsideRect.Left, outsideRect.Bottom, outsideRect.Width, outsideRect.Height);
						}
						else
						{
							target.SetRect(newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height);
						}
					}
					else if (streamTypeCode == XObjectTypeCode)
					{
						DictAtom streamDict = localStreamObj.Atom as DictAtom;
						if (streamDict != null)
						{
							var arrayAtom = new ArrayAtom();
							if ((options & SwfImportOptions.UseRectAsBBox) != 0)
							{
								arrayAtom.Add(outsideRect.Left);
								arrayAtom.Add(outsideRect.Bottom);
								arrayAtom.Add(outsideRect.Right);
								arrayAtom.Add(outsideRect.Top);
							}
							else
							{
								arrayAtom.Add(newBounds.X);
								arrayAtom.Add(newBounds.Y);
								arrayAtom.Add(newBounds.X + newBounds.Width);
								arrayAtom.Add(newBounds.Y + newBounds.Height);
							}
							streamDict["BBox"] = arrayAtom;
						}
					}
				}
				localStreamObj.SetText(content);
			}
			else
			{
				string text = streamObj.GetText();
				if (string.IsNullOrEmpty(text))
				{
					streamObj.SetText(content);
				}
				else
				{
					// Inserts a CR LF when the existing text does not end with a line break, so
					// its last operator and the new first operator stay separate.
					char chTmp = text[text.Length - 1];
					if (chTmp == '\n' || chTmp == '\r')
					{
						streamObj.SetText(text + content);
					}
					else
					{
						char[] newText = new char[text.Length + 2 + content.Length];
						text.CopyTo(0, newText, 0, text.Length);
						newText[text.Length] = '\r';
						newText[text.Length + 1] = '\n';
						content.CopyTo(0, newText, text.Length + 2, content.Length);
						streamObj.SetText(new string(newText));
					}
				}
				if ((options & SwfImportOptions.UseRectAsBBox) != 0 || newBounds != null)
				{
					if (streamObj.mIndirectObject.Type == XObjectTypeCode)
					{
						DictAtom streamDict = streamObj.Atom as DictAtom;
						if (streamDict != null)
						{
							ArrayAtom arrayAtom;
							if ((options & SwfImportOptions.UseRectAsBBox) != 0)
							{
								arrayAtom = new ArrayAtom();
								arrayAtom.Add(outsideRect.Left);
								arrayAtom.Add(outsideRect.Bottom);
								arrayAtom.Add(outsideRect.Right);
								arrayAtom.Add(outsideRect.Top);
							}
							else
							{
								// Entries missing from the old BBox read as double.MaxValue, and
								// then the old box is ignored; otherwise it is unioned with the
								// new bounds, so [0 0 100 100] and bounds at 50,50 of size 100x100
								// give [0 0 150 150].
								arrayAtom = streamObj.Resolve(streamDict["BBox"]) as ArrayAtom;
								if (arrayAtom != null)
								{
									double dx0 = arrayAtom[0, double.MaxValue];
									double dy0 = arrayAtom[1, double.MaxValue];
									double dx1 = arrayAtom[2, double.MaxValue];
									double dy1 = arrayAtom[3, double.MaxValue];
									if (dx0 < double.MaxValue && dy0 < double.MaxValue && dx1 < double.MaxValue && dy1 < double.MaxValue)
									{
										newBounds = new RectD(newBounds);
										newBounds.Union(dx0, dy0, dx1 - dx0, dy1 - dy0);
									}
								}
								arrayAtom = new ArrayAtom();
								arrayAtom.Add(newBounds.X);
								arrayAtom.Add(newBounds.Y);
								arrayAtom.Add(newBounds.X + newBounds.Width);
								arrayAtom.Add(newBounds.Y + newBounds.Height);
							}
							streamDict["BBox"] = arrayAtom;
						}
					}
				}
				// Keeps streamObj from being collected before this point, after its
				// mIndirectObject was used above.
				GC.KeepAlive(streamObj);
			}
			// Only XObject streams are compressed, and only without DoNotCompressFormXObject.
			if ((options & SwfImportOptions.DoNotCompressFormXObject) == 0)
			{
				if (streamObj.mIndirectObject.Type == XObjectTypeCode)
				{
					streamObj.Compress();
				}
				GC.KeepAlive(streamObj);
			}
			if (localPage != null)
			{
				RefAtom retRef;
				// A content stream is referenced from the page directly; an XObject needs a new
				// content stream that paints it with a Do operator.
				if (streamObj.mIndirectObject.Type != XObjectTypeCode)
				{
					retRef = new RefAtom(streamObj);
				}
				else
				{
					NIndirectObject natOut = NIndirectObject.NewFromTypeCode(StreamTypeCode);
					localStreamObj = natOut.IsNull ? null : IndirectObjectFactory.Create(natOut) as StreamObject;
					if (localStreamObj == null)
					{
						return null;
					}
					doc.ObjectSoup.Add(localStreamObj);
					pdfResourceDict.Clear();
					// The lambdas capture dictObj, mainDict and resources, so reassigning them
					// here makes the lookups work against the page; resources is reset to force a
					// fresh resolve.
					dictObj = localPage;
					mainDict = (DictAtom)dictObj.Atom;
					resources = null;
					PdfName newName;
					try
					{
						pdfResourceDict.HasKey = hasKeyMethod;
						pdfResourceDict.FindReference = findReferenceMethod;
						newName = pdfResourceDict.AddXObject(streamObj);
					}
					finally
					{
						pdfResourceDict.HasKey = null;
						pdfResourceDict.FindReference = null;
					}
					if (resources == null)
					{
						mainDict["Resources"] = pdfResourceDict.ToAtom();
					}
					else
					{
						pdfResourceDict.FillAtom(dictObj, resources);
					}
					localStreamObj.SetText(newName.ToString() + " Do");
					GraphicLayer target = localStreamObj as GraphicLayer;
					if (target != null)
					{
						if ((options & SwfImportOptions.UseRectAsBBox) != 0)
						{
							target.SetRect(outsideRect.Left, outsideRect.Bottom, outsideRect.Width, outsideRect.Height);
						}
						else if (newBounds != null)
						{
							target.SetRect(newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height);
						}
					}
					retRef = new RefAtom(localStreamObj);
				}
				GC.KeepAlive(streamObj);
				ArrayAtom array = null;
				Atom contentsVal = mainDict["Contents"];
				IndirectObject contentsObj = localPage.ResolveObj(contentsVal);
				// A direct Contents array gets the new reference appended; with none, a one-entry
				// array is added.
				if (contentsObj == null)
				{
					array = contentsVal as ArrayAtom;
					if (array != null)
					{
						array.Add(retRef);
					}
					else
					{
						array = new ArrayAtom();
						array.Add(retRef);
						mainDict.Add("Contents", array);
					}
				}
				else
				{
					// An indirect Contents is not changed: an array is cloned before appending,
					// and a single stream becomes a two-entry array followed by the new reference.
					array = contentsObj.Atom as ArrayAtom;
					if (array != null)
					{
						array = (ArrayAtom)array.Clone();
					}
					else
					{
						array = new ArrayAtom();
						array.Add(contentsVal);
					}
					array.Add(retRef);
					mainDict.Add("Contents", array);
				}
			}
			// Leaves the shared graphics empty for the next Render.
			graphics.ClearContent();
			return streamObj;
		}

		private OperationT _operation;
		private SwfMovie _movie;
		private SwfMachine _machine;
		private ProcessingInfoT _infoTemplate;

		#region constants

		/// <summary>
		/// Points per stage unit for NoScale rendering.
		/// </summary>
		private const double TWIPS2POINT = 0.05;
		/// <summary>
		/// Type codes passed to NIndirectObject.NewFromTypeCode and compared with
		/// mIndirectObject.Type.
		/// </summary>
		private const int XObjectTypeCode = 1719168866;
		private const int StreamTypeCode = 1818848869;

		/// <summary>
		/// Tag marking processing events that had no processing record.
		/// </summary>
		private enum BadEvent { Value }

		#endregion constants
	}

	#endregion SwfRenderCore<ProcessingInfoT, RenderParamsT>

}
