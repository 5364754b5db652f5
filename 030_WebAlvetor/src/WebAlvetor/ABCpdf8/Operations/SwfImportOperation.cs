/*
 * Imports the frames of a Flash movie into a PDF document. The public Import overloads load an
 * SwfMovie from a file or stream, turn load errors into PDFException, and then run a frame loop.
 * That loop raises ProcessingObject events so handlers choose frame numbers, can cancel frames and
 * receive ProcessedObject results. For each accepted frame the machine is advanced and RenderFrame
 * renders it through the nested RenderData struct, which wraps an SwfRenderCore and keeps one
 * SwfPdfRenderer per Doc. The nested Operation struct gives the render core read access to this
 * operation's timeout, scale, alignment, region and background settings, and routes its callbacks
 * back into the same events.
 */
using System;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Internal;
using IO = System.IO;

namespace WebAlvetor.ABCpdf8.Operations {

	/// <summary>
	/// Operation to import frames in a Flash movie.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("Operation to import frames in a Flash movie.")]
	internal sealed class SwfImportOperation : Operation {

		/// <summary>
		/// Stream type code used by the path and stream overloads; RenderFrame takes its
		/// matrix-based placement path only when the code equals this value and no stream or
		/// dictionary object is supplied.
		/// </summary>
		private const Int32 FlashStreamTypeCode = 1719168866;

		#region Constructors

		/// <summary>
		/// SwfImportOperation constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("SwfImportOperation constructor.")]
		public SwfImportOperation() : base() {
			// Defaults: regions follow the stage bounds before every frame, and content is
			// stretched to fit exactly unless a caller changes ContentScaleMode.
			this._resetRegions = true;
			this._contentScaleMode = WebAlvetor.ABCpdf8.ContentScaleMode.ExactFit;
		}

		#endregion
		#region Finalize/Dispose

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// Only references are dropped; the Doc is not disposed here because the operation does
			// not own it.
			if (disposing) {
				this._doc = null;
				this._backgroundRegion = null;
				this._clipRegion = null;
				this._regionRect = null;
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Properties

		private Doc _doc;
		/// <summary>
		/// The target PDF Document.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The target PDF Document.")]
		public Doc Doc { get { return this._doc; } set { this._doc = value; } }

		private TimeSpan? _timeout;
		/// <summary>
		/// The time-out for script execution.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The time-out for script execution.")]
		public TimeSpan? Timeout { get { return this._timeout; } set { this._timeout = value; } }

		private XRect _backgroundRegion;
		/// <summary>
		/// The background region.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The background region.")]
		public XRect BackgroundRegion { get { return this._backgroundRegion; } set { this._backgroundRegion = value; } }

		private XRect _clipRegion;
		/// <summary>
		/// The clip region.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The clip region.")]
		public XRect ClipRegion { get { return this._clipRegion; } set { this._clipRegion = value; } }

		private Boolean _resetRegions;
		/// <summary>
		/// Whether to reset regions to frame bounds before importing a frame.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to reset regions to frame bounds before importing a frame.")]
		public Boolean ResetRegions { get { return this._resetRegions; } set { this._resetRegions = value; } }

		/// <summary>
		/// Optional region that the render core reads through Operation.GetRegion; when null,
		/// GetRegion reports no region and returns zeros.
		/// </summary>
		internal XRect _regionRect;

		private ContentAlign? _contentAlign;
		/// <summary>
		/// The content alignment.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The content alignment.")]
		public ContentAlign? ContentAlign { get { return this._contentAlign; } set { this._contentAlign = value; } }

		private ContentScaleMode? _contentScaleMode;
		/// <summary>
		/// The content scale mode.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The content scale mode.")]
		public ContentScaleMode? ContentScaleMode { get { return this._contentScaleMode; } set { this._contentScaleMode = value; } }

		/// <summary>
		/// Background colour handed to the render core through Operation.DefaultBackgroundColor;
		/// null leaves the choice to the core.
		/// </summary>
		internal Nullable<System.Drawing.Color> _defaultBackgroundColor;

		private SwfParameters _parameters;
		/// <summary>
		/// The parameters for initializing the SWF machine.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The parameters for initializing the SWF machine.")]
		public SwfParameters Parameters { get { return this._parameters; } set { this._parameters = value; } }

		#endregion
		#region Utilities

		/// <summary>
		/// Converts by origin and size: for a rect with left 10, bottom 20, width 100 and height 50
		/// the result is RectD(10, 20, 100, 50). A null input stays null.
		/// </summary>
		private static RectD ToRectD(XRect rect) {
			if (rect == null) {
				return null;
			}
			DirectRect r = rect.DirectRect;
			return new RectD(r.Left, r.Bottom, r.Width, r.Height);
		}

		/// <summary>
		/// Inverse of ToRectD; it builds a new XRect from X, Y, Width and Height, and a null input
		/// gives null.
		/// </summary>
		private static XRect ToXRect(RectD rect) {
			if (rect == null) {
				return null;
			}
			XRect ret = new XRect();
			ret.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
			return ret;
		}

		/// <summary>
		/// The alpha channel is copied separately from the colour, and the XColor is disposed once
		/// its string has been read. A null colour gives a null string, which leaves the background
		/// colour unset.
		/// </summary>
		private static String ToXColorString(Nullable<System.Drawing.Color> color) {
			if (color == null) {
				return null;
			}
			XColor xcolor = new XColor();
			xcolor.Color = color.Value;
			xcolor.Alpha = color.Value.A;

			String ret = xcolor.String;
			xcolor.Dispose();

			return ret;
		}

		#endregion
		#region Methods

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		/// <param name="path">The input SWF path.</param>
		[System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Import Flash movie frames.")]
		public void Import(String path) {
			String error;
			// Load failures come back as an error string rather than an exception and are rethrown
			// as PDFException before any frame is processed.
			SwfMovie movie = SwfMovie.FromFile(path, out error);
			if (error != null) {
				throw PDFException.Create(error);
			}
			this.Import(movie);
		}

		/// <summary>
		/// Import Flash movie frames.
		/// </summary>
		/// <param name="stream">The input SWF stream.</param>
		/// <param name="url">The base URL.</param>
		[System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Import Flash movie frames.")]
		public void Import(IO.Stream stream, String url) {
			String error;
			SwfMovie movie = SwfMovie.FromStream(stream, url, out error);
			if (error != null) {
				throw PDFException.Create(error);
			}
			this.Import(movie);
		}

		private void Import(SwfMovie movie) {
			// The standalone import passes pageId -1 and no target stream, dictionary, rect or
			// transform, so RenderFrame falls back to the Doc's Rect and Transform.
			this.Import(movie, -1, FlashStreamTypeCode, null, null, null, null, SwfImportOptions.None);
		}

		#endregion
		#region Helpers

		internal void Import(SwfMovie movie, Int32 pageId, Int32 streamTypeCode, StreamObject streamObj, IndirectObject dictObj,
			XRect rect, XTransform transform, SwfImportOptions options) {

			// RenderData is a struct and is passed by ref from here on, so RenderFrame and
			// CreateProcessingInfo work on this one instance and its renderer cache.
			RenderData rd = new RenderData(this, movie);

			ProcessingInfo cur = this.CreateProcessingInfo(ref rd);

			// Parameters are applied to the machine once, just before the first frame that is not
			// cancelled, so handlers of that first event can still replace them.
			Boolean _paramsApplied = false;

			// The loop ends only when FrameNumber is null after the ProcessingObject handlers have
			// run, so the handlers decide which frames are imported and when to stop.
			for (; ; ) {
				// Resetting here lets handlers of the event below see, and override, regions equal
				// to the current stage bounds.
				if (this._resetRegions) {
					RectD stageBounds = rd.Machine.StageBounds;
					this._backgroundRegion = ToXRect(stageBounds);
					this._clipRegion = ToXRect(stageBounds);
				}

				ProcessingObjectEventArgs ev = new ProcessingObjectEventArgs(null, cur);

				this.OnProcessingObject(ev);

				Int64? frame = cur.FrameNumber;
				if (frame == null) {
					break;
				}

				if (!ev.Cancel) {

					if (!_paramsApplied) {
						_paramsApplied = true;
						if (this._parameters != null) {
							this._parameters.ApplyTo(rd.Machine);
						}
					}

					IndirectObject io = null;

					// A frame is rendered only when AdvanceMachine reports success; otherwise the
					// processed event below reports failure with a null object.
					if (rd.AdvanceMachine(frame.Value)) {
						io = this.RenderFrame(ref rd, cur, pageId, streamTypeCode, streamObj, dictObj, rect, transform, options);
					}

					ProcessedObjectEventArgs ev2 = new ProcessedObjectEventArgs(io, io != null);
					// The handler's Tag is carried from the processing event to the matching
					// processed event so the two can be paired.
					ev2.Tag = ev.Tag;
					this.OnProcessedObject(ev2);
				}

				// The next frame's info is cloned from the current one and keeps the same frame
				// count.
				cur = cur.CloneForFrame(ProcessingSourceType.MultiFrameImage, null, cur.FrameCount, false);
			}
		}

		/// <summary>
		/// The first info starts at frame 1 and carries the movie's frame count, its frame rate as
		/// a float, and the machine's stage bounds as X, Y, Width and Height.
		/// </summary>
		private ProcessingInfo CreateProcessingInfo(ref RenderData render) {
			ProcessingInfo ret = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
			ret.SetFrameNumber(1);

			SwfMovie movie = render.Movie;

			ret.SetFrameCount(movie.FrameCount);
			ret.SetFrameRate(movie.FrameRate.Float);

			RectD stageBounds = render.Machine.StageBounds;
			ret.SetX(stageBounds.X);
			ret.SetY(stageBounds.Y);
			ret.SetWidth(stageBounds.Width);
			ret.SetHeight(stageBounds.Height);

			return ret;
		}

		private IndirectObject RenderFrame(ref RenderData render, ProcessingInfo info, Int32 pageId, Int32 streamTypeCode, StreamObject streamObj, IndirectObject dictObj, XRect rect, XTransform transform, SwfImportOptions options) {

			// Regions are reset again before the per-frame ImageFrame event, so with ResetRegions
			// on, this event's handlers can adjust them last.
			if (this._resetRegions) {
				RectD stageBounds = render.Machine.StageBounds;
				this._backgroundRegion = ToXRect(stageBounds);
				this._clipRegion = ToXRect(stageBounds);
			}

			IndirectObject io = null;

			// A nested ImageFrame info derived from the multi-frame info; its background colour
			// string comes from the render core.
			info = new ProcessingInfo(ProcessingSourceType.ImageFrame, info);
			info.SetHandled(false);
			info.SetBackgroundColor(ToXColorString(render.BackgroundColor));

			ProcessingObjectEventArgs pokuse = new ProcessingObjectEventArgs(null, info);
			this.OnProcessingObject(pokuse);

			if (!pokuse.Cancel) {

				// The Doc is checked only for frames that are not cancelled, so an operation with
				// no Doc can still walk frames when every frame is cancelled.
				if (this._doc == null) {
					throw new NullReferenceException("SwfImportOperation.Doc was null.");
				}

				try {
					// The template is set only while rendering and always cleared in the finally
					// block, so the core never holds this frame's info after RenderFrame returns.
					render.InfoTemplate = info;

					if (rect == null) {
						rect = this._doc.Rect;
						transform = this._doc.Transform;
					}

					SwfPreRenderData data = new SwfPreRenderData();
					MatrixD matrix = null;

					// Example with no transform, where SwfUtils.GetScale gives 2 and 2 for a rect
					// at left 50, bottom 20 sized 200 by 100: the matrix becomes (0.5, 0, 0, 0.5,
					// 50, 20), the rect becomes 0, 0, 400, 200, and data gets TranslateX -50 and
					// TranslateY -20.
					if (streamObj == null && dictObj == null && streamTypeCode == FlashStreamTypeCode) {
						DirectRect rect1 = rect.DirectRect;
						Double rectScaleX, rectScaleY;
						if (SwfUtils.GetScale(rect1.Width, rect1.Height, out rectScaleX, out rectScaleY)) {

							if (transform == null) {
								matrix = new MatrixD(1.0 / rectScaleX, 0, 0, 1.0 / rectScaleY, rect1.Left, rect1.Bottom);
							}
							else {
								// With a transform, its six elements seed the matrix, which is
								// then translated to the rect origin and scaled by the inverse
								// scales; a non-invertible result drops back to passing the
								// original rect and transform.
								Double[] transformElements = transform.Elements;
								matrix = new MatrixD(transformElements[0], transformElements[1],
									transformElements[2], transformElements[3], transformElements[4], transformElements[5]);

								matrix.Translate(rect1.Left, rect1.Bottom);
								matrix.Scale(1.0 / rectScaleX, 1.0 / rectScaleY);

								if (!matrix.IsInvertible) {
									matrix = null;
								}
							}
							if (matrix != null) {
								// Once the placement lives in the matrix, the render core receives
								// a zero-origin rect in scaled units and no transform.
								transform = null;
								rect = new XRect();
								rect.SetRect(0, 0, rectScaleX * rect1.Width, rectScaleY * rect1.Height);

								data.HasTransform = true;
								data.ScaleX = rectScaleX;
								data.ScaleY = rectScaleY;
								data.TranslateX = -rect1.Left;
								data.TranslateY = -rect1.Bottom;
							}
						}
					}

					io = render.Render(this._doc, ToRectD(this._backgroundRegion), ToRectD(this._clipRegion),
						pageId, streamTypeCode, streamObj, dictObj, rect, transform, options, ref data);

					// The matrix is written into the rendered object's dictionary as a six-number
					// Matrix entry, but only when rendering produced an object.
					if (io != null && matrix != null) {
						ArrayAtom matrixAtom = new ArrayAtom();
						matrixAtom.Add(matrix.Matrix00);
						matrixAtom.Add(matrix.Matrix01);
						matrixAtom.Add(matrix.Matrix10);
						matrixAtom.Add(matrix.Matrix11);
						matrixAtom.Add(matrix.Matrix20);
						matrixAtom.Add(matrix.Matrix21);

						DictAtom ioDict = (DictAtom)(Object)io.Atom;
						ioDict["Matrix"] = matrixAtom;
					}
				}
				finally {
					render.InfoTemplate = null;
				}

				// This inner processed event reports only success and passes no object; the loop
				// in Import raises its own event with the object.
				ProcessedObjectEventArgs posuccess = new ProcessedObjectEventArgs(null, io != null);
				posuccess.Tag = pokuse.Tag;
				this.OnProcessedObject(posuccess);
			}

			return io;
		}
		#endregion

		/// <summary>
		/// Holds the render core and a per-Doc renderer cache for one Import call.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct RenderData {

			public RenderData(SwfImportOperation operation, SwfMovie movie) {
				this._core = new SwfRenderCore<ProcessingInfoImpl, Operation>(new Operation(operation), movie);
				this._rendererList = new KeyValueList<Doc, SwfPdfRenderer>();
			}

			private SwfRenderCore<ProcessingInfoImpl, Operation> _core;

			public SwfMovie Movie { get { return this._core.Movie; } }

			public SwfMachine Machine { get { return this._core.Machine; } }

			public ProcessingInfo InfoTemplate {
				get { return this._core.InfoTemplate.Info; }
				set { this._core.InfoTemplate = new ProcessingInfoImpl(value); }
			}

			public Nullable<System.Drawing.Color> BackgroundColor {
				get { return this._core.BackgroundColor; }
			}

			public Boolean AdvanceMachine(Int64 elapsedFrameCount) {
				return this._core.AdvanceMachine(elapsedFrameCount);
			}

			private KeyValueList<Doc, SwfPdfRenderer> _rendererList;
			public IndirectObject Render(Doc doc, RectD backgroundRegion, RectD clipRegion,
				Int32 pageId, Int32 streamTypeCode, StreamObject streamObj, IndirectObject dictObj,
				XRect rect, XTransform transform, SwfImportOptions options, ref SwfPreRenderData data) {

				// Renderers are cached by Doc, so every frame imported into the same document
				// reuses one SwfPdfRenderer created with true as its second argument.
				Int32 index = this._rendererList.IndexOfKey(doc);
				SwfPdfRenderer renderer;

				if (index >= 0) {
					KeyValuePair<Doc, SwfPdfRenderer> pair = this._rendererList[index];
					renderer = pair.Value;
				}
				else {
					renderer = new SwfPdfRenderer(doc, true);
					this._rendererList.Add(doc, renderer);
				}

				return this._core.Render(doc, renderer, backgroundRegion, clipRegion, pageId, streamTypeCode,
					streamObj, dictObj, rect, transform, options, ref data);
			}

			/// <summary>
			/// Adapter that lets the generic render core set geometry and background colour on a
			/// ProcessingInfo; IsNull reports a missing info.
			/// </summary>
			private struct ProcessingInfoImpl : IProcessingInfo {
				public ProcessingInfoImpl(ProcessingInfo info) {
					this.Info = info;
				}

				public readonly ProcessingInfo Info;

				public Boolean IsNull {
					get { return this.Info == null; }
				}

				public void SetX(Nullable<Double> v) {
					this.Info.SetX(v);
				}

				public void SetY(Nullable<Double> v) {
					this.Info.SetY(v);
				}

				public void SetWidth(Nullable<Double> v) {
					this.Info.SetWidth(v);
				}

				public void SetHeight(Nullable<Double> v) {
					this.Info.SetHeight(v);
				}

				public void SetBackgroundColor(String v) {
					this.Info.SetBackgroundColor(v);
				}
			}

			/// <summary>
			/// Bridge from the render core back to the operation; each Value getter reads
			/// Nullable.Value and so throws when its matching Has property is false.
			/// </summary>
			private struct Operation : IOperation<ProcessingInfoImpl> {

				public Operation(SwfImportOperation operation) {
					this._operation = operation;
				}

				private SwfImportOperation _operation;

				public Boolean HasTimeout {
					get { return this._operation._timeout != null; }
				}

				public TimeSpan TimeoutValue {
					get { return this._operation._timeout.Value; }
				}

				public Boolean HasContentScaleMode {
					get { return this._operation._contentScaleMode != null; }
				}

				public SwfData.ScaleMode ContentScaleModeValue {
					// The cast to the SwfData enums relies on their numeric values matching
					// ContentScaleMode and ContentAlign.
					get { return (SwfData.ScaleMode)this._operation._contentScaleMode.Value; }
				}

				public Boolean HasContentAlign {
					get { return this._operation._contentAlign != null; }
				}

				public SwfData.StageAlign ContentAlignValue {
					get { return (SwfData.StageAlign)this._operation._contentAlign.Value; }
				}

				public Nullable<System.Drawing.Color> DefaultBackgroundColor {
					get { return this._operation._defaultBackgroundColor; }
				}

				public Boolean GetRegion(out Double left, out Double top, out Double width, out Double height) {
					if (this._operation._regionRect == null) {
						left = 0.0;
						top = 0.0;
						width = 0.0;
						height = 0.0;
						return false;
					}
					else {
						DirectRect r = this._operation._regionRect.DirectRect;
						left = r.Left;
						top = r.Top;
						width = r.Width;
						height = r.Height;
						return true;
					}
				}

				/// <summary>
				/// Core callbacks go through the operation's own events, and the Tag a handler sets
				/// is returned so the core can hand it back to OnProcessedObject.
				/// </summary>
				public Object OnProcessingObject(IndirectObject obj, ProcessingInfoImpl info) {
					ProcessingObjectEventArgs pokuse = new ProcessingObjectEventArgs(obj, info.Info);
					this._operation.OnProcessingObject(pokuse);
					return pokuse.Tag;
				}

				public void OnProcessedObject(IndirectObject obj, Boolean successful, Object tag) {
					ProcessedObjectEventArgs posuccess = new ProcessedObjectEventArgs(obj, successful);
					posuccess.Tag = tag;
					this._operation.OnProcessedObject(posuccess);
				}

				public ProcessingInfoImpl NewProcessingInfo(ProcessingSourceType sourceType, ProcessingInfoImpl info) {
					// A null source info gives a fresh info of the requested type; otherwise the
					// new info is derived from the existing one.
					return new ProcessingInfoImpl(info.Info == null ? new ProcessingInfo(sourceType) : new ProcessingInfo(sourceType, info.Info));
				}
			}
		}
	}
}
